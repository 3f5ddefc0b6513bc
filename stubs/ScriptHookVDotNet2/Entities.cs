// Stand-in for the game's script API (ScriptHookVDotNet v2); the game can't run here. Vehicles and
// blips exist while StandIn holds them; acting on one that is gone does nothing, as in the game.
using GTA.Math;

namespace GTA
{
    public class Vehicle
    {
        Vector3 position;
        Vector3 attachOffset;
        Blip blip;

        internal Vehicle(int handle, string model, Vector3 position, float heading)
        {
            Handle = handle;
            DisplayName = model;
            this.position = position;
            Heading = heading;
        }

        public int Handle { get; }
        public string DisplayName { get; }
        public float Heading { get; set; }
        public int Health { get; set; } = 1000;
        public int MaxHealth { get; set; } = 1000;
        public int Livery { get; set; }
        public bool IsDriveable { get; set; } = true;
        public bool Exists => StandIn.Vehicles.Contains(this);
        /// <summary>Released to the game by MarkAsNoLongerNeeded.</summary>
        public bool Released { get; private set; }
        /// <summary>The vehicle this one was attached to by AttachTo, or null.</summary>
        public Vehicle AttachedTo { get; private set; }
        /// <summary>The trailer coupled to this vehicle, or null.</summary>
        public Vehicle Trailer { get; set; }

        /// <summary>An attached vehicle goes where the one it is attached to goes.</summary>
        public Vector3 Position
        {
            get => AttachedTo != null ? AttachedTo.GetOffsetInWorldCoords(attachOffset) : position;
            set => position = value;
        }

        public Blip CurrentBlip => blip ?? new Blip(Position, this);

        public bool IsInRangeOf(Vector3 position, float range) => Position.DistanceTo(position) < range;

        /// <summary>X to the right, Y to the front and Z up of the vehicle, turned by its heading.</summary>
        public Vector3 GetOffsetInWorldCoords(Vector3 offset)
        {
            double h = Heading * System.Math.PI / 180;
            Vector3 p = Position;
            return new Vector3(p.X + (float)(offset.X * System.Math.Cos(h) - offset.Y * System.Math.Sin(h)),
                               p.Y + (float)(offset.X * System.Math.Sin(h) + offset.Y * System.Math.Cos(h)), p.Z + offset.Z);
        }

        public void AttachTo(Vehicle entity, int boneIndex, Vector3 position, Vector3 rotation)
        {
            AttachedTo = entity;
            attachOffset = position;
        }

        public Blip AddBlip() => blip = new Blip(Position, this).Add();

        public void Delete()
        {
            StandIn.Vehicles.Remove(this);
            blip?.Remove();
        }

        public void MarkAsNoLongerNeeded() => Released = true;

        public static bool operator ==(Vehicle left, Vehicle right) => ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        public static bool operator !=(Vehicle left, Vehicle right) => !(left == right);
        public override bool Equals(object obj) => obj is Vehicle && ((Vehicle)obj).Handle == Handle;
        public override int GetHashCode() => Handle;
    }

    public class Blip
    {
        readonly Vector3 position;

        internal Blip(Vector3 position, Vehicle vehicle)
        {
            this.position = position;
            Vehicle = vehicle;
        }

        /// <summary>The vehicle the blip follows, or null for a blip at a fixed position.</summary>
        public Vehicle Vehicle { get; }
        public Vector3 Position => Vehicle != null ? Vehicle.Position : position;
        public string Name { get; internal set; }
        public BlipSprite Sprite { get; set; }
        public BlipColor Color { get; set; }
        public bool ShowRoute { get; set; }
        public bool Exists => StandIn.Blips.Contains(this);

        internal Blip Add()
        {
            StandIn.Blips.Add(this);
            return this;
        }

        public void Remove() => StandIn.Blips.Remove(this);
    }
}
