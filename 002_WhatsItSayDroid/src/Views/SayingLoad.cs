using Android.App;

using WhatsItSay.Core.Models;
using WhatsItSay.Core.ViewModels;

namespace WhatsItSay.Droid.Views
{
   /// <summary>
   /// Saying Load screen: fills in a new puzzle saying, its text, level and picture, and stores it.
   /// </summary>
   [Activity(Label = "Saying Load", Icon = "@drawable/TransparentIcon")]
   public class SayingLoad : LoadActivityBase
   {
      SayingLoadViewModel Model { get { return (SayingLoadViewModel)ViewModel; } }

      protected override int LayoutId { get { return Resource.Layout.SayingLoad; } }

      protected override byte[] Image { get { return Model.Saying.Image; } set { Model.Saying.Image = value; } }

      protected override void Insert() { Model.Saying.Insert(); }

      protected override void NewRecord() { Model.Saying = new Saying(); }
   }
}
