/*
 * Supplies the fixed help text for the game's help screens, one list of strings per topic. The
 * constructor builds all eight lists once, through the public setters. The text explains the rules
 * for players: matching tiles earns Board Points, solving the puzzle turns them into Game Points,
 * and reaching the Point Goal wins. The text only describes these rules and enforces none of them,
 * so it must be kept in step with the game logic by hand.
 */
using System.Collections.Generic;
using WhatsItSay.Core.Models;
using WhatsItSay.Core.Utility;

namespace WhatsItSay.Core.ViewModels
{
    public class HelpViewModel : ViewModel
    {
        List<string> _HelpGamePlay;
        List<string> _HelpOverview;
        List<string> _HelpPlayers;
        List<string> _HelpPointGoal;
        List<string> _HelpPoints;
        List<string> _HelpTheBoard;
        List<string> _HelpWildCards;
        List<string> _HelpThePuzzle;

        /// <summary>
        /// Each Setup method assigns a whole new list through its property, so bindings are
        /// notified. The order of calls does not matter, since no list depends on another.
        /// </summary>
        public HelpViewModel()
        {
            SetupHelpOverview();
            SetupHelpGamePlay();
            SetupHelpPlayers();
            SetupHelpPointGoal();
            SetupHelpPoints();
            SetupHelpTheBoard();
            SetupHelpWildCards();
            SetupHelpThePuzzle();
        }

        /// <summary>
        /// Views are notified only when a new list is assigned. List&lt;string&gt; raises no
        /// collection events, so adding to an existing list in place would not update a bound view.
        /// </summary>
        public List<string> HelpGamePlay
        {
            get { return _HelpGamePlay; }
            set { SetProperty(ref _HelpGamePlay, value); }
        }

        public List<string> HelpOverview
        {
            get { return _HelpOverview; }
            set { SetProperty(ref _HelpOverview, value); }
        }

        public List<string> HelpPlayers
        {
            get { return _HelpPlayers; }
            set { SetProperty(ref _HelpPlayers, value); }
        }
 
        public List<string> HelpPointGoal
        {
            get { return _HelpPointGoal; }
            set { SetProperty(ref _HelpPointGoal, value); }
        }

        public List<string> HelpPoints
        {
            get { return _HelpPoints; }
            set { SetProperty(ref _HelpPoints, value); }
        }

        public List<string> HelpTheBoard
        {
            get { return _HelpTheBoard; }
            set { SetProperty(ref _HelpTheBoard, value); }
        }

        public List<string> HelpThePuzzle
        {
            get { return _HelpThePuzzle; }
            set { SetProperty(ref _HelpThePuzzle, value); }
        }

        public List<string> HelpWildCards
        {
            get { return _HelpWildCards; }
            set { SetProperty(ref _HelpWildCards, value); }
        }

        /// <summary>
        /// Each text entry is followed by an empty string, so a view showing one entry per row gets
        /// a blank row after every paragraph. The \n and bullet sequences put a short list inside a
        /// single entry.
        /// </summary>
        void SetupHelpGamePlay()
        {
            HelpGamePlay = new List<string>()
            { 
             "A player selects two tiles from the Board.  If the tiles do not match, then it becomes the other player’s turn."
            ,""
            ,"If the tiles match: \n    •  player is awarded Board Points \n    •  puzzle under the two tiles is exposed \n    •  player is offered an opportunity to solve the puzzle"
            ,""
            ,"If the player solves the puzzle then the players Board Points are converted to Game Points.  If the players Game Points reach the Point Goal then the player wins.  Yay!"
            ,""
            ,"If the player does not solve the puzzle, then the player picks two more tiles."
            ,""
            };
        }

