/*
 * Describes the entries inside a service group. Each ServiceObject constructor takes an id, a
 * protocol type and raw text, and fills exactly one payload: a TCP/UDP port config, an ICMP
 * config, an ICMPv6 config, or the name of a referenced group. The remaining payload properties
 * stay null, so the non-null one shows which kind the object is. ServiceTcpUdpConfig holds source
 * and destination port ranges, where -1 means unset, plus port lists. The two ICMP classes hold a
 * protocol, a type string and an int code.
 */
using System.Collections.Generic;

namespace Evlelia.Maintenance.Model.DomainPolicy
{
    /// <summary>
    /// 服务对象
    /// </summary>
    public class ServiceObject
    {
        /// <summary>
        /// Only serviceTcpUdpConfig is filled here; the ICMP configs and groupName are left null.
        /// </summary>
        public ServiceObject(int id, ProtocolTypeEnum type, ServiceTcpUdpConfig serviceTcpUdpConfig, string content)
        {
            this.id = id;
            this.type = type;
            this.serviceTcpUdpConfig = serviceTcpUdpConfig;
            this.content = content;
        }

        public ServiceObject(int id, ProtocolTypeEnum type, ServiceICMPConfig ServiceICMPConfig, string content)
        {
            this.id = id;
            this.type = type;
            this.serviceICMPConfig = ServiceICMPConfig;
            this.content = content;
        }

        public ServiceObject(int id, ProtocolTypeEnum type, ServiceICMPV6Config serviceICMPV6Config, string content)
        {
            this.id = id;
            this.type = type;
            this.serviceICMPV6Config = serviceICMPV6Config;
            this.content = content;
        }

        /// <summary>
        /// 引用其他组的对象
        /// </summary>
        /// <param name="id"></param>
        /// <param name="type"></param>
        /// <param name="groupName"></param>
        /// <param name="content"></param>
        public ServiceObject(int id, ProtocolTypeEnum type, string groupName, string content)
        {
            // A group reference carries only groupName, so all three config properties stay null.
            this.id = id;
            this.type = type;
            this.groupName = groupName;
            this.content = content;
        }

        //服务对象编号
        public int id { get; set; }
        //协议类型
        public ProtocolTypeEnum type { get; set; }
        //引用的groupName
        public string groupName { get; set; }
        //服务对象原始内容
        public string content { get; set; }

        //tpc/udp协议的端口参数,对象不为空表示有效
        public ServiceTcpUdpConfig serviceTcpUdpConfig { get; set; }

        //icmp协议的参数,对象不为空表示有效
        public ServiceICMPConfig serviceICMPConfig { get; set; }

        //icmpv6协议参数,对象不为空表示有效
        public ServiceICMPV6Config serviceICMPV6Config { get; set; }
       
        //策略比较或合入上下文使用的临时标志位，用于检查是否完全覆盖
        public bool compared { get; set; }
    }

    public class ServiceTcpUdpConfig
    {
        /// <summary>
        /// -1 marks a bound as unset, since real ports start at 0. For example, a destination range
        /// of 1000 to 2000 with no source port gives desStartPort 1000, desEndPort 2000, and both
        /// source bounds -1.
        /// </summary>
        private int _sourceStartPort = -1;
        private int _sourceEndPort = -1;
        private int _desStartPort = -1;
        private int _desEndPort = -1;

        /// <summary>
        /// The port lists start empty, never null, while every range bound stays at -1 until it is
        /// assigned.
        /// </summary>
        public ServiceTcpUdpConfig()
        {
            sourcePortList = new List<int>();
            desPortList = new List<int>();
        }

        //当前项的协议类型
        public ProtocolTypeEnum protocol { get; set; }
        //源起始端口
        public int sourceStartPort
        {
            get { return _sourceStartPort; }
            set
            {
                this._sourceStartPort = value;

            }
        }
        //源结束端口
        public int sourceEndPort { get { return _sourceEndPort; } set { this._sourceEndPort = value; } }
        //源端口列表
        public List<int> sourcePortList { get; set; }
        //目的起始端口
        public int desStartPort { get { return _desStartPort; } set { this._desStartPort = value; } }
        //目的结束端口
        public int desEndPort { get { return _desEndPort; } set { this._desEndPort = value; } }
        //目的端口列表
        public List<int> desPortList { get; set; }
    }

    /// <summary>
    /// One ICMP match: the type is kept as text, the code as an int.
    /// </summary>
    public class ServiceICMPConfig
    {
        public ServiceICMPConfig(ProtocolTypeEnum protocol, string icmpType, int icmpCode)
        {
            this.protocol = protocol;
            this.icmpType = icmpType;
            this.icmpCode = icmpCode;
        }

        //当前项的协议类型
        public ProtocolTypeEnum protocol { get; set; }
        //icmp类型号
        public string icmpType { get; set; }
        //icmp 代号
        public int icmpCode { get; set; }
    }

    public class ServiceICMPV6Config
    {
        /// <summary>
        /// Mirrors ServiceICMPConfig for ICMPv6: the type is a string, the code an int.
        /// </summary>
        public ServiceICMPV6Config(ProtocolTypeEnum protocol, string icmpv6Type, int icmpv6Code)
        {
            this.protocol = protocol;
            this.icmpv6Type = icmpv6Type;
            this.icmpv6Code = icmpv6Code;
        }

        //当前项的协议类型
        public ProtocolTypeEnum protocol { get; set; }

        //icmp类型号
        public string icmpv6Type { get; set; }

        //icmp 代号
        public int icmpv6Code { get; set; }
    }
}
