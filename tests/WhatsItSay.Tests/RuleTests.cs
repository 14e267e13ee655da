/*
 * Checks game and screen rules on view models and controllers built directly, without a phone or a
 * launched app: ad size by screen size, when a robot solves, which pair a robot picks, that a
 * restarted game stops the earlier loop, who may be renamed, and schema version order.
 */
using System.Threading;
using System.Threading.Tasks;
using WhatsItSay.Core.Game;
using WhatsItSay.Core.Models;
using WhatsItSay.Core.Utility;
using WhatsItSay.Core.ViewModels;
using Xunit;

namespace WhatsItSay.Tests
{
    /// <summary>The rules the jobs rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void ScreenSizeSetsOrientationAndOneAdSize()
        {
            // 480x640 is portrait with the tiny ad.
            var viewModel = new ViewModel() { ScreenWidth = 480, ScreenHeight = 640 };
            Assert.True(viewModel.Portrait && viewModel.TinyAdsVisible && !viewModel.SmallAdsVisible && !viewModel.BigAdsVisible);
            // One more pixel of height, 641, moves to the small ad, so tiny ends at 640.
            viewModel.ScreenHeight = 641;
            Assert.True(viewModel.SmallAdsVisible && !viewModel.TinyAdsVisible);
            // At 1601 the big ad shows, so small covers 641 through 1600.
            viewModel.ScreenHeight = 1601;
            Assert.True(viewModel.BigAdsVisible && !viewModel.SmallAdsVisible);
            // Width 1602 over height 1601 turns landscape and keeps the big ad.
            viewModel.ScreenWidth = 1602;
            Assert.True(viewModel.Landscape && !viewModel.Portrait && viewModel.BigAdsVisible);
            // Equal sides, 1600x1600, count as portrait and take the small ad.
            viewModel.ScreenHeight = 1600;
            viewModel.ScreenWidth = 1600;
            Assert.True(viewModel.Portrait && viewModel.SmallAdsVisible && !viewModel.BigAdsVisible);
        }

        [Fact]
        public void RobotNeverSolvesBelowSevenTilesOffAndAlwaysAboveTwentySeven()
        {
            var board = new TheBoardViewModel();
            var robot = new PlayerController(board, new Player(null) { Name = "Robo", Type = 1, SayingPercentage = 1 });
            // Six tiles off: the robot must not solve even with SayingPercentage at 1.
            for (int i = 0; i < 6; i++) board.TileBoxes[i].State = TileState.PuzzleShowing;
            Assert.False(robot.RobotSolvesThePuzzle());
            // Twenty-eight tiles off: it must solve.
            for (int i = 6; i < 28; i++) board.TileBoxes[i].State = TileState.PuzzleShowing;
            Assert.True(robot.RobotSolvesThePuzzle());
        }

        [Fact]
        public void RobotWithFullMemoryPicksARememberedPair()
        {
            var board = new TheBoardViewModel()
            {
                SelectedPlayer1 = new Player(null) { Name = "Robo A", Type = 1 },
                SelectedPlayer2 = new Player(null) { Name = "Robo B", Type = 1 }
            };
            // Runs each UI step inline and returns a finished task, so the moderator works with no
            // UI thread.
            board.Moderator = new Moderator(board) { OnUiThread = action => { action(); return Task.CompletedTask; } };
            var robot = new PlayerController(board, new Player(null) { Name = "Robo", Type = 1, MemoryPercentage = 1 });
            // Tiles 4 and 17 share Sofa while 9 is alone, so full memory should yield 4 then 17.
            robot.SetTileData(4, "Sofa");
            robot.SetTileData(9, "Kayak");
            robot.SetTileData(17, "Sofa");

            robot.Pick2Tiles();

            Assert.Equal(4, robot.Number1);
            Assert.Equal(17, robot.Number2);
        }

        [Fact]
        public void GameBegunAgainStopsTheLoopStillRunning()
        {
            var board = new TheBoardViewModel()
            {
                SelectedPlayer1 = new Player(null) { Name = "Robo A", Type = 1 },
                SelectedPlayer2 = new Player(null) { Name = "Robo B", Type = 1 }
            };
            int calls = 0;
            var firstLoopHeld = new TaskCompletionSource<bool>();
            var moderator = new Moderator(board);
            // The first loop waits in its first UI step, the second loop for good, and any later
            // step comes from a loop that kept playing.
            moderator.OnUiThread = action =>
            {
                action();
                int call = Interlocked.Increment(ref calls);
                return call == 1 ? firstLoopHeld.Task : call == 2 ? new TaskCompletionSource<bool>().Task : Task.CompletedTask;
            };
            board.Moderator = moderator;

            // The first loop stops at its first UI step, held by firstLoopHeld.
            moderator.BeginGame();
            SpinWait.SpinUntil(() => calls == 1, 5000);
            // Beginning again while the first loop waits; the second loop parks for good on call
            // 2.
            moderator.BeginGame();
            SpinWait.SpinUntil(() => calls == 2, 5000);
            // Releasing the first loop: if it kept playing, its next UI step would make a third
            // call.
            firstLoopHeld.SetResult(true);
            Thread.Sleep(1000);

            // SpinUntil results are ignored; a timeout shows up here as a wrong count.
            Assert.Equal(2, calls);
        }

        [Fact]
        public void EditPlayerNamesOnlyHumansUnlessDebug()
        {
            // A robot (Type 1) cannot be renamed, a human (Type 0) can, and with IsDebug set a
            // robot can as well.
            var viewModel = new EditPlayerViewModel() { SelectedPlayer = new Player(null) { Type = 1 } };
            Assert.False(viewModel.NameEditIsEnabled);
            viewModel.SelectedPlayer = new Player(null) { Type = 0 };
            Assert.True(viewModel.NameEditIsEnabled);
            viewModel.IsDebug = true;
            viewModel.SelectedPlayer = new Player(null) { Type = 1 };
            Assert.True(viewModel.NameEditIsEnabled);
        }

        [Fact]
        public void SchemaVersionsCompareByTheirNumberedParts()
        {
            // Only CompareVersions is used, so the helper is built with a null first argument and
            // a file name.
            var db = new DBHelper(null, ".", "none.s3db");
            // Parts compare as numbers: 8 is below 11, so 1.8 precedes 1.11.
            Assert.True(db.CompareVersions("1.8", "1.11") < 0);
            Assert.True(db.CompareVersions("1.17", "1.11") > 0);
            // The first part decides before the second.
            Assert.True(db.CompareVersions("2.0", "1.17") > 0);
            Assert.Equal(0, db.CompareVersions("1.17", "1.17"));
        }
    }
}
