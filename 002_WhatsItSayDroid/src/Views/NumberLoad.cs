using Android.App;

using WhatsItSay.Core.Models;
using WhatsItSay.Core.ViewModels;

namespace WhatsItSay.Droid.Views
{
   /// <summary>
   /// Number Load screen: fills in a new tile number, its value and picture, and stores it.
   /// </summary>
   [Activity(Label = "Number Load", Icon = "@drawable/TransparentIcon")]
   public class NumberLoad : LoadActivityBase
   {
      NumberLoadViewModel Model { get { return (NumberLoadViewModel)ViewModel; } }

      protected override int LayoutId { get { return Resource.Layout.NumberLoad; } }

      protected override byte[] Image { get { return Model.Number.Image; } set { Model.Number.Image = value; } }

      protected override void Insert() { Model.Number.Insert(); }

      protected override void NewRecord() { Model.Number = new Number(); }
   }
}
