/*
 * Stand-in CAS host: what the CAS check program reports, worked out from the host's own platform
 * state (platform.xml: one <r kind="..."/> record per cluster, host, virtual switch, storage pool,
 * virtual machine, ...). Each check of the list goes over the records of its kind; every record that
 * fails the check's rule becomes a child of the check's element in the <CASCheck> report, with the
 * attributes the suite's report reads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace CasHost
{
    internal class PlatformCheck
    {
        /// <summary>name, level, suggestion, record kind, failing rule ("a!=b", "a=b", "a&gt;n"; b a value or another attribute), reported attributes ("out" or "out=attr").</summary>
        private static readonly string[][] Checks =
        {
            new[] { "检查集群高可靠性（HA）功能", "重要", "建议开启集群的HA功能", "cluster", "ha!=开启", "clusterName=name,state=ha" },
            new[] { "检查集群计算资源DRS功能", "一般", "建议开启集群的计算资源DRS功能", "cluster", "drs!=开启", "clusterName=name,state=drs" },
            new[] { "检查CVK主机和CVM主机的CAS版本是否一致", "", "CVK主机和CVM主机的CAS版本应保持一致", "host", "versionCVK!=versionCVM", "versionCVK,versionCVM" },
            new[] { "检查主机状态是否正常", "紧急", "请检查异常主机的运行状态", "host", "state!=正常", "hostName=name,state" },
            new[] { "检查NTP服务器配置", "重要", "建议配置NTP服务器", "platform", "ntp=", "state=ntp" },
            new[] { "检查CVK和CVM主机的时间差", "重要", "CVK主机与CVM主机的时间应保持一致", "host", "timeCVK!=timeCVM", "hostName=name,timeCVK,timeCVM" },
            new[] { "检查主机系统时间和物理时钟的时间差", "一般", "主机系统时间与物理时钟应保持一致", "host", "timeSystem!=timeHW", "hostName=name,timeSystem,timeHW" },
            new[] { "检查主机CPU利用率", "重要", "主机CPU利用率超过80%，建议迁移部分虚拟机", "host", "useCPU>80", "hostName=name,useCPU" },
            new[] { "检查主机内存利用率", "重要", "主机内存利用率超过80%，建议迁移部分虚拟机", "host", "useMem>80", "hostName=name,useMem" },
            new[] { "检查主机分区利用率", "重要", "主机分区利用率超过80%，请清理分区", "partition", "usePartition>80", "hostName,deviceName,fileSystemType,mountPoint,usePartition" },
            new[] { "检查虚拟交换机状态", "紧急", "请检查状态异常的虚拟交换机", "vswitch", "vSwitchState!=正常", "hostName,vswitchName=name,vSwitchState" },
            new[] { "检查主机是否只有管理虚拟交换机", "一般", "建议业务、存储和管理使用不同的虚拟交换机", "host", "vSwitchNums=1", "hostName=name,vSwitchNums,vswitchName" },
            new[] { "检查虚拟交换机的网卡状态", "紧急", "请检查状态异常的物理网卡", "nic", "ethState!=up", "hostName,vswitchName,ethName=name,ethState" },
            new[] { "检查虚拟交换机的链路冗余状态", "一般", "建议虚拟交换机绑定两块以上物理网卡", "vswitch", "ethNums=1", "hostName,vSwitchName=name,ethName" },
            new[] { "检查集群下CVK主机的虚拟交换机名称是否一致", "一般", "同一集群下主机的虚拟交换机名称应保持一致", "vswitchPair", "same!=是", "clusterName,hostName01,hostName02" },
            new[] { "检查存储池状态", "紧急", "请检查状态异常的存储池", "storagePool", "storagePoolState!=活动", "hostName,storagePoolName=name,storagePoolState" },
            new[] { "检查存储池利用率", "重要", "存储池利用率超过80%，请扩容或清理", "storagePool", "useStoragePool>80", "hostName,storagePoolName=name,path,useStoragePool" },
            new[] { "检查共享文件系统挂载", "重要", "请检查未挂载的共享文件系统", "sharedFs", "mounted!=是", "sharefileName=name" },
            new[] { "检查集群下主机挂载共享文件系统信息", "一般", "集群下所有主机应挂载相同的共享文件系统", "sharedFs", "allHostsMounted!=是", "sharefileName=name,clusterName" },
            new[] { "检查虚拟机的CPU模式配置", "一般", "建议虚拟机CPU工作模式配置为兼容模式", "vm", "CPUMode!=兼容模式", "VMName=name,hostName,CPUMode" },
            new[] { "检查虚拟机的自动迁移功能配置", "一般", "建议开启虚拟机的自动迁移功能", "vm", "AutoMigrate!=开启", "VMName=name,hostName,AutoMigrate" },
            new[] { "检查虚拟机的HA（高可靠性）功能配置", "重要", "建议开启虚拟机的HA功能", "vm", "HA!=开启", "VMName=name,hostName,HA" },
            new[] { "检查虚拟机的时钟同步功能配置", "一般", "建议开启虚拟机的时钟同步功能", "vm", "timeSyncs!=开启", "VMName=name,hostName,timeSyncs" },
            new[] { "检查虚拟机的蓝屏HA功能配置", "一般", "建议配置虚拟机的蓝屏故障策略", "vm", "blueHA=未配置", "VMName=name,hostName,blueHA" },
            new[] { "检查虚拟机的自动启动功能配置", "一般", "建议开启虚拟机的自动启动功能", "vm", "autoBooting!=开启", "VMName=name,hostName,autoBooting" },
            new[] { "检查虚拟机的网卡类型", "一般", "建议虚拟机网卡类型使用virtio", "vmNic", "ethType!=virtio", "VMName,hostName,vwitchName,macAddress,ethType" },
            new[] { "检查虚拟机网卡的内核加速功能", "一般", "建议开启虚拟机网卡的内核加速功能", "vmNic", "vhost!=开启", "VMName,hostName,vwitchName,macAddress,vhost" },
            new[] { "检查虚拟机磁盘的缓存模式配置", "重要", "建议虚拟机磁盘缓存模式配置为directsync", "vmDisk", "diskCacheMode!=directsync", "VMName,hostName,diskPath,diskCacheMode" },
            new[] { "检查虚拟机磁盘的总线类型配置", "一般", "建议虚拟机磁盘总线类型使用virtio", "vmDisk", "diskBusType!=virtio", "VMName,hostName,diskPath,diskBusType" },
            new[] { "检查虚拟机磁盘文件是否存放共享存储中", "重要", "建议虚拟机磁盘文件存放在共享存储中", "vmDisk", "poolType!=共享文件系统", "VMName,hostName,diskPath,poolName,poolType,poolPath" },
            new[] { "检查虚拟机光驱是否未卸载ISO文件", "一般", "建议卸载虚拟机光驱中的ISO文件", "vmCdrom", "filePath!=", "VMName,hostName,deviceName,filePath" },
            new[] { "检查虚拟机是否未使用软驱设备", "一般", "建议删除虚拟机的软驱设备", "vmFloppy", "filePath!=", "VMName,hostName,deviceName,filePath" },
            new[] { "检查虚拟机状态", "紧急", "请检查状态异常的虚拟机", "vm", "VMState!=运行", "VMName=name,hostName,VMState" },
            new[] { "检查虚拟机CASTools工具状态", "一般", "建议安装并运行CASTools", "vm", "CASToolState!=运行", "VMName=name,hostName,CASToolState" },
            new[] { "检查虚拟机CPU利用率", "重要", "虚拟机CPU利用率超过80%，建议增加CPU", "vm", "useCPU>80", "VMName=name,hostName,useCPU" },
            new[] { "检查虚拟机内存利用率", "重要", "虚拟机内存利用率超过80%，建议增加内存", "vm", "useMem>80", "VMName=name,hostName,useMem" },
            new[] { "检查虚拟机磁盘利用率", "重要", "虚拟机磁盘利用率超过80%，请扩容或清理", "vmDisk", "useDisk>80", "VMName,hostName,diskName,useDisk" },
            new[] { "检查虚拟机磁盘分区利用率", "重要", "虚拟机磁盘分区利用率超过80%，请清理", "vmPartition", "usePartition>80", "VMName,hostName,partitionName=name,usePartition" },
            new[] { "检查虚拟机回收站配置", "一般", "建议回收站中虚拟机保留时间不超过7天", "platform", "recycleLifetime>7", "lifetime=recycleLifetime" },
            new[] { "检查回收站中的虚拟机", "一般", "建议清理回收站中的虚拟机", "recycledVm", "name!=", "VMName=name" },
            new[] { "检查虚拟共享存储功能配置", "一般", "建议开启虚拟共享存储功能", "platform", "sharedStorage!=开启", "state=sharedStorage" },
            new[] { "检查CVM定时备份功能状态", "重要", "建议开启CVM定时备份功能", "platform", "backup!=开启", "state=backup" },
            new[] { "检查CVM定时备份的备份方式", "一般", "建议CVM定时备份到远端服务器", "platform", "backupType!=远端备份", "type=backupType" },
            new[] { "查询最近30天内的系统操作信息", "一般", "请关注失败的系统操作", "operation", "operResult!=成功", "name=user,operDesc,operResult,operReason" },
            new[] { "查询最近7天内的紧急和重要告警信息", "紧急", "请处理紧急和重要告警", "alarm", "eventLevel!=一般", "name,eventLevel,eventDesc,eventSrc,eventTime" },
        };

        private readonly List<Dictionary<string, string>> _records = new List<Dictionary<string, string>>();

        public PlatformCheck(string stateFile)
        {
            var doc = new XmlDocument();
            doc.Load(stateFile);
            foreach (XmlElement r in doc.DocumentElement.SelectNodes("r"))
            {
                _records.Add(r.Attributes.Cast<XmlAttribute>().ToDictionary(a => a.Name, a => a.Value));
            }
        }

        public void WriteReport(string path)
        {
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("CASCheck");
            root.SetAttribute("name", "CAS");
            doc.AppendChild(root);
            Dictionary<string, string> platform = Of("platform").FirstOrDefault() ?? new Dictionary<string, string>();
            XmlElement cvm = doc.CreateElement("versionCAS");
            cvm.SetAttribute("name", "CVM");
            cvm.SetAttribute("version", Get(platform, "versionCVM"));
            root.AppendChild(cvm);
            int n = 0;
            foreach (string[] c in Checks)
            {
                // The version check carries no level.
                XmlElement item = doc.CreateElement(c[1].Length == 0 ? "version" : "item" + (++n));
                item.SetAttribute("name", c[0]);
                if (c[1].Length > 0) item.SetAttribute("level", c[1]);
                item.SetAttribute("suggest", c[2]);
                int index = 0;
                foreach (Dictionary<string, string> rec in Of(c[3]).Where(r => Fails(r, c[4])))
                {
                    XmlElement child = doc.CreateElement("entry");
                    if (c[5].Split(',').Length > 1 || c[3] != "platform") child.SetAttribute("index", (++index).ToString(CultureInfo.InvariantCulture));
                    foreach (string o in c[5].Split(','))
                    {
                        string[] p = o.Split('=');
                        child.SetAttribute(p[0], Get(rec, p.Length > 1 ? p[1] : p[0]));
                    }
                    item.AppendChild(child);
                }
                root.AppendChild(item);
            }
            doc.Save(path);
        }

        private IEnumerable<Dictionary<string, string>> Of(string kind)
        {
            return _records.Where(r => Get(r, "kind") == kind);
        }

        private static string Get(Dictionary<string, string> rec, string name)
        {
            string v;
            return rec.TryGetValue(name, out v) ? v : "";
        }

        private static bool Fails(Dictionary<string, string> rec, string rule)
        {
            foreach (string op in new[] { "!=", ">", "=" })
            {
                int i = rule.IndexOf(op, StringComparison.Ordinal);
                if (i < 0) continue;
                string left = Get(rec, rule.Substring(0, i));
                string right = rule.Substring(i + op.Length);
                if (rec.ContainsKey(right)) right = rec[right];
                switch (op)
                {
                    case "!=": return left != right;
                    case "=": return left == right;
                    default:
                        double l, r;
                        return double.TryParse(left.TrimEnd('%'), NumberStyles.Float, CultureInfo.InvariantCulture, out l)
                            && double.TryParse(right, NumberStyles.Float, CultureInfo.InvariantCulture, out r) && l > r;
                }
            }
            return false;
        }
    }
}
