/*
 * Event argument types that carry lists of jump items that were rejected, each with a reason, or
 * that were removed. Each constructor copies the lists it is given into new read-only lists, so
 * later changes to the caller's lists do not show through, and a null argument becomes an empty
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Windows.Shell
{
  public sealed class JumpItemsRejectedEventArgs : EventArgs
  {
    public JumpItemsRejectedEventArgs()
        : this(null, null)
    {
    }

    public JumpItemsRejectedEventArgs(IList<JumpItem> rejectedItems, IList<JumpItemRejectionReason> reasons)
    {
        // Both lists must be null together, or both must be present with equal counts, so
        // RejectionReasons[i] explains RejectedItems[i]; for example, 3 items with 2 reasons
        // throws.
        if ((null == rejectedItems && null != reasons) ||
            (null == reasons && null != rejectedItems) ||
            (null != rejectedItems && null != reasons && rejectedItems.Count != reasons.Count))
        {
            throw new ArgumentException("The counts of rejected items doesn't match the count of reasons.");
        }

        if (null == rejectedItems)
        {
            RejectedItems = new List<JumpItem>().AsReadOnly();
            RejectionReasons = new List<JumpItemRejectionReason>().AsReadOnly();
        }
        else
        {
            RejectedItems = new List<JumpItem>(rejectedItems).AsReadOnly();
            RejectionReasons = new List<JumpItemRejectionReason>(reasons).AsReadOnly();
        }
    }

    public IList<JumpItem> RejectedItems { get; private set; }

    public IList<JumpItemRejectionReason> RejectionReasons { get; private set; }
  }


  public sealed class JumpItemsRemovedEventArgs : EventArgs
  {
    public JumpItemsRemovedEventArgs()
        : this(null)
    {
    }

    public JumpItemsRemovedEventArgs(IList<JumpItem> removedItems)
    {
        if (null == removedItems)
            RemovedItems = new List<JumpItem>().AsReadOnly();
        else
            RemovedItems = new List<JumpItem>(removedItems).AsReadOnly();
    }

    public IList<JumpItem> RemovedItems { get; private set; }
  }
}
