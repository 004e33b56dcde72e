/*
 * Backs the background-sound dialog (AudioControlView, whose code-behind keeps the controls and saves
 * the choice): holds the dialog and closes it.
 */
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Evlelia.ViewModel
{
    public class AudioControlViewModel : ViewModelBase
    {
        public Window Win { get; private set; }

        public void InitParam(Window win)
        {
            Win = win;
        }

        private RelayCommand _closeCommand;
        public RelayCommand CloseCommand
        {
            get { return _closeCommand ?? (_closeCommand = new RelayCommand(() => { if (Win != null) Win.Close(); })); }
        }
    }
}
