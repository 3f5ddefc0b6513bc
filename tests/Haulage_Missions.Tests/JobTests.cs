/*
 * Plays each job through a Session, whose Do method runs host command lines and returns what they
 * printed. The tests assert on that text, on the screen dump, and on the vehicles and blips held
 * in StandIn. Session's static Trailer, Truck and Destination are read after the commands to check
 * what the script spawned and where. Jobs are chosen by cargo name through Show and Take, and
 * Couple and Deliver carry a chosen job on to coupling and drop-off.
 */
using System.Linq;
using GTA;
using Xunit;

namespace HaulageMissions.Tests
{
    /// <summary>One test for each job in shared/JOBS.md, played through the host.</summary>
    public class JobTests
    {
        [Fact]
        public void Load()
        {
            // A single tick is enough for the load notification, which lists 63 businesses and 18
            // cargos.
            Assert.Contains("notify: Haulage Missions Loaded\n63 Businesses\n18 Cargos", new Session().Do("tick"));
        }

        [Fact]
        public void Contracts()
        {
            Session game = new Session();
            // Sitting in a DUMP must not announce contracts. The announcement comes only after the
            // player gets into a PACKER.
            Assert.DoesNotContain("New Haulage Contracts", game.Do("tick", "truck DUMP", "tick"));
            string printed = game.Do("exit", "truck PACKER", "tick");
            Assert.Contains("help: Press ~y~[SHIFT]~w~ Key to Toggle Haulage Missions", printed);
            Assert.Contains("notify: ~b~Dispatch | ~h~~y~Haulage News | New Haulage Contracts are available.", printed);
            // No second announcement may appear in the next 300 ticks, but one must appear on the
            // tick after those.
            Assert.DoesNotContain("New Haulage Contracts", game.Do("tick 300"));
            Assert.Contains("New Haulage Contracts", game.Do("tick"));
        }

        [Fact]
        public void Menu()
        {
            Session game = new Session();
            game.Offers();
            Assert.Contains("text \"Haulage Jobs\"", game.Do("screen"));
            // The menu lists three to five offers.
            Assert.InRange(game.Rows().Count, 3, 5);
            string[] row = game.Highlighted();
            // Column 3 of the highlighted row is the pay, a dollar sign followed by digits only.
            Assert.Matches("^\\$\\d+$", row[3]);
            Blip supplier = StandIn.Blips.Single(b => b.Sprite == BlipSprite.ArmsTraffickingGround);
            // The supplier blip uses the ArmsTraffickingGround sprite, carries the supplier name
            // from column 1 and shows a route. Column 2 names the destination blip.
            Assert.Equal(new object[] { row[1], true }, new object[] { supplier.Name, supplier.ShowRoute });
            Assert.Equal(row[2], Session.Destination.Name);

            // Shift closes the menu and clears every blip.
            game.Do("key ShiftKey", "tick");
            Assert.DoesNotContain("Haulage Jobs", game.Do("screen"));
            Assert.Empty(StandIn.Blips);
        }

        [Fact]
        public void Navigate()
        {
            Session game = new Session();
            game.Offers();
            var rows = game.Rows();
            // NumPad8 on the first row wraps the highlight round to the last row. The supplier
            // blip follows the highlighted row.
            game.Do("key NumPad8", "tick");
            Assert.Equal(rows.Last().Take(4), game.Highlighted().Take(4));
            Assert.Equal(rows.Last()[1], StandIn.Blips.Single(b => b.Sprite == BlipSprite.ArmsTraffickingGround).Name);
            // Control 19 moves the highlight down, so from the last row it wraps back to the
            // first.
            game.Do("control 19", "tick", "tick");
            Assert.Equal(rows[0].Take(4), game.Highlighted().Take(4));
            // NumPad2 and then control 19 each move the highlight one row down, from row 0 through
            // row 1 to row 2.
            game.Do("key NumPad2", "control 19", "tick", "tick");
            Assert.Equal(rows[2].Take(4), game.Highlighted().Take(4));
            // Control 27 moves the highlight one row up, back to row 1, and the destination blip
            // follows it.
            game.Do("control 27", "tick", "tick");
            Assert.Equal(rows[1].Take(4), game.Highlighted().Take(4));
            Assert.Equal(rows[1][2], Session.Destination.Name);
        }

