/*
 * Declares the states a processing job can be in, from not begun through running, trouble,
 * stopping and completion.
 */
using System.Windows;
using System.Windows.Controls;


using GalaSoft.MvvmLight;

using Evlelia.DocumentSearch.ViewModel;
using Evlelia.DocumentSearch.Model;

namespace Evlelia.DocumentSearch.Model.DataGridItem
{
    public enum ProcessState
    {
        UnBegin,
        Processing,
        Trouble,
        Stopping,
        Stopped,
        Completed,
        Starting,
    }
}
