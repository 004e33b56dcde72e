namespace Microsoft.Windows.Shell
{
	/// <summary>
	/// A common, abstract base class for all JumpItem derivatives.
	/// </summary>
	public abstract class JumpItem
	{
		internal JumpItem()
		{
		}


		/// <summary>
		/// Gets or sets a custom category to display a JumpItem instance in.
		/// </summary>
		public string CustomCategory { get;set; }
	}
}
