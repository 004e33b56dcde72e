namespace Microsoft.Windows.Shell
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Captures the data pertinent to a JumpItemsRemoved event.
	/// </summary>
	public sealed class JumpItemsRemovedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the JumpItemsRemovedEventArgs class that contains no event data.
		/// </summary>
		public JumpItemsRemovedEventArgs() : this(null)
		{
		}


		/// <summary>
		/// Initializes a new instance of the JumpItemsRemovedEventArgs class with the specified event data.
		/// </summary>
		/// <param name="removedItems">The items that were removed.</param>
		public JumpItemsRemovedEventArgs(IList<JumpItem> removedItems)
		{
			this.RemovedItems = removedItems != null ? new List<JumpItem>(removedItems).AsReadOnly() : new List<JumpItem>().AsReadOnly();
		}


		/// <summary>
		/// Gets the items that were removed.
		/// </summary>
		public IList<JumpItem> RemovedItems { get; private set; }
	}
}
