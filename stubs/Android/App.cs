// Stand-in for Android.App (activities, fragments, dialogs), written for this project; the phone drives the lifecycle.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.StandIn;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
    }

    public enum Result { Canceled = 0, Ok = -1 }

    public class ActionBar
    {
        public bool DisplayHomeAsUpEnabled { get; private set; } = true;

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
            DisplayHomeAsUpEnabled = showHomeAsUp;
        }
    }

    public class Activity : Context
    {
        internal readonly List<FragmentManagerBase> FragmentManagers = new List<FragmentManagerBase>();
        internal readonly ViewGroup Decor;
        internal Menu OptionsMenu;

        public Activity()
        {
            Decor = new ViewGroup(this);
            FragmentManager = new FragmentManager(this);
        }

        public ActionBar ActionBar { get; } = new ActionBar();
        public FragmentManager FragmentManager { get; }
        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        public LayoutInflater LayoutInflater { get { return LayoutInflater.From(this); } }
        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void SetContentView(int layoutResID)
        {
            SetContentView(LayoutInflater.Inflate(layoutResID, null));
        }

        public virtual void SetContentView(View view)
        {
            Decor.RemoveAllViews();
            Decor.AddView(view);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Decor.FindViewById<T>(id);
        }

        public View FindViewById(int id)
        {
            return Decor.FindViewById<View>(id);
        }

        public override void StartActivity(Intent intent)
        {
            Phone.StartActivity(intent, this, -1);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Phone.StartActivity(intent, this, requestCode);
        }

        public void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            Phone.Finish(this);
        }

        /// <summary>
        /// This always passes a null Bundle, so OnCreate never sees saved state. Android passes the
        /// saved state when it recreates an activity.
        /// </summary>
        internal void PerformCreate() { OnCreate(null); }
        internal void PerformStart() { OnStart(); }
        internal void PerformResume() { OnResume(); }
        internal void PerformPause() { OnPause(); }
        internal void PerformStop() { OnStop(); }
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) { OnActivityResult(requestCode, resultCode, data); }

        internal void PerformCreateOptionsMenu()
        {
            OptionsMenu = new Menu();
            OnCreateOptionsMenu(OptionsMenu);
        }

        internal void PerformDestroy()
        {
            foreach (var manager in FragmentManagers) manager.DestroyAll();
            OnDestroy();
        }
    }

    public class Fragment : FragmentBase
    {
    }

    public class FragmentManager : FragmentManagerBase
    {
        internal FragmentManager(Activity activity) : base(activity)
        {
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        public Fragment FindFragmentByTag(string tag)
        {
            return (Fragment)FindByTag(tag);
        }

        public Fragment FindFragmentById(int id)
        {
            return (Fragment)FindById(id);
        }
    }

    public class FragmentTransaction : FragmentTransactionBase
    {
        internal FragmentTransaction(FragmentManager manager) : base(manager)
        {
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment)
        {
            return Add(containerViewId, fragment, null);
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            Ops.Add(() => Manager.Attach(containerViewId, fragment, tag));
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            Ops.Add(() => Manager.Detach(fragment));
            return this;
        }
    }

    public class AlertDialog : Java.Lang.Object
    {
        internal readonly Context Owner;
        internal string Title = "";
        internal string Message = "";
        internal bool Cancelable = true;
        internal readonly List<Tuple<string, int, EventHandler<DialogClickEventArgs>>> Buttons = new List<Tuple<string, int, EventHandler<DialogClickEventArgs>>>();

        AlertDialog(Context owner)
        {
            Owner = owner;
        }

        public void Show()
        {
            Owner.Phone.ShowDialog(this);
        }

        public class Builder
        {
            readonly AlertDialog _Dialog;

            public Builder(Context context)
            {
                _Dialog = new AlertDialog(context);
            }

            public Builder SetTitle(string title) { _Dialog.Title = title; return this; }
            public Builder SetMessage(string message) { _Dialog.Message = message; return this; }
            public Builder SetCancelable(bool cancelable) { _Dialog.Cancelable = cancelable; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { return Button(text, -1, handler); }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { return Button(text, -2, handler); }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { return Button(text, -3, handler); }
            /// <summary>
            /// This returns the one dialog the builder has been filling, so a second Create gives
            /// the same object, and later Set calls change it. Android's Builder makes a new
            /// AlertDialog on each Create.
            /// </summary>
            public AlertDialog Create() { return _Dialog; }

            Builder Button(string text, int which, EventHandler<DialogClickEventArgs> handler)
            {
                _Dialog.Buttons.Add(Tuple.Create(text, which, handler));
                return this;
            }
        }
    }
}

namespace Android.Support.V4.App
{
    using Android.StandIn;

    public class Fragment : FragmentBase
    {
    }

    public class FragmentActivity : Android.App.Activity
    {
        public FragmentActivity()
        {
            SupportFragmentManager = new FragmentManager(this);
        }

        public FragmentManager SupportFragmentManager { get; }
    }

    public class FragmentManager : FragmentManagerBase
    {
        internal FragmentManager(Android.App.Activity activity) : base(activity)
        {
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        public Fragment FindFragmentByTag(string tag)
        {
            return (Fragment)FindByTag(tag);
        }
    }

    public class FragmentTransaction : FragmentTransactionBase
    {
        internal FragmentTransaction(FragmentManager manager) : base(manager)
        {
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            Ops.Add(() => Manager.Attach(containerViewId, fragment, tag));
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            Ops.Add(() => Manager.Detach(fragment));
            return this;
        }
    }

    /// <summary>Gives the pager one fragment a page.</summary>
    public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        protected FragmentPagerAdapter(FragmentManager fm)
        {
            FragmentManager = fm;
        }

        internal FragmentManager FragmentManager { get; }

        public abstract Fragment GetItem(int position);
    }
}

namespace Android.Support.V4.View
{
    using Android.Content;
    using Android.Support.V4.App;
    using Android.Views;

    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
    }

    /// <summary>Shows the current page's fragment view as its one child.</summary>
    public class ViewPager : ViewGroup
    {
        PagerAdapter _Adapter;
        int _CurrentItem;

        public ViewPager(Context context) : base(context)
        {
        }

        public PagerAdapter Adapter
        {
            get { return _Adapter; }
            set
            {
                _Adapter = value;
                CurrentItem = 0;
            }
        }

        public int CurrentItem
        {
            get { return _CurrentItem; }
            set
            {
                // The index is stored even when it is out of range, and then no page is shown.
                // Android's ViewPager clamps it to the first or last page.
                _CurrentItem = value;
                RemoveAllViews();
                // Only a FragmentPagerAdapter yields pages here; any other PagerAdapter leaves the
                // pager empty. Android asks any adapter to instantiate the item.
                var adapter = _Adapter as FragmentPagerAdapter;
                if (adapter == null || value < 0 || value >= adapter.Count) return;
                // Each page change asks GetItem for a fragment and calls OnCreateView directly,
                // with no other lifecycle calls and no neighbouring pages kept. Android's
                // FragmentPagerAdapter reuses fragments it has already added.
                Fragment page = adapter.GetItem(value);
                page.Activity = adapter.FragmentManager.Activity;
                var view = page.OnCreateView(LayoutInflater.From(Context), this, null);
                page.View = view;
                if (view != null) AddView(view);
            }
        }

        internal override string Describe()
        {
            return "page " + CurrentItem + " of " + (_Adapter?.Count ?? 0);
        }
    }
}
