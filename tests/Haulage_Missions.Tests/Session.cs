using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GameHost;
using GTA;

// The stand-in keeps one game: tests take turns.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace HaulageMissions.Tests
{
    /// <summary>A new game with the built script loaded by the host, driven by the host's commands.</summary>
    sealed class Session
    {
        readonly StringWriter output = new StringWriter();
        readonly Host host;
        int read;

        /// <param name="ini">The script's .ini; null for the one shipped beside it.</param>
        public Session(string ini = null)
        {
            StandIn.Reset();
            host = new Host(output);
            string dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Haulage_Missions.dll");
            if (ini != null)
            {
                string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
                File.Copy(dll, dll = Path.Combine(dir, "Haulage_Missions.dll"));
                File.WriteAllText(Path.Combine(dir, "Haulage_Missions.ini"), ini);
            }
            host.Load(dll);
        }

        /// <summary>Runs the commands and returns what they printed.</summary>
        public string Do(params string[] lines)
        {
            foreach (string line in lines) { host.Execute(line); }
            string all = output.ToString();
            string printed = all.Substring(read);
            read = all.Length;
            return printed;
        }

        /// <summary>Gets into a truck, then opens the menu of the contracts at the next tick.</summary>
        public string Offers() => (Game.Player.Character.IsInVehicle() ? "" : Do("tick", "truck PACKER")) + Do("tick", "key ShiftKey", "tick");

        /// <summary>The menu's rows as drawn: cargo, supplier, destination, $pay and colour.</summary>
        public List<string[]> Rows() =>
            Regex.Matches(Do("screen"), "text \"([^\"]*)\" at [\\d.]+,(0\\.[4-9][\\d]*) colour (\\S+)").Cast<Match>()
                .GroupBy(m => m.Groups[2].Value, m => m.Groups)
                .Select(row => row.Select(g => g[1].Value).Concat(new[] { row.First()[3].Value }).ToArray()).ToList();

        /// <summary>The row drawn in yellow.</summary>
        public string[] Highlighted() => Rows().Single(row => row[4] == "255,255,0");

        public int[] Pays() => Rows().Select(row => int.Parse(row[3].TrimStart('$'))).ToArray();

        /// <summary>Opens the menu and highlights a contract for the cargo (null: the first), waiting for new ones until it comes.</summary>
        public string Show(string cargo)
        {
            string printed = Offers();
            for (int batch = 0; batch < 30; batch++)
            {
                int row = Rows().FindIndex(r => cargo == null || r[0] == cargo);
                if (row >= 0) { return printed + Do(Enumerable.Repeat("key NumPad2", row).Concat(new[] { "tick" }).ToArray()); }
                printed += Do("key ShiftKey", "tick 18750") + Offers();
            }
            throw new InvalidOperationException(cargo + " was not offered");
        }

        /// <summary>Takes a contract for the cargo.</summary>
        public string Take(string cargo) => Show(cargo) + Do("key NumPad5", "tick");

        /// <summary>Unloads the script as the host does at quit.</summary>
        public string Unload()
        {
            host.Unload();
            return Do();
        }

        public static Vehicle Truck => Game.Player.Character.CurrentVehicle;

        /// <summary>The job's trailer: the newest vehicle that is not loaded on another.</summary>
        public static Vehicle Trailer => StandIn.Vehicles.Last(v => v.AttachedTo == null);

        public static Blip Destination => StandIn.Blips.Single(b => b.Sprite == BlipSprite.Crosshair2);

        public static string Goto(GTA.Math.Vector3 p, float heading = 0) =>
            string.Format(CultureInfo.InvariantCulture, "goto {0:R} {1:R} {2:R} {3:R}", p.X, p.Y, p.Z, heading);

        /// <summary>Drives up to the trailer, lined up with it, and couples it.</summary>
        public string Couple() => Do(Goto(Trailer.Position, Trailer.Heading), "control 74", "tick", "tick");

        /// <summary>Drives to the drop-off and uncouples there.</summary>
        public string Deliver() => Do(Goto(Destination.Position), "tick", "detach", "tick");
    }
}
