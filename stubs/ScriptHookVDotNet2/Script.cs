// Stand-in for the script host's GTA.Script, its settings, Game, Player and UI types: only the members that the
// script and its host call. The UI elements draw nothing, as there is no renderer.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace GTA
{
    public abstract class Script
    {
        public event EventHandler Tick;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;

        public Viewport View { get; } = new Viewport();

        /// <summary>The host runs each script on its own loop, so waiting only holds this script up.</summary>
        public static void Wait(int ms)
        {
            System.Threading.Thread.Sleep(ms);
        }

        internal void RaiseTick()
        {
            Tick?.Invoke(this, EventArgs.Empty);
        }

        internal void RaiseKey(Keys key, bool down)
        {
            (down ? KeyDown : KeyUp)?.Invoke(this, new KeyEventArgs(key));
        }
    }

    public sealed class Viewport
    {
        /// <summary>
        /// Empty body: no menus are tracked here, so nothing is closed, where the real viewport
        /// closes each of its open menus.
        /// </summary>
        public void CloseAllMenus()
        {
        }
    }

    public class Menu
    {
    }

    public sealed class ScriptSettings
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        ScriptSettings()
        {
        }

        /// <summary>Reads an INI file; a missing file gives no values. Windows separators are read as this system's.</summary>
        public static ScriptSettings Load(string filename)
        {
            var settings = new ScriptSettings();
            string path = filename.Replace('\\', Path.DirectorySeparatorChar);
            string section = "";
            foreach (string raw in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                string line = raw.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                    section = line.Substring(1, line.Length - 2);
                else if (equals > 0 && !line.StartsWith(";"))
                    settings.values["[" + section + "]" + line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
            }
            return settings;
        }

        public T GetValue<T>(string section, string name, T defaultvalue)
        {
            if (!values.TryGetValue("[" + section + "]" + name, out string value))
                return defaultvalue;
            return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), value, true) : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    public sealed class Player
    {
        internal Player(Ped character)
        {
            Character = character;
        }

        public Ped Character { get; }
        /// <summary>
        /// Only stored: reading it gives back whatever the script last set, and no wanted level
        /// rises or falls on its own as it does in the game.
        /// </summary>
        public int WantedLevel { get; set; }
    }

    public static class Game
    {
        public static Player Player => Host.Player;
        /// <summary>
        /// A plain stored value: setting it tunes no radio, and reading it gives the last value
        /// set, where the game reports the station actually playing.
        /// </summary>
        public static RadioStation RadioStation { get; set; }

        public static bool IsKeyPressed(Keys key)
        {
            return Host.Pressed.Contains(key);
        }

        /// <summary>Jenkins one-at-a-time hash of the lower-case name, as the game hashes model names.</summary>
        public static int GenerateHash(string input)
        {
            uint hash = 0;
            foreach (char c in input.ToLowerInvariant())
            {
                hash += c;
                hash += hash << 10;
                hash ^= hash >> 6;
            }
            hash += hash << 3;
            hash ^= hash >> 11;
            hash += hash << 15;
            return (int)hash;
        }
    }

    public static class UI
    {
        public static int WIDTH = 1280;
        public static int HEIGHT = 720;
    }

    public class UIRectangle
    {
        public UIRectangle(Point position, Size size, Color color)
        {
            Position = position;
            Size = size;
            Color = color;
        }

        public virtual Color Color { get; set; }
        public virtual Point Position { get; set; }
        public Size Size { get; set; }

        public virtual void Draw()
        {
        }
    }

    public class UIContainer : UIRectangle
    {
        public UIContainer(Point position, Size size, Color color) : base(position, size, color) { }
    }

    public class UIText
    {
        public UIText(string caption, Point position, float scale)
        {
            Caption = caption;
            Position = position;
            Scale = scale;
        }

        public string Caption { get; set; }
        public virtual Color Color { get; set; }
        public virtual Point Position { get; set; }
        public float Scale { get; set; }

        public virtual void Draw()
        {
        }
    }
}
