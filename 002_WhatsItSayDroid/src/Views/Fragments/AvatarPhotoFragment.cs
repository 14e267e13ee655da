/*
 * Fragment whose view is the AvatarPhoto layout, inflated through MvvmCross binding so the
 * layout's bindings resolve against this fragment's view model.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;

using WhatsItSay.Core.ViewModels;

namespace WhatsItSay.Droid.Views.Fragments
{
   public class AvatarPhotoFragment : MvxFragment
   {
      public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
      {
         View view = base.OnCreateView(inflater, container, savedInstanceState);

         View rootView = this.BindingInflate(Resource.Layout.AvatarPhoto, null);

         return rootView;
      }
   }
}
