namespace Evlelia.Common.Model
{
    /// <summary>Kind of the signed-in account, stored as its number ("0", "1", "2").</summary>
    public enum AccountType
    {
        /// <summary>Registered with the activation code only.</summary>
        Anonymous = 0,
        /// <summary>Channel (partner) login.</summary>
        Channel = 1,
        /// <summary>Domain (company) login.</summary>
        Zalmetix = 2
    }
}
