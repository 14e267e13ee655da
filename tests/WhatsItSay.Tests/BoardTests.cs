/*
 * Drives the board screen the way a player would, through the phone helpers the tests inherit:
 * each test taps, types and chooses by view id, then checks the shown screen text, the printed
 * dialogs and sound cues, and the board view model's state. Results of picks and answers arrive
 * later than the tap, so most checks after them wait with Until for a condition instead of
 * asserting at once. Several tests read the hidden layout first, taking a matching pair from Pair,
 * tiles grouped by prize, or the wild card, so that a pick's outcome is known before it is made.
 */
using System;
using System.Linq;
using System.Threading;
using Android.Widget;
using WhatsItSay.Core.Game;
using WhatsItSay.Droid;
using Xunit;

namespace WhatsItSay.Tests
{
    /// <summary>The board's jobs, tapped on the phone through TheBoard, its view model and the Moderator.</summary>
    public class BoardTests : PhoneTest
    {
        /// <summary>
        /// Before anything is chosen, the board shows 30 tile buttons, each player spinner lists
        /// the placeholder and then the four robots in that order, and the goal reads 2000.
        /// </summary>
        [Fact]
        public void StartOpensTheBoardWithThirtyTilesAndTheStoredPlayers()
        {
            string screen = Phone.Show();

            Assert.StartsWith("screen What's It Say? (TheBoard)", screen);
            Assert.Equal(30, screen.Split('\n').Count(l => l.Contains("tileButton Button")));
            Assert.Contains("player1Spinner MvxSpinner \"--select player--\" of [--select player-- | Robo Rex | Robo Rita | Robo Rocco | Robo Ruby]", screen);
            Assert.Contains("pointGoalTextView TextView \"2000\"", screen);
        }

        /// <summary>
        /// Player 1 is checked before Player 2, so with neither chosen only the Player 1 message
        /// appears, and a refused begin leaves no game in progress.
        /// </summary>
        [Fact]
        public void BeginGameRefusesAMissingContestantAndAsksBeforeRestarting()
        {
            Phone.Tap("beginGameButton");
            Assert.Contains("Please select a contestant for Player 1.", Printed);
            Phone.Button("OK");
            Phone.Choose("player1Spinner", "Robo Rita");
            Phone.Tap("beginGameButton");
            Assert.Contains("Please select a contestant for Player 2.", Printed);
            Phone.Button("OK");
            Assert.False(Board.GameInProgress);

            // With both players set, a second begin asks first: No keeps the very same Moderator
            // object, and Yes replaces it with a new one while a game stays in progress.
            Phone.Choose("player2Spinner", "Robo Rex");
            Phone.Tap("beginGameButton");
            var game = Board.Moderator;
            Phone.Tap("beginGameButton");
            Assert.Contains("A game is currently in progress.", Printed);
            Phone.Button("No");
            Assert.Same(game, Board.Moderator);
            Assert.True(Board.GameInProgress);
            Phone.Tap("beginGameButton");
            Phone.Button("Yes");
            Assert.NotSame(game, Board.Moderator);
            Assert.True(Board.GameInProgress);
        }

        [Fact]
        public void HumanTurnMatchesThenMissesAndPassesTheTurn()
        {
            Human("Ann");
            Begin("Ann", "Robo Rex");
            var pair = Pair();
            // Integer average of the pair's two tile values, e.g. tiles of 300 and 500 give (300 +
            // 500) / 2 = 400, the score expected after the match.
            int points = (Tile(pair[0]).Points.Value + Tile(pair[1]).Points.Value) / 2;

            Pick(pair[0], pair[1]);
            Until(() => Board.SolveThePuzzleIsOpen);
            Assert.Equal(points, Board.SelectedPlayer1.Score);
            // After a match both tiles are off the board: two are counted as exposed, the first
            // one's visible number is -1, and the register cue has played once.
            Assert.Equal(2, Board.ExposedTileCount);
            Assert.Equal(-1, Tile(pair[0]).VisibleNumber.Value);
            Assert.Equal(1, Count("sound ChaChingRegister"));
            // Declining to solve closes the dialog but keeps Ann's turn, which the next pick
            // relies on.
            Phone.Tap("solveNoButton");
            Until(() => !Board.SolveThePuzzleIsOpen);

            // A sure miss: still-numbered tiles are grouped by prize text and the first tile of
            // two different groups is taken, with the wild card left out because it would match
            // anything.
            var miss = Board.TileBoxes.Where(t => t.State == TileState.NumberShowing && t.Prize.Text != "Wild Card")
                .GroupBy(t => t.Prize.Text).Take(2).Select(g => g.First().Number.Value).ToArray();
            Pick(miss[0], miss[1]);
            // A miss turns both tiles back to their numbers, leaves the score unchanged and hands
            // the turn to the second player.
            Until(() => Board.Moderator.ActivePlayer.Player.Name == "Robo Rex");
            Assert.Equal(TileState.NumberShowing, Tile(miss[0]).State);
            Assert.Equal(TileState.NumberShowing, Tile(miss[1]).State);
            Assert.Equal(points, Board.SelectedPlayer1.Score);

            // A tile already off the board is no pick.
            Phone.Tap("tileFragLayout" + pair[0]);
            Assert.Equal(TileState.PuzzleShowing, Tile(pair[0]).State);
        }

