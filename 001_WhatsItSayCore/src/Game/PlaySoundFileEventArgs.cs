/*
 * Names the sound file to play, for handlers of a sound request.
 */
using System;

namespace WhatsItSay.Core.Game
{
    public delegate void PlaySoundFileEventHandler(object source, PlaySoundFileEventArgs e);

    public class PlaySoundFileEventArgs : EventArgs
    {
        public string SoundFilename { get; set; }
    }
}
