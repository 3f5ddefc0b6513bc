// Stand-in for the game and its script loader, which can't run here. It loads the built script,
// creates each Script subclass in it as the loader does, ticks it, and plays the player's part
// from commands on standard input, one a line; it prints what the game would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GTA;
using GTA.Math;

namespace GameHost
{
    public class Host
    {
        readonly TextWriter output;
        readonly List<Script> scripts = new List<Script>();
        readonly List<Script> running = new List<Script>();
        Vehicle leftVehicle;

        public Host(TextWriter output)
        {
            this.output = output;
            StandIn.Report = output.WriteLine;
        }

        public static void Main(string[] args)
        {
            Host host = new Host(Console.Out);
            host.Load(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Haulage_Missions.dll"));
            string line;
            while ((line = Console.ReadLine()) != null && host.Execute(line)) { }
            host.Unload();
        }

        /// <summary>Creates each non-abstract Script subclass in the assembly; its .ini is beside it.</summary>
        public void Load(string path)
        {
            StandIn.ScriptFile = Path.GetFullPath(path);
            foreach (Type type in Assembly.LoadFrom(path).GetTypes().Where(t => t.IsSubclassOf(typeof(Script)) && !t.IsAbstract))
            {
                Script script = null;
                Run(null, () => script = (Script)Activator.CreateInstance(type));
                if (script != null) { scripts.Add(script); running.Add(script); }
            }
        }

        /// <summary>Carries out one command; false at quit.</summary>
        public bool Execute(string line)
        {
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) { return true; }
            Ped player = Game.Player.Character;
            try
            {
                switch (w[0])
                {
                    case "quit":
                        return false;
                    case "tick":
                        for (int n = w.Length > 1 ? int.Parse(w[1]) : 1; n > 0; n--) { Tick(); }
                        break;
                    case "key":
                        Keys key = (Keys)Enum.Parse(typeof(Keys), w[1]);
                        foreach (Script script in running.ToArray()) { Run(script, () => script.RaiseKeyDown(key)); }
                        break;
                    case "control":
                        StandIn.Pressed.Add(int.Parse(w[1]));
                        break;
                    case "truck":
                        player.CurrentVehicle = World.CreateVehicle(w[1], player.Position);
                        break;
                    case "exit":
                        leftVehicle = player.CurrentVehicle ?? throw new ArgumentException("not in a vehicle");
                        player.Position = leftVehicle.Position;
                        player.CurrentVehicle = null;
                        break;
                    case "enter":
                        player.CurrentVehicle = leftVehicle != null && leftVehicle.Exists ? leftVehicle : throw new ArgumentException("no vehicle to enter");
                        break;
                    case "goto":
                        float[] f = w.Skip(1).Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToArray();
                        Goto(player, new Vector3(f[0], f[1], f[2]), f.Length > 3 ? f[3] : (float?)null);
                        break;
                    case "detach":
                        Truck(player).Trailer = null;
                        break;
                    case "damage":
                        (Truck(player).Trailer ?? throw new ArgumentException("no trailer coupled")).Health -= int.Parse(w[1]);
                        break;
                    case "wanted":
                        Game.Player.WantedLevel = int.Parse(w[1]);
                        break;
                    case "status":
                        Status(player);
                        break;
                    case "screen":
                        StandIn.Frame.ForEach(output.WriteLine);
                        break;
                    default:
                        output.WriteLine("unknown command: " + w[0]);
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException)
            {
                output.WriteLine("cannot do '" + line.Trim() + "': " + e.Message);
            }
            return true;
        }

        /// <summary>Disposes the scripts, as the loader does at unload, and prints what is left in the world.</summary>
        public void Unload()
        {
            foreach (Script script in scripts) { Run(script, script.Dispose); }
            output.WriteLine("left in the world:");
            StandIn.Vehicles.ForEach(v => output.WriteLine(Describe(v)));
            StandIn.Blips.ForEach(b => output.WriteLine(Describe(b)));
        }

        // One frame: the clock goes on by the script's Interval, at least one 16 ms frame.
        void Tick()
        {
            foreach (Script script in running.ToArray())
            {
                // In this stub, every script's tick moves the shared clock on by that script's
                // Interval (at least 16 ms). With two scripts loaded, one tick command therefore
                // advances the clock twice. In the game the clock runs on its own, and a script
                // only waits out its Interval.
                StandIn.GameTime += Math.Max(script.Interval, 16);
                StandIn.NewFrame();
                Run(script, script.RaiseTick);
            }
        }

        // An exception from the script is printed and the script gets no more ticks.
        void Run(Script script, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                output.WriteLine("script error: " + (e.InnerException ?? e));
                running.Remove(script);
            }
        }

        static Vehicle Truck(Ped player) => player.CurrentVehicle ?? throw new ArgumentException("not in a vehicle");

        // The player moves with their vehicle and its coupled trailer.
        static void Goto(Ped player, Vector3 to, float? heading)
        {
            Vehicle truck = player.CurrentVehicle;
            if (truck == null) { player.Position = to; return; }
            Vector3 from = truck.Position;
            foreach (Vehicle vehicle in new[] { truck, truck.Trailer }.Where(v => v != null))
            {
                Vector3 p = vehicle.Position;
                vehicle.Position = new Vector3(p.X + to.X - from.X, p.Y + to.Y - from.Y, p.Z + to.Z - from.Z);
                vehicle.Heading = heading ?? vehicle.Heading;
            }
        }

        void Status(Ped player)
        {
            Vehicle truck = player.CurrentVehicle;
            output.WriteLine("clock " + Game.GameTime + " ms, money $" + Game.Player.Money + ", wanted " + Game.Player.WantedLevel);
            output.WriteLine("player at " + player.Position + (truck != null ? " in #" + truck.Handle + " " + truck.DisplayName : " on foot"));
            if (truck?.Trailer != null) { output.WriteLine("trailer #" + truck.Trailer.Handle + " " + truck.Trailer.DisplayName + " health " + truck.Trailer.Health + "/" + truck.Trailer.MaxHealth); }
            StandIn.Blips.ForEach(b => output.WriteLine(Describe(b)));
            StandIn.Vehicles.ForEach(v => output.WriteLine(Describe(v)));
        }

        static string Describe(Blip b) =>
            "blip \"" + b.Name + "\" " + b.Sprite + " " + b.Color + " at " + b.Position + (b.ShowRoute ? " route" : "");

        static string Describe(Vehicle v) =>
            "vehicle #" + v.Handle + " " + v.DisplayName + " at " + v.Position + " heading " + v.Heading + " health " + v.Health + " livery " + v.Livery
            + (v.AttachedTo != null ? " on #" + v.AttachedTo.Handle : "") + (v.Released ? " released" : "");
    }
}
