using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using WhatsItSay.Core.Game;
using WhatsItSay.Core.Models;

namespace WhatsItSay.Core.ViewModels
{
    /// <summary>
    /// The game screen: the 30 tiles, the two contestants, the puzzle saying and the point goal;
    /// the Moderator plays each board on it.
    /// </summary>
    public class TheBoardViewModel : ViewModel
    {
        public event MessageTextEventHandler MessageTextOpen;
        public event PlaySoundFileEventHandler PlaySoundFile;
        public event SolvePuzzleEventHandler SolvePuzzleOpen;

        static readonly Random _Random = new Random();

        bool _AudioOn = true;
        bool _GameInProgress;
        bool _MessageIsOpen;
        string _MessageText = "";
        MessageType _MessageType = MessageType.Unknown;
        Moderator _Moderator;
        ObservableCollection<Player> _Players;
        int _PointGoal = 2000;
        Saying _Saying;
        Player _SelectedPlayer1;
        Player _SelectedPlayer2;
        bool _SolveThePuzzleIsOpen;

        /// <summary>
        /// The tiles are made once, numbered 1 to 30, and dealt again for every board, since the
        /// views and the player controllers hold them.
        /// </summary>
        public TheBoardViewModel()
        {
            TileBoxes = new List<TileBoxViewModel>();
            for (int number = 1; number <= 30; number++)
                TileBoxes.Add(new TileBoxViewModel() { Number = new Number() { Value = number } });
        }

        public bool AudioOn
        {
            get { return _AudioOn; }
            set { SetProperty(ref _AudioOn, value); }
        }

        public ICommand AddPlayer
        {
            get { return new MvvmCross.Core.ViewModels.MvxCommand(() => ShowViewModel<AddPlayerViewModel>(new AddPlayerViewModel())); }
        }

        public ICommand EditPlayer
        {
            get { return new MvvmCross.Core.ViewModels.MvxCommand(() => ShowViewModel<EditPlayerViewModel>(new EditPlayerViewModel())); }
        }

        /// <summary>
        /// Tiles whose puzzle piece shows, that is, taken off the board.
        /// </summary>
        public int ExposedTileCount
        {
            get { return TileBoxes.Count(t => t.State == TileState.PuzzleShowing); }
        }

        public bool GameInProgress
        {
            get { return _GameInProgress; }
            set { SetProperty(ref _GameInProgress, value); }
        }

        public ICommand Help
        {
            get { return new MvvmCross.Core.ViewModels.MvxCommand(() => ShowViewModel<HelpViewModel>(new HelpViewModel())); }
        }

        public bool MessageIsOpen
        {
            get { return _MessageIsOpen; }
            set
            {
                if (SetProperty(ref _MessageIsOpen, value))
                    MessageTextOpen?.Invoke(this, new MessageTextEventArgs() { Open = value });
            }
        }

        public string MessageText
        {
            get { return _MessageText; }
            set { SetProperty(ref _MessageText, value); }
        }

        public MessageType MessageType
        {
            get { return _MessageType; }
            set { SetProperty(ref _MessageType, value); }
        }

        public Moderator Moderator
        {
            get { return _Moderator; }
            set { SetProperty(ref _Moderator, value); }
        }

        public ObservableCollection<Player> Players
        {
            get { return _Players; }
            set { SetProperty(ref _Players, value); }
        }

        public int PointGoal
        {
            get { return _PointGoal; }
            set { SetProperty(ref _PointGoal, value); }
        }

        public Saying Saying
        {
            get { return _Saying; }
            set { SetProperty(ref _Saying, value); }
        }

        public Player SelectedPlayer1
        {
            get { return _SelectedPlayer1; }
            set { SetProperty(ref _SelectedPlayer1, value); }
        }

        public Player SelectedPlayer2
        {
            get { return _SelectedPlayer2; }
            set { SetProperty(ref _SelectedPlayer2, value); }
        }

        public bool SolveThePuzzleIsOpen
        {
            get { return _SolveThePuzzleIsOpen; }
            set
            {
                if (SetProperty(ref _SolveThePuzzleIsOpen, value))
                    SolvePuzzleOpen?.Invoke(this, new SolvePuzzleEventArgs() { Open = value });
            }
        }

        public List<TileBoxViewModel> TileBoxes { get; }

        public ICommand Tools
        {
            get { return new MvvmCross.Core.ViewModels.MvxCommand(() => ShowViewModel<ToolsViewModel>(new ToolsViewModel())); }
        }

