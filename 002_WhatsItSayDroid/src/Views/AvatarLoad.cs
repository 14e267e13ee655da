using Android.App;

using WhatsItSay.Core.Models;
using WhatsItSay.Core.ViewModels;

namespace WhatsItSay.Droid.Views
{
   /// <summary>
   /// Avatar Load screen: fills in a new avatar, only a picture, and stores it.
   /// </summary>
   [Activity(Label = "Avatar Load", Icon = "@drawable/TransparentIcon")]
   public class AvatarLoad : LoadActivityBase
   {
      AvatarLoadViewModel Model { get { return (AvatarLoadViewModel)ViewModel; } }

      protected override int LayoutId { get { return Resource.Layout.AvatarLoad; } }

      protected override byte[] Image { get { return Model.Avatar.Image; } set { Model.Avatar.Image = value; } }

      protected override void Insert() { Model.Avatar.Insert(); }

      protected override void NewRecord() { Model.Avatar = new Avatar(); }
   }
}
