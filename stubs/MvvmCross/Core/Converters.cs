// Stand-in for MvvmCross's value converters and their registry (MvvmCross.Platform.Converters), written for this project.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MvvmCross.Platform.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert((TFrom)value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertBack((TTo)value, targetType, parameter, culture);
        }

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>The converters that bindings find by name.</summary>
    public static class MvxValueConverterRegistry
    {
        static readonly Dictionary<string, IMvxValueConverter> _Converters = new Dictionary<string, IMvxValueConverter>();

        public static void AddOrOverwrite(string name, IMvxValueConverter converter)
        {
            lock (_Converters) _Converters[name] = converter;
        }

        /// <summary>A converter class is named after its binding name plus "ValueConverter" or "Converter".</summary>
        public static void AddOrOverwriteFrom(Type converterType)
        {
            string name = converterType.Name;
            foreach (var suffix in new[] { "ValueConverter", "Converter" })
                if (name.EndsWith(suffix))
                {
                    name = name.Substring(0, name.Length - suffix.Length);
                    break;
                }
            AddOrOverwrite(name, (IMvxValueConverter)Activator.CreateInstance(converterType));
        }

        public static IMvxValueConverter Find(string name)
        {
            IMvxValueConverter converter;
            lock (_Converters)
                if (_Converters.TryGetValue(name, out converter))
                    return converter;
            throw new KeyNotFoundException("No value converter named " + name);
        }
    }
}
