using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using WhatsItSay.Core.ViewModels;
using WhatsItSay.Droid.Utility;
using WhatsItSay.Droid.Views.Fragments;

namespace WhatsItSay.Droid.Views
{
   /// <summary>
   /// Screen for editing a stored player: rename (humans only, unless debug), save, delete, and a
   /// stock avatar as its photo.
   /// </summary>
   [Activity(Label = "EditPlayer", Icon = "@drawable/TransparentIcon")]
   public class EditPlayer : ActivityBaseFragmentActivity
   {
      EditText _Name;
      EditPlayerViewModel _ViewModel;

      protected override void OnCreate(Bundle savedInstanceState)
      {
         base.OnCreate(savedInstanceState);

#if DEBUG
         // Debug builds let a robot's name be edited too.
         ((EditPlayerViewModel)ViewModel).IsDebug = true;
#endif

         SetContentView(Resource.Layout.EditPlayer);

         _ViewModel = (EditPlayerViewModel)ViewModel;

         CreateAdView(Resource.Id.adView);

         _Name = FindViewById<EditText>(Resource.Id.txtName);
      }

      public override bool OnCreateOptionsMenu(IMenu menu)
      {
         MenuInflater menuInflater = new MenuInflater(this);
         menuInflater.Inflate(Resource.Menu.EditPlayerOptions, menu);

         return true;
      }

      public override bool OnOptionsItemSelected(IMenuItem item)
      {
         switch (item.ItemId)
         {
            case (Resource.Id.actionbar_addphoto):

               GetAvatarPhoto();

               break;

            case (Resource.Id.actionbar_deleteplayer):

               PlayerDelete();

               break;

            case (Resource.Id.actionbar_save):

               PlayerSave();

               break;
         }

         return base.OnOptionsItemSelected(item);
      }

      void GetAvatarPhoto()
      {
         AvatarSelectionFragment avatarSelection = new AvatarSelectionFragment() { ViewModel = _ViewModel };
         avatarSelection.SupportFragmentManager = SupportFragmentManager;

         avatarSelection.Complete += (s1, e1) =>
            {
               if (!avatarSelection.Canceled)
               {
                  SavePhoto(avatarSelection.SelectedPhoto);
               }

               FragmentTransaction ft = FragmentManager.BeginTransaction();
               ft.Remove(avatarSelection);
               ft.Commit();
            };

         FragmentTransaction fragmentTransaction = FragmentManager.BeginTransaction();
         fragmentTransaction.Add(Resource.Id.avatarSelectionFrameLayout, avatarSelection, "AvatarSelection");
         fragmentTransaction.Commit();
      }

      void PlayerDelete()
      {
         MsgDialog.YesNo(this, "Are you sure you want to delete this player?", "Delete Player",
            (s1, e1) =>
            {
               try
               {
                  _ViewModel.DeletePlayer();
               }
               catch (System.Exception ex)
               {
                  MsgDialog.Info(this, ex.Message, "Error",
                           (s3, e3) => { });
               }
            },
            (s2, e2) => { return; });
      }

      /// <summary>
      /// The "--select player--" entry is no stored player, so there is nothing to save.
      /// </summary>
      void PlayerSave()
      {
         if (_ViewModel.SelectedPlayer.PlayerID == -1)
         {
            MsgDialog.Info(this, "Please select a player.", "Input Error",
                     (s, e) => { return; });

            return;
         }

         _ViewModel.SelectedPlayer.Name = _Name.Text;

         try
         {
            _ViewModel.SaveChanges();

            Toast.MakeText(this, "Saved", ToastLength.Short).Show();
         }
         catch (System.Exception ex)
         {
            MsgDialog.Info(this, ex.Message, "Input Error",
                  (s, e) => { return; });
         }
      }

      void SavePhoto(byte[] photo)
      {
         _ViewModel.SelectedPlayer.Image = photo;

         PlayerSave();
      }
   }
}
