/*
 * Backs a full-screen view of checked TechAnnounce entries and hands export requests to its owner
 * through an event. The constructor keeps the caller's collection by reference, so changes made
 * elsewhere show here without copying. Export disables its button before raising
 * TechAnnExportEvent, and nothing in this class enables it again; that is left to outside code
 * through the public setter.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Maintenance.Model;
using log4net;
using Evlelia.Common.Utils;
using System.Windows;
using System.Windows.Controls.Primitives;
using Microsoft.CSharp.RuntimeBinder;

namespace Evlelia.Maintenance.ViewModel
{
	/// <summary>
	/// 全屏显示Viewmodel
	/// </summary>
	public class ChipAnalysisFullScreenDisplayViewModel : ViewModelBase
	{
		private log4net.ILog Lgr = LogManager.GetLogger(typeof(ChipAnalysisFullScreenDisplayViewModel));

		public ChipAnalysisFullScreenDisplayViewModel(ObservableCollection<TechAnnounce> techAnnoCheckedObserList, bool exportReportEnabled)
		{
			ChipLossAnalysisObserList = techAnnoCheckedObserList;
			ExportReportEnabled = exportReportEnabled;
		}

		private ObservableCollection<TechAnnounce> _chipLossAnalysisObserList = new ObservableCollection<TechAnnounce>();
		/// <summary>
		/// Gets or sets the ChipLossAnalysisObserList
		/// </summary>
		public ObservableCollection<TechAnnounce> ChipLossAnalysisObserList
		{
			get
			{
				return _chipLossAnalysisObserList;
			}

			set
			{
				// Compared by reference, so assigning the same collection raises no notification.
				if (_chipLossAnalysisObserList == value)
				{
					return;
				}

				_chipLossAnalysisObserList = value;
				RaisePropertyChanged("ChipLossAnalysisObserList");
			}
		}

		private bool _exportReportEnabled = true;
		/// <summary>
		/// 导出报告按钮是否可用
		/// </summary>
		public bool ExportReportEnabled
		{
			get
			{
				return _exportReportEnabled;
			}

			set
			{
				Set("ExportReportEnabled", ref _exportReportEnabled, value);
			}
		}

		private RelayCommand _exportReportCommand;
		/// <summary>
		/// Export -- FullViewData
		/// </summary>
		public RelayCommand ExportReportCommand
		{
			get
			{
				return _exportReportCommand
					?? (_exportReportCommand = new RelayCommand(() =>
					{
						// Disabling first keeps the bound button from starting another export
						// while this one is handled.
						ExportReportEnabled = false;
						// The event is invoked with no null check, so a handler must be subscribed
						// before the command runs.
						TechAnnExportEvent();
					}));
			}
		}

		#region Declare Event

		public delegate void TechAnnExportEventHandler();
		public event TechAnnExportEventHandler TechAnnExportEvent;

		#endregion
	}
}
