using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Android.StandIn;
using MvvmCross.Droid.Views;
using WhatsItSay.Core.Game;
using WhatsItSay.Core.Models;
using WhatsItSay.Core.ViewModels;
using WhatsItSay.Droid.Views;
using Xunit;

// App.DB and the phone are one per process, as on a phone.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WhatsItSay.Tests
{
    /// <summary>
    /// Starts the app through its launcher on a new stand-in phone with empty storage, so the
    /// Setup makes the database from the seed.
    /// </summary>
    public abstract class PhoneTest : IDisposable
    {
        readonly string _Data = Path.Combine(Path.GetTempPath(), "whatsitsay-" + Guid.NewGuid().ToString("N"));
        readonly StringWriter _Output = new StringWriter();
        protected readonly Phone Phone;
        protected readonly TheBoardViewModel Board;

        protected PhoneTest(int screenWidth = 1080, int screenHeight = 1920)
        {
            Phone = new Phone(typeof(TheBoard).Assembly, _Data, _Output, screenWidth, screenHeight);
            Phone.Launch();
            Board = (TheBoardViewModel)((TheBoard)Phone.Activity).ViewModel;
        }

        protected string Printed
        {
            get { lock (_Output) return _Output.ToString(); }
        }

        protected object ScreenModel
        {
            get { return ((MvxActivity)Phone.Activity).ViewModel; }
        }

        protected int Count(string line)
        {
            return Printed.Split('\n').Count(l => l.TrimEnd() == line);
        }

        protected int Sounds()
        {
            return Printed.Split('\n').Count(l => l.StartsWith("sound"));
        }

        protected TileBoxViewModel Tile(int number)
        {
            return Board.TileBoxes[number - 1];
        }

        /// <summary>Polls the condition on the main thread, so it never sees an update half done.</summary>
        protected void Until(Func<bool> condition, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            bool met = false;
            while (true)
            {
                Phone.RunOnMain(() => met = condition());
                if (met)
                    return;
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out; the phone printed:\n" + Printed);
                Thread.Sleep(50);
            }
        }

        /// <summary>A stored human player, then on the board's lists.</summary>
        protected void Human(string name)
        {
            new Player() { Name = name, Type = 0 }.Insert();
            Phone.RunOnMain(Board.LoadPlayers);
        }

        protected void Begin(string player1, string player2)
        {
            Phone.Choose("player1Spinner", player1);
            Phone.Choose("player2Spinner", player2);
            Phone.Tap("beginGameButton");
        }

        /// <summary>Two tiles still on the board with the same prize, not Wild Cards.</summary>
        protected int[] Pair()
        {
            return Board.TileBoxes.Where(t => t.State == TileState.NumberShowing && t.Prize.Text != "Wild Card")
                .GroupBy(t => t.Prize.Text).First(g => g.Count() == 2).Select(t => t.Number.Value).ToArray();
        }

        /// <summary>Takes every tile but these off the board.</summary>
        protected void ExposeAllBut(params int[] numbers)
        {
            Phone.RunOnMain(() =>
            {
                foreach (var tile in Board.TileBoxes.Where(t => !numbers.Contains(t.Number.Value)))
                    tile.State = TileState.PuzzleShowing;
            });
        }

        /// <summary>The active human taps two tiles and the turn waits until they are turned.</summary>
        protected void Pick(int number1, int number2)
        {
            Until(() => Board.Moderator?.ActivePlayer?.Player.IsHuman == true && Board.Moderator.ActivePlayer.Number1 == -1);
            Thread.Sleep(100);
            Phone.Tap("tileFragLayout" + number1);
            Phone.Tap("tileFragLayout" + number2);
        }

        public void Dispose()
        {
            Phone.RunOnMain(Board.EndGame);
            Phone.Quit();
            try
            {
                Directory.Delete(_Data, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