        [Fact]
        public void Accept()
        {
            Session game = new Session();
            game.Show("Clothes");
            string[] row = game.Highlighted();
            // Control 23 accepts the highlighted offer. This brings up the collect subtitle and
            // the current-job notification, which names the cargo and the supplier.
            string printed = game.Do("control 23", "tick", "tick");
            Assert.Contains("subtitle: ~y~Go and collect the trailer from ~g~~h~" + row[1], printed);
            Assert.Contains("~y~~h~Current Job | ~g~Cargo: ~y~Clothes\n~g~From: ~y~" + row[1], printed);
            Vehicle trailer = Session.Trailer;
            // A Clothes job spawns a TRAILERS2 trailer with livery 1. Its blip is named after the
            // cargo, shows a route, and is marked by an UpsideDownCone.
            Assert.Equal(new object[] { "TRAILERS2", 1 }, new object[] { trailer.DisplayName, trailer.Livery });
            Blip blip = StandIn.Blips.Single(b => b.Vehicle == trailer);
            Assert.Equal(new object[] { "Clothes", true }, new object[] { blip.Name, blip.ShowRoute });
            Assert.Equal(row[2], Session.Destination.Name);
            Assert.Contains("marker UpsideDownCone", game.Do("screen"));

            // A ForkLift job spawns a TRFLAT trailer, and every FORKLIFT it spawns is attached to
            // that trailer.
            new Session().Take("ForkLift");
            Assert.Equal("TRFLAT", Session.Trailer.DisplayName);
            Assert.Contains(StandIn.Vehicles, v => v.DisplayName == "FORKLIFT");
            Assert.All(StandIn.Vehicles.Where(v => v.DisplayName == "FORKLIFT"), v => Assert.Equal(Session.Trailer, v.AttachedTo));
        }

        [Fact]
        public void Couple()
        {
            Session game = new Session();
            game.Take("Packaged Goods");
            // Once the truck is coupled, the trailer's blip is gone and the destination shows a
            // route. Cargo health is drawn in white at 100.0%.
            Assert.Contains("help: Press ~INPUT_VEH_HEADLIGHT~ to Attach Trailer", game.Couple());
            Assert.Equal(Session.Trailer, Session.Truck.Trailer);
            Assert.DoesNotContain(StandIn.Blips, b => b.Vehicle != null);
            Assert.True(Session.Destination.ShowRoute);
            string screen = game.Do("screen");
            Assert.Contains("text \"Cargo Health: 100.0%\" at 0.005,0.005 colour 255,255,255", screen);
            // The drop marker is absent after coupling at the pickup, but it is drawn once the
            // truck is 150 units from the drop.
            Assert.DoesNotContain("marker VerticalCylinder", screen);
            GTA.Math.Vector3 drop = Session.Destination.Position;
            game.Do(Session.Goto(new GTA.Math.Vector3(drop.X + 150, drop.Y, drop.Z)), "tick");
            Assert.Contains("marker VerticalCylinder", game.Do("screen"));
        }

        [Fact]
        public void Damage()
        {
            Session game = new Session();
            game.Take("Packaged Goods");
            game.Couple();
            // Packaged Goods has a fragility of 0.1. So 100 damage costs 10 more and leaves 1000 -
            // 110 = 890, which shows as 89.0% in yellow. The five ticks that follow take nothing
            // further.
            game.Do("damage 100", "tick");
            Assert.Equal(890, Session.Trailer.Health);
            Assert.Contains("\"Cargo Health: 89.0%\" at 0.005,0.005 colour 255,255,0", game.Do("tick 5", "screen"));
            Assert.Equal(890, Session.Trailer.Health);
            // 500 damage costs 50 more, taking the health from 890 to 340, which shows as 34.0% in
            // red.
            game.Do("damage 500", "tick");
            Assert.Equal(340, Session.Trailer.Health);
            Assert.Contains("\"Cargo Health: 34.0%\" at 0.005,0.005 colour 255,0,0", game.Do("tick", "screen"));
            // 340 more damage brings the health to zero. That destroys the cargo and clears every
            // blip.
            Assert.Contains("~h~Cargo Destroyed", game.Do("damage 340", "tick"));
            Assert.Empty(StandIn.Blips);
        }

