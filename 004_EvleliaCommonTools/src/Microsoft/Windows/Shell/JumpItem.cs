/*
 * Defines the base type for jump-list entries and two event-argument types that report entries
 * that were rejected or removed. The argument types copy the lists they are given into read-only
 * lists, so later changes to the caller's list don't show through. They also substitute empty
 * lists for null.
 */
namespace Microsoft.Windows.Shell
{
	using System;
	using System.Collections.Generic;

	public abstract class JumpItem
	{
		/// <summary>
		/// Because the constructor is internal, only this assembly can derive from JumpItem.
		/// </summary>
		internal JumpItem()
		{
		}

		public string CustomCategory { get; set; }
	}

	public sealed class JumpItemsRejectedEventArgs : System.EventArgs
	{
		public JumpItemsRejectedEventArgs() : this(null, null) { }

		public JumpItemsRejectedEventArgs(IList<JumpItem> rejectedItems, IList<JumpItemRejectionReason> reasons)
		{
			// Items and reasons are paired by index, so both must be null, or both present with
			// equal counts; for example, 3 items with 2 reasons throws.
			if (rejectedItems == null && reasons != null ||
			    reasons == null && rejectedItems != null ||
			    rejectedItems != null && reasons != null &&
			    rejectedItems.Count != reasons.Count)
			{
				throw new ArgumentException("The counts of rejected items doesn't match the count of reasons.");
			}

			if (rejectedItems != null)
			{
				RejectedItems = new List<JumpItem>(rejectedItems).AsReadOnly();
				RejectionReasons = new List<JumpItemRejectionReason>(reasons).AsReadOnly();
			}
			else
			{
				RejectedItems = new List<JumpItem>().AsReadOnly();
				RejectionReasons = new List<JumpItemRejectionReason>().AsReadOnly();
			}
		}

		public IList<JumpItem> RejectedItems { get; private set; }

		public IList<JumpItemRejectionReason> RejectionReasons { get; private set; }
	}

	public sealed class JumpItemsRemovedEventArgs : System.EventArgs
	{
		public JumpItemsRemovedEventArgs() : this(null) { }

		public JumpItemsRemovedEventArgs(IList<JumpItem> removedItems)
		{
			if (removedItems != null)
			{
				RemovedItems = new List<JumpItem>(removedItems).AsReadOnly();
			}
			else
			{
				RemovedItems = new List<JumpItem>().AsReadOnly();
			}
		}

		public IList<JumpItem> RemovedItems { get; private set; }
	}
}
