/*
 * Value converters for the screens' bindings: two multi-value converters shorten the first bound
 * value to ten characters plus "...", and four single-value converters map the emptiness of text,
 * or a bool, onto Visibility. All of them convert one way only; each ConvertBack throws
 * NotImplementedException, so their bindings must be OneWay.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace Evlelia.CommonTools.FtpClientMvvm.Model
{
    /// <summary>
    /// 字符串截断转化器
    /// </summary>
    public class SubstringConverter : IMultiValueConverter
    {
        public object Convert(Object[] value, Type targetType, Object parameter,
                              System.Globalization.CultureInfo culture)
        {
            string str = "";
            int length = 10;
            // Only value[0] is used, so the binding needs at least one value; null becomes "" and
            // other objects go through ToString. A 15-character "abcdefghijklmno" gives
            // "abcdefghij..."; a value of exactly ten characters is returned unchanged.
            if ((value[0] ?? "").ToString().Length > length)
            {
                str = (value[0] ?? "").ToString().Substring(0, length) + "...";
            }
            else
            {
                str = (value[0] ?? "").ToString();
            }
            return str;
        }

        #region IMultiValueConverter 成员

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// 字符串截断转化器
    /// </summary>
    public class Substring7Converter : IMultiValueConverter
    {
        public object Convert(Object[] value, Type targetType, Object parameter,
                              System.Globalization.CultureInfo culture)
        {
            string str = "";
            // Same ten-character cut as SubstringConverter: "0123456789AB" gives "0123456789...".
            int length = 10;
            //UI中列宽一个英文字母占5，个汉字占10
            if ((value[0] ?? "").ToString().Length > length)
            {
                str = (value[0] ?? "").ToString().Substring(0, length) + "...";
            }
            else
            {
                str = (value[0] ?? "").ToString();
            }
            return str;
        }

        #region IMultiValueConverter 成员

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// 输入字符串判断，如果输入框没有值，用户名前边的提示显示 Convert
    /// 如果有输入值，提示就要隐藏
    /// </summary>
    public class TextToVisable : IValueConverter
    {
        /// <summary>
        /// 将输入框的值转换为Visiable属性使用
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null and "" both give Visible, which shows the hint; any other value, even "0" or a
            // single space, gives Collapsed.
            if (String.IsNullOrEmpty((value ?? "").ToString()))
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// 输入字符串判断，如果输入框没有值，用户名前边的提示显示 Convert
    /// 如果有输入值，提示就要隐藏
    /// </summary>
    public class ComboxToVisable : IValueConverter
    {
        /// <summary>
        /// 将输入框的值转换为Visiable属性使用
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Same result as TextToVisable: a null or empty selection shows the hint, and anything
            // whose ToString is non-empty hides it.
            if (value == null || String.IsNullOrEmpty((value ?? "").ToString()))
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Bool值转换为Visiable属性
    /// </summary>
    public class BoolToVisable : IValueConverter
    {
        /// <summary>
        /// bool值转换为Visiable属性
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility flag = Visibility.Visible;
            // true gives Visible and false gives Collapsed; the unboxing cast throws for null or
            // any non-bool value, so the source must be a bool.
            if (!(bool)value)
            {
                flag = Visibility.Collapsed;
            }
            return flag;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Bool值转换为Visiable属性
    /// </summary>
    public class NewBoolToVisable : IValueConverter
    {
        /// <summary>
        /// bool值转换为Visiable属性
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility flag = Visibility.Visible;
            // Inverse of BoolToVisable: true gives Collapsed and false gives Visible, with the
            // same bool-only rule.
            if ((bool)value)
            {
                flag = Visibility.Collapsed;
            }
            return flag;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