        [Fact]
        public void Deliver()
        {
            Session game = new Session();
            game.Show("Packaged Goods");
            // The pay is read from the highlighted row before NumPad5 accepts that offer.
            int pay = int.Parse(game.Highlighted()[3].TrimStart('$'));
            game.Do("key NumPad5", "tick");
            game.Couple();
            string printed = game.Deliver();
            Assert.Contains("help: Press ~INPUT_VEH_HEADLIGHT~ to Uncouple Trailer", printed);
            Assert.Contains("~h~Job Done | ~w~Delivery Complete.\n~g~Payment: $" + pay + "\n", printed);
            // The default bonus is 1%, paid as pay / 100 in integer division, so a pay of $1250
            // gives a $12 bonus.
            Assert.Contains("~h~Bonus | ~y~1% Bonus for Perfect Delivery\n$" + pay / 100 + "\n", printed);
            Assert.Contains("autosave", printed);
            // This holds only if the session starts the player with no money.
            Assert.Equal(pay + pay / 100, Game.Player.Money);
            Assert.Contains("New Haulage Contracts", game.Do("tick"));
        }

        [Fact]
        public void LeaveTheTruck()
        {
            Session game = new Session();
            game.Take("Packaged Goods");
            // At a 16 ms tick, 1800 ticks make 28.8 s, so the 30-second warning and the ten-second
            // sound have played but the job is still on. The 150 ticks after them bring the total
            // to 31.2 s, and the job is abandoned.
            string printed = game.Do("exit", "tick 1800");
            Assert.Contains("subtitle: You have ~y~30~w~ secs to return to your truck", printed);
            Assert.Contains("sound: 10_SEC_WARNING", printed);
            Assert.DoesNotContain("Job Abandoned", printed);
            Assert.Contains("~h~Job Abandoned", game.Do("tick 150"));
            Assert.True(Session.Trailer.Released);
            Assert.Empty(StandIn.Blips);
        }

        [Fact]
        public void Repeat()
        {
            Session game = new Session();
            game.Take("Packaged Goods");
            game.Couple();
            Session.Destination.ShowRoute = false;
            // Shift during a job prints the current job again and brings back the destination
            // route that was hidden just before.
            Assert.Contains("~y~~h~Current Job | ~g~Cargo: ~y~Packaged Goods", game.Do("key ShiftKey"));
            Assert.True(Session.Destination.ShowRoute);
        }

        [Fact]
        public void HumaneLabs()
        {
            Session game = new Session();
            game.Take("Chemicals");
            GTA.Math.Vector3 labs = Session.Trailer.Position;
            // The trailer's spot is used as the labs. At 160 units from it a wanted level of 3
            // stays, and at 140 it is cleared.
            game.Do("wanted 3", Session.Goto(new GTA.Math.Vector3(labs.X + 160, labs.Y, labs.Z)), "tick");
            Assert.Equal(3, Game.Player.WantedLevel);
            game.Do(Session.Goto(new GTA.Math.Vector3(labs.X + 140, labs.Y, labs.Z)), "tick");
            Assert.Equal(0, Game.Player.WantedLevel);
        }

        [Fact]
        public void Unload()
        {
            Session game = new Session();
            game.Take("Golf Caddy");
            // A Golf Caddy job spawns three CADDY vehicles. Unload removes them all and every
            // blip, and leaves only the player's PACKER.
            Assert.Equal(3, StandIn.Vehicles.Count(v => v.DisplayName == "CADDY"));
            game.Unload();
            Assert.Equal(new[] { "PACKER" }, StandIn.Vehicles.Select(v => v.DisplayName));
            Assert.Empty(StandIn.Blips);
        }
    }
}
