// The host's part, and no more: creates the script as the script host does, then reads one command a line from
// standard input and prints what it changed (new log lines, notifications, sounds, entities).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Media;
using GTA;
using KittVehicle;

static class Program
{
    /// <summary>
    /// Counts of Host.Log, Host.Feed and MediaPlayer.Record entries already printed. PrintChanges
    /// prints only the entries past these counts, then moves each count to the end of its list.
    /// </summary>
    static int logSeen, feedSeen, soundsSeen;
    /// <summary>
    /// Holds the entities known at the last print, each with the label made when it first appeared.
    /// A deleted entity can then still be named after it has left Host.Entities.
    /// </summary>
    static Dictionary<Entity, string> entitiesSeen = new Dictionary<Entity, string>();

    static void Main()
    {
        KittScript kitt = Host.Start<KittScript>();
        // Frames(0) still runs one frame, because its loop tests the time only after each frame.
        // So whatever the constructor and the first Tick created is printed before any command is
        // read.
        Host.Frames(0);
        PrintChanges();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A blank or space-only line gives no words, so it is skipped without an echo.
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine("> " + line.Trim());
            // A failing command prints its exception and the loop goes on. Such a command might be
            // an unknown key name, a missing word or a number that does not parse. Anything it
            // changed before failing is still printed.
            try
            {
                Run(kitt, words);
            }
            catch (Exception error)
            {
                Console.WriteLine("error: " + error);
            }
            PrintChanges();
        }
    }

    static void Run(KittScript kitt, string[] words)
    {
        // Parses word i with the invariant culture, so "1.5" reads the same under any system
        // locale. A missing word throws an index error, which Main catches.
        Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "wait": Host.Frames((int)number(1)); break;
            case "enter": Host.Enter(kitt.KITT); break;
            case "leave": Host.Leave(); break;
            case "arrive": Host.Arrive(); break;
            case "water": Host.Water(kitt.KITT, words[1] == "on"); break;
            case "wanted": Game.Player.WantedLevel = (int)number(1); break;
            case "waypoint": Host.Waypoint(number(1), number(2)); break;
            case "hit": Host.Hit(); break;
            // For example, "car 255 0 0" places a red car 20 m from the player, where the
            // camouflage key can take it as the nearest colour.
            case "car": Host.Car(Color.FromArgb((int)number(1), (int)number(2), (int)number(3))); break;
            case "addon": Host.Addon(words[1]); break;
            case "state": PrintState(kitt.KITT); break;
            // Any other first word is read as a Keys name with case ignored, so "f5" presses F5. A
            // word that names no key throws.
            default:
                // A key is held for 100 ms of frames, as a hand would, then released.
                Keys key = (Keys)Enum.Parse(typeof(Keys), words[0], true);
                Host.Press(key);
                Host.Frames(100);
                Host.Release(key);
                break;
        }
    }

    /// <summary>Repeated lines are printed once, with their count.</summary>
    static void PrintChanges()
    {
        // GroupBy keeps the order of first appearance and also gathers lines that are not next to
        // each other. A line logged three times among the new ones prints once, with "x3".
        foreach (var group in Host.Log.Skip(logSeen).GroupBy(l => l))
            Console.WriteLine("  log: " + group.Key + (group.Count() > 1 ? "  x" + group.Count() : ""));
        foreach (string notice in Host.Feed.Skip(feedSeen))
            Console.WriteLine("  notification: " + notice);
        foreach (string sound in MediaPlayer.Record.Skip(soundsSeen))
            Console.WriteLine("  sound: " + sound);
        logSeen = Host.Log.Count;
        feedSeen = Host.Feed.Count;
        soundsSeen = MediaPlayer.Record.Count;
        // ToList copies the difference before the loop removes keys, since changing the dictionary
        // while its lazy Except is being read would throw.
        foreach (Entity gone in entitiesSeen.Keys.Except(Host.Entities).ToList())
        {
            Console.WriteLine("  - " + entitiesSeen[gone]);
            entitiesSeen.Remove(gone);
        }
        // An entity created and deleted within one command is never in either list, so it is never
        // printed.
        foreach (Entity added in Host.Entities.Except(entitiesSeen.Keys).ToList())
        {
            entitiesSeen[added] = added + " " + added.Model;
            Console.WriteLine("  + " + entitiesSeen[added] + " at " + added.Position);
        }
    }

    static void PrintState(Vehicle car)
    {
        if (car == null)
        {
            Console.WriteLine("  no KITT; player at " + Game.Player.Character.Position + ", wanted level " + Game.Player.WantedLevel);
            return;
        }
        // The script keeps its KITT reference after the car is deleted. "(deleted)" marks a car
        // that is no longer in Host.Entities.
        Console.WriteLine("  KITT: " + car + " " + car.Model + " at " + car.Position + ", rotation " + car.Rotation + (Host.Entities.Contains(car) ? "" : " (deleted)"));
        Console.WriteLine("  colours: custom " + Rgb(car.CustomPrimaryColor) + " / " + Rgb(car.CustomSecondaryColor) + ", primary " + car.PrimaryColor
            + ", secondary " + car.SecondaryColor + ", pearlescent " + car.PearlescentColor + ", rims " + car.RimColor + ", neon " + Rgb(car.NeonLightsColor));
        Console.WriteLine("  mods: " + string.Join(" ", car.Mods.OrderBy(m => m.Key).Select(m => m.Key + "=" + m.Value)) + "; on: "
            + string.Join(" ", car.Toggles.Where(t => t.Value).Select(t => t.Key)) + "; wheel type " + car.WheelType
            + "; neons lit: " + string.Join(" ", car.Neons.Where(n => n.Value).Select(n => n.Key)));
        Console.WriteLine("  blip: " + (car.CurrentBlip == null ? "none" : "sprite " + car.CurrentBlip.SpriteId + ", " + car.CurrentBlip.Color));
        Console.WriteLine("  occupants: driver " + (car.GetPedOnSeat(VehicleSeat.Driver)?.ToString() ?? "none") + ", passenger "
            + (car.GetPedOnSeat(VehicleSeat.Passenger)?.ToString() ?? "none") + "; player is " + Game.Player.Character
            + ", wanted level " + Game.Player.WantedLevel);
    }

    /// <summary>
    /// Alpha is left out, so red prints as (255, 0, 0).
    /// </summary>
    static string Rgb(Color color)
    {
        return "(" + color.R + ", " + color.G + ", " + color.B + ")";
    }
}
