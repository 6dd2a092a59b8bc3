// Stand-in for the game's world as the script host shows it (GTA.Model, Entity, Vehicle, Ped, Prop, Blip, Tasks,
// World and their enums): only the members that the script and its host call. A plain world: entities keep what
// is set on them, and nothing moves by itself.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GTA.Math;
using GTA.Native;

namespace GTA
{
    public enum VehicleColor { MetallicBlack = 0, MetallicSilver = 4, BrushedSteel = 117, BrushedAluminium = 119, Chrome = 120 }
    public enum BlipColor { White = 0, Red = 1 }
    public enum VehicleSeat { Driver = -1, Passenger = 0 }
    public enum VehicleMod { Spoilers = 0, FrontBumper = 1, RearBumper = 2, SideSkirt = 3, Exhaust = 4, Grille = 6, Hood = 7, FrontWheels = 23 }
    public enum VehicleNeonLight { Left = 0, Right = 1, Front = 2, Back = 3 }
    public enum VehicleWheelType { Sport = 0, Muscle = 1 }
    public enum ExplosionType { Rocket = 4 }
    /// <summary>
    /// Both enums are empty in this stub, while the library defines many members in each. A value
    /// cast to either type therefore prints as a bare number here.
    /// </summary>
    public enum RadioStation { }
    public enum Control { }

    public struct Model
    {
        public Model(int hash)
        {
            Hash = hash;
        }

        public Model(string name) : this(Game.GenerateHash(name)) { }

        public Model(VehicleHash hash) : this((int)hash) { }

        public int Hash { get; }

        public bool IsVehicle => Host.Models.TryGetValue(Hash, out var model) && model.Kind == typeof(Vehicle);

        public bool IsPed => Host.Models.TryGetValue(Hash, out var model) && model.Kind == typeof(Ped);

        /// <summary>A model of the game loads once it is requested.</summary>
        public bool IsLoaded => Host.Models.ContainsKey(Hash) && Host.Requested.Contains(Hash);

        public void Request()
        {
            Host.Requested.Add(Hash);
        }

        /// <summary>
        /// The timeout is ignored: this stub checks once, while the library keeps waiting for the
        /// model to load until the timeout passes.
        /// </summary>
        public bool Request(int timeout)
        {
            Request();
            return IsLoaded;
        }

        public static implicit operator Model(int source) => new Model(source);
        public static implicit operator Model(string source) => new Model(source);
        public static implicit operator Model(VehicleHash source) => new Model(source);

        public override string ToString()
        {
            return Host.Models.TryGetValue(Hash, out var model) ? model.Name : "0x" + Hash.ToString("X8");
        }
    }

    public abstract class Entity
    {
        Vector3 position;
        Entity attachedTo;
        Vector3 attachOffset;

        internal Entity(Model model, Vector3 position)
        {
            Handle = ++Host.LastHandle;
            Model = model;
            this.position = position;
            Host.Entities.Add(this);
        }

        public int Handle { get; }
        public Model Model { get; }

        /// <summary>An attached entity keeps its offset from the entity it is attached to.</summary>
        public virtual Vector3 Position
        {
            get { return attachedTo != null ? attachedTo.Position + attachOffset : position; }
            set { position = value; }
        }

        public Vector3 Rotation { get; set; }
        Vector3 velocity;

        /// <summary>Setting it is logged, as the host's call of the native would be.</summary>
        public Vector3 Velocity
        {
            get { return velocity; }
            set { Host.Log.Add(this + ".Velocity = " + value); velocity = value; }
        }

