/*
 * Stand-in part of the WPF Shell Integration Library: the two types that the project's own
 * JumpItemsRejectedEventArgs and ThumbButtonInfoCollection use and no file of the project holds.
 */
using System.Windows;

namespace Microsoft.Windows.Shell
{
    public enum JumpItemRejectionReason
    {
        None,
        InvalidItem,
        NoRegisteredHandler,
        RemovedByUser,
    }

    public sealed class ThumbButtonInfo : Freezable
    {
        protected override Freezable CreateInstanceCore()
        {
            return new ThumbButtonInfo();
        }
    }
}
