namespace Microsoft.Windows.Shell
{
	using System;
	using System.Collections.Generic;


	/// <summary>
	/// Captures the data pertinent to a JumpItemsRejected event.
	/// </summary>
	public sealed class JumpItemsRejectedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the JumpItemsRejectedEventArgs class that contains no event data.
		/// </summary>
		public JumpItemsRejectedEventArgs() : this(null, null)
		{
		}


		/// <summary>
		/// Initializes a new instance of the JumpItemsRejectedEventArgs class with the specified event data.
		/// </summary>
		/// <param name="rejectedItems">The items that were rejected.</param>
		/// <param name="reasons">The reasons that the items were rejected.</param>
		public JumpItemsRejectedEventArgs(IList<JumpItem> rejectedItems, IList<JumpItemRejectionReason> reasons)
		{
			// Validate parameters.
            if (rejectedItems == null && reasons != null || reasons == null && rejectedItems != null || rejectedItems != null && reasons != null && rejectedItems.Count != reasons.Count)
				throw new ArgumentException("The counts of rejected items doesn't match the count of reasons.");

			if (rejectedItems != null)
			{
				this.RejectedItems = new List<JumpItem>(rejectedItems).AsReadOnly();
				this.RejectionReasons = new List<JumpItemRejectionReason>(reasons).AsReadOnly();
			}
			else
			{
				this.RejectedItems = new List<JumpItem>().AsReadOnly();
				this.RejectionReasons = new List<JumpItemRejectionReason>().AsReadOnly();
			}
		}


		/// <summary>
		/// Gets the items that were rejected during an add operation.
		/// </summary>
		public IList<JumpItem> RejectedItems { get; private set; }


		/// <summary>
		/// Gets the reasons that the items where rejected during an add operation.
		/// </summary>
		public IList<JumpItemRejectionReason> RejectionReasons { get; private set; }
	}
}
