// Stand-in for the game's script API (ScriptHookVDotNet v2); the game can't run here. Its state
// (the clock, the player, the vehicles and blips, what is shown and drawn) is kept in StandIn,
// which the host in stubs/GameHost and the tests drive and read.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GTA.Math;
using GTA.Native;

namespace GTA
{
    public enum BlipSprite { GarbageTruck, Crosshair2, ArmsTraffickingGround }
    public enum BlipColor { Blue, Green }
    public enum MarkerType { VerticalCylinder, UpsideDownCone }
    public enum Font { ChaletComprimeCologne, HouseScript, Pricedown }

    /// <summary>The game's state, and the surface through which the host plays the player.</summary>
    public static class StandIn
    {
        public static int GameTime;
        /// <summary>The file the loader took the running script from: its .ini is beside it.</summary>
        public static string ScriptFile;
        public static Player Player = new Player();
        public static readonly List<Vehicle> Vehicles = new List<Vehicle>();
        public static readonly List<Blip> Blips = new List<Blip>();
        /// <summary>What the current frame drew: texts, rectangles and markers.</summary>
        public static readonly List<string> Frame = new List<string>();
        /// <summary>Controls that count as just pressed in the next frame.</summary>
        public static readonly HashSet<int> Pressed = new HashSet<int>();
        /// <summary>Takes each notification, subtitle, help text, sound and autosave as it is shown.</summary>
        public static Action<string> Report = Console.WriteLine;

        internal static HashSet<int> PressedThisFrame = new HashSet<int>();
        internal static int LastHandle;
        static string help, helpThisFrame, subtitle;
        static int subtitleUntil;

        /// <summary>Starts a frame: what the last one drew goes, and the marked controls count as pressed.</summary>
        public static void NewFrame()
        {
            Frame.Clear();
            help = helpThisFrame;
            helpThisFrame = null;
            PressedThisFrame = new HashSet<int>(Pressed);
            Pressed.Clear();
        }

        /// <summary>A new game: no vehicles or blips, the clock at 0 and a new player.</summary>
        public static void Reset()
        {
            GameTime = LastHandle = 0;
            Player = new Player();
            Vehicles.Clear();
            Blips.Clear();
            Pressed.Clear();
            NewFrame();
            help = subtitle = null;
        }

        internal static void ShowHelp(string text)
        {
            if (text != help && text != helpThisFrame) { Report("help: " + text); }
            helpThisFrame = text;
        }

        internal static void ShowSubtitle(string text)
        {
            // A subtitle stays up 2.5 s; showing the same one again meanwhile changes nothing.
            if (text != subtitle || GameTime >= subtitleUntil) { Report("subtitle: " + text); }
            subtitle = text;
            subtitleUntil = GameTime + 2500;
        }
    }

    public static class Game
    {
        public static int GameTime => StandIn.GameTime;
        public static Player Player => StandIn.Player;
        public static void PlaySound(string soundFile, string soundSet) => StandIn.Report("sound: " + soundFile + " " + soundSet);
        public static void DoAutoSave() => StandIn.Report("autosave");
    }

    public class Player
    {
        public Ped Character { get; } = new Ped();
        public int Money { get; set; }
        public int WantedLevel { get; set; }
    }

    public class Ped
    {
        Vector3 position;
        Vehicle vehicle;

        /// <summary>The vehicle the player sits in, or null; the host puts them in or out.</summary>
        public Vehicle CurrentVehicle
        {
            get => vehicle != null && vehicle.Exists ? vehicle : null;
            set => vehicle = value;
        }

        public Vector3 Position
        {
            get => IsInVehicle() ? CurrentVehicle.Position : position;
            set => position = value;
        }

        public bool IsInVehicle() => CurrentVehicle != null;
    }

    public static class UI
    {
        public static void Notify(string message) => StandIn.Report("notify: " + message);
        public static void ShowSubtitle(string message) => StandIn.ShowSubtitle(message);
    }

    public static class World
    {
        public static Blip CreateBlip(Vector3 position) => new Blip(position, null).Add();

        public static Vehicle CreateVehicle(VehicleHash model, Vector3 position, float heading = 0f) => CreateVehicle(model.ToString(), position, heading);

        public static Vehicle CreateVehicle(string model, Vector3 position, float heading = 0f)
        {
            Vehicle vehicle = new Vehicle(++StandIn.LastHandle, model.ToUpperInvariant(), position, heading);
            StandIn.Vehicles.Add(vehicle);
            return vehicle;
        }

        public static Vehicle GetClosestVehicle(Vector3 position, float radius) =>
            StandIn.Vehicles.Where(v => v.Position.DistanceTo(position) <= radius).OrderBy(v => v.Position.DistanceTo(position)).FirstOrDefault();

        public static float GetDistance(Vector3 origin, Vector3 destination) => origin.DistanceTo(destination);

        public static void DrawMarker(MarkerType type, Vector3 pos, Vector3 dir, Vector3 rot, Vector3 scale, Color color) =>
            StandIn.Frame.Add("marker " + type + " at " + pos + " scale " + scale + " " + color.Name);
    }
}