        [Fact]
        public void WildCardMatchesAnyPrizeWithARimShot()
        {
            Human("Ann");
            Begin("Ann", "Robo Rex");
            // The wild card is found by its prize text and paired with one tile of a real pair, so
            // this pick can only match through the wild card.
            int wild = Board.TileBoxes.First(t => t.Prize.Text == "Wild Card").Number.Value;
            int other = Pair()[0];

            Pick(wild, other);
            // The rim shot marks the wild-card match; the solve dialog follows and both tiles come
            // off the board.
            Until(() => Count("sound RimShot") == 1);
            Until(() => Board.SolveThePuzzleIsOpen);
            Assert.Equal(2, Board.ExposedTileCount);
        }

        [Fact]
        public void RightAnswerInOtherCaseAndPunctuationBanksThePointsAndDealsANewBoard()
        {
            Human("Ann");
            Begin("Ann", "Robo Rex");
            // Kept by reference so the wait below ends as soon as a new board deals another
            // saying.
            var saying = Board.Saying;
            var pair = Pair();
            Pick(pair[0], pair[1]);
            Until(() => Board.SolveThePuzzleIsOpen);
            int score = Board.SelectedPlayer1.Score;

            Phone.Tap("solveYesButton");
            // Upper case, leading spaces, a comma and extra space after each word and a trailing
            // '!': "a b" is typed as "  A,  B!", so the answer check must ignore case, spacing and
            // punctuation.
            Phone.Type("solveAnswerEditText", "  " + saying.Text.ToUpperInvariant().Replace(" ", ",  ") + "!");
            Phone.Tap("solveSubmitButton");
            Until(() => Board.Saying != saying);

            // Solving banks the turn's score as game points, clears the board for a saying with a
            // different SayingID, and the game goes on.
            Assert.Equal(1, Count("sound CrowdApplause"));
            Assert.Equal(score, Board.SelectedPlayer1.GameScore);
            Assert.Equal(0, Board.ExposedTileCount);
            Assert.NotEqual(saying.SayingID, Board.Saying.SayingID);
            Assert.True(Board.GameInProgress);
        }

        [Fact]
        public void WrongAnswerAndNoAnswerInTimeKeepTheTurn()
        {
            Human("Ann");
            Begin("Ann", "Robo Rex");
            var pair = Pair();
            Pick(pair[0], pair[1]);
            Until(() => Board.SolveThePuzzleIsOpen);
            Phone.Tap("solveYesButton");
            // One extra letter makes the answer wrong: the fog horn plays and nothing is banked.
            Phone.Type("solveAnswerEditText", Board.Saying.Text + "s");
            Phone.Tap("solveSubmitButton");
            Until(() => Count("sound FogHorn") == 1);
            Assert.Equal(0, Board.SelectedPlayer1.GameScore);

            pair = Pair();
            Pick(pair[0], pair[1]);
            Until(() => Board.SolveThePuzzleIsOpen);
            // Leaving the dialog unanswered; the wait allows the dialog's time limit in seconds
            // plus 10, e.g. a 30000 ms limit gives 30 + 10 = 40, for the bonk cue.
            Until(() => Count("sound Bonk") == 1, SolvePuzzleFragmentTimeLimit + 10);
            Until(() => !Board.SolveThePuzzleIsOpen);
            // After the time runs out the turn stays with Ann and still nothing is banked.
            Assert.Equal("Ann", Board.Moderator.ActivePlayer.Player.Name);
            Assert.Equal(0, Board.SelectedPlayer1.GameScore);
        }

        /// <summary>
        /// Whole seconds of the solve dialog's limit; the integer division drops any remainder, so
        /// 15500 ms gives 15.
        /// </summary>
        static int SolvePuzzleFragmentTimeLimit
        {
            get { return WhatsItSay.Droid.Views.Fragments.SolvePuzzleFragment.TimeLimitMilliseconds / 1000; }
        }