        public bool IsInvincible { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsInWater { get; internal set; }
        public Blip CurrentBlip { get; private set; }

        /// <summary>Stand-in only: set by the host when the entity touches something.</summary>
        public bool Collided { get; internal set; }

        /// <summary>Stand-in only: the entity this one is attached to, or null.</summary>
        public Entity AttachedTo => attachedTo;

        public Blip AddBlip()
        {
            CurrentBlip = new Blip(++Host.LastHandle, this, position);
            Host.Blips.Add(CurrentBlip);
            return CurrentBlip;
        }

        /// <summary>
        /// This stub ignores boneIndex and treats the offset as a plain shift from the other
        /// entity's position. The game attaches at the bone, and the offset turns with that entity.
        /// </summary>
        public void AttachTo(Entity entity, int boneIndex, Vector3 position, Vector3 rotation)
        {
            attachedTo = entity;
            attachOffset = position;
            Rotation = rotation;
        }

        public void Detach()
        {
            position = Position;
            attachedTo = null;
        }

        public void ApplyForce(Vector3 direction)
        {
            Function.Call(Hash.APPLY_FORCE_TO_ENTITY, this, 3, direction.X, direction.Y, direction.Z, 0f, 0f, 0f, false, false, true, true, false, true);
        }

        /// <summary>Deleting an entity that is already gone does nothing.</summary>
        public virtual void Delete()
        {
            if (Host.Entities.Remove(this))
            {
                Host.Blips.Remove(CurrentBlip);
            }
        }

        /// <summary>
        /// This does nothing in this stub, while the library marks the entity as no longer needed
        /// so the game may later remove it.
        /// </summary>
        public void MarkAsNoLongerNeeded()
        {
        }

        public override string ToString()
        {
            return GetType().Name + " " + Handle;
        }
    }

    public sealed class Vehicle : Entity
    {
        internal Vehicle(Model model, Vector3 position) : base(model, position) { }

        public Color CustomPrimaryColor { get; set; } = Color.FromArgb(0, 0, 0);
        public Color CustomSecondaryColor { get; set; } = Color.FromArgb(0, 0, 0);
        public VehicleColor PrimaryColor { get; set; }
        public VehicleColor SecondaryColor { get; set; }
        public VehicleColor PearlescentColor { get; set; }
        public VehicleColor RimColor { get; set; }
        public bool EngineRunning { get; set; }
        public bool IsDriveable { get; set; }
        /// <summary>
        /// This stub drops the value, while the library passes it to the game through a native
        /// call.
        /// </summary>
        public bool CanBeVisiblyDamaged { set { } }
        public bool CanTiresBurst { get; set; } = true;
        public VehicleWheelType WheelType { get; set; }
        public Color NeonLightsColor { get; set; }
        public bool IsOnAllWheels { get; internal set; } = true;

        /// <summary>Stand-in only: mod slot to index, toggled mods and lit neons, as set on the car.</summary>
        public Dictionary<int, int> Mods { get; } = new Dictionary<int, int>();
        public Dictionary<int, bool> Toggles { get; } = new Dictionary<int, bool>();
        public Dictionary<VehicleNeonLight, bool> Neons { get; } = new Dictionary<VehicleNeonLight, bool>();

        public void SetNeonLightsOn(VehicleNeonLight light, bool on)
        {
            Neons[light] = on;
        }

        /// <summary>
        /// This stub ignores variations, while the library passes it on to the game.
        /// </summary>
        public void SetMod(VehicleMod modType, int modIndex, bool variations)
        {
            Mods[(int)modType] = modIndex;
        }

        public Ped GetPedOnSeat(VehicleSeat seat)
        {
            return Host.Entities.OfType<Ped>().FirstOrDefault(p => p.CurrentVehicle == this && p.Seat == seat);
        }

        /// <summary>The plain world's streets run along every hundredth metre of X and of Y, on the ground (Z = 0).</summary>
        public void PlaceOnNextStreet()
        {
            Vector3 at = Position;
            float streetX = (float)System.Math.Round(at.X / 100) * 100, streetY = (float)System.Math.Round(at.Y / 100) * 100;
            Position = System.Math.Abs(at.X - streetX) < System.Math.Abs(at.Y - streetY) ? new Vector3(streetX, at.Y, 0) : new Vector3(at.X, streetY, 0);
        }

        /// <summary>Whoever sits in a deleted car is left standing where it was.</summary>
        public override void Delete()
        {
            foreach (Ped occupant in Host.Entities.OfType<Ped>().Where(p => p.CurrentVehicle == this).ToList())
            {
                occupant.LeaveVehicle();
            }
            base.Delete();
        }
    }

    public sealed class Ped : Entity
    {
        internal Ped(Model model, Vector3 position) : base(model, position)
        {
            Task = new Tasks(this);
        }

        public Vehicle CurrentVehicle { get; private set; }
        public Tasks Task { get; }
        /// <summary>
        /// This stub drops the value, while the library sets it on the ped through a native call.
        /// </summary>
        public bool BlockPermanentEvents { set { } }

