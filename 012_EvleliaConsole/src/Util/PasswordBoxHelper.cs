/*
 * Lets a PasswordBox's password take part in WPF data binding through an attached Password
 * property, since the box's own Password is not a dependency property. Setting Attach to true
 * subscribes to the box's PasswordChanged event. Each edit by the user then copies the box's text
 * into the attached property while IsUpdating is true. When the attached property changes, its
 * callback writes the new value into the box only if IsUpdating is false, so a value that came
 * from the box is not written back into it.
 */
using System.Windows;
using System.Windows.Controls;
namespace Evlelia.Console.Util
{
    public class PasswordBoxHelper
    {
        /// <summary>
        /// Defaults to an empty string; OnPasswordPropertyChanged runs on every change of the
        /// value.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.RegisterAttached("Password", typeof(string), typeof(PasswordBoxHelper), new FrameworkPropertyMetadata(string.Empty, OnPasswordPropertyChanged));

        /// <summary>
        /// The callback fires only on an actual change, so leaving the default false or setting
        /// false again subscribes nothing.
        /// </summary>
        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(bool), typeof(PasswordBoxHelper), new PropertyMetadata(false, Attach));

        /// <summary>
        /// True only while PasswordChanged is pushing the box's own text into the attached
        /// property.
        /// </summary>
        public static readonly DependencyProperty IsUpdatingProperty =
            DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(PasswordBoxHelper));

        public static void SetAttach(DependencyObject dp, bool value)
        {
            dp.SetValue(AttachProperty, value);
        }

        public static bool GetAttach(DependencyObject dp)
        {
            return (bool)dp.GetValue(AttachProperty);
        }

        public static string GetPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordProperty, value);
        }

        public static bool GetIsUpdating(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsUpdatingProperty);
        }

        public static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }

        public static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var passwordBox = sender as PasswordBox;
            // Removing the handler before the write stops the box's own PasswordChanged from
            // calling back into SetPassword during the assignment; removing before adding also
            // keeps this path to a single subscription.
            passwordBox.PasswordChanged -= PasswordChanged;

            if (!GetIsUpdating(passwordBox))
            {
                passwordBox.Password = (string)e.NewValue;
            }
            passwordBox.PasswordChanged += PasswordChanged;
        }

        private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var passwordBox = sender as PasswordBox;

            if (passwordBox == null)
                return;

            // Unsubscribes on a change from true to false and subscribes on a change from false to
            // true, so toggling Attach does not stack handlers.
            if ((bool)e.OldValue)
            {
                passwordBox.PasswordChanged -= PasswordChanged;
            }
            if ((bool)e.NewValue)
            {
                passwordBox.PasswordChanged += PasswordChanged;
            }
        }

        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = sender as PasswordBox;
            // The flag is raised around SetPassword so that OnPasswordPropertyChanged sees the
            // change as coming from the box and leaves passwordBox.Password untouched.
            SetIsUpdating(passwordBox, true);
            SetPassword(passwordBox, passwordBox.Password);
            SetIsUpdating(passwordBox, false);
        }

    }
}
