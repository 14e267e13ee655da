/*
 * One puzzle attempt's result; Moderator checks TimedOut first, then AttemptedPuzzle, and scores
 * only SolvedPuzzle.
 */
using System;

namespace WhatsItSay.Core.Game
{
    public delegate void SolutionReadyEventHandler(object source, SolutionReadyEventArgs e);

    public class SolutionReadyEventArgs : EventArgs
    {
        public bool AttemptedPuzzle { get; set; }
        public bool SolvedPuzzle { get; set; }
        public bool TimedOut { get; set; }
    }
}
