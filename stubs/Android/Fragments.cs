// Stand-in for what Android's two fragment kinds (Android.App and the support library) share, written for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;

namespace Android.StandIn
{
    public abstract class FragmentBase : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }
        public int Id { get; internal set; }
        public string Tag { get; internal set; }
        public View View { get; internal set; }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnDestroyView()
        {
        }
    }

    public abstract class FragmentManagerBase : Java.Lang.Object
    {
        readonly List<FragmentBase> _Fragments = new List<FragmentBase>();

        protected FragmentManagerBase(Activity activity)
        {
            Activity = activity;
            activity.FragmentManagers.Add(this);
        }

        internal Activity Activity { get; }

        internal FragmentBase FindByTag(string tag)
        {
            return _Fragments.LastOrDefault(f => f.Tag == tag);
        }

        internal FragmentBase FindById(int id)
        {
            return _Fragments.LastOrDefault(f => f.Id == id);
        }

        /// <summary>Creates the fragment's view and adds it into the container, as a transaction's add does.</summary>
        internal void Attach(int containerViewId, FragmentBase fragment, string tag)
        {
            var container = Activity.FindViewById<ViewGroup>(containerViewId);
            // Android reports a missing container with an IllegalArgumentException, not an
            // InvalidOperationException.
            if (container == null)
                throw new InvalidOperationException("No view found for id " + containerViewId + " for fragment " + fragment.GetType().Name);
            fragment.Activity = Activity;
            fragment.Id = containerViewId;
            fragment.Tag = tag;
            _Fragments.Add(fragment);
            fragment.View = fragment.OnCreateView(Activity.LayoutInflater, container, null);
            if (fragment.View != null) container.AddView(fragment.View);
        }

        internal void Detach(FragmentBase fragment)
        {
            if (!_Fragments.Remove(fragment)) return;
            (fragment.View?.Parent as ViewGroup)?.RemoveView(fragment.View);
            fragment.OnDestroyView();
            fragment.View = null;
        }

        internal void DestroyAll()
        {
            foreach (var fragment in _Fragments.ToList()) Detach(fragment);
        }
    }

    public abstract class FragmentTransactionBase : Java.Lang.Object
    {
        internal readonly List<Action> Ops = new List<Action>();

        protected FragmentTransactionBase(FragmentManagerBase manager)
        {
            Manager = manager;
        }

        internal FragmentManagerBase Manager { get; }

        /// <summary>
        /// Android's commit only schedules the operations for a later turn of the main thread, and
        /// returns a negative number unless the transaction was added to the back stack; this stub
        /// runs them at once and always returns 0.
        /// </summary>
        public int Commit()
        {
            foreach (var op in Ops) op();
            Ops.Clear();
            return 0;
        }
    }
}
