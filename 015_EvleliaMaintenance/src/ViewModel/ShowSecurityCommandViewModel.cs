/*
 * Backs a modal window that shows a security command string with an introduction and a title.
 * InitParams stores the window and sets the three bound texts, and the minimize and close commands
 * act on that stored window. The close command only ever reports false as the dialog result.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using log4net;
using Microsoft.Windows.Shell;

using System.Windows;

namespace Evlelia.Maintenance.ViewModel
{
    public class ShowSecurityCommandViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(ShowSecurityCommandViewModel));

        private string _title = string.Empty;
        private string _securityCommand = string.Empty;
        private string _introduction = string.Empty;

        private RelayCommand _minimizeCommand;
        private RelayCommand _closeCommand;

        #region cons

        public ShowSecurityCommandViewModel()
        {
        }

        #endregion
        /// <summary>
        /// Until this runs, Win is null and both commands do nothing. The setters raise change
        /// notifications, so texts already bound in the view update.
        /// </summary>
        public void InitParams(Window win, string securityCommand, string introduction, string title = "")
        {
            Win = win;
            SecurityCommand = securityCommand;
            Introduction = introduction;
            Title = title;
        }

        #region property

        public Window Win { get; private set; }

        public string Title
        {
            get { return _title; }
            internal set { Set(() => Title, ref _title, value); }
        }

        public string SecurityCommand
        {
            get { return _securityCommand; }
            internal set { Set(() => SecurityCommand, ref _securityCommand, value); }
        }

        public string Introduction
        {
            get { return _introduction; }
            internal set { Set(() => Introduction, ref _introduction, value); }
        }

        #endregion


        #region command

        

        public RelayCommand MinimizeCommand
        {
            get
            {
                // Cached on first read, like CloseCommand. The null check lets the button be
                // pressed before InitParams without error.
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                        SystemCommands.MinimizeWindow(Win);
                }));
            }
        }

        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand(
                    () =>
                    {
                        if (Win != null)
                        {
                            // Setting DialogResult on a window opened with ShowDialog closes it.
                            // False marks the dialog as dismissed rather than accepted.
                            Win.DialogResult = false;
                        }
                    }));
            }
        }

        #endregion
    }
}
