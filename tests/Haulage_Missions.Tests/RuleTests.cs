/*
 * Checks the rules behind the jobs: which keys apply, how pay is worked out and bounded, how close
 * and how straight coupling must be, how the bonus and damage costs change the payment, and how
 * the return countdown restarts. Each Session takes ini text, which the script reads, so a test
 * can change one setting and compare. Worked numbers in the asserts are recomputed from blip
 * positions and the pay shown in the menu.
 */
using System;
using System.Linq;
using GTA;
using GTA.Math;
using Xunit;

namespace HaulageMissions.Tests
{
    /// <summary>The rules that the jobs rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void KeysComeFromTheIniOrTheirDefaults()
        {
            // With the keys remapped, the menu stays shut after Offers and opens only on F5. Down
            // and Return then move the highlight and accept.
            Session remapped = new Session("[CONTROLS]\nStartMissions=F5\nMenuDown=Down\nSelect=Return\n");
            remapped.Offers();
            Assert.DoesNotContain("Haulage Jobs", remapped.Do("screen"));
            Assert.Contains("Haulage Jobs", remapped.Do("key F5", "tick", "screen"));
            Assert.Contains("Current Job", remapped.Do("key Down", "key Return"));

            // An ini with no CONTROLS section keeps the defaults, NumPad2 and NumPad5.
            Session absent = new Session("[SETTINGS]\n");
            absent.Offers();
            Assert.Contains("Haulage Jobs", absent.Do("screen"));
            Assert.Contains("Current Job", absent.Do("key NumPad2", "key NumPad5"));
        }

        [Fact]
        public void PayIsPricePerMileTimesDistanceTimesMultiplierPlusTheFragilityShare()
        {
            Session game = new Session("[SETTINGS]\nPayMultiplier=0.5\n");
            game.Show("Medical Supplies");
            Blip supplier = StandIn.Blips.Single(b => b.Sprite == BlipSprite.ArmsTraffickingGround);
            // Medical Supplies: 1.0 a mile, fragility 0.3.
            int pay = (int)Math.Round(1F * (supplier.Position.DistanceTo(Session.Destination.Position) * 0.5F));
            Assert.Equal("$" + (pay + (int)Math.Round(0.3F * pay)), game.Highlighted()[3]);
        }

        [Fact]
        public void PayMultiplierIsKeptWithin001And2()
        {
            Func<string, int[]> pays = multiplier =>
            {
                Session game = new Session("[SETTINGS]\nPayMultiplier=" + multiplier + "\n");
                game.Offers();
                return game.Pays();
            };
            // Each comparison needs two sessions that offer the same jobs. A multiplier of 5 pays
            // as 2, and 0 pays as 0.01.
            Assert.Equal(pays("2"), pays("5"));
            Assert.Equal(pays("0.01"), pays("0"));
            // 1.5 pays differently from 2, which shows that the pay does change within the bounds.
            Assert.NotEqual(pays("2"), pays("1.5"));
        }

        [Fact]
        public void CouplingNeedsTheTruckWithin13OfTheTrailerAndWithin70DegreesOfItsHeading()
        {
            Session game = new Session();
            game.Take("Packaged Goods");
            Vehicle trailer = Session.Trailer;
            Vector3 p = trailer.Position;
            // A turn of 75 degrees from the trailer's heading, or a gap of 13 units, stops the
            // Attach Trailer prompt from appearing.
            string turned = game.Do(Session.Goto(p, trailer.Heading + 75), "control 74", "tick", "tick");
            string far = game.Do(Session.Goto(new Vector3(p.X + 13, p.Y, p.Z), trailer.Heading), "control 74", "tick", "tick");
            Assert.DoesNotContain("Attach Trailer", turned + far);
            Assert.Null(Session.Truck.Trailer);
            // Lined up across north: the trailer at 4.27, the truck 5 degrees below it.
            game.Do(Session.Goto(p, 360 + trailer.Heading - 5), "control 74", "tick", "tick");
            Assert.Equal(trailer, Session.Truck.Trailer);
            game.Do("detach", "tick");
            // A gap of 12 units with a turn of 65 degrees still couples.
            game.Do(Session.Goto(new Vector3(p.X + 12, p.Y, p.Z), trailer.Heading + 65), "control 74", "tick", "tick");
            Assert.Equal(trailer, Session.Truck.Trailer);
        }

        [Fact]
        public void BonusGrowsWithEachPerfectDeliveryWhileDamageCostsItsShareAndStartsItAgain()
        {
            Session game = new Session("[SETTINGS]\nInitialBonus=5\n");
            // Passing null to Take is used here to start the next job.
            Func<string> perfect = () => game.Take(null) + game.Couple() + game.Deliver();
            Assert.Contains("~y~5% Bonus for Perfect Delivery", perfect());
            // The bonus starts at InitialBonus and rises by one point after each perfect delivery.
            Assert.Contains("~y~6% Bonus for Perfect Delivery", perfect());

            int money = Game.Player.Money;
            game.Show("Packaged Goods");
            int pay = int.Parse(game.Highlighted()[3].TrimStart('$'));
            game.Do("key NumPad5", "tick");
            game.Couple();
            // 150 and a further 15 for a fragility of 0.1 leave 83.5%: 17% damage.
            string damaged = game.Do("damage 150", "tick") + game.Deliver();
            // 165 damage leaves 835 of 1000, which is 83.5%. The damage of 16.5% rounds to 17%,
            // and 17% of the pay is taken off the payment.
            int penalty = Convert.ToInt32(pay * 0.17F);
            Assert.Contains("~g~Payment: $" + pay + "\n~r~17% Damage Costs: $" + penalty + "\n", damaged);
            Assert.DoesNotContain("Bonus", damaged);
            Assert.Equal(money + pay - penalty, Game.Player.Money);

            // After a damaged delivery, the bonus starts again at 1% and not at InitialBonus.
            Assert.Contains("~y~1% Bonus for Perfect Delivery", perfect());
        }

        [Fact]
        public void GettingBackInStopsTheCountdownAndLeavingAgainStartsItAt30()
        {
            Session game = new Session();
            game.Take("Packaged Goods");
            // Getting back in after 1500 ticks stops the countdown, so no warning appears in the
            // next 500 ticks.
            game.Do("exit", "tick 1500", "enter", "tick");
            Assert.DoesNotContain("secs to return", game.Do("tick 500"));
            // Leaving again restarts the countdown at 30 seconds, and 1800 more ticks still do not
            // abandon the job.
            Assert.Contains("subtitle: You have ~y~30~w~ secs to return to your truck", game.Do("exit", "tick"));
            Assert.DoesNotContain("Job Abandoned", game.Do("tick 1800"));
        }
    }
}
