/*
 * Makes one player's tile picks and robot decisions for the game run by Moderator. A robot picks
 * two tiles at once, preferring a remembered pair with equal prizes, and turns them over through
 * the Moderator. A human's Pick2Tiles blocks on two AutoResetEvents that TileBoxClicked signals as
 * board tiles are clicked. Each prize seen is stored by tile number through SetTileData, which
 * feeds the robot's memory. RobotSolvesThePuzzle decides from the count of exposed tiles whether a
 * robot tries to solve.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using WhatsItSay.Core.Models;
using WhatsItSay.Core.ViewModels;

namespace WhatsItSay.Core.Game
{
    public class PlayerController
    {
        #region Fields

        /// <summary>
        /// Signalled by the first and second accepted clicks of a human turn, and made anew for
        /// each turn in Pick2Tiles.
        /// </summary>
        private AutoResetEvent _Number1Event;
        private AutoResetEvent _Number2Event;
        /// <summary>
        /// True only while a human turn waits for clicks; TileBoxClicked ignores clicks outside
        /// that window.
        /// </summary>
        private bool _PickingNumbers;
        private TheBoardViewModel _TheBoard;
        /// <summary>
        /// Maps a tile number to the last prize text seen on it.
        /// </summary>
        private Dictionary<int, string> _TileData;

        #endregion // Fields

        #region Constructors

        public PlayerController(TheBoardViewModel theBoard, Player player)
        {
            _TheBoard = theBoard;
            this.Player = player;
            _TileData = new Dictionary<int, string>();
            // Every human controller hooks every tile, so with two humans both hear each click;
            // TileBoxClicked lets only the active one act.
            if (Player.IsHuman)
                foreach (TileBoxViewModel item in _TheBoard.TileBoxes)
                    item.Clicked += TileBoxClicked;
        }

        #endregion // Constructors

        #region Public Methods

        public int Number1 { get; set; }
        public int Number2 { get; set; }

        /// <summary>
        /// Number1 and Number2 stay -1 until picked. A robot's numbers are set before the first
        /// await, so the caller sees them at once while the tiles turn afterwards.
        /// </summary>
        public async void Pick2Tiles()
        {
            this.Number1 = -1;
            this.Number2 = -1;
            if (Player.IsRobot) 
            {
                this.RobotPicksTwoTiles();
                await _TheBoard.Moderator.TurnTiles(this.Number1, this.Number2, TileState.PrizeShowing, true);
            }
            else
            {
                this.Number1 = -1;
                this.Number2 = -1;
                // Both events are created before clicks are taken, so a second click that comes
                // before this thread wakes from the first still has its event to signal. Both of
                // the last turn's events have been signalled, so they are disposed.
                _Number1Event?.Dispose();
                _Number2Event?.Dispose();
                _Number1Event = new AutoResetEvent(false);
                _Number2Event = new AutoResetEvent(false);
                _PickingNumbers = true;
                // Blocks the calling thread until the first and then the second click are
                // accepted.
                _Number1Event.WaitOne();
                _Number2Event.WaitOne();
            }
            _PickingNumbers = false;
        }

        public Player Player { get; }

        public bool RobotSolvesThePuzzle()
        {
            if(Player.IsHuman) return false;
            int exposedTileCount = _TheBoard.ExposedTileCount;
            // With fewer than 7 exposed tiles a robot never tries; with more than 27 it always
            // does.
            if (exposedTileCount < 7)
            {
                return false;
            }
            else if (exposedTileCount > 27)
            {
                return true;
            }
            // The chance grows with exposed tiles. With 9 exposed and SayingPercentage 0.5, 30/9 ×
            // 9 × 0.5 = 15, and rolls 0 to 15 out of 0 to 99 succeed, 16 in 100.
            double percentageSolveParameter = Math.Round((30.0 / 9.0) * exposedTileCount * Player.SayingPercentage);
            Random random = new Random(DateTime.Now.Second);
            if (random.Next(100) <= percentageSolveParameter)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void SetTileData(int number, string prize)
        {
            // Overwrites any earlier prize for the number, so repeats are harmless.
            this._TileData[number] = prize;
        }

        public override string ToString()
        {
            return Player.Name;
        }

        #endregion // Public Methods

        #region Private Methods
        
        private void RobotPicksTwoTiles()
        {
            this.Number1 = -1;
            this.Number2 = -1;
            Dictionary<int, int> exposed = new Dictionary<int, int>();
            Dictionary<int, int> unexposed = new Dictionary<int, int>();
            foreach (TileBoxViewModel tileBox in _TheBoard.TileBoxes)
            {
                // Tiles whose visible number is -1 count as exposed; the rest are still face down
                // and can be picked.
                if (tileBox.VisibleNumber.Value == -1) exposed.Add(tileBox.Number.Value, tileBox.Number.Value);
                else unexposed.Add(tileBox.Number.Value, tileBox.Number.Value);
            }
            bool matchFound = false;
            Random randomMem1 = new Random(DateTime.Now.Second);
            for (int number1 = 1; number1 <= 30; number1++)
            {
                if (!exposed.ContainsKey(number1))
                {
                    // Each tile is recalled only on its own roll, so a MemoryPercentage of 0.6
                    // lets rolls 0 to 59 through. The first pair of recalled face-down tiles with
                    // equal prize text is taken.
                    if (randomMem1.Next(100) < Player.MemoryPercentage * 100 && this._TileData.ContainsKey(number1))
                    {
                        for (int number2 = 1; number2 <= 30; number2++)
                        {
                            if (!exposed.ContainsKey(number2) && number2 != number1)
                            {
                                if (randomMem1.Next(100) < Player.MemoryPercentage * 100 && this._TileData.ContainsKey(number2))
                                {
                                    if (this._TileData[number1] == this._TileData[number2])
                                    {
                                        matchFound = true;
                                        this.Number1 = number1;
                                        this.Number2 = number2;
                                        break;
                                    }
                                }
                            }
                        }
                        if (matchFound) break;
                    }
                }
            }
            if (matchFound)
            {
                return;
            }
            bool twoUnexposedFound = false;
            int loopCount = 0;
            Random randomMem = new Random(DateTime.Now.Second);
            while (!twoUnexposedFound)
            {
                // Next(1, 31) yields 1 to 30; draws repeat until two different face-down tiles are
                // found.
                int randomTileBox = randomMem.Next(1, 31);
                if (unexposed.ContainsKey(randomTileBox))
                {
                    if (this.Number1 == -1)
                    {
                        this.Number1 = randomTileBox;
                    }
                    else
                    {
                        if (randomTileBox != this.Number1)
                        {
                            this.Number2 = randomTileBox;
                            twoUnexposedFound = true;
                        }
                    }
                }
                loopCount++;
                // Gives up after 100000 draws, as happens when fewer than two tiles are face down.
                if (loopCount > 100000)
                {
                    throw new Exception("Unable to find unused numbers.");
                }
            }
        }

        /// <summary>
        /// Ignores clicks outside picking, from a controller that is not the active one of the
        /// board's current game, or on tiles already turned.
        /// </summary>
        private async void TileBoxClicked(object sender, EventArgs e)
        {
            if(!_PickingNumbers) 
                return;
            if(this != this._TheBoard.Moderator?.ActivePlayer)
                return;
            TileBoxViewModel tileBox = (TileBoxViewModel)sender;
            if(tileBox.State != TileState.NumberShowing)
                return;
            // Number1 is set before the await, so a quick second click already falls to the
            // second-tile branch.
            if (this.Number1 == -1)
            {
                this.Number1 = tileBox.Number.Value;
                await _TheBoard.Moderator.TurnATile(this.Number1, TileState.PrizeShowing);
                _Number1Event.Set();
            }
            else
            {
                // A repeat click on the first tile is dropped, since its state may not have
                // changed yet.
                if (this.Number1 == tileBox.Number.Value)
                {
                    return;
                }
                else
                {
                    this.Number2 = tileBox.Number.Value;
                    await _TheBoard.Moderator.TurnATile(this.Number2, TileState.PrizeShowing);
                    // Picking closes before the second signal, so later clicks are ignored.
                    _PickingNumbers = false;
                }
                _Number2Event.Set();
            }
        }
    }

    #endregion // Private Methods
}
