/*
 * Lets a PasswordBox's text take part in data binding through an attached Password property,
 * because PasswordBox.Password is not a dependency property. Setting Attach to true subscribes
 * PasswordChanged, which copies typed text into Password. Changes to Password from a binding are
 * pushed back into the box. IsUpdating marks a copy in progress so that the echo back into the box
 * is skipped.
 */
namespace Evlelia.Util
{
    using System.Windows;
    using System.Windows.Controls;

    public class PwdHelperEx
    {
        public static readonly DependencyProperty AttachProperty = DependencyProperty.RegisterAttached("Attach", typeof(bool), typeof(Evlelia.Util.PwdHelperEx), new PropertyMetadata(false, new PropertyChangedCallback(Evlelia.Util.PwdHelperEx.Attach)));
        public static readonly DependencyProperty IsUpdatingProperty = DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(Evlelia.Util.PwdHelperEx));
        /// <summary>
        /// No two-way flag is set in this metadata, so a binding needs Mode=TwoWay to receive the
        /// typed text.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached("Password", typeof(string), typeof(Evlelia.Util.PwdHelperEx), new FrameworkPropertyMetadata(string.Empty, new PropertyChangedCallback(Evlelia.Util.PwdHelperEx.OnPasswordPropertyChanged)));

        public static void SetAttach(DependencyObject dp, bool value)
        {
            dp.SetValue(AttachProperty, value);
        }

        public static bool GetAttach(DependencyObject dp)
        {
            return (bool) dp.GetValue(AttachProperty);
        }

        public static string GetPassword(DependencyObject dp)
        {
            return (string) dp.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordProperty, value);
        }

        public static bool GetIsUpdating(DependencyObject dp)
        {
            return (bool) dp.GetValue(IsUpdatingProperty);
        }

        public static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }

        public static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            if (passwordBox != null)
            {
                // Unhook before writing Password so that the box's own PasswordChanged event does
                // not fire back into this helper.
                passwordBox.PasswordChanged -= new RoutedEventHandler(Evlelia.Util.PwdHelperEx.PasswordChanged);
                // True only while PasswordChanged is copying typed text, when the value already
                // came from the box.
                if (!GetIsUpdating(passwordBox))
                {
                    passwordBox.Password = (string) e.NewValue;
                }
                passwordBox.PasswordChanged += new RoutedEventHandler(Evlelia.Util.PwdHelperEx.PasswordChanged);
            }
        }

        private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            if (passwordBox != null)
            {
                // Removing on the old value and adding on the new keeps at most one subscription
                // from this property as Attach toggles.
                if ((bool) e.OldValue)
                {
                    passwordBox.PasswordChanged -= new RoutedEventHandler(Evlelia.Util.PwdHelperEx.PasswordChanged);
                }
                if ((bool) e.NewValue)
                {
                    passwordBox.PasswordChanged += new RoutedEventHandler(Evlelia.Util.PwdHelperEx.PasswordChanged);
                }
            }
        }

        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox dp = sender as PasswordBox;
            // For example, typing "a" sets Password to "a" while IsUpdating is true, so the
            // callback leaves the box alone before the flag is cleared.
            SetIsUpdating(dp, true);
            SetPassword(dp, dp.Password);
            SetIsUpdating(dp, false);
        }
    }
}
