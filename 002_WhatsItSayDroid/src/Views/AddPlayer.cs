/*
 * Screen for creating or editing a player's name and photo. A photo comes from one of three
 * sources: a picked file (request code 101), the camera (request code 100) or an avatar chosen in
 * a fragment. Every source ends in SavePhoto, which stores the bytes on the view model's Player,
 * inserts or updates the record, and calls SetupActionMenu. SetupActionMenu then shows or hides
 * the menu items and views according to Player.HasImage. _ActionMenu must already be set by
 * OnCreateOptionsMenu before any photo is saved, and the capture objects live from the dispatched
 * intent until OnActivityResult reads them.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V4;

using WhatsItSay.Core.ViewModels;
using WhatsItSay.Droid.Utility;
using WhatsItSay.Droid.Views.Fragments;

namespace WhatsItSay.Droid.Views
{
   [Activity(Label = "AddPlayer", Icon = "@drawable/TransparentIcon")]
   public class AddPlayer : ActivityBaseFragmentActivity
   {
      /// <summary>
      /// Set by OnCreateOptionsMenu and read by SetupActionMenu. Being static, this one field is
      /// shared by every instance of this activity.
      /// </summary>
      static IMenu _ActionMenu;
      TextView _AddPhoto;
      /// <summary>
      /// Created by TakePicture just before the camera intent is sent, and read back by AddPhoto()
      /// when request 100 returns.
      /// </summary>
      CameraCapture _CameraCapture;
      EditText _Name;
      /// <summary>
      /// Created by BrowseForPhoto; when request 101 returns, OnActivityResult loads the chosen
      /// file through it.
      /// </summary>
      ImageFile _ImageFile;
      ImageView _ImageView;
      AddPlayerViewModel _ViewModel;

      protected override void OnCreate(Bundle savedInstanceState)
      {
         base.OnCreate(savedInstanceState);

         SetContentView(Resource.Layout.AddPlayer);

         // The base class supplies ViewModel, and this cast throws if the screen was opened for
         // any other view model type.
         _ViewModel = (AddPlayerViewModel)ViewModel;

         CreateAdView(Resource.Id.adView);

         _Name = FindViewById<EditText>(Resource.Id.txtName);

         _AddPhoto = FindViewById<TextView>(Resource.Id.txtAddPhoto);
         _AddPhoto.Click += AddPhotoTextView_Click;

         _ImageView = FindViewById<ImageView>(Resource.Id.imageView1);
      }

      public override bool OnCreateOptionsMenu(IMenu menu)
      {
         // Kept so that later photo changes can show or hide items without waiting for the menu to
         // be rebuilt.
         _ActionMenu = menu;

         MenuInflater menuInflater = new MenuInflater(this);
         menuInflater.Inflate(Resource.Menu.AddPlayerOptions, menu);

         // This has to run after Inflate, because it looks the items up by id and FindItem finds
         // nothing in an empty menu.
         SetupActionMenu();

         return true;
      }

      public override bool OnOptionsItemSelected(IMenuItem item)
      {
         switch (item.ItemId)
         {
            // SetupActionMenu shows only one of the two add-photo items: addadvphoto when there is
            // no image and addphoto when there is one. Both open the same chooser.
            case (Resource.Id.actionbar_addadvphoto):

               GetPhoto();

               break;

            case (Resource.Id.actionbar_addphoto):

               GetPhoto();

               break;

            case (Resource.Id.actionbar_deleteplayer):

               PlayerDelete();

               break;

            case Resource.Id.actionbar_removephoto:

               RemovePhoto();

               break;

            case (Resource.Id.actionbar_save):

               PlayerSave();

               break;
         }

         // The base call runs for every item, including the ones handled above, so the result
         // comes from the base class.
         return base.OnOptionsItemSelected(item);
      }

      protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
      {
         // Request codes 100 and 101 match those passed by TakePicture and BrowseForPhoto. Any
         // result other than Ok, such as a cancel, changes nothing.
         if ((requestCode == 100) && (resultCode == Result.Ok))
         {
            AddPhoto();
         }
         else
         {
            if ((requestCode == 101) && (resultCode == Result.Ok))
            {
               AddPhoto(data);
            }
         }
      }

      /// <summary>
      /// The capture is kept while the camera app is in front, since OnActivityResult reads its
      /// picture, and disposed when the screen closes.
      /// </summary>
      protected override void OnPause()
      {
         if (_CameraCapture != null && IsFinishing)
         {
            _CameraCapture.Dispose();
         }

         base.OnPause();
      }

      void AddPhoto()
      {
         // LoadPicture fills Photo from the capture. When Photo stays null, no photo is saved and
         // the menu is not refreshed.
         _CameraCapture.LoadPicture();

         if (_CameraCapture.Photo != null)
         {
            SavePhoto(_CameraCapture.Photo);
         }

         // The capture is disposed here after the picture is read, but the field still references
         // it; TakePicture disposes it again before it makes a new one.
         _CameraCapture.Dispose();
      }

      void AddPhoto(Intent data)
      {
         try
         {
            _ImageFile.LoadPicture(this, data);

            SavePhoto(_ImageFile.Photo);
         }
         catch (System.Exception ex)
         {
            // Any failure in loading or saving is shown in a dialog, and the player keeps its
            // previous image.
            MsgDialog.Info(this, ex.Message, "Error", (s1, e1) => { });
         }
      }

      void AddPhotoTextView_Click(object sender, System.EventArgs e)
      {
         GetPhoto();
      }

      void BrowseForPhoto()
      {
         _ImageFile = new ImageFile();

         _ImageFile.DispatchGetFileIntent(this, 101);
      }

      void PlayerDelete()
      {
         // The delete runs only from the Yes callback, and any error it throws is shown rather
         // than propagated. No does nothing.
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

      void GetPhoto()
      {
         // The three callbacks map, in order, to Browse (file picker), Camera and Choose (avatar
         // fragment). Each one catches its own exception and shows it in a dialog.
         MsgDialog.BrowseCameraChoose(this, "Do you want to Browse for a photo, use the Camera or Choose from a set of " +
                              "pictures?", "Get Photo", 
            (s1, e1) =>
            {
               try
               {
                  BrowseForPhoto();
               }
               catch (System.Exception ex)
               {
                  MsgDialog.Info(this, ex.Message, "Error", (s11, e11) => { });
               }
            },
            (s2, e2) =>
            {
               try
               {
                  TakePicture();
               }
               catch (System.Exception ex)
               {
                  MsgDialog.Info(this, ex.Message, "Error", (s21, e21) => { });
               }
            },
            (s3, e3) =>
            {
               try
               {
                  GetAvatarPhoto();
               }
               catch (System.Exception ex)
               {
                  MsgDialog.Info(this, ex.Message, "Error", (s31, e31) => { });
               }
            });
      }

      void GetAvatarPhoto()
      {
         // The fragment shares this screen's view model, so it works against the same player.
         AvatarSelectionFragment avatarSelection = new AvatarSelectionFragment() { ViewModel = _ViewModel };
         avatarSelection.SupportFragmentManager = SupportFragmentManager;

         avatarSelection.Complete += (s1, e1) =>
            {
               // On cancel, SetupActionMenu restores the views that were hidden below. On a
               // selection, SavePhoto reaches the same call after storing the photo.
               if (avatarSelection.Canceled)
               {
                  SetupActionMenu();
               }
               else
               {
                  SavePhoto(avatarSelection.SelectedPhoto);
               }

               FragmentTransaction ft = FragmentManager.BeginTransaction();
               ft.Remove(avatarSelection);
               ft.Commit();
            };

         // Both views are hidden while the avatar fragment is in avatarSelectionFrameLayout; they
         // stay hidden until Complete fires.
         _AddPhoto.Visibility = ViewStates.Invisible;
         _ImageView.Visibility = ViewStates.Invisible;

         FragmentTransaction fragmentTransaction = FragmentManager.BeginTransaction();
         fragmentTransaction.Add(Resource.Id.avatarSelectionFrameLayout, avatarSelection, "AvatarSelection");
         fragmentTransaction.Commit();
      }

      void PlayerSave()
      {
         _ViewModel.Player.Name = _Name.Text;

         // A name that is empty or only whitespace counts as missing, so nothing is saved.
         // Example: "  " trims to "".
         if (_ViewModel.Player.Name.Trim() == "")
         {
            MsgDialog.Info(this, "Please name this player.", "Input Error",
                     (s, e) => { return; });

            return;
         }

         try
         {
            // The toast shows once the save has gone through, not when SaveChanges throws.
            _ViewModel.SaveChanges();

            Toast.MakeText(this, "Saved", ToastLength.Short).Show();
         }
         catch (System.Exception ex)
         {
            MsgDialog.Info(this, ex.Message, "Input Error",
                  (s, e) => { return; });
         }
      }

      void RemovePhoto()
      {
         ImageView previewPhoto = FindViewById<ImageView>(Resource.Id.imageView1);
         // Clearing the preview bitmap first means the photo disappears even if the save below
         // fails.
         previewPhoto.SetImageBitmap(null);

         // Null goes through the same path as a new photo, so removing a photo is persisted as an
         // insert or update.
         SavePhoto(null);

         SetupActionMenu();
      }

      void SavePhoto(byte[] photo)
      {
         _ViewModel.Player.Image = photo;

         // PlayerID -1 marks a player that has not been stored yet. PlayerSave then inserts it,
         // unless the name box is blank; in that case only the "Please name this player." dialog
         // appears, and the image stays on the view model alone.
         if (_ViewModel.Player.PlayerID == -1)
         {
            //save new record to database
            this.PlayerSave();
         }
         else
         {
            //update existing record
            _ViewModel.Player.Update();
         }

         // This runs even when the save above returned early, so the menu and views always follow
         // Player.HasImage.
         SetupActionMenu();
      }

      void SetupActionMenu()
      {
         IMenuItem actionItem;

         // This needs _ActionMenu from OnCreateOptionsMenu and throws if it runs before the menu
         // exists.
         actionItem = _ActionMenu.FindItem(Resource.Id.actionbar_addadvphoto);
         actionItem.SetVisible(!_ViewModel.Player.HasImage);

         actionItem = _ActionMenu.FindItem(Resource.Id.actionbar_addphoto);
         actionItem.SetVisible(_ViewModel.Player.HasImage);

         actionItem = _ActionMenu.FindItem(Resource.Id.actionbar_removephoto);
         actionItem.SetVisible(_ViewModel.Player.HasImage);

         // The "add photo" text and the preview image are never both visible: each one takes the
         // opposite of HasImage.
         _AddPhoto.Visibility = _ViewModel.Player.HasImage ? ViewStates.Invisible : ViewStates.Visible;
         _ImageView.Visibility = _ViewModel.Player.HasImage ? ViewStates.Visible : ViewStates.Invisible;
      }

      void TakePicture()
      {
         // Each camera request gets a new capture, so that OnActivityResult reads the picture from
         // the capture sent most recently.
         if (_CameraCapture != null)
         {
            //dispose of the existing camera capture routines if present
            _CameraCapture.Dispose();
         }

         _CameraCapture = new CameraCapture();

         _CameraCapture.DispatchTakePictureIntent(this, 100);
      }
   }
}
