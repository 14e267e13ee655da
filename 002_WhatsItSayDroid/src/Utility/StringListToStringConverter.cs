/*
 * MvvmCross binding converter that joins a string list into one string, adding a line terminator
 * after each item. For example, ["a","b"] becomes "a\nb\n", and an empty list becomes "".
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Widget;
using MvvmCross.Platform.Converters;

namespace WhatsItSay.Droid.Utility
{
    public class StringListToStringConverter : MvxValueConverter<List<string>, string>
    {
        protected override string Convert(List<string> value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var sb = new StringBuilder();
            foreach (string s in value)
            {
                sb.AppendLine(s);
            }
            return sb.ToString();
        }
    }
}
