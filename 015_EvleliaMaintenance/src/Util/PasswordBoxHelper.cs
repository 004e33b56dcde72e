/*
 * Attached properties that let a PasswordBox's text take part in data binding. Password holds the
 * bound copy of the text. Attach subscribes the box's PasswordChanged event so that user edits are
 * copied into Password. IsUpdating is a per-box guard that stops that copy from being written back
 * into the box.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evlelia.Maintenance.Util
{
    /// <summary>
    /// 定义PasswordBox绑定属性帮助类，PasswordBox控件提供了Password只读属性，
    /// 所以无法直接绑定，使用这个帮助类后，即可直接在页面的PasswordBox中进行绑定
    /// 绑定方法：使用的控件必须引用Hammer.Maintenance.Util命名空间
    /// 然后使用<PasswordBox util:PasswordBoxHelper.Attach=”True”
    /// util:PasswordBoxHelper.Password=”{Binding Credentials.Password, Mode=TwoWay}” />
    /// </summary>
    public class PasswordBoxHelper
    {
        /// <summary>
        /// The default value is an empty string, and each change runs OnPasswordPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty =
           DependencyProperty.RegisterAttached("Password", typeof(string), typeof(PasswordBoxHelper), new FrameworkPropertyMetadata(string.Empty, OnPasswordPropertyChanged));

        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(bool), typeof(PasswordBoxHelper), new PropertyMetadata(false, Attach));

        /// <summary>
        /// True only while PasswordChanged runs; with no metadata given, it defaults to false.
        /// </summary>
        public static readonly DependencyProperty IsUpdatingProperty =
           DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(PasswordBoxHelper));

        public static void SetPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordProperty, value);
        }

        public static string GetPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(PasswordProperty);
        }

        public static void SetAttach(DependencyObject dp, bool value)
        {
            dp.SetValue(AttachProperty, value);
        }

        public static bool GetAttach(DependencyObject dp)
        {
            return (bool)dp.GetValue(AttachProperty);
        }

        public static bool GetIsUpdating(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsUpdatingProperty);
        }

        public static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }

        ///定义绑定属性发生改变时执行的方法，该方法在页面中绑定的ViewModel属性发生改变时触发
        public static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // sender must be a PasswordBox. The handler is removed before the box's Password is
            // assigned, so that assignment doesn't raise a copy back into this property, and is
            // added again afterwards. Because it is re-added here, edits are copied back after any
            // change to Password, even if Attach was never set.
            PasswordBox passwordBox = sender as PasswordBox;
            //绑定属性发生改变时，取消PasswordBox的PasswordChanged事件
            passwordBox.PasswordChanged -= PasswordChanged;

            if (!GetIsUpdating(passwordBox))
            {
                //将页面绑定元素的属性值赋值给PasswordBox的Password属性
                passwordBox.Password = (string)e.NewValue;
            }
            //重新订阅PassWordBox的PasswordChanged事件
            passwordBox.PasswordChanged += PasswordChanged;
        }

        ///定义Attach方法，该方法的执行时机为SetValue器第一次初始化并且值发生改变时
        private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Targets that aren't a PasswordBox are ignored. Removing the handler when the old
            // value is true and adding it when the new value is true keeps this method to at most
            // one subscription as Attach is toggled.
            PasswordBox passwordBox = sender as PasswordBox;
            if (passwordBox == null)
            {
                return;
            }

            //当Attach方法第一次执行时，判断新值和老值是否相同，如果不相同，订阅PassWordBox的PasswordChanged事件
            if ((bool)e.OldValue)
            {
                passwordBox.PasswordChanged -= PasswordChanged;
            }

            if ((bool)e.NewValue)
            {
                passwordBox.PasswordChanged += PasswordChanged;
            }
        }

        /// <summary>
        /// 定义PasswordChanged事件的订阅方法
        /// </summary>
        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            //页面触发PasswordChanged事件后，将PasswordBox的IsUpdating属性赋值为True，保证在把Password写回绑定属性的过程中，
            //OnPasswordPropertyChanged方法不会重新给PasswordBox.Password赋值
            PasswordBox passwordBox = sender as PasswordBox;
            // Order matters: IsUpdating must be true while SetPassword runs, because SetPassword
            // triggers OnPasswordPropertyChanged, which then skips rewriting the box's text. It is
            // cleared afterwards so that later changes from the view model reach the box.
            SetIsUpdating(passwordBox, true);
            SetPassword(passwordBox, passwordBox.Password);
            SetIsUpdating(passwordBox, false);
        }
    }
}
