// Stand-in for Android.Media's MediaPlayer and Google Play ads (Android.Gms.Ads), written for this project: the phone prints what would play or show.
using System;
using Android.Content;
using Android.Views;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        readonly Context _Context;
        readonly string _Name;

        MediaPlayer(Context context, string name)
        {
            _Context = context;
            _Name = name;
        }

        public event EventHandler Completion;

        public static MediaPlayer Create(Context context, int resid)
        {
            return new MediaPlayer(context, context.Phone.Resources.Name("Raw", resid));
        }

        /// <summary>The sounds are blank, so playback completes at once, on the main thread.</summary>
        public void Start()
        {
            _Context.Phone.Print("sound " + _Name);
            _Context.Phone.MainLooper.Post(() => Completion?.Invoke(this, EventArgs.Empty), 0, null);
        }

        public void Release()
        {
        }
    }
}

namespace Android.Gms.Ads
{
    public class AdSize : Java.Lang.Object
    {
        public static readonly AdSize Banner = new AdSize("BANNER");
        public static readonly AdSize LargeBanner = new AdSize("LARGE_BANNER");
        public static readonly AdSize Leaderboard = new AdSize("LEADERBOARD");

        readonly string _Name;

        AdSize(string name)
        {
            _Name = name;
        }

        public override string ToString()
        {
            return _Name;
        }
    }

    public class AdRequest : Java.Lang.Object
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    /// <summary>A plain stand-in: it shows its size and whether a request was loaded, and serves nothing.</summary>
    public class AdView : ViewGroup
    {
        bool _Loaded;

        public AdView(Context context) : base(context)
        {
        }

        public AdSize AdSize { get; set; }
        public string AdUnitId { get; set; }

        public void LoadAd(AdRequest request)
        {
            _Loaded = request != null;
        }

        internal override string Describe()
        {
            return "ad " + AdSize + (_Loaded ? "" : " (not loaded)");
        }
    }
}
