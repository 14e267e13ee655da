using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.FullFragging.Fragments;

namespace WhatsItSay.Droid.Views.Fragments
{
   /// <summary>
   /// One tile of the board, bound to its TileBoxViewModel; a tap raises the tile's Clicked.
   /// </summary>
   public class TileBoxFragment : MvxFragment
   {
      int _Height;
      int _Width;

      public void ResizeParameters(int width, int height)
      {
         _Width = width;
         _Height = height;
      }

      public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
      {
         base.OnCreateView(inflater, container, savedInstanceState);

         View rootView = this.BindingInflate(Resource.Layout.TileBox, null);
         rootView.LayoutParameters.Width = _Width;
         rootView.LayoutParameters.Height = _Height;

         return rootView;
      }
   }
}
