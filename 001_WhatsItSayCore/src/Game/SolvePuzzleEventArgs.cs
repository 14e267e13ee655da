/*
 * Reports whether the puzzle-solving panel should be open, for its handlers.
 */
using System;

namespace WhatsItSay.Core.Game
{
    public delegate void SolvePuzzleEventHandler(object source, SolvePuzzleEventArgs e);

    public class SolvePuzzleEventArgs : EventArgs
    {
        public bool Open { get; set; }
    }
}
