/*
 * Declares an empty MVVM Light view model with no state or commands.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.CommonTools.ViewModel {
    public class EditToolViewModel : ViewModelBase {
        public EditToolViewModel() {
        }
    }
}
