/*
 * Reports whether a message panel should be open, through its handler delegate.
 */
using System;

namespace WhatsItSay.Core.Game
{
    public delegate void MessageTextEventHandler(object source, MessageTextEventArgs e);

    public  class MessageTextEventArgs : EventArgs
    {
        public bool Open { get; set; }
    }
}
