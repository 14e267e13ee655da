// Stand-in for the MvvmCross Color, Visibility and Json plugins, written for this project.
using System;
using System.Globalization;
using Android.Graphics;
using Android.Views;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.Plugins;
using MvvmCross.Platform.UI;

namespace MvvmCross.Plugins.Color
{
    /// <summary>Gives bindings the NativeColor converter.</summary>
    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded()
        {
            MvxValueConverterRegistry.AddOrOverwrite("NativeColor", new MvxNativeColorValueConverter());
        }
    }

    public class MvxNativeColorValueConverter : MvxValueConverter<MvxColor, Android.Graphics.Color>
    {
        protected override Android.Graphics.Color Convert(MvxColor value, Type targetType, object parameter, CultureInfo culture)
        {
            return new Android.Graphics.Color(value.R, value.G, value.B, value.A);
        }
    }
}

namespace MvvmCross.Plugins.Visibility
{
    /// <summary>Gives bindings the Visibility and InvertedVisibility converters.</summary>
    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded()
        {
            MvxValueConverterRegistry.AddOrOverwrite("Visibility", new MvxVisibilityValueConverter(false));
            MvxValueConverterRegistry.AddOrOverwrite("InvertedVisibility", new MvxVisibilityValueConverter(true));
        }
    }

    public class MvxVisibilityValueConverter : IMvxValueConverter
    {
        readonly bool _Inverted;

        public MvxVisibilityValueConverter(bool inverted)
        {
            _Inverted = inverted;
        }

        /// <summary>True, or anything else that is not null, false or zero, shows the view.</summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool visible = value is bool flag ? flag : value is int number ? number != 0 : value != null;
            return visible != _Inverted ? ViewStates.Visible : ViewStates.Gone;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

namespace MvvmCross.Plugins.Json
{
    /// <summary>Nothing in the app serialises JSON, so loading it registers nothing.</summary>
    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded()
        {
        }
    }
}
