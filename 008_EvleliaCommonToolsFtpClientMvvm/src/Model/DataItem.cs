/*
 * Holds one title string, fixed through the constructor; only this class can change it afterwards.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Evlelia.CommonTools.FtpClientMvvm.Model
{
    public class DataItem
    {
        public DataItem(string title)
        {
            Title = title;
        }

        public string Title { get; private set; }
    }
}
