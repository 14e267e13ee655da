/*
 * Carries a chosen point goal, or the fact that choosing one was cancelled.
 */
using System;

namespace WhatsItSay.Core.Game
{
    public delegate void SetPointGoalEventHandler(object source, SetPointGoalEventArgs e);

    public class SetPointGoalEventArgs : EventArgs
    {
        public bool Canceled { get; set; }
        public int PointGoal { get; set; }
    }
}
