/*
 * A freezable collection of ThumbButtonInfo items that clones into its own type and lazily builds
 * one shared, frozen empty instance for reuse.
 */
using System.Windows;

namespace Microsoft.Windows.Shell
{
	public class ThumbButtonInfoCollection : FreezableCollection<ThumbButtonInfo>
	{
		protected override Freezable CreateInstanceCore()
		{
			return new ThumbButtonInfoCollection();
		}

		internal static ThumbButtonInfoCollection Empty
		{
			get
			{
				if (s_empty == null)
				{
					var collection = new ThumbButtonInfoCollection();
					collection.Freeze();
					s_empty = collection;
				}
				return s_empty;
			}
		}

		private static ThumbButtonInfoCollection s_empty;
	}
}
