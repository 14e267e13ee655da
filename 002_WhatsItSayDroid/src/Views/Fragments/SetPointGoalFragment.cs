using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace WhatsItSay.Droid.Views.Fragments
{
   /// <summary>
   /// Takes a new point goal; Complete tells the board, and Canceled says the goal stays.
   /// </summary>
   public class SetPointGoalFragment : Fragment
   {
      public event EventHandler Complete;

      public bool Canceled { get; private set; }
      public int PointGoal { get; private set; }

      public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
      {
         View rootView = inflater.Inflate(Resource.Layout.SetPointGoal, container, false);

         EditText pointGoalEditText = rootView.FindViewById<EditText>(Resource.Id.pointGoalEditText);
         rootView.FindViewById<Button>(Resource.Id.pointGoalOkButton).Click += (s, e) =>
         {
            int pointGoal;
            // Only a whole number of points above zero is a goal.
            Canceled = !int.TryParse(pointGoalEditText.Text, out pointGoal) || pointGoal <= 0;
            PointGoal = pointGoal;
            Complete?.Invoke(this, EventArgs.Empty);
         };
         rootView.FindViewById<Button>(Resource.Id.pointGoalCancelButton).Click += (s, e) =>
         {
            Canceled = true;
            Complete?.Invoke(this, EventArgs.Empty);
         };

         return rootView;
      }
   }
}
