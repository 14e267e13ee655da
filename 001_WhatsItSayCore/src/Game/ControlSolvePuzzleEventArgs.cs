/*
 * Tells the puzzle-solving control what to do next; only some actions fill in the active player or
 * the answer.
 */
using System;

namespace WhatsItSay.Core.Game
{
    public delegate void ControlSolvePuzzleEventHandler(object source, ControlSolvePuzzleEventArgs e);

    public  class ControlSolvePuzzleEventArgs : EventArgs
    {
        public SolvePuzzleAction Action { get; set; }
        public PlayerController ActivePlayer { get; set; }
        public string PuzzleAnswer { get; set; }
    }
}
