/*
 * Shows each avatar from the view model, which must implement IAvatarProvider, as one ViewPager
 * page: an AvatarPhotoFragment with its own AvatarPhotoViewModel holding that avatar's ID and
 * image. SupportFragmentManager has to be set before the view is created, because the page adapter
 * is built with it. Both buttons set Canceled, and the select button also sets SelectedPhoto,
 * before Complete is raised. A cancel leaves SelectedPhoto holding whatever it held before.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.FullFragging.Fragments;

using WhatsItSay.Core.Models;
using WhatsItSay.Core.ViewModels;
using WhatsItSay.Droid.Adapters;

namespace WhatsItSay.Droid.Views.Fragments
{
   /// <summary>
   /// Pages through the view model's stock avatars; Complete tells the screen, with the chosen
   /// avatar's picture in SelectedPhoto unless Canceled.
   /// </summary>
   public class AvatarSelectionFragment : MvxFragment
   {
      List<Avatar> _Avatars;
      ViewPager _ViewPager;

      public event EventHandler Complete;

      public bool Canceled { get; private set; }
      public byte[] SelectedPhoto { get; private set; }
      public Android.Support.V4.App.FragmentManager SupportFragmentManager { get; set; }

      public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
      {
         base.OnCreateView(inflater, container, savedInstanceState);

         View rootView = this.BindingInflate(Resource.Layout.AvatarSelection, null);

         // The list is copied once, so pager page N and _Avatars[N] are the same avatar while the
         // adapter keeps this order.
         _Avatars = ((IAvatarProvider)ViewModel).Avatars.ToList();
         _ViewPager = rootView.FindViewById<ViewPager>(Resource.Id.avatarViewPager);
         _ViewPager.Adapter = new MvxViewPagerFragmentAdapter(Activity, SupportFragmentManager, _Avatars.Select(avatar =>
            new MvxViewPagerFragmentAdapter.FragmentInfo()
            {
               FragmentType = typeof(AvatarPhotoFragment),
               ViewModel = new AvatarPhotoViewModel() { AvatarID = avatar.AvatarID, Photo = avatar.Image }
            }).ToList());

         rootView.FindViewById<Button>(Resource.Id.avatarSelectButton).Click += (s, e) =>
         {
            Canceled = _Avatars.Count == 0;
            // With three avatars and the pager on its third page, CurrentItem is 2 and
            // SelectedPhoto is _Avatars[2].Image. With no avatars, selecting counts as a cancel
            // and SelectedPhoto is null.
            SelectedPhoto = Canceled ? null : _Avatars[_ViewPager.CurrentItem].Image;
            Complete?.Invoke(this, EventArgs.Empty);
         };
         rootView.FindViewById<Button>(Resource.Id.avatarCancelButton).Click += (s, e) =>
         {
            Canceled = true;
            Complete?.Invoke(this, EventArgs.Empty);
         };

         return rootView;
      }
   }
}
