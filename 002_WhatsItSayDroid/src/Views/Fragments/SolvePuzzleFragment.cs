/*
 * Runs one solve-the-puzzle prompt. It asks the active player, switches to the answer box on Yes,
 * and compares the typed answer with PuzzleSolution. The buttons and the moderator's
 * ControlSolvePuzzle actions call the same methods, so a robot player goes through the same steps
 * as a person. OnCreateView starts a 30-second timer on the main looper. Report raises
 * SolutionReady at most once per instance, for whichever of decline, answer or timeout comes
 * first, and stops the timer. OnDestroyView unhooks the moderator event and the timer; the view
 * model must be a TheBoardViewModel.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.FullFragging.Fragments;

using WhatsItSay.Core.Game;
using WhatsItSay.Core.ViewModels;

namespace WhatsItSay.Droid.Views.Fragments
{
   /// <summary>
   /// Asks the active player whether to solve the puzzle and takes the answer; a robot drives it
   /// through Moderator.ControlSolvePuzzle. It reports once, through SolutionReady.
   /// </summary>
   public class SolvePuzzleFragment : MvxFragment
   {
      /// <summary>
      /// How long the player has to answer before the attempt times out.
      /// </summary>
      public const int TimeLimitMilliseconds = 30000;

      TheBoardViewModel _ViewModel;
      Handler _Handler;
      /// <summary>
      /// Set by the first Report. Later calls, such as a timeout arriving after an answer, return
      /// without raising SolutionReady again.
      /// </summary>
      bool _Reported;

      TextView _PlayerTextView;
      View _QuestionLayout;
      View _AnswerLayout;
      EditText _AnswerEditText;

      public event SolutionReadyEventHandler SolutionReady;

      public string PuzzleSolution { get; set; }

      public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
      {
         base.OnCreateView(inflater, container, savedInstanceState);

         View rootView = this.BindingInflate(Resource.Layout.SolvePuzzle, null);

         _ViewModel = (TheBoardViewModel)ViewModel;

         _PlayerTextView = rootView.FindViewById<TextView>(Resource.Id.solvePlayerTextView);
         _QuestionLayout = rootView.FindViewById(Resource.Id.solveQuestionLayout);
         _AnswerLayout = rootView.FindViewById(Resource.Id.solveAnswerLayout);
         _AnswerEditText = rootView.FindViewById<EditText>(Resource.Id.solveAnswerEditText);
         rootView.FindViewById<Button>(Resource.Id.solveYesButton).Click += (s, e) => ShowAnswer();
         rootView.FindViewById<Button>(Resource.Id.solveNoButton).Click += (s, e) => Report(false, false, false);
         rootView.FindViewById<Button>(Resource.Id.solveSubmitButton).Click += (s, e) => Evaluate();
         ShowPlayer(_ViewModel.Moderator.ActivePlayer);

         _ViewModel.Moderator.ControlSolvePuzzle += ControlSolvePuzzle;
         // The timer is posted to the main looper, so TimeUp runs on the UI thread alongside the
         // button handlers.
         _Handler = new Handler(Looper.MainLooper);
         _Handler.PostDelayed(TimeUp, TimeLimitMilliseconds);

         return rootView;
      }

      public override void OnDestroyView()
      {
         // Unhooking here keeps moderator actions and a pending timeout from reaching a fragment
         // whose views are gone.
         _ViewModel.Moderator.ControlSolvePuzzle -= ControlSolvePuzzle;
         _Handler.RemoveCallbacks(TimeUp);
         base.OnDestroyView();
      }

      /// <summary>
      /// Case, punctuation and spacing don't count; spelling does.
      /// </summary>
      static bool IsSolution(string answer, string solution)
      {
         // If PuzzleSolution is null it normalizes to an empty string, so only an answer with no
         // letters or digits matches.
         return Normalize(answer) == Normalize(solution);
      }

      static string Normalize(string text)
      {
         // Example: "Don't Stop!  Now" lowercases, drops the apostrophe and the bang to give "dont
         // stop  now", and the split and join then collapse the double space to "dont stop now".
         // Null text becomes empty.
         string kept = new string((text ?? "").ToLowerInvariant().Where(c => char.IsLetterOrDigit(c) || char.IsWhiteSpace(c)).ToArray());
         return string.Join(" ", kept.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
      }

      /// <summary>
      /// Robot actions can arrive while the question is still showing. HeresTheAnswer writes into
      /// the hidden answer box, and EvaluateAnswer judges it without ShowAnswer having run.
      /// </summary>
      void ControlSolvePuzzle(object source, ControlSolvePuzzleEventArgs e)
      {
         switch (e.Action)
         {
            case SolvePuzzleAction.ActivePlayerChange:
               ShowPlayer(e.ActivePlayer);
               break;
            case SolvePuzzleAction.DoWantToSolvePuzzle:
               ShowAnswer();
               break;
            case SolvePuzzleAction.DontWantToSolvePuzzle:
               Report(false, false, false);
               break;
            case SolvePuzzleAction.HeresTheAnswer:
               // This only fills in the text; nothing is judged until an EvaluateAnswer action or
               // the submit button calls Evaluate.
               _AnswerEditText.Text = e.PuzzleAnswer;
               break;
            case SolvePuzzleAction.EvaluateAnswer:
               Evaluate();
               break;
         }
      }

      void Evaluate()
      {
         // A submitted answer always counts as an attempt, right or wrong, and never as a timeout.
         Report(true, IsSolution(_AnswerEditText.Text, PuzzleSolution), false);
      }

      void Report(bool attemptedPuzzle, bool solvedPuzzle, bool timedOut)
      {
         if (_Reported)
            return;
         _Reported = true;
         _Handler.RemoveCallbacks(TimeUp);
         SolutionReady?.Invoke(this, new SolutionReadyEventArgs() { AttemptedPuzzle = attemptedPuzzle, SolvedPuzzle = solvedPuzzle, TimedOut = timedOut });
      }

      void ShowAnswer()
      {
         _QuestionLayout.Visibility = ViewStates.Gone;
         _AnswerLayout.Visibility = ViewStates.Visible;
      }

      void ShowPlayer(PlayerController activePlayer)
      {
         // A null player leaves the previous prompt text in place.
         if (activePlayer != null)
            _PlayerTextView.Text = activePlayer.Player.Name + ", do you want to solve the puzzle?";
      }

      void TimeUp()
      {
         Report(false, false, true);
      }
   }
}
