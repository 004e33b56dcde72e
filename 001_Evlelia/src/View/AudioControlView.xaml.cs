/*
 * Keeps the background-sound dialog's controls consistent and saves the chosen sound source. The
 * constructor gets the settings service from the service locator, reads whether sound is enabled
 * and sets which controls start enabled. The click handlers then re-apply the same rules, and the
 * send button writes the built-in-or-own-file choice to settings.
 */
using System.Windows;
using Evlelia.Common.Services;
using Evlelia.Common.Services.Inerfaces;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.View
{
    /// <summary>
    /// Interaction logic for AudioControlView.xaml
    /// </summary>
    public partial class AudioControlView : Window
    {
        /// <summary>
        /// 配置服务
        /// </summary>
        private static IConfigService _configService;

        /// <summary>
        /// Static, so the value set by the send handler is shared by every instance of this window.
        /// </summary>
        private static bool IsDefaultAudio = true;

        public AudioControlView()
        {
            InitializeComponent();
            _configService = ServiceLocator.Current.GetInstance<IConfigService>();

            OpenMusicCheck.IsChecked = _configService.GetIsAudioEnabled();

            // Sound off disables every choice control; sound on enables the path controls, which
            // the radio test below may disable again.
            if (OpenMusicCheck.IsChecked == false)
            {
                DefaultMusicGroup.IsEnabled = false;
                UserMusicGroup.IsEnabled = false;
                BtnOpenFiles.IsEnabled = false;
                TxtFilePath.IsEnabled = false;
            }
            else
            {
                BtnOpenFiles.IsEnabled = true;
                TxtFilePath.IsEnabled = true;
            }
            // Runs after the sound check so that a checked built-in radio always leaves the path
            // box and browse button disabled.
            if (DefaultMusicGroup.IsChecked == true)
            {
                BtnOpenFiles.IsEnabled = false;
                TxtFilePath.IsEnabled = false;
            }
        }

        /// <summary>
        /// 打开本地文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOpenFiles_Click(object sender, RoutedEventArgs e)
        {


        }

        private void DefaultMusicGroup_Checked(object sender, RoutedEventArgs e)
        {
            BtnOpenFiles.IsEnabled = false;
            TxtFilePath.IsEnabled = false;
        }

        private void UserMusicGroup_Checked(object sender, RoutedEventArgs e)
        {
            BtnOpenFiles.IsEnabled = true;
            TxtFilePath.IsEnabled = true;
        }

        /// <summary>
        /// Saves only the source choice. If neither radio is checked, the else branch saves false,
        /// the same as choosing the user's file.
        /// </summary>
        private void BtnSend_Click(object sender, RoutedEventArgs e)
        {
            if (DefaultMusicGroup.IsChecked == true)
            {
                IsDefaultAudio = true;
                _configService.SetIsAudioDefault(true);
            }
            else
            {
                IsDefaultAudio = false;
                _configService.SetIsAudioDefault(false);
            }
        }

        /// <summary>
        /// Wired to Click, so it runs on both check and uncheck. Example: turning sound on with the
        /// user radio checked enables both radios, then the second test re-enables the path
        /// controls.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (OpenMusicCheck.IsChecked == true)
            {
                DefaultMusicGroup.IsEnabled = true;
                UserMusicGroup.IsEnabled = true;
            }
            else
            {
                DefaultMusicGroup.IsEnabled = false;
                UserMusicGroup.IsEnabled = false;
                BtnOpenFiles.IsEnabled = false;
                TxtFilePath.IsEnabled = false;
            }

            if (OpenMusicCheck.IsChecked==true)
            {
                if (UserMusicGroup.IsChecked==true)
                {
                    BtnOpenFiles.IsEnabled = true;
                    TxtFilePath.IsEnabled = true;
                }
            }

        }
    }
}
