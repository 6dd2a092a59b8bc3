// Stand-in for the game process and the script host's loop (no part of the script host's API): it creates the
// script as the host does, runs frames (Tick, then the WinForms message loop), presses and releases keys, and
// holds the plain world with its native log and notification feed, and the game's own events that the example
// and the tests call for.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GTA.Math;

namespace GTA
{
    public static class Host
    {
        internal const int WaypointSprite = 8;
        static readonly string[] vehicles = { "ruiner", "dominator", "sadler", "sabregt", "police", "blista" };
        static readonly string[] peds = { "player_zero", "ig_michelle" };
        static readonly string[] props = { "prop_parking_wand_01", "prop_minigun_01", "w_lr_rpg_rocket" };
        static Script script;

        /// <summary>Every native call and task, by name with its arguments, and every notification, in order.</summary>
        public static readonly List<string> Log = new List<string>();
        public static readonly List<string> Feed = new List<string>();
        public static readonly List<Entity> Entities = new List<Entity>();
        internal static readonly List<Blip> Blips = new List<Blip>();
        internal static readonly Dictionary<int, (string Name, Type Kind)> Models = new Dictionary<int, (string, Type)>();
        internal static readonly HashSet<int> Requested = new HashSet<int>();
        internal static readonly HashSet<string> PtfxAssets = new HashSet<string>();
        internal static readonly HashSet<Keys> Pressed = new HashSet<Keys>();
        internal static int LastHandle, BlipCursor;
        internal static string Notice;
        internal static Player Player;

        /// <summary>A new world with the player standing at (50, 30, 0), in the game folder (this assembly's), and the script created in it.</summary>
        public static T Start<T>() where T : Script, new()
        {
            Environment.CurrentDirectory = Path.GetDirectoryName(typeof(Host).Assembly.Location);
            foreach (var list in new System.Collections.IList[] { Log, Feed, Entities, Blips })
                list.Clear();
            Models.Clear();
            Requested.Clear();
            PtfxAssets.Clear();
            Pressed.Clear();
            foreach (string name in vehicles)
                Models[Game.GenerateHash(name)] = (name, typeof(Vehicle));
            foreach (string name in peds)
                Models[Game.GenerateHash(name)] = (name, typeof(Ped));
            foreach (string name in props)
                Models[Game.GenerateHash(name)] = (name, typeof(Prop));
            Player = new Player(World.CreatePed("player_zero", new Vector3(50, 30, 0)));
            T created = new T();
            script = created;
            return created;
        }

        /// <summary>Runs frames for at least the given time: each raises Tick, then lets the WinForms timers tick.</summary>
        public static void Frames(int ms)
        {
            var clock = Stopwatch.StartNew();
            do
            {
                script.RaiseTick();
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            while (clock.ElapsedMilliseconds < ms);
        }

        public static void Press(Keys key)
        {
            Pressed.Add(key);
            script.RaiseKey(key, true);
        }

        public static void Release(Keys key)
        {
            Pressed.Remove(key);
            script.RaiseKey(key, false);
        }

        public static void Enter(Vehicle vehicle)
        {
            Player.Character.EnterVehicle(vehicle, VehicleSeat.Driver);
        }

        public static void Leave()
        {
            Player.Character.LeaveVehicle();
        }

        /// <summary>Each car driven on a drive task reaches the task's target, and the task ends.</summary>
        public static void Arrive()
        {
            foreach (Ped driver in Entities.OfType<Ped>().Where(p => p.DriveTarget != null && p.CurrentVehicle != null).ToList())
            {
                driver.CurrentVehicle.Position = driver.DriveTarget.Value;
                driver.DriveTarget = null;
            }
        }

        /// <summary>The car is in deep water, off its wheels, or back on land.</summary>
        public static void Water(Vehicle vehicle, bool on)
        {
            vehicle.IsInWater = on;
            vehicle.IsOnAllWheels = !on;
        }

        public static void Waypoint(float x, float y)
        {
            Blips.RemoveAll(b => b.SpriteId == WaypointSprite);
            Blips.Add(new Blip(++LastHandle, null, new Vector3(x, y, 0)) { SpriteId = WaypointSprite });
        }

        /// <summary>Each prop in flight, attached to nothing, touches something.</summary>
        public static void Hit()
        {
            foreach (Prop prop in Entities.OfType<Prop>().Where(p => p.AttachedTo == null))
                prop.Collided = true;
        }

        /// <summary>A car of the given colour stops 20 m from the player.</summary>
        public static Vehicle Car(Color color)
        {
            Vehicle car = World.CreateVehicle("blista", Player.Character.Position + new Vector3(20, 0, 0));
            car.CustomPrimaryColor = color;
            return car;
        }

        /// <summary>An add-on car model is installed in the game.</summary>
        public static void Addon(string model)
        {
            Models[Game.GenerateHash(model)] = (model, typeof(Vehicle));
        }

        internal static Blip BlipOfSprite(int sprite)
        {
            return Blips.Where(b => b.SpriteId == sprite).Skip(BlipCursor).FirstOrDefault() ?? new Blip(0);
        }
    }
}
