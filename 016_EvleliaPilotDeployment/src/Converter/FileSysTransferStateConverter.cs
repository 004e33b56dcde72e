/*
 * Turns a transfer state code into a display label and back again. Convert matches the string form
 * of the value against the codes 0, 1 and 2, so the int 1 and the string "1" give the same label.
 * ConvertBack matches the exact label text listed in its switch and returns the code as a string,
 * not as a number. Null or any unlisted input gives an empty string in both directions.
 */
using System;
using System.Windows.Data;

namespace Evlelia.PilotDeployment.Converter
{
    public class FileSysTransferStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String strResult = "";
            if (value == null)
            {
                return strResult;
            }
            string temp = value.ToString().ToLower();
            switch (temp)
            {
                case "0":
                    {
                        strResult = "传输中";
                        break;
                    }
                case "1":
                    {
                        strResult = "成功";
                        break;
                    }
                case "2":
                    {
                        strResult = "失败";
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return strResult;
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A string code is returned, so a two-way binding writes "0", "1" or "2" into the
            // source property, or an empty string for an unknown label.
            string strResult = string.Empty;
            if (value == null)
            {
                return strResult;
            }
            string temp = value.ToString();
            switch (temp)
            {
                case "传输中":
                    {
                        strResult = "0";
                        break;
                    }
                case "成功":
                case "完成":
                    {
                        strResult = "1";
                        break;
                    }
                case "失败":
                    {
                        strResult = "2";
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return strResult;
        }
    }
}
