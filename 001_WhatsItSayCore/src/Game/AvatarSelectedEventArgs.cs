/*
 * Carries the chosen avatar to handlers of an avatar selection event.
 */
using System;
using WhatsItSay.Core.Models;

namespace WhatsItSay.Core.Game
{
    public delegate void AvatarSelectedEventHandler(object source, AvatarSelectedEventArgs e);

    public class AvatarSelectedEventArgs : EventArgs
    {
        public Avatar Avatar { get; set; }
    }
}
