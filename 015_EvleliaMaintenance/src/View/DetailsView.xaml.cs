/*
 * Shows a centered progress message window that starts with the given text and then replaces it
 * with each message raised by a CASInspection or CASConfigQuery through SendMessageEvent.
 */
using Evlelia.Maintenance.Model;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// Interaction logic for DetailsView.xaml
    /// </summary>
    public partial class DetailsView : Window
    {
        public DetailsView(CASInspection inspection, string msg)
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            msgTextBlock.Text = msg;
            inspection.SendMessageEvent += new CASInspection.SendMessageEventHandler(cas_SendMessageEvent);
        }

        public DetailsView(CASConfigQuery configQuery, string msg)
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            msgTextBlock.Text = msg;
            configQuery.SendMessageEvent += new CASConfigQuery.SendMessageEventHandler(cas_SendMessageEvent);
        }

        /// <summary>
        /// The event may be raised off the UI thread, so the text update is marshalled through the
        /// application dispatcher; Invoke blocks the raiser until the text is set.
        /// </summary>
        void cas_SendMessageEvent(string msg)
        {
            Application.Current.Dispatcher.Invoke(new Action(() => { msgTextBlock.Text = msg; }));
        }
    }
}
