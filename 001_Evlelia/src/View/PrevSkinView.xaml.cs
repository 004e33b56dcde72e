/*
 * Makes the application's main window this window's owner, then loads its XAML layout.
 */
using System.Windows;

namespace Evlelia.View
{
	/// <summary>
	/// PrevSkinView.xaml 的交互逻辑
	/// </summary>
	public partial class PrevSkinView
	{
		public PrevSkinView()
		{
			Owner = Application.Current.MainWindow;
			InitializeComponent();
		}
	}
}