        /// <summary>
        /// Intro topic. It gives the board size as 30 tiles, which must match the 6 x 5 grid given
        /// in the board topic.
        /// </summary>
        void SetupHelpOverview()
        {
            HelpOverview = new List<string>()
            { 
             "Do you like solving word puzzles?"
            ,""
            ,"If so, then What’s It Say is the game for you!"
            ,""
            ,"What’s It Say is played on a board of 30 tiles.  Players expose tiles, two at a time, in an attempt to find a match.  If the tiles match, the player is awarded points and the tiles are turned to expose a piece of the puzzle."
            ,""
            ,"What’s the puzzle?  Well, that’s the game!  But here’s a clue, the puzzle is always a common expression."
            ,""
            ,"All you have to do is figure out... What’s It Say? "
            ,""
            };
        }

        /// <summary>
        /// Explains human and robot players. The Robo title mentioned here is part of the robot
        /// players' data, not something this class adds.
        /// </summary>
        void SetupHelpPlayers()
        {
            HelpPlayers = new List<string>()
            { 
             "The players are the contestants in the game.  When you first start playing you will want to set up a player to represent you.  You give your player a name and a picture.  The picture can come from the camera, your photos or you may select from a set of pre-loaded images."
            ,""
            ,"It is more fun to play against your friends but when they are not available you can play against the computer.  There are several robot contestants.  You can tell a robot by the Robo title.  Not all Robos are created equal, some have better memories and puzzle solving skills."
            ,""
            };
        }

        /// <summary>
        /// Explains the Point Goal. The escaped quotes show the button caption as the text "Set
        /// Point Goal" inside quotation marks.
        /// </summary>
        void SetupHelpPointGoal()
        {
            HelpPointGoal = new List<string>()
            { 
             "The Point Goal is the number of points it takes to win the game."
            ,""
            ,"To reach the Point Goal you will need to solve one or more puzzles.  The higher the Point Goal the more puzzles you will need to solve."
            ,""
            ,"You may change the default Point Goal by tapping on the \"Set Point Goal\" button."
            ,""
            };
        }

        /// <summary>
        /// Splits scoring into Board Points and Game Points, using the same bullet-in-one-entry
        /// layout as the game play topic.
        /// </summary>
        void SetupHelpPoints()
        {
            HelpPoints = new List<string>()
            { 
             "There are two types of points: \n    • Board Points \n    • Game Points"
            ,""
            ,"Board Points are the points that a player accumulates in matching tiles for a Board.  When a player solves the puzzle their Board Points are converted to Game Points." 
            ,""
            ,"Game Points are the points a player has towards achieving the Point Goal to win the game."
            ,""
            };
        }

        /// <summary>
        /// Gives the grid as 6 x 5 with tiles numbered 1 to 30, and says an opponent's solve
        /// forfeits your Board Points.
        /// </summary>
        void SetupHelpTheBoard()
        {
            HelpTheBoard = new List<string>()
            { 
             "The Board is the 6 x 5 grid of tiles numbered 1 - 30."
            ,""
            ,"When you match two tiles you will be awarded Board Points."
            ,""
            ,"If you solve the puzzle, your Board Points are converted to Game Points.  If your opponent solves the puzzle, your Board Points are forfeit."
            ,""
            };
        }

        /// <summary>
        /// Says that guesses ignore punctuation and letter case but not spelling; the
        /// guess-checking code must behave the same way.
        /// </summary>
        void SetupHelpThePuzzle()
        {
            HelpThePuzzle = new List<string>()
            { 
             "The puzzle is a common expression, parable or saying.  You must solve the puzzle to win the board and score points."
            ,""
            ,"When entering your guess for the puzzle, punctuation and upper / lower case do not matter."
            ,""
            ,"Spelling DOES matter. ( Your grade school teacher was right! )"
            ,""
            };
        }
        /// <summary>
        /// Says two wild cards are on the board and that a wild match scores the average of the two
        /// tiles, for example tiles worth 10 and 20 give 15.
        /// </summary>
        void SetupHelpWildCards()
        {
            HelpWildCards = new List<string>()
            { 
             "There are two wild card tiles hidden somewhere on the board."
            ,""
            ,"A wild card tile matches any other tile.  The player is awarded the point average of the two tiles."
            ,""
            ,"Turning over a wild card on your first pick allows you to pick any tile on the board to uncover with your second pick.  This can be a significant strategic advantage in solving the puzzle!"
            ,""
            };
        }
    }
}
