/*
 * Runs a two-player tile-matching game in the background and drives the board through it.
 * BeginGame starts PlayGame on a thread-pool task, and PlayGame alternates turns through
 * PlayATurn. In a turn, a pick of two tiles either matches (same prize text or a Wild Card), adds
 * points and opens the puzzle dialog, or turns the tiles back and passes play on. Board changes
 * from the game loop go through the OnUiThread delegate, which must be set before BeginGame. While
 * the dialog is open the game thread blocks on an AutoResetEvent, and SolutionAttempt stores the
 * result in a shared field and signals it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using WhatsItSay.Core.Models;
using WhatsItSay.Core.ViewModels;

namespace WhatsItSay.Core.Game
{
    /// <summary>
    /// Board and player changes made by the game loop are passed through this so they run on the UI
    /// thread; the loop awaits the returned task before going on.
    /// </summary>
    public delegate Task OnUiThreadHandler(Action action);
    public delegate Task OnUiThreadFuncHandler(Func<Task> action);

    public enum MessageType { NobodyWins, PuzzleSolved, WaitingForBeginGame, Unknown };
    /// <summary>
    /// Result of one turn: BoardSolved ends the loop after BoardComplete is raised, EndGame ends it
    /// quietly, and ContinueGame passes play to the other player.
    /// </summary>
    public enum PlayState { BoardSolved, ContinueGame, EndGame, Unknown };
    public enum SolvePuzzleAction { ActivePlayerChange, DontWantToSolvePuzzle, DoWantToSolvePuzzle, HeresTheAnswer, EvaluateAnswer, Unknown };
    /// <summary>
    /// Faces a tile shows: a pick flips NumberShowing to PrizeShowing; a match goes on to
    /// PointsShowing and then PuzzleShowing, while a miss goes back to NumberShowing.
    /// </summary>
    public enum TileState { NumberShowing, PrizeShowing, PointsShowing, PuzzleShowing };

    public class Moderator : ViewModel
    {
        #region Event Handling

        public OnUiThreadHandler OnUiThread;
        public OnUiThreadFuncHandler OnUiThreadFunc;

        #region BoardComplete

        /// <summary>
        /// Raised on the UI thread with the winning result when a puzzle is solved, just before the
        /// game loop returns.
        /// </summary>
        public event SolutionReadyEventHandler BoardComplete;

        #endregion // BoardComplete

        #region ControlSolvePuzzle

        /// <summary>
        /// Drives the puzzle dialog: raised on each active-player change and, when a robot tries to
        /// solve, with want-to-solve, answer and evaluate steps.
        /// </summary>
        public event ControlSolvePuzzleEventHandler ControlSolvePuzzle;

        #endregion // ControlSolvePuzzle

        #endregion Event Handling

        #region Fields

        private PlayerController _ActivePlayer;
        private PlayerController _InactivePlayer;
        private PlayerController _Player1;
        private PlayerController _Player2;
        private TheBoardViewModel _TheBoard;

        /// <summary>
        /// Created at the first match and reset before each puzzle dialog; the game thread waits on
        /// it until SolutionAttempt signals.
        /// </summary>
        private AutoResetEvent _SolutionReadyEvent;
        /// <summary>
        /// Latest attempt result, written by SolutionAttempt and read by both PlayATurn and
        /// PlayGame; it keeps the previous value until it is replaced.
        /// </summary>
        private SolutionReadyEventArgs _SolutionReadyEventArgs;
        private CancellationTokenSource _TokenSource;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Both controllers are built here from the board's selected players, so human controllers
        /// hook the tile clicks as soon as the Moderator exists.
        /// </summary>
        public Moderator(TheBoardViewModel theBoard)
        {
            _TheBoard = theBoard;
            _Player1 = new PlayerController(_TheBoard, _TheBoard.SelectedPlayer1);
            _Player2 = new PlayerController(_TheBoard, _TheBoard.SelectedPlayer2); 
        }

        #endregion // Constructors

        #region Public Methods

        public PlayerController ActivePlayer
        {
            get { return _ActivePlayer; }
            set
            {
                SetProperty(ref _ActivePlayer, value);
                // Each change of active player is passed on to the puzzle control through
                // ControlSolvePuzzle.
                SolvePuzzleControl_SetActivePlayer();
            }
        }

        public void BeginGame()
        {
            // Stops any running game first, so only the newest loop is driven by a live token.
            EndGame();
            _TokenSource = new CancellationTokenSource();
            CancellationToken token = _TokenSource.Token;
            // The token is checked by hand inside the loop; it only stops the task if cancelled
            // before it starts. Each loop keeps its own token, so a restart never revives it.
            var task = new Task(() => PlayGame(token), token);
            var taskSchedular = TaskScheduler.Default;
            task.Start(taskSchedular);
            _TheBoard.GameInProgress = true;
        }

        /// <summary>
        /// Cancelling the token makes the game's loop return at its next check.
        /// </summary>
        public void EndGame()
        {
            if (_TokenSource != null)
            {
                _TokenSource.Cancel();
                Task.Delay(2000);
                _TokenSource = null;
            }
            // Cleared even when no game was running, so the board's flag can always be reset.
            _TheBoard.GameInProgress = false;
        }

        public PlayerController InactivePlayer
        {
            get { return _InactivePlayer; }
            set
            {
                SetProperty(ref _InactivePlayer, value);
            }
        }

        public void SolutionAttempt(SolutionReadyEventArgs args)
        {
            // The result is stored before the signal so the waiting game thread reads this attempt
            // and not the previous one; with no event yet, nothing waits and the result is only
            // kept.
            _SolutionReadyEventArgs = args;
            if(_SolutionReadyEvent != null)
                _SolutionReadyEvent.Set();
        }

        public async Task TurnATile(int number, TileState state)
        {
            await OnUiThread(() =>
            {
                // Tile numbers start at 1, so a tile sits at index number − 1. The old state is
                // kept to tell a fresh flip of a Wild Card, which gets the rim shot, from any
                // other change.
                TileState save_state = _TheBoard.TileBoxes[number - 1].State;
                _TheBoard.TileBoxes[number - 1].State = state;
                if (save_state == TileState.NumberShowing &&
                    state == TileState.PrizeShowing &&
                    _TheBoard.TileBoxes[number - 1].Prize.Text == "Wild Card")
                {
                    _TheBoard.PlaySound("Sounds\\Rim_Shot.wav");
                }
                else _TheBoard.PlaySound("Sounds\\Tick.mp3");
            });
        }

        public async Task TurnTiles(int number1, int number2, TileState state, bool withPause)
        {
            if (withPause)
            {
                await OnUiThread(() =>
                {
                    _TheBoard.TileBoxes[number1 - 1].State = state;
                    _TheBoard.PlaySound("Sounds\\Tick.mp3");
                });
                // Pauses are random: 500 to 2499 ms between the two tiles and 500 to 1499 ms
                // after, because the upper bound of Random.Next is exclusive.
                var random = new Random(DateTime.Now.Second);
                await System.Threading.Tasks.Task.Delay(random.Next(500, 2500));
                await OnUiThread(() =>
                {
                    _TheBoard.TileBoxes[number2 - 1].State = state;
                    _TheBoard.PlaySound("Sounds\\Tick.mp3");
                });
                await System.Threading.Tasks.Task.Delay(random.Next(500, 1500));
            }
            else
            {
                // Without a pause both tiles change in one UI step with a single tick.
                await OnUiThread(() =>
                {
                    _TheBoard.TileBoxes[number1 - 1].State = state;
                    _TheBoard.TileBoxes[number2 - 1].State = state;
                    _TheBoard.PlaySound("Sounds\\Tick.mp3");
                });
            }
        }

        #endregion // Public Methods

        #region Private Methods

        private async Task<PlayState> PlayATurn(PlayerController player, PlayerController otherPlayer, CancellationToken token)
        {
            // A player keeps picking while each pick matches and the puzzle stays unsolved; a miss
            // ends the turn.
            bool stillPlayersTurn = true;
            while (stillPlayersTurn)
            {
                if (token.IsCancellationRequested)
                {
                    return PlayState.EndGame;
                }
                // With all 30 tiles exposed and no solution, the board is over and the game loop
                // ends.
                if (_TheBoard.ExposedTileCount == 30)
                {
                    await OnUiThread(() =>
                    {
                        _TheBoard.MessageType = MessageType.NobodyWins;
                        _TheBoard.MessageText = "Since no one has solved the puzzle. \n\nLet's start a new board.";
                        _TheBoard.MessageIsOpen = true;
                    });
                    return PlayState.EndGame;
                }
                // Pick2Tiles sets both numbers before its first await for a robot, or blocks until
                // both clicks signal for a human, so the numbers are ready when it returns.
                player.Pick2Tiles();
                int number1 = ActivePlayer.Number1;
                int number2 = ActivePlayer.Number2;
                // Both players learn the two prizes because both see the tiles turned; a robot
                // later draws on this to pick pairs.
                player.SetTileData(number1, _TheBoard.TileBoxes[number1 - 1].Prize.Text);
                player.SetTileData(number2, _TheBoard.TileBoxes[number2 - 1].Prize.Text);
                otherPlayer.SetTileData(number1, _TheBoard.TileBoxes[number1 - 1].Prize.Text);
                otherPlayer.SetTileData(number2, _TheBoard.TileBoxes[number2 - 1].Prize.Text);

                // A match is equal prize text, or a Wild Card on either tile.
                if (_TheBoard.TileBoxes[number1 - 1].Prize.Text == _TheBoard.TileBoxes[number2 - 1].Prize.Text ||
                    _TheBoard.TileBoxes[number1 - 1].Prize.Text == "Wild Card" ||
                    _TheBoard.TileBoxes[number2 - 1].Prize.Text == "Wild Card")
                {
                    Task.Delay(2000).Wait();
                    if (token.IsCancellationRequested)
                    {
                        return PlayState.EndGame;
                    }
                    await TurnTiles(number1, number2, TileState.PointsShowing, false);
                    await OnUiThread(() =>
                    {
                        // The player gets the mean of the two tiles' points; for example, 300 and
                        // 500 add 400.
                        ActivePlayer.Player.Score += (_TheBoard.TileBoxes[number1 - 1].Points.Value + _TheBoard.TileBoxes[number2 - 1].Points.Value) / 2;
                        this._TheBoard.PlaySound("Sounds\\Cha_Ching_Register.mp3");
                    });
                    Task.Delay(3000).Wait();
                    if (token.IsCancellationRequested)
                    {
                        return PlayState.EndGame;
                    }
                    await TurnTiles(number1, number2, TileState.PuzzleShowing, false);
                    // Made once and cleared before the dialog opens, so that a SolutionAttempt from
                    // the UI or the robot has an event to signal.
                    if (_SolutionReadyEvent == null)
                        _SolutionReadyEvent = new AutoResetEvent(false);
                    else
                        _SolutionReadyEvent.Reset();
                    await OnUiThread(() =>
                    {
                        this._TheBoard.SolveThePuzzleIsOpen = true;
                    });
                    // The reset above comes before this, so a result a robot reports directly
                    // stays set on the event and the WaitOne below returns at once.
                    if (ActivePlayer.Player.IsRobot)
                    {
                        await RobotSolvesThePuzzle();
                        Task.Delay(1000).Wait();
                    }
                    // Blocks the game thread until SolutionAttempt signals the event.
                    _SolutionReadyEvent.WaitOne();
                    await OnUiThread(() =>
                    {
                        this._TheBoard.SolveThePuzzleIsOpen = false;
                    });
                    // A timeout plays Bonk with a 1 s pause. A wrong answer plays the fog horn
                    // with 2.5 s. A right answer adds the board score to the game score, pauses 2
                    // s and ends the board. No attempt plays nothing. Unless the puzzle is solved,
                    // the same player goes on picking.
                    if (_SolutionReadyEventArgs != null)
                    {
                        bool boardSolved = false;
                        int soundDelay = 0;
                        await OnUiThread(() =>
                        {
                            if (_SolutionReadyEventArgs.TimedOut)
                            {
                                this._TheBoard.PlaySound("Sounds\\Bonk.mp3");
                                soundDelay = 1000;
                            }
                            else if (_SolutionReadyEventArgs.AttemptedPuzzle)
                            {
                                if (_SolutionReadyEventArgs.SolvedPuzzle)
                                {
                                    this._ActivePlayer.Player.GameScore += this._ActivePlayer.Player.Score;
                                    this._TheBoard.PlaySound("Sounds\\Crowd_Applause.mp3");
                                    soundDelay = 2000;
                                    boardSolved = true;
                                }
                                else
                                {
                                    this._TheBoard.PlaySound("Sounds\\Fog_Horn.mp3");
                                    soundDelay = 2500;
                                }
                            }
                        });
                        // soundDelay is set inside the UI action and read here after that action
                        // was awaited, so the sound plays out before the next step.
                        Task.Delay(soundDelay).Wait();
                        if (boardSolved)
                        {
                            return PlayState.BoardSolved;
                        }
                    }
                }
                else
                {
                    Task.Delay(3000).Wait();
                    // A miss hides both tiles again and hands the turn over.
                    await TurnTiles(number1, number2, TileState.NumberShowing, false);
                    stillPlayersTurn = false;
                }
            }
            return PlayState.ContinueGame;
        }

        /// <summary>
        /// Runs as async void inside the task from BeginGame, so that task ends at the first await
        /// while the loop goes on through the awaited continuations.
        /// </summary>
        private async void PlayGame(CancellationToken token)
        {
            try
            {
                await OnUiThread(() =>
                {
                    // Clears the board scores and gives the first turn to the first selected
                    // player.
                    _Player1.Player.Score = 0;
                    _Player2.Player.Score = 0;
                    ActivePlayer = _Player1;
                    InactivePlayer = _Player2;
                    ActivePlayer.Player.IsActive = true;
                    InactivePlayer.Player.IsActive = false;
                });
                do
                {
                    PlayState playState = await PlayATurn(ActivePlayer, InactivePlayer, token);
                    if (token.IsCancellationRequested || playState == PlayState.EndGame)
                    {
                        return;
                    }
                    // Only a real solve raises BoardComplete, and the loop returns after it.
                    if (playState == PlayState.BoardSolved && _SolutionReadyEventArgs != null && _SolutionReadyEventArgs.SolvedPuzzle)
                    {
                        await OnUiThread(() =>
                        {
                            if (BoardComplete != null)
                            {
                                BoardComplete(this, _SolutionReadyEventArgs);
                            }
                        });
                        return;
                    }
                    await OnUiThread(() =>
                    {
                        // The current active player must become inactive before ActivePlayer
                        // flips, since the flip reads it; each flip raises ActivePlayerChange.
                        InactivePlayer = ActivePlayer;
                        ActivePlayer = ActivePlayer == _Player1 ? _Player2 : _Player1;
                        ActivePlayer.Player.IsActive = true;
                        InactivePlayer.Player.IsActive = false;
                    });
                    Task.Delay(250).Wait();
                } while (!token.IsCancellationRequested);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// If the robot decides to answer and a puzzle control listens, it plays the dialog through
        /// with pauses, using the board's saying as the answer. With no listener it reports a solve
        /// directly, and if it declines it reports no attempt.
        /// </summary>
        private async Task RobotSolvesThePuzzle()
        {
            if (ActivePlayer.RobotSolvesThePuzzle())
            {
                if (ControlSolvePuzzle != null)
                {
                    await OnUiThread(() =>
                    {
                        var controlSolvePuzzleEventArgs = new ControlSolvePuzzleEventArgs() { Action = SolvePuzzleAction.DoWantToSolvePuzzle };
                        ControlSolvePuzzle(this, controlSolvePuzzleEventArgs);
                    });
                    Task.Delay(1000).Wait();
                    await OnUiThread(() =>
                    {
                        ControlSolvePuzzleEventArgs controlSolvePuzzleEventArgs = new ControlSolvePuzzleEventArgs()
                        {
                            Action = SolvePuzzleAction.HeresTheAnswer,
                            PuzzleAnswer = _TheBoard.Saying.Text
                        };
                        ControlSolvePuzzle(this, controlSolvePuzzleEventArgs);
                    });
                    Task.Delay(2000).Wait();
                    await OnUiThread(() =>
                    {
                        ControlSolvePuzzleEventArgs controlSolvePuzzleEventArgs = new ControlSolvePuzzleEventArgs()
                        {
                            Action = SolvePuzzleAction.EvaluateAnswer
                        };
                        ControlSolvePuzzle(this, controlSolvePuzzleEventArgs);
                    });
                }
                else
                {
                    SolutionAttempt(new SolutionReadyEventArgs() { 
                        AttemptedPuzzle = true, 
                        SolvedPuzzle=true,
                        TimedOut=false
                    });
                }
            }
            else
            {
                SolutionAttempt(new SolutionReadyEventArgs()
                {
                    AttemptedPuzzle = false,
                    SolvedPuzzle = false,
                    TimedOut = false
                });
            }
        }

        private void SolvePuzzleControl_SetActivePlayer()
        {
            if (ControlSolvePuzzle != null)
            {
                var controlSolvePuzzleEventArgs = new ControlSolvePuzzleEventArgs()
                {
                    Action = SolvePuzzleAction.ActivePlayerChange,
                    ActivePlayer = _ActivePlayer
                };
                ControlSolvePuzzle(this, controlSolvePuzzleEventArgs);
            }
        }
        #endregion // Private Methods
    }
}
