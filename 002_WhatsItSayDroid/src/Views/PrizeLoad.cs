using Android.App;

using WhatsItSay.Core.Models;
using WhatsItSay.Core.ViewModels;

namespace WhatsItSay.Droid.Views
{
   /// <summary>
   /// Prize Load screen: fills in a new prize, its text and picture, and stores it.
   /// </summary>
   [Activity(Label = "Prize Load", Icon = "@drawable/TransparentIcon")]
   public class PrizeLoad : LoadActivityBase
   {
      PrizeLoadViewModel Model { get { return (PrizeLoadViewModel)ViewModel; } }

      protected override int LayoutId { get { return Resource.Layout.PrizeLoad; } }

      protected override byte[] Image { get { return Model.Prize.Image; } set { Model.Prize.Image = value; } }

      protected override void Insert() { Model.Prize.Insert(); }

      protected override void NewRecord() { Model.Prize = new Prize(); }
   }
}
