// Stand-in for Android.Views, written for this project: views are plain objects inflated from the app's layout files.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.StandIn;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public interface IViewParent
    {
        void RequestChildFocus(View child, View focused);
    }

    public class View : Java.Lang.Object
    {
        EventHandler _Click;

        public View(Context context)
        {
            Context = context;
            // New views get wrap-content layout parameters here; Android leaves them null until
            // they are set or the view is added to a parent.
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        }

        public Context Context { get; }
        public int Id { get; set; }
        public bool Enabled { get; set; } = true;
        public bool HasFocus { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public IViewParent Parent { get; internal set; }
        public ViewStates Visibility { get; set; }
        public Android.Graphics.Color? BackgroundColor { get; private set; }

        public event EventHandler Click
        {
            add { _Click += value; }
            remove { _Click -= value; }
        }

        internal bool Clickable
        {
            get { return _Click != null; }
        }

        public bool PerformClick()
        {
            _Click?.Invoke(this, EventArgs.Empty);
            return _Click != null;
        }

        public void BringToFront()
        {
            (Parent as ViewGroup)?.MoveToFront(this);
        }

        public T FindViewById<T>(int id) where T : View
        {
            // A view with the id that is not a T is skipped and the search goes on; Android's
            // search stops at the first view with the id.
            return Descendants().OfType<T>().FirstOrDefault(v => v.Id == id);
        }

        public View FindViewById(int id)
        {
            return FindViewById<View>(id);
        }

        /// <summary>
        /// This is empty here; Android schedules a new layout pass.
        /// </summary>
        public void RequestLayout()
        {
        }

        public void SetBackgroundColor(Android.Graphics.Color color)
        {
            BackgroundColor = color;
        }

        /// <summary>This view, then every view inside it, in layout order.</summary>
        internal virtual IEnumerable<View> Descendants()
        {
            yield return this;
        }

        /// <summary>What the phone's show prints for this view's text or value.</summary>
        internal virtual string Describe()
        {
            return null;
        }
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> _Children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount
        {
            get { return _Children.Count; }
        }

        public View GetChildAt(int index)
        {
            return _Children[index];
        }

        public virtual void AddView(View child)
        {
            // A child that already has a parent is added anyway here; Android throws
            // IllegalStateException.
            _Children.Add(child);
            child.Parent = this;
        }

        public virtual void RemoveView(View child)
        {
            if (_Children.Remove(child)) child.Parent = null;
        }

        public void RemoveAllViews()
        {
            foreach (var child in _Children.ToList()) RemoveView(child);
        }

        public void RequestChildFocus(View child, View focused)
        {
            // Only the focused view gets HasFocus here; in Android, HasFocus is also true on each
            // of its ancestors.
            foreach (var view in Descendants()) view.HasFocus = false;
            focused.HasFocus = true;
        }

        internal void MoveToFront(View child)
        {
            if (_Children.Remove(child)) _Children.Add(child);
        }

        internal override IEnumerable<View> Descendants()
        {
            yield return this;
            foreach (var child in _Children.ToList())
                foreach (var view in child.Descendants())
                    yield return view;
        }

        public class LayoutParams
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public class LayoutInflater
    {
        readonly Context _Context;

        LayoutInflater(Context context)
        {
            _Context = context;
        }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            return Inflate(resource, root, attachToRoot, null);
        }

        /// <summary>
        /// Stand-in hook for a binding library's inflater factory: viewCreated sees each view with
        /// the attributes its layout gave it.
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot, Action<View, IAttributeSet> viewCreated)
        {
            var view = LayoutFiles.Inflate(_Context, resource, viewCreated);
            if (root != null && attachToRoot) root.AddView(view);
            // The inflated view is returned even when it was attached; Android returns root in
            // that case.
            return view;
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        string Title { get; }
        bool IsVisible { get; }
        IMenuItem SetVisible(bool visible);
    }

    public interface IMenu
    {
        IMenuItem FindItem(int id);
    }

    internal class MenuItem : IMenuItem
    {
        public int ItemId { get; set; }
        public string Title { get; set; }
        public bool IsVisible { get; set; } = true;

        public IMenuItem SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }
    }

    internal class Menu : IMenu
    {
        internal readonly List<MenuItem> Items = new List<MenuItem>();

        public IMenuItem FindItem(int id)
        {
            return Items.FirstOrDefault(i => i.ItemId == id);
        }
    }

    public class MenuInflater
    {
        readonly Context _Context;

        public MenuInflater(Context context)
        {
            _Context = context;
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            LayoutFiles.InflateMenu(_Context, menuRes, (Menu)menu);
        }
    }
}