        /// <summary>
        /// Game points start again from zero on a new board; the Moderator plays it on its own
        /// task and reaches the view through the two handlers.
        /// </summary>
        public void BeginGame(OnUiThreadHandler onUiThread, OnUiThreadFuncHandler onUiThreadFunc)
        {
            EndGame();
            SelectedPlayer1.GameScore = 0;
            SelectedPlayer2.GameScore = 0;
            NewBoard();
            // A game that has ended may still be finishing a turn on its task: only the current
            // game's moderator reaches the view.
            Moderator moderator = null;
            moderator = new Moderator(this)
            {
                OnUiThread = action => Moderator == moderator ? onUiThread(action) : Task.CompletedTask,
                OnUiThreadFunc = action => Moderator == moderator ? onUiThreadFunc(action) : Task.CompletedTask
            };
            Moderator = moderator;
            Moderator.BoardComplete += Moderator_BoardComplete;
            Moderator.BeginGame();
        }

        public void EndGame()
        {
            if (Moderator == null)
                return;
            Moderator.EndGame();
            MessageIsOpen = false;
            // A turn waiting on the solve dialog is released, so the game's task sees the end, and
            // the dialog is closed here, since a game that has ended no longer reaches the view.
            if (SolveThePuzzleIsOpen)
            {
                Moderator.SolutionAttempt(new SolutionReadyEventArgs());
                SolveThePuzzleIsOpen = false;
            }
        }

        /// <summary>
        /// The stored players behind a "--select player--" entry of PlayerID -1. During a game the
        /// contestants keep their objects, which hold the scores.
        /// </summary>
        public void LoadPlayers()
        {
            var players = new ObservableCollection<Player>();
            players.Add(new Player { Name = "--select player--", PlayerID = -1 });
            foreach (Player stored in Player.Select())
            {
                Player contestant = new[] { SelectedPlayer1, SelectedPlayer2 }.FirstOrDefault(p => p != null && p.PlayerID == stored.PlayerID);
                players.Add(GameInProgress && contestant != null ? contestant : stored);
            }
            Player player1 = players.FirstOrDefault(p => p.PlayerID == SelectedPlayer1?.PlayerID) ?? players[0];
            Player player2 = players.FirstOrDefault(p => p.PlayerID == SelectedPlayer2?.PlayerID) ?? players[0];
            Players = players;
            SelectedPlayer1 = player1;
            SelectedPlayer2 = player2;
        }

        /// <summary>
        /// After the message is read, a board that nobody solved goes on to a new board, unless the
        /// game has been ended meanwhile.
        /// </summary>
        public void MessageTextAcknowledged(object sender, EventArgs e)
        {
            MessageIsOpen = false;
            if (MessageType == MessageType.NobodyWins && GameInProgress)
            {
                NewBoard();
                Moderator.BeginGame();
            }
        }

        public void PlaySound(string soundFilename)
        {
            PlaySoundFile?.Invoke(this, new PlaySoundFileEventArgs() { SoundFilename = soundFilename });
        }

        public void PuzzleSolutionReady(object source, SolutionReadyEventArgs e)
        {
            Moderator?.SolutionAttempt(e);
        }

        /// <summary>
        /// A solve that brings the solver's game points to the point goal wins the game; any other
        /// solve goes on to a new board.
        /// </summary>
        void Moderator_BoardComplete(object source, SolutionReadyEventArgs e)
        {
            Player solver = Moderator.ActivePlayer.Player;
            if (solver.GameScore >= PointGoal)
            {
                Moderator.EndGame();
                MessageType = MessageType.WaitingForBeginGame;
                MessageText = string.Format("{0} wins the game with {1} points!", solver.Name, solver.GameScore);
                MessageIsOpen = true;
            }
            else
            {
                NewBoard();
                Moderator.BeginGame();
            }
        }

        /// <summary>
        /// The least used saying becomes the puzzle, and the tiles are dealt: numbers 1 to 30, 14
        /// pairs of prizes and two Wild Cards shuffled, and 100 to 500 points a tile.
        /// </summary>
        void NewBoard()
        {
            ObservableCollection<Saying> sayings = Saying.SelectByUseCount(Saying.Select().Min(s => s.UseCount));
            Saying saying = sayings[_Random.Next(sayings.Count)];
            saying.UseCount++;
            saying.Update();
            Saying = saying;

            ObservableCollection<Number> numbers = Number.Select();
            ObservableCollection<Prize> prizes = Prize.Select();
            Prize wildCard = prizes.First(p => p.Text == "Wild Card");
            List<Prize> deal = prizes.Where(p => p != wildCard).OrderBy(p => _Random.Next()).Take(14)
                .SelectMany(p => new[] { p, p }).Concat(new[] { wildCard, wildCard })
                .OrderBy(p => _Random.Next()).ToList();
            for (int i = 0; i < TileBoxes.Count; i++)
            {
                int points = 100 * _Random.Next(1, 6);
                TileBoxes[i].Number = numbers.FirstOrDefault(n => n.Value == i + 1) ?? new Number() { Value = i + 1 };
                TileBoxes[i].Points = numbers.FirstOrDefault(n => n.Value == points) ?? new Number() { Value = points };
                TileBoxes[i].Prize = deal[i];
                TileBoxes[i].State = TileState.NumberShowing;
            }
        }
    }
}