        /// <summary>Stand-in only: the seat taken, and the target of a drive task, if any.</summary>
        public VehicleSeat Seat { get; private set; }
        public Vector3? DriveTarget { get; internal set; }

        public override Vector3 Position
        {
            get { return CurrentVehicle != null ? CurrentVehicle.Position : base.Position; }
        }

        public bool IsInVehicle()
        {
            return CurrentVehicle != null;
        }

        internal void EnterVehicle(Vehicle vehicle, VehicleSeat seat)
        {
            CurrentVehicle = vehicle;
            Seat = seat;
        }

        internal void LeaveVehicle()
        {
            base.Position = Position;
            CurrentVehicle = null;
        }
    }

    public sealed class Prop : Entity
    {
        internal Prop(Model model, Vector3 position) : base(model, position) { }
    }

    public sealed class Blip
    {
        readonly Vector3 position;

        public Blip(int handle)
        {
            Handle = handle;
        }

        internal Blip(int handle, Entity entity, Vector3 position)
        {
            Handle = handle;
            Entity = entity;
            this.position = position;
        }

        public int Handle { get; }
        public BlipColor Color { get; set; }
        public Vector3 Position => Entity != null ? Entity.Position : position;

        /// <summary>Stand-in only: the blip's sprite and the entity it marks.</summary>
        public int SpriteId { get; internal set; } = 1;
        public Entity Entity { get; }

        public override string ToString()
        {
            return "Blip " + Handle;
        }
    }

    /// <summary>Each task is logged; a drive task is kept until the host says the car has arrived.</summary>
    public class Tasks
    {
        readonly Ped ped;

        internal Tasks(Ped ped)
        {
            this.ped = ped;
        }

        public void ClearAll()
        {
            Host.Log.Add(ped + " Task.ClearAll()");
            ped.DriveTarget = null;
        }

        public void ClearAllImmediately()
        {
            Host.Log.Add(ped + " Task.ClearAllImmediately()");
            ped.DriveTarget = null;
            ped.LeaveVehicle();
        }

        public void WarpIntoVehicle(Vehicle vehicle, VehicleSeat seat)
        {
            Host.Log.Add(ped + " Task.WarpIntoVehicle(" + vehicle + ", " + seat + ")");
            ped.EnterVehicle(vehicle, seat);
        }

        public void DriveTo(Vehicle vehicle, Vector3 target, float radius, float speed)
        {
            Host.Log.Add(ped + " Task.DriveTo(" + vehicle + ", " + target + ", " + radius + ", " + speed + ")");
            ped.DriveTarget = target;
        }
    }

    public static class World
    {
        public static Vehicle CreateVehicle(Model model, Vector3 position)
        {
            return model.IsVehicle && model.Request(1000) ? new Vehicle(model, position) : null;
        }

        public static Ped CreatePed(Model model, Vector3 position)
        {
            return model.IsPed && model.Request(1000) ? new Ped(model, position) : null;
        }

        /// <summary>
        /// This stub ignores dynamic and placeOnGround and leaves the prop exactly at the given
        /// position, while the library can set it down on the ground.
        /// </summary>
        public static Prop CreateProp(Model model, Vector3 position, bool dynamic, bool placeOnGround)
        {
            return model.Request(1000) ? new Prop(model, position) : null;
        }

        /// <summary>
        /// This stub only logs explosions, and nothing near them is harmed, unlike in the game.
        /// </summary>
        public static void AddExplosion(Vector3 position, ExplosionType type, float radius, float cameraShake)
        {
            Host.Log.Add("World.AddExplosion(" + position + ", " + type + ", " + radius + ", " + cameraShake + ")");
        }

        public static void AddOwnedExplosion(Ped ped, Vector3 position, ExplosionType type, float radius, float cameraShake)
        {
            Host.Log.Add("World.AddOwnedExplosion(" + ped + ", " + position + ", " + type + ", " + radius + ", " + cameraShake + ")");
        }

        public static Vehicle[] GetNearbyVehicles(Vector3 position, float radius)
        {
            return Host.Entities.OfType<Vehicle>().Where(v => v.Position.DistanceTo(position) <= radius).ToArray();
        }
    }
}
