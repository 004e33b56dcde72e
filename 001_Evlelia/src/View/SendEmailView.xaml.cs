/*
 * Only loads this window's XAML layout, with no behaviour here.
 */
using System.Windows;

namespace Evlelia.View
{
	/// <summary>
	/// SendEmailView.xaml 的交互逻辑
	/// </summary>
	public partial class SendEmailView
	{
		public SendEmailView()
		{
			InitializeComponent();
		}
	}
}
