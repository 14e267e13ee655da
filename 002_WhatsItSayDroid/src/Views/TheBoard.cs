/*
 * Game board activity. It sizes a square puzzle grid to the screen, fills it with one TileBox
 * fragment per view-model tile, and turns view-model events into fragments and sounds. OnResume
 * subscribes to the PlaySoundFile, SolvePuzzleOpen and MessageTextOpen events. Those handlers add
 * or remove the tagged fragments "SolvePuzzle" and "MessageText" in the modal frame, and they play
 * raw sound resources looked up in _Sounds. BeginGame receives OnUiThread and OnUiThreadFunc,
 * which let game logic running off the UI thread post work through _Handler to the main looper and
 * wait for that work to finish.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Media;

using MvvmCross.Droid.Views;
using MvvmCross.Droid.Support.V4;

using WhatsItSay.Core.Game;
using WhatsItSay.Core.ViewModels;
using WhatsItSay.Droid.Utility;
using WhatsItSay.Droid.Views.Fragments;

namespace WhatsItSay.Droid.Views
{
   [Activity(Label = "What's It Say?", Icon = "@drawable/TransparentIcon", MainLauncher=false)]
   public class TheBoard : ActivityBase
   {
      // reference to the GridLayout containing the TileBox's
      GridLayout _PuzzleGrid;

      /// <summary>
      /// Bound to MainLooper in OnCreate, so every runnable posted through it runs on the UI
      /// thread.
      /// </summary>
      Handler _Handler;

      // reference to the view model
      TheBoardViewModel _ViewModel;

      /// <summary>
      /// Maps the sound file names raised by the view model to raw resource ids; a name not listed
      /// here makes the lookup throw, and PlaySoundFile plays nothing for it.
      /// </summary>
      Dictionary<string, int> _Sounds;

      public TheBoard()
      {
         // The keys are the exact strings the view model sends, backslashes included, and a lookup
         // must match them character for character.
         _Sounds = new Dictionary<string, int>()
         {
            { @"Sounds\Bonk.mp3", Resource.Raw.Bonk },
            { @"Sounds\Cha_Ching_Register.mp3", Resource.Raw.ChaChingRegister },
            { @"Sounds\Crowd_Applause.mp3", Resource.Raw.CrowdApplause },
            { @"Sounds\Fog_Horn.mp3", Resource.Raw.FogHorn },
            { @"Sounds\Rim_Shot.wav", Resource.Raw.RimShot },
            { @"Sounds\Tick.mp3", Resource.Raw.Tick }
         };
      }

      protected override void OnCreate(Bundle bundle)
      {
         base.OnCreate(bundle);

         SetContentView(Resource.Layout.TheBoard);

         // disable back with the app icon
         ActionBar.SetDisplayHomeAsUpEnabled(false);

         // The cast throws if the activity was opened for another view model type. OnResume
         // repeats the same cast.
         _ViewModel = (TheBoardViewModel)ViewModel;
         _Handler = new Handler(MainLooper);

         CreateAdView(Resource.Id.adView);

         // wire up events for buttons
         Button beginGameButton = FindViewById<Button>(Resource.Id.beginGameButton);
         beginGameButton.Click += new EventHandler(BeginGameButton_Click);

         Button endGameButton = FindViewById<Button>(Resource.Id.endGameButton);
         endGameButton.Click += new EventHandler(EndGameButton_Click);

         Button setPointGoalButton = FindViewById<Button>(Resource.Id.setPointGoalButton);
         setPointGoalButton.Click += new EventHandler(SetPointGoalButton_Click);

         Button addPlayerButton = FindViewById<Button>(Resource.Id.addPlayerBtn);
         addPlayerButton.Click += new EventHandler(AddPlayerButton_Click);

         Button editPlayerButton = FindViewById<Button>(Resource.Id.editPlayerBtn);
         editPlayerButton.Click += new EventHandler(EditPlayerButton_Click);

         ImageButton toggleAudioButton1 = FindViewById<ImageButton>(Resource.Id.toggleAudioBtn1);
         // Both audio buttons share one handler, so either of them flips the same AudioOn flag.
         toggleAudioButton1.Click += new EventHandler(ToggleAudio_Click);

         ImageButton toggleAudioButton2 = FindViewById<ImageButton>(Resource.Id.toggleAudioBtn2);
         toggleAudioButton2.Click += new EventHandler(ToggleAudio_Click);
      }

      public override bool OnCreateOptionsMenu(IMenu menu)
      {
         MenuInflater menuInflater = new MenuInflater(this);

         menuInflater.Inflate(Resource.Menu.TheBoardOptions, menu);

         return true;
      }

      public override bool OnOptionsItemSelected(IMenuItem item)
      {
         switch (item.ItemId)
         {
            case Resource.Id.actionbar_tools:

               // Both commands receive this activity as their parameter. The base call below runs
               // for every item as well.
               _ViewModel.Tools.Execute(this);

               break;

            case Resource.Id.optionsHelp:

               _ViewModel.Help.Execute(this);

               break;
         }

         return base.OnOptionsItemSelected(item);
      }

      protected override void OnResume()
      {
         base.OnResume();

         // enlarge the image on tall screens
         if (ScreenHeight > 2000)
         {
            ImageView logoImageView = FindViewById<ImageView>(Resource.Id.logoImageView);
            logoImageView.LayoutParameters.Height = 200;
            logoImageView.LayoutParameters.Width = 200;
            logoImageView.RequestLayout();
         }

         // get the grid and resize it to fit the screen
         int scaledWidth = ScreenWidth - 75;
         // The grid is square, with its side set to the smaller of the width minus 75 and two
         // thirds of the height. Example: for a 1080 x 1920 screen, that is min(1005, 1280) =
         // 1005.
         int twoThirdsScreenHeight = ScreenHeight * 2 / 3;
         int min = Math.Min(scaledWidth, twoThirdsScreenHeight);
         
         _PuzzleGrid = FindViewById<GridLayout>(Resource.Id.puzzleGrid);
         // Setting the width and height on LayoutParameters takes effect only through the
         // RequestLayout call that follows.
         _PuzzleGrid.LayoutParameters.Width = min;
         _PuzzleGrid.LayoutParameters.Height = min;
         _PuzzleGrid.RequestLayout();
      
         GridLayout tileBoxGrid = FindViewById<GridLayout>(Resource.Id.fragmentLayouts);

         // Must come after the grid is sized, because the tile sizes are derived from the grid's
         // layout width and height. Tiles are added on the first resume only.
         if (FragmentManager.FindFragmentById(Resource.Id.tileFragLayout1) == null)
            AddTileBoxes(tileBoxGrid);

         _ViewModel = (TheBoardViewModel)ViewModel;

         // These subscriptions run on every resume, so the ones of an earlier resume are removed
         // first and each event reaches these handlers once.
         _ViewModel.PlaySoundFile -= PlaySoundFile;
         _ViewModel.PlaySoundFile += new PlaySoundFileEventHandler(PlaySoundFile);
         // Players are reloaded on every resume, so changes made on the add or edit player screens
         // appear when the user returns.
         _ViewModel.LoadPlayers();

         _ViewModel.SolvePuzzleOpen -= SolvePuzzleOpened;
         _ViewModel.SolvePuzzleOpen += new SolvePuzzleEventHandler(SolvePuzzleOpened);
         _ViewModel.MessageTextOpen -= MessageTextOpen;
         _ViewModel.MessageTextOpen += new MessageTextEventHandler(MessageTextOpen);

         Button beginGameButton = FindViewById<Button>(Resource.Id.beginGameButton);
         // Focus starts on the begin-game button each time the board resumes.
         beginGameButton.Parent.RequestChildFocus(beginGameButton, beginGameButton);
      }

      void AddTileBoxes(GridLayout tilesGridLayout)
      {
         // layout ids for TileBox FrameLayouts
         List<int>layouts = new List<int>() { 
            Resource.Id.tileFragLayout1, Resource.Id.tileFragLayout2, Resource.Id.tileFragLayout3, Resource.Id.tileFragLayout4, 
            Resource.Id.tileFragLayout5, Resource.Id.tileFragLayout6, Resource.Id.tileFragLayout7, Resource.Id.tileFragLayout8, 
            Resource.Id.tileFragLayout9, Resource.Id.tileFragLayout10, Resource.Id.tileFragLayout11, Resource.Id.tileFragLayout12, 
            Resource.Id.tileFragLayout13, Resource.Id.tileFragLayout14, Resource.Id.tileFragLayout15, Resource.Id.tileFragLayout16, 
            Resource.Id.tileFragLayout17, Resource.Id.tileFragLayout18, Resource.Id.tileFragLayout19, Resource.Id.tileFragLayout20, 
            Resource.Id.tileFragLayout21, Resource.Id.tileFragLayout22, Resource.Id.tileFragLayout23, Resource.Id.tileFragLayout24, 
            Resource.Id.tileFragLayout25, Resource.Id.tileFragLayout26, Resource.Id.tileFragLayout27, Resource.Id.tileFragLayout28, 
            Resource.Id.tileFragLayout29, Resource.Id.tileFragLayout30 
         };

         // for now, tile boxes are sized to fit 5x6 layout
         // this will fail if there are more or less than 30 tile boxes
         int tileWidth = _PuzzleGrid.LayoutParameters.Width / 5;
         // Integer division: a 1005-pixel grid gives tiles of 1005/5 = 201 by 1005/6 = 167 pixels,
         // so a few pixels can be left unused.
         int tileHeight = _PuzzleGrid.LayoutParameters.Height / 6;

         FragmentTransaction ft = FragmentManager.BeginTransaction();

         // Tile i goes into the frame with id layouts[i], so the order of TileBoxes decides where
         // each tile sits in the 5 by 6 grid.
         for (int i = 0; i < _ViewModel.TileBoxes.Count; i++)
         {
            TileBoxFragment tileFragment = new TileBoxFragment() { ViewModel = _ViewModel.TileBoxes[i] };
            tileFragment.ResizeParameters(tileWidth, tileHeight);

            ft.Add(layouts[i], tileFragment);
         }

         // One transaction adds every tile, so they are all committed together.
         ft.Commit();
      }

      void AddPlayerButton_Click(object sender, EventArgs e)
      {
         _ViewModel.AddPlayer.Execute(this);
      }

      void BeginGameButton_Click(object sender, EventArgs e)
      {
         // The confirm dialog does not block, so the new game begins from its Yes, once the
         // current game has ended.
         if (_ViewModel.GameInProgress)
         {
            // if user confirms to end current game, end it and start a new one
            MsgDialog.YesNo(this, "A game is currently in progress.\n\n End the current game and start a new one?",
               "",
               (s1, e1) =>
               {
                  try
                  {
                     _ViewModel.EndGame();
                     // After the old game ends, the handler calls itself again, so the player
                     // checks below run before the new game begins.
                     BeginGameButton_Click(sender, e);
                  }
                  catch (Exception ex)
                  {
                     MsgDialog.Info(this, ex.Message, "Error",
                              (s3, e3) => { });
                  }
               },
               (s2, e2) => { return; });
            return;
         }

         // A player that is missing, or whose PlayerID is -1 (the value AddPlayer uses for an
         // unsaved player), counts as not selected.
         if ((_ViewModel.SelectedPlayer1 == null) || (_ViewModel.SelectedPlayer1.PlayerID == -1))
         {
            MsgDialog.Info(this, "Please select a contestant for Player 1.", "",
                     (s2, e2) => { return; });
            return;
         }

         if ((_ViewModel.SelectedPlayer2 == null) || (_ViewModel.SelectedPlayer2.PlayerID == -1))
         {
            MsgDialog.Info(this, "Please select a contestant for Player 2.", "",
                     (s3, e3) => { return; });
            return;
         }

         // The two delegates let the game post UI work to the main thread and wait for it:
         // OnUiThread for plain actions and OnUiThreadFunc for actions that return a Task.
         _ViewModel.BeginGame(this.OnUiThread, this.OnUiThreadFunc);

         // make sure the tile boxes are the top layer
         GridLayout tileBoxGrid = FindViewById<GridLayout>(Resource.Id.fragmentLayouts);
         tileBoxGrid.BringToFront();

         // needed to ensure the xamarin focus routines dont cause focus issue later
         GridLayout puzzleGrid2 = FindViewById<GridLayout>(Resource.Id.puzzleGrid);
         puzzleGrid2.Parent.RequestChildFocus(puzzleGrid2, puzzleGrid2);
      }

      void EndGameButton_Click(object sender, EventArgs e)
      {
         _ViewModel.EndGame();
      }

      void EditPlayerButton_Click(object sender, EventArgs e)
      {
         _ViewModel.EditPlayer.Execute(this);
      }

      void MessageTextOpen(object source, MessageTextEventArgs e)
      {
         if (e.Open)
         {
            MessageTextFragment messageTextFragment = new MessageTextFragment() { ViewModel = _ViewModel };
            // OK in the fragment goes straight to the view model, which is expected to raise
            // MessageTextOpen with Open false to close it.
            messageTextFragment.MessageAcknowledged += _ViewModel.MessageTextAcknowledged;

            FragmentTransaction ft = FragmentManager.BeginTransaction();
            ft.Add(Resource.Id.modalDialogFrameLayout, messageTextFragment, "MessageText");
            ft.Commit();

            // make sure it is the top layer
            FrameLayout messageTextFrameLayout = FindViewById<FrameLayout>(Resource.Id.modalDialogFrameLayout);
            messageTextFrameLayout.BringToFront();

            // needed to ensure the xamarin focus routines dont cause focus issue later
            messageTextFrameLayout.Parent.RequestChildFocus(messageTextFrameLayout, messageTextFrameLayout);
         }
         else
         {
            // Closing is looked up by tag. If no message fragment is showing, nothing happens,
            // including the focus change.
            Android.App.Fragment messageTextFragment = FragmentManager.FindFragmentByTag("MessageText");

            if (messageTextFragment != null)
            {
               FragmentTransaction ft = FragmentManager.BeginTransaction();
               ft.Remove(messageTextFragment);
               ft.Commit();

               GridLayout puzzleGrid = FindViewById<GridLayout>(Resource.Id.puzzleGrid);
               puzzleGrid.Parent.RequestChildFocus(puzzleGrid, puzzleGrid);
            }
         }
      }

      async Task OnUiThread(Action action)
      {
         // The wait happens on a pool thread, so the UI thread stays free to run the posted
         // runnable. The returned task completes only after the action has run and Set has been
         // called.
         await Task.Run(() =>
         {
            using AutoResetEvent complete = new AutoResetEvent(false);

            Java.Lang.Runnable r = new Java.Lang.Runnable(() =>
            {
               action();
               complete.Set();
            });

            this._Handler.Post(r);

            complete.WaitOne();
         });
      }
      
      /// <summary>
      /// Same as OnUiThread, and the Task the delegate returns is awaited too, so this completes
      /// once its asynchronous work ends and passes on its exception.
      /// </summary>
      async Task OnUiThreadFunc(Func<Task> action)
      {
         Task work = null;

         await Task.Run(() =>
         {
            using AutoResetEvent complete = new AutoResetEvent(false);

            Java.Lang.Runnable r = new Java.Lang.Runnable(() =>
            {
               work = action();
               complete.Set();
            });

            this._Handler.Post(r);

            complete.WaitOne();
         });

         // work is assigned before complete.Set, so it is non-null here once WaitOne has returned.
         await work;
      }

      //for starting game, etc
      async void PlaySoundFile(object source, PlaySoundFileEventArgs e)
      {
         try
         {
            // AudioOn is checked when each sound is requested, so turning audio off does not stop
            // a sound that is already playing.
            if (_ViewModel.AudioOn)
            {
               // async void means the view model does not wait for this. The pool thread stays
               // blocked until the Completion handler releases the player.
               await Task.Run(() =>
               {
                  using AutoResetEvent complete = new AutoResetEvent(false);

                  try
                  {
                     // An unknown name throws KeyNotFoundException here, and the catch below
                     // handles it.
                     int soundId = _Sounds[e.SoundFilename];

                     var mediaPlayer = MediaPlayer.Create(this, soundId);
                     mediaPlayer.Completion += (s1, e2) =>
                        {
                           try
                           {
                              // The player is released only when playback completes, so each sound
                              // owns its own MediaPlayer until it ends.
                              mediaPlayer.Release();
                              complete.Set();
                           }
                           catch (Exception) { }
                        };

                     mediaPlayer.Start();
                  }
                  catch (Exception)
                  {
                     // A sound that can't be played ends the wait at once.
                     complete.Set();
                  }

                  complete.WaitOne();
               });
            }
         }
         catch (Exception) { }
      }

      /// <summary>
      /// Displays the point goal fragment 
      /// </summary>
      void SetPointGoalButton_Click(object sender, EventArgs e)
      {
         // Each click creates a new goal fragment.
         SetPointGoalFragment setPointGoal = new SetPointGoalFragment();

         setPointGoal.Complete += (s1, e1) =>
            {
               // A cancelled goal leaves PointGoal unchanged. In both cases, the fragment removes
               // itself from its frame.
               if (!setPointGoal.Canceled)
               {
                  _ViewModel.PointGoal = setPointGoal.PointGoal;
               }

               FragmentTransaction ft = FragmentManager.BeginTransaction();
               ft.Remove(setPointGoal);
               ft.Commit();
            };

         FragmentTransaction fragmentTransaction = FragmentManager.BeginTransaction();
         fragmentTransaction.Add(Resource.Id.setPointGoalFrameLayout, setPointGoal, "SetPointGoal");
         fragmentTransaction.Commit();
      }

      /// <summary>
      /// Opens or closes the solve fragment in the shared modal frame, depending on e.Open.
      /// </summary>
      void SolvePuzzleOpened(object sender, SolvePuzzleEventArgs e)
      {
         if (e.Open)
         {
            //need to clear current one out..
            Android.App.Fragment oldSolve = FragmentManager.FindFragmentByTag("SolvePuzzle");

            // Any "SolvePuzzle" fragment already showing is removed first, so opening again never
            // stacks two of them.
            if (oldSolve != null)
            {
               FragmentTransaction oldFt = FragmentManager.BeginTransaction();

               oldFt.Remove(oldSolve);
               oldFt.Commit();
            }

            SolvePuzzleFragment solvePuzzleFragment = new SolvePuzzleFragment() { ViewModel = _ViewModel };

            solvePuzzleFragment.SolutionReady += _ViewModel.PuzzleSolutionReady;
            // The fragment gets the expected answer from the current saying, and it sends its
            // result to the view model through SolutionReady.
            solvePuzzleFragment.PuzzleSolution = _ViewModel.Saying.Text;

            FragmentTransaction ft = FragmentManager.BeginTransaction();

            ft.Add(Resource.Id.modalDialogFrameLayout, solvePuzzleFragment, "SolvePuzzle");
            ft.Commit();

            // make sure it is the top layer
            FrameLayout solvePuzzleFrameLayout = FindViewById<FrameLayout>(Resource.Id.modalDialogFrameLayout);
            solvePuzzleFrameLayout.BringToFront();

            //needed to ensure the xamarin focus routines dont cause focus issue later
            solvePuzzleFrameLayout.Parent.RequestChildFocus(solvePuzzleFrameLayout, solvePuzzleFrameLayout);
         }
         else
         {
            // As with the message fragment, a close that finds no "SolvePuzzle" fragment does
            // nothing, and focus is not moved.
            Android.App.Fragment solvePuzzleFragment = FragmentManager.FindFragmentByTag("SolvePuzzle");

            if (solvePuzzleFragment != null)
            {
               FragmentTransaction ft = FragmentManager.BeginTransaction();
               ft.Remove(solvePuzzleFragment);
               ft.Commit();

               GridLayout puzzleGrid = FindViewById<GridLayout>(Resource.Id.puzzleGrid);
               puzzleGrid.Parent.RequestChildFocus(puzzleGrid, puzzleGrid);
            }
         }
      }

      void ToggleAudio_Click(object sender, EventArgs e)
      {
         // The new value affects only sounds requested afterwards, because PlaySoundFile reads
         // AudioOn at each call.
         _ViewModel.AudioOn = !_ViewModel.AudioOn;
      }
   }
}
