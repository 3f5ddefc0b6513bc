using System;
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

        /// <summary>Gets into a truck and opens the menu of the first contracts.</summary>
        public string Offers() => Do("tick", "truck PACKER", "tick", "key ShiftKey", "tick");

        /// <summary>The payments of the rows that the menu draws.</summary>
        public int[] Pays() => Regex.Matches(Do("screen"), "text \"\\$(\\d+)\"").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();

        /// <summary>Takes the offer in the given row of the first contracts.</summary>
        public string Take(int row) => Offers() + Do(Enumerable.Repeat("key NumPad2", row).Concat(new[] { "key NumPad5", "tick" }).ToArray());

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
