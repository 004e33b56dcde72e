/*
 * Hosts the main window, whose two trees list source and target files. Double-clicking a file name
 * opens a DetailEditView popup. The popup is filled with that file's lines from the MainViewModel
 * dictionaries, keyed by the FileID held in the TextBlock's Tag. Opening records fileID and
 * targetFile, and the save handler reads them back, so a save always goes to the file opened most
 * recently. The window also runs its own minimize, maximize, restore and close buttons.
 */
using Evlelia.CommonTools.ConfigTranslationTool.Model;
using Evlelia.CommonTools.ConfigTranslationTool.Util;
using Evlelia.CommonTools.ConfigTranslationTool.View;
using Evlelia.CommonTools.ConfigTranslationTool.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace Evlelia.CommonTools.ConfigTranslationTool
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(MainWindow));

		private string targetFile { get; set; }
		private int fileID { get; set; }

		const int GWL_STYLE = -16;
		const int WS_SYSMENU = 0x80000;
		#region P/Invoke

		[DllImport("user32.dll", SetLastError = true)]
		private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll")]
		private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		#endregion

		public MainWindow()
		{
			// 设置资源文件位置
			Helper.SetResources();

			InitializeComponent();

			this.Closing += (s, e) => ViewModelLocator.Cleanup();
		}

		private void TreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// MouseLeftButtonDown is raised on every click, so only the second click of a
			// double-click opens the editor.
			if (e.ClickCount == 2)
			{
				try
				{
					DetailEditView detailEdit = new DetailEditView();
					(detailEdit.DataContext as DetailEditViewModel).SaveTargetContentEvent += detailEditVM_SaveTargetContentEvent;
					// 获得选择的文件
					fileID = int.Parse((sender as TextBlock).Tag.ToString());

					string sourceFileName = string.Empty;

					// 源文件名
					foreach (var src in (this.DataContext as MainViewModel).SourceFileTree.FirstOrDefault()
						.Children)
					{
						// Files are matched by FileID among the children of the first root node
						// only; if none matches, the name stays empty.
						if (src.FileID == fileID)
						{
							sourceFileName = src.FileName;
							break;
						}
					}
					// 目标文件名
					string destFileName = string.Empty;
					foreach (var dest in (this.DataContext as MainViewModel).TargetFileTree.FirstOrDefault()
						.Children)
					{
						if (dest.FileID == fileID)
						{
							destFileName = dest.FileName;
							break;
						}
					}
					// Joins the target root folder with the matched name, e.g. root out and
					// a.config give out\a.config.
					this.targetFile = Path.Combine((this.DataContext as MainViewModel).TargetFileTree.FirstOrDefault()
						.FilePath, destFileName);

					(detailEdit.DataContext as DetailEditViewModel).InitParam((this.DataContext as MainViewModel).SourceLinesDic[fileID],
						(this.DataContext as MainViewModel).TargetLinesDic[fileID],
						sourceFileName,
						destFileName,
						detailEdit);

					(this.DataContext as MainViewModel)._notifyService.ShowPopup(detailEdit);
				}
				catch (Exception ex)
				{
					Lgr.Error(ex);
				}
			}
		}

		/// <summary>
		/// Storing the edited lines in TargetLinesDic means reopening the same file shows the saved
		/// edits without reading the disk.
		/// </summary>
		void detailEditVM_SaveTargetContentEvent(ObservableCollection<LineData> targetLines)
		{
			try
			{
				// 将编辑后的内容反映到内存
				(this.DataContext as MainViewModel).TargetLinesDic[fileID] = targetLines;

				// 保存到文件
				if (this.SaveTranslatedFile(targetFile, targetLines))
				{
					(this.DataContext as MainViewModel)._notifyService.ShowSuccess("保存成功！", null, "成功");
				}
			}
			catch (Exception ex)
			{
				Lgr.Error(ex);
			}
		}

		/// <summary>
		/// Returns true once every line is written, or logs the exception and returns false.
		/// </summary>
		private bool SaveTranslatedFile(string outFileName, ObservableCollection<LineData> targetLinesCol)
		{
			try
			{
				//检查待输出的目录
				var folder = outFileName.Substring(0, outFileName.LastIndexOf(Path.DirectorySeparatorChar));
				// The folder is everything before the last separator; a path with no separator
				// makes LastIndexOf return -1 and Substring throw, which the catch below turns
				// into false.
				if (!Directory.Exists(folder))
				{
					Directory.CreateDirectory(folder);
				}

				// FileMode.Create truncates an existing file, so afterwards it holds exactly the
				// lines written below.
				using (FileStream fsRead = new FileStream(outFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
				{
					using (StreamWriter outStream = new StreamWriter(fsRead))
					{
						foreach (var line in targetLinesCol)
						{
							// Blank and whitespace-only lines are skipped, so they never reach the
							// saved file.
							if (!string.IsNullOrWhiteSpace(line.LineContent))
							{
								outStream.WriteLine(line.LineContent);
							}
						}
						outStream.Flush();
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				Lgr.Error(ex);
				return false;
			}
		}

		private void Close_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void miniMize_Click_2(object sender, RoutedEventArgs e)
		{
			this.WindowState = WindowState.Minimized;
		}

		private void MaxMize_OnClick(object sender, RoutedEventArgs e)
		{
			this.WindowState = WindowState.Maximized;
			this.UpdateOptionButtonVisibility();
		}

		private void NormalMize_OnClick(object sender, RoutedEventArgs e)
		{
			this.WindowState = WindowState.Normal;
			this.UpdateOptionButtonVisibility();
		}

		private void UpdateOptionButtonVisibility()
		{
			// The minimized state leaves both buttons as they are.
			if (this.WindowState == WindowState.Maximized)
			{
				this.maxMize.Visibility = Visibility.Collapsed;
				this.normalMize.Visibility = Visibility.Visible;
			}
			else if (this.WindowState == WindowState.Normal)
			{
				this.maxMize.Visibility = Visibility.Visible;
				this.normalMize.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Keeps the notify service's adorner sized to the window.
		/// </summary>
		private void MainWindow_OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			(this.DataContext as MainViewModel)._notifyService.ChangeAdornerSize(this);
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// The handle exists only once the window is loaded; clearing the WS_SYSMENU bit
			// removes the system menu and its caption buttons, leaving the buttons in the top row
			// for minimize, maximize and close.
			var hWnd = new WindowInteropHelper(this).Handle;
			// Change the window style to not show the system menu
			SetWindowLong(hWnd, GWL_STYLE, GetWindowLong(hWnd, GWL_STYLE) & ~WS_SYSMENU);
		}
	}
}
