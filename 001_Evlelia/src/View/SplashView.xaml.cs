/*
 * Loads this window's XAML layout and adds nothing more.
 */
using System.Windows;

namespace Evlelia.View
{
	/// <summary>
	/// SplashView.xaml 的交互逻辑
	/// </summary>
	public partial class SplashView
	{
		public SplashView()
		{
			InitializeComponent();
		}
	}
}
