/*
 * Supplies a ViewPager with fragments built from a list of FragmentInfo entries. Count and GetItem
 * both walk that same sequence by position, so it should not change while the pager is showing it.
 * GetItem always creates an AvatarPhotoFragment and binds it to the entry's ViewModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Support.V4.App;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Object = Java.Lang.Object;
using WhatsItSay.Droid.Adapters;
using WhatsItSay.Droid.Views.Fragments;

namespace WhatsItSay.Droid.Adapters
{
   
    public class MvxViewPagerFragmentAdapter : FragmentPagerAdapter
    {
        private readonly Context _context;

        public MvxViewPagerFragmentAdapter(Context context, FragmentManager fragmentManager, IEnumerable<FragmentInfo> fragments)
            : base(fragmentManager)
        {
            _context = context;
            Fragments = fragments;
        }

        public IEnumerable<FragmentInfo> Fragments { get; private set; }

        public class FragmentInfo
        {
            public Type FragmentType { get; set; }
            public IMvxViewModel ViewModel { get; set; }
        }

        public override int Count
        {
            get
            {
                // Count() enumerates the sequence again on each call unless it is already a
                // collection.
                return Fragments.Count();
            }
        }

        public override global::Android.Support.V4.App.Fragment GetItem(int position)
        {
  
            try
            {
                // ElementAt throws for a position outside the sequence, and the catch below turns
                // that into a null result.
                FragmentInfo fragmentInfo = Fragments.ElementAt(position);

                return new AvatarPhotoFragment() { DataContext = fragmentInfo.ViewModel };
           
            }
            catch (Exception)
            {
                return null;
            }

        

        }

        /// <summary>
        /// Builds a Java-style class name from a .NET type. For example,
        /// WhatsItSay.Droid.Views.Fragments.AvatarPhotoFragment gives
        /// "whatsitsay.droid.views.fragments.AvatarPhotoFragment". A type with no namespace gives
        /// just its Name, with no leading dot.
        /// </summary>
        protected virtual string FragmentJavaName(Type fragmentType)
        {
            var ns = fragmentType.Namespace ?? "";
            if (ns.Length > 0)
                ns = ns.ToLowerInvariant() + ".";
            return ns + fragmentType.Name;
        }
    }

}
