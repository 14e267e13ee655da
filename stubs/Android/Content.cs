// Stand-in for Android.Content, Android.Net, Android.Provider, Android.Content.PM and Android.Util, written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using Android.OS;
using Android.StandIn;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        internal Phone Phone;

        public Context()
        {
            Phone = Phone.Current;
        }

        public Context ApplicationContext
        {
            get { return Phone.Application; }
        }

        public Res.AssetManager Assets
        {
            get { return new Res.AssetManager(Phone); }
        }

        public Java.IO.File FilesDir
        {
            get { return new Java.IO.File(Phone.FilesDirectory); }
        }

        public Looper MainLooper
        {
            get { return Phone.MainLooper; }
        }

        public Res.Resources Resources
        {
            get { return new Res.Resources(Phone); }
        }

        public virtual void StartActivity(Intent intent)
        {
            Phone.StartActivity(intent, null, -1);
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public interface IParcelable
    {
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";

        readonly Dictionary<string, object> _Extras = new Dictionary<string, object>();

        /// <summary>
        /// The context argument is ignored and only the type is kept. Android builds the component
        /// from the context's package and the class.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; set; }
        public Type Component { get; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; private set; }

        public Intent SetType(string type)
        {
            // Data is left as it was, whereas Android's setType also clears any data set before.
            Type = type;
            return this;
        }

        public Intent PutExtra(string name, IParcelable value)
        {
            _Extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            _Extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name)
        {
            return _Extras.TryGetValue(name, out var value) ? value as string : null;
        }

        internal object GetExtra(string name)
        {
            return _Extras.TryGetValue(name, out var value) ? value : null;
        }
    }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
        readonly Phone _Phone;

        internal AssetManager(Phone phone)
        {
            _Phone = phone;
        }

        public Stream Open(string fileName)
        {
            // The file is read from an Assets folder under the app directory on disk, not from the
            // app package as on Android.
            return File.OpenRead(Path.Combine(_Phone.AppDirectory, "Assets", fileName));
        }
    }

    public class Resources
    {
        internal Resources(Phone phone)
        {
            DisplayMetrics = new Android.Util.DisplayMetrics { WidthPixels = phone.ScreenWidth, HeightPixels = phone.ScreenHeight };
        }

        public Android.Util.DisplayMetrics DisplayMetrics { get; }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
    }

    public interface IAttributeSet
    {
        string GetAttributeValue(string namespaceUri, string name);
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.Content.IParcelable
    {
        Uri(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri(file.AbsolutePath);
        }
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }
}
