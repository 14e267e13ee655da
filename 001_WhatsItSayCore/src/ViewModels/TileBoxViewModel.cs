/*
 * Holds one board tile's number, points and prize, and gives the view the text and background for
 * whichever of them State shows. TheBoardViewModel deals new values into each tile for every board
 * and then sets State. Setting Number or State also raises the properties computed from them, so
 * bound views refresh. ClickCommand only raises Clicked; any listener decides what a click does.
 */
using System;
using System.Windows.Input;
using MvvmCross.Platform.UI;
using WhatsItSay.Core.Game;
using WhatsItSay.Core.Models;

namespace WhatsItSay.Core.ViewModels
{
    /// <summary>
    /// One tile of the board: its number, points and prize, and which of them it shows.
    /// </summary>
    public class TileBoxViewModel : ViewModel
    {
        /// <summary>
        /// What VisibleNumber gives once the tile is off the board.
        /// </summary>
        static readonly Number OffTheBoard = new Number(null) { Value = -1 };

        Number _Number;
        Number _Points;
        Prize _Prize;
        TileState _State;

        public event EventHandler Clicked;

        public MvxColor Background
        {
            get
            {
                switch (State)
                {
                    case TileState.PrizeShowing: return Colors.PrizeBackground;
                    case TileState.PointsShowing: return Colors.PointsBackground;
                    case TileState.PuzzleShowing: return Colors.Transparent;
                    default: return Colors.NumberBackground;
                }
            }
        }

        public ICommand ClickCommand
        {
            // A new command is built on each get, and it passes this tile as sender, so one
            // handler can tell the tiles apart.
            get { return new MvvmCross.Core.ViewModels.MvxCommand(() => Clicked?.Invoke(this, EventArgs.Empty)); }
        }

        public Number Number
        {
            get { return _Number; }
            set
            {
                SetProperty(ref _Number, value);
                // Text reads Number in its default case, which covers the number showing, so Text
                // is raised along with it.
                RaisePropertyChanged("Text");
            }
        }

        public Number Points
        {
            get { return _Points; }
            set { SetProperty(ref _Points, value); }
        }

        public Prize Prize
        {
            get { return _Prize; }
            set { SetProperty(ref _Prize, value); }
        }

        public TileState State
        {
            get { return _State; }
            set
            {
                // Text and Background both switch on State, so both are raised; a State with no
                // case falls back to the number's text and background.
                SetProperty(ref _State, value);
                RaisePropertyChanged("Text");
                RaisePropertyChanged("Background");
            }
        }

        /// <summary>
        /// The tile's number while it is on the board; a Value of -1 once the puzzle shows through.
        /// </summary>
        public Number VisibleNumber
        {
            get { return State == TileState.PuzzleShowing ? OffTheBoard : Number; }
        }

        public string Text
        {
            get
            {
                switch (State)
                {
                    // Prize and Points are read here, so they must be set before State turns to
                    // them, as NewBoard does.
                    case TileState.PrizeShowing: return Prize.Text;
                    case TileState.PointsShowing: return Points.Value.ToString();
                    case TileState.PuzzleShowing: return "";
                    default: return Number.Value.ToString();
                }
            }
        }
    }
}