        [Fact]
        public void RobotsPlayABoardToASolveByThemselves()
        {
            // Both players are robots, so no taps are needed once the game begins.
            Phone.Choose("player1Spinner", "Robo Rita");
            Phone.Choose("player2Spinner", "Robo Rex");
            var saying = Board.Saying;
            // The robot's first turn waits on the main thread, so the board is set before it picks.
            Phone.RunOnMain(() =>
            {
                Phone.Activity.FindViewById<Button>(Resource.Id.beginGameButton).PerformClick();
                ExposeAllBut(Pair());
            });

            // The applause within 40 marks a robot's solve; the board is then redealt with nothing
            // exposed, and player 1's game points are above zero.
            Until(() => Count("sound CrowdApplause") == 1, 40);
            Until(() => Board.ExposedTileCount == 0);
            Assert.True(Board.SelectedPlayer1.GameScore > 0);
            Assert.True(Board.GameInProgress);
            Assert.NotNull(Board.Saying);
        }

        [Fact]
        public void GamePointsReachingTheGoalWin()
        {
            Human("Ann");
            // A goal of 100 is set before the game begins so that one solved board is enough to
            // win.
            Board.PointGoal = 100;
            Begin("Ann", "Robo Rex");
            var pair = Pair();
            ExposeAllBut(pair);
            Pick(pair[0], pair[1]);
            Until(() => Board.SolveThePuzzleIsOpen);
            Phone.Tap("solveYesButton");
            Phone.Type("solveAnswerEditText", Board.Saying.Text);
            Phone.Tap("solveSubmitButton");

            // Reaching the goal ends the game at once with a message naming the winner, and its OK
            // closes the message without starting a new game.
            Until(() => Board.MessageIsOpen);
            Assert.Contains("Ann wins the game with", Phone.Show());
            Assert.False(Board.GameInProgress);
            Phone.Tap("okButton");
            Assert.False(Board.MessageIsOpen);
            Assert.False(Board.GameInProgress);
        }

        [Fact]
        public void AllTilesOffWithNoSolveGivesAMessageThenANewBoard()
        {
            Human("Ann");
            Phone.Choose("player1Spinner", "Ann");
            Phone.Choose("player2Spinner", "Robo Rex");
            // Only Ann must be a human here; the click and ExposeAllBut run in one main-thread
            // step, so the board is set before any pick.
            var saying = Board.Saying;
            Phone.RunOnMain(() =>
            {
                Phone.Activity.FindViewById<Button>(Resource.Id.beginGameButton).PerformClick();
                ExposeAllBut();
            });

            // A board with no tiles left and no solve shows a message; its OK removes the message,
            // deals a new saying and keeps the game running.
            Until(() => Board.MessageIsOpen);
            Assert.Contains("Since no one has solved the puzzle.", Phone.Show());
            Phone.Tap("okButton");
            Assert.DoesNotContain("messageTextTextView", Phone.Show());
            Assert.Equal(0, Board.ExposedTileCount);
            Assert.True(Board.GameInProgress);
            Assert.NotSame(saying, Board.Saying);
        }

        [Fact]
        public void EndGameStopsThePlayAndClosesTheSolveDialog()
        {
            Human("Ann");
            Begin("Ann", "Robo Rex");
            var pair = Pair();
            Pick(pair[0], pair[1]);
            Until(() => Board.SolveThePuzzleIsOpen);

            // End Game takes effect at once and closes the open solve dialog; the same sound count
            // after 3 seconds shows that nothing keeps playing in the background.
            Phone.Tap("endGameButton");
            Assert.False(Board.GameInProgress);
            Until(() => !Board.SolveThePuzzleIsOpen);
            int sounds = Sounds();
            Thread.Sleep(3000);
            Assert.Equal(sounds, Sounds());
            Assert.DoesNotContain("solveYesButton", Phone.Show());
        }

