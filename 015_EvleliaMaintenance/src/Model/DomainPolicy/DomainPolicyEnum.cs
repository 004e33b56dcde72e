/*
 * Enumerates the kinds used in domain policy rules: address object types, protocol types, and the
 * fifteen rule condition slots CON1 to CON15, which take the values 0 to 14 in declaration order.
 */
namespace Evlelia.Maintenance.Model.DomainPolicy {
    /// <summary>地址对象类型</summary>
    public enum AddressObjectTypeEnum {
        GROUP, RANGE, HOST, SUBNET
    }

    /// <summary>策略规则中协议类型</summary>
    public enum ProtocolTypeEnum {
        /// <summary>TCP</summary>
        TCP,

        /// <summary>UDP</summary>
        UDP,

        /// <summary>ICMP</summary>
        ICMP,
        ICMPV6,

        /// <summary>协议组</summary>
        GROUP
    }

    /// <summary>
    /// 策略规则支持15个条件
    /// </summary>
    public enum RuleConEnum {
        CON1, CON2, CON3, CON4, CON5, CON6, CON7, CON8, CON9, CON10, CON11, CON12, CON13, CON14, CON15
    }
}
