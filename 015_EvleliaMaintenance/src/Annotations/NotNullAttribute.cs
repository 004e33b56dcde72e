using System;

namespace Evlelia.Maintenance.Annotations
{
    /// <summary>Marks a member whose value is never null (code-analysis annotation only).</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