        [Fact]
        public void RestartedGameIsTheOnlyOneOnTheBoard()
        {
            Human("Ann");
            Begin("Ann", "Robo Rex");
            // The null-conditional keeps the wait going while there is no active player yet; it
            // ends once the active player's Number1 reads -1.
            Until(() => Board.Moderator.ActivePlayer?.Number1 == -1);
            Phone.Tap("beginGameButton");
            Phone.Button("Yes");
            Until(() => Board.Moderator.ActivePlayer?.Number1 == -1);
            // One tap on tile 7 gives one sound, and still only one half a second later, so no
            // earlier game also reacted to the tap.
            Phone.Tap("tileFragLayout7");
            Until(() => Sounds() == 1);
            Thread.Sleep(500);
            Assert.Equal(1, Sounds());

            // A robot's turn under way when the game restarts turns no tile of the new board.
            Phone.Choose("player1Spinner", "Robo Rita");
            // A restart with Robo Rita starts a robot turn; once its first sound plays, the game
            // restarts again with Ann, and 4 silent seconds with every tile still numbered show
            // the old robot turn changed nothing.
            Phone.Tap("beginGameButton");
            Phone.Button("Yes");
            Until(() => Sounds() == 2);
            Phone.Choose("player1Spinner", "Ann");
            Phone.Tap("beginGameButton");
            Phone.Button("Yes");
            int sounds = Sounds();
            Thread.Sleep(4000);
            Assert.Equal(sounds, Sounds());
            Assert.All(Board.TileBoxes, t => Assert.Equal(TileState.NumberShowing, t.State));

            // The ended game's message closes with it, so its OK can't deal the new game again.
            Phone.Tap("endGameButton");
            Phone.RunOnMain(() =>
            {
                Phone.Activity.FindViewById<Button>(Resource.Id.beginGameButton).PerformClick();
                ExposeAllBut();
            });
            // The message from the empty board is still open when begin is tapped; after Yes it is
            // closed, its OK button is gone, and the new board has nothing exposed.
            Until(() => Board.MessageIsOpen);
            Phone.Tap("beginGameButton");
            Phone.Button("Yes");
            Assert.False(Board.MessageIsOpen);
            Assert.DoesNotContain("okButton", Phone.Show());
            Assert.Equal(0, Board.ExposedTileCount);
        }

        [Fact]
        public void SetPointGoalTakesAGoalOrIsCancelled()
        {
            // OK stores the typed goal and shows it; Cancel drops the typed 7000 and keeps 5000;
            // either way the edit box leaves the screen.
            Phone.Tap("setPointGoalButton");
            Phone.Type("pointGoalEditText", "5000");
            Phone.Tap("pointGoalOkButton");
            Assert.Equal(5000, Board.PointGoal);
            Assert.Contains("pointGoalTextView TextView \"5000\"", Phone.Show());
            Assert.DoesNotContain("pointGoalEditText", Phone.Show());

            Phone.Tap("setPointGoalButton");
            Phone.Type("pointGoalEditText", "7000");
            Phone.Tap("pointGoalCancelButton");
            Assert.Equal(5000, Board.PointGoal);
            Assert.DoesNotContain("pointGoalEditText", Phone.Show());
        }

        [Fact]
        public void SoundToggleSilencesEachCue()
        {
            // One file for each cue; the printed sound names drop the folder, the extension and
            // the underscores, e.g. Cha_Ching_Register.mp3 prints as ChaChingRegister.
            string[] cues = { @"Sounds\Bonk.mp3", @"Sounds\Cha_Ching_Register.mp3", @"Sounds\Crowd_Applause.mp3", @"Sounds\Fog_Horn.mp3", @"Sounds\Rim_Shot.wav", @"Sounds\Tick.mp3" };

            // The first toggle silences sound: playing all six cues and waiting 200 prints nothing
            // with "sound" in it.
            Phone.Tap("toggleAudioBtn1");
            Phone.RunOnMain(() => Array.ForEach(cues, Board.PlaySound));
            Phone.Wait(200);
            Assert.DoesNotContain("sound", Printed);

            // The second toggle turns sound back on, and each cue then plays exactly once.
            Phone.Tap("toggleAudioBtn2");
            Phone.RunOnMain(() => Array.ForEach(cues, Board.PlaySound));
            Until(() => Sounds() == 6);
            foreach (var name in new[] { "Bonk", "ChaChingRegister", "CrowdApplause", "FogHorn", "RimShot", "Tick" })
                Assert.Equal(1, Count("sound " + name));
        }

        [Fact]
        public void OptionsMenuOpensToolsAndHelpAndReturningLeavesOneSetOfTiles()
        {
            // Tools and Help open from the options menu and are left with Back; the board must
            // come back with 30 tiles rather than a second set, and one Tick must sound once
            // rather than once for each board.
            Phone.Menu("actionbar_tools");
            Assert.StartsWith("screen Tools (Tools)", Phone.Show());
            Phone.Back();
            Phone.Menu("optionsHelp");
            Assert.StartsWith("screen Help (Help)", Phone.Show());
            Phone.Back();

            string screen = Phone.Show();
            Assert.StartsWith("screen What's It Say? (TheBoard)", screen);
            Assert.Equal(30, screen.Split('\n').Count(l => l.Contains("tileButton Button")));
            Phone.RunOnMain(() => Board.PlaySound(@"Sounds\Tick.mp3"));
            Until(() => Count("sound Tick") == 1);
            Phone.Wait(200);
            Assert.Equal(1, Count("sound Tick"));
        }
    }
}
