// Stand-in for WPF's System.Windows.Media.MediaPlayer, which Mono lacks: it plays nothing and records which file
// each player opens, plays and stops.
using System;
using System.Collections.Generic;

namespace System.Windows.Media
{
    public class MediaPlayer
    {
        Uri source;

        /// <summary>Stand-in only: "Open", "Play" or "Stop", a space, and the file's name, in order.</summary>
        public static readonly List<string> Record = new List<string>();

        public double Volume { get; set; }

        public void Open(Uri source)
        {
            this.source = source;
            Record.Add("Open " + Name);
        }

        public void Play()
        {
            Record.Add("Play " + Name);
        }

        public void Stop()
        {
            Record.Add("Stop " + Name);
        }

        string Name => source.OriginalString.Substring(source.OriginalString.LastIndexOfAny(new[] { '\\', '/' }) + 1);
    }
}
