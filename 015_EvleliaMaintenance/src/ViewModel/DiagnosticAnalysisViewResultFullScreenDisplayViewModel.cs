/*
 * Holds the diagnostic analysis sessions and an export-enabled flag, both passed in at
 * construction, and exposes commands for a full-screen results view. Two expand commands open or
 * close panels on a result item so that at most one is open. Each also sets CornerLocation and
 * LineLocation to a swapped pair: (1,2) for the description panel and (2,1) for the solution
 * panel. The export command clears the export flag and then raises ExportEvent, so the subscriber
 * does the actual export.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.View;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;


namespace Evlelia.Maintenance.ViewModel
{
    public class DiagnosticAnalysisViewResultFullScreenDisplayViewModel : ViewModelBase
    {
        ILog Lgr = LogManager.GetLogger(typeof(DiagnosticAnalysisViewResultFullScreenDisplayViewModel));

        private RelayCommand _exportReportCommand;

        private RelayCommand<object> _expandCommand;
        private RelayCommand<object> _solExpandCommand;
        /// <summary>
        /// These defaults equal the pair ExpandCommand sets, so the initial layout matches the
        /// description-panel layout.
        /// </summary>
        private int _cornerLocation = 1;
        private int _lineLocation = 2;

        private List<DiagAnalysisSession> _diagAnalysisSessionList = new List<DiagAnalysisSession>();

        private bool _exportAllReportEnabled = true;


        [ImportingConstructor]
        public DiagnosticAnalysisViewResultFullScreenDisplayViewModel(List<DiagAnalysisSession> diagAnalysisSessionList,
            bool exportAllReportEnabled)
        {
            this.DiagAnalysisSessionList = diagAnalysisSessionList;
            this.ExportAllReportEnabled = exportAllReportEnabled;
            Lgr.Info("初始化DiagnosticAnalysisViewResultFullScreenDisplayViewModel构造函数");
        }

        public List<DiagAnalysisSession> DiagAnalysisSessionList
        {
            get { return _diagAnalysisSessionList; }
            set
            {
                // This is a reference comparison. Assigning the same list instance raises no
                // notification, so changing the list in place does not refresh bindings; a new
                // instance must be assigned.
                if (_diagAnalysisSessionList == value)
                {
                    return;
                }
                _diagAnalysisSessionList = value;
                RaisePropertyChanged("DiagAnalysisSessionList");
            }
        }
        public bool ExportAllReportEnabled
        {
            get { return _exportAllReportEnabled; }
            set
            {
                Set("ExportAllReportEnabled", ref _exportAllReportEnabled, value);
            }
        }

        public int CornerLocation
        {
            get { return _cornerLocation; }
            set
            {
                Set(() => this.CornerLocation, ref _cornerLocation, value);
            }
        }
        public int LineLocation
        {
            get { return _lineLocation; }
            set
            {
                Set(() => this.LineLocation, ref _lineLocation, value);
            }
        }

        public RelayCommand ExportReportCommand
        {
            get
            {
                if (_exportReportCommand == null)
                {
                    _exportReportCommand = new RelayCommand(() =>
                    {
                        // The flag is cleared before the event is raised, so a control bound to it
                        // is disabled while the handler runs. Nothing in this class sets it back
                        // to true.
                        ExportAllReportEnabled = false;
                        ExportEvent();
                    });
                }

                return _exportReportCommand;
            }
        }

        public RelayCommand<object> ExpandCommand
        {
            get
            {
                if (_expandCommand == null)
                {
                    _expandCommand = new RelayCommand<object>((o) =>
                    {
                        Lgr.Info("ExpandCommand");



                        CornerLocation = 1;
                        LineLocation = 2;
                        var w = o as DiagAnalysisResultItem;

                        // The solution panel is closed first. If the description tree has no
                        // children, the command only closes the solution panel and leaves the
                        // description state unchanged.
                        w.IsSolExpanded = false;

                        if (w.DescriptionTree.Children.Count > 0)
                        {
                            Lgr.Info("ExpandCommand");
                            w.IsExpanded = !w.IsExpanded;
                        }
                        // Recomputed from both flags. For example, with children present and the
                        // description closed, the result is IsExpanded true, IsSolExpanded false,
                        // so IsAnyExpanded is true.
                        w.IsAnyExpanded = w.IsExpanded || w.IsSolExpanded;

                    });
                }

                return _expandCommand;
            }
        }

        public RelayCommand<object> SolExpandCommand
        {
            get
            {
                if (_solExpandCommand == null)
                {
                    _solExpandCommand = new RelayCommand<object>((o) =>
                    {
                        Lgr.Info("SolExpandCommand");


                        CornerLocation = 2;
                        LineLocation = 1;
                        var w = o as DiagAnalysisResultItem;

                        // Mirrors ExpandCommand: the description panel is closed first. The
                        // solution panel toggles only when SolutionContent has non-whitespace
                        // text.
                        w.IsExpanded = false;

                        if (w.DescriptionTree.SolutionContent.Trim() != "")
                        {
                            Lgr.Info("SolExpandCommand2");
                            w.IsSolExpanded = !w.IsSolExpanded;
                            // IsAnyExpanded is recomputed only inside this branch, so it changes
                            // only when the solution panel toggles.
                            w.IsAnyExpanded = w.IsExpanded || w.IsSolExpanded;
                        }

                        Lgr.Info("SolExpandCommand3");
                    });
                }

                return _solExpandCommand;
            }
        }
        /// <summary>
        /// The handler takes no arguments, so subscribers must read whatever state they need from
        /// this view model.
        /// </summary>
        public delegate void ExportEventHandler();

        public event ExportEventHandler ExportEvent;
    }
}
