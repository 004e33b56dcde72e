/*
 * Holds one email attachment's display state—its names, icon, delete-button visibility and size—as
 * an MVVM Light observable object so bound views update. Each setter raises PropertyChanged only
 * when the new value differs from the stored one.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;

namespace Evlelia.Model
{
    public class EmailAttachment : ObservableObject
    {
        #region private fields

        private string _attachmentName = "";
        private string _attachmentFullName = "";
        private string _attachmentServerFullName = "";
        private Image _attachmentIcon;
        /// <summary>
        /// Starts collapsed, so the delete button stays hidden until something sets it visible.
        /// </summary>
        private Visibility _deleteButtonVisibility = Visibility.Collapsed;
        private int _attachmentSize = 0;
        #endregion

        #region properties
        public string AttachmentName
        {
            get { return _attachmentName; }
            set
            {
                // String == compares contents ordinally, so assigning an equal string raises no
                // notification.
                if (_attachmentName == value)
                {
                    return;
                }
                _attachmentName = value;
                RaisePropertyChanged("AttachmentName");
            }
        }

        public string AttachmentFullName
        {
            get { return _attachmentFullName; }
            set
            {
                if (_attachmentFullName == value)
                {
                    return;
                }
                _attachmentFullName = value;
                RaisePropertyChanged("AttachmentFullName");
            }
        }

        public string AttachmentServerFullName
        {
            get { return _attachmentServerFullName; }
            set
            {
                if (_attachmentServerFullName == value)
                {
                    return;
                }
                _attachmentServerFullName = value;
                RaisePropertyChanged("AttachmentServerFullName");
            }
        }

        public Image AttachmentIcon
        {
            get { return _attachmentIcon; }
            set
            {
                // Set compares, stores and raises the change with the name taken from the
                // expression, which has the same effect as the hand-written setters.
                Set(() => AttachmentIcon, ref _attachmentIcon, value);
            }
        }

        public Visibility DeleteButtonVisibility
        {
            get { return _deleteButtonVisibility; }
            set
            {
                Set(() => DeleteButtonVisibility, ref _deleteButtonVisibility, value);
            }
        }

        public int AttachmentSize
        {
            get { return _attachmentSize; }
            set { if (_attachmentSize == value)
            {
                return;
            }
            _attachmentSize = value;
            RaisePropertyChanged("AttachmentSize"); }
        }
        #endregion
    }
}
