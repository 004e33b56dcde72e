/*
 * A one-way WPF converter that maps a percentage to a colour string for binding. Values from 0 to
 * below 60 get the first colour, 60 to below 80 the second, and 80 or more the third. Null or
 * negative values give null, and ConvertBack is not supported.
 */
using System;
using System.Windows.Data;

namespace Evlelia.Maintenance.Util
{
   public class PerToColorConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
      {
         if (value != null)
         {
            // The bound value must be a boxed double; an int or a string throws
            // InvalidCastException here.
            double per = (double)value;
            // The ranges meet without gaps: 59.9 gives the first colour, 60 and 75 the second, 80
            // the third. A value such as -5 matches none of them and returns null.
            if (0 <= per && per < 60)
            {
               return "#07FF0A";
            }
            if (60 <= per && per < 80)
            {
               return "#00ACFF";
            }
            if (80 <= per)
            {
               return "#FE0100";
            }
         }
         return null;
      }

      public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
      {
         throw new NotSupportedException();
      }
   }
}
