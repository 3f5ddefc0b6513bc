using Xunit;

namespace HaulageMissions.Tests
{
    public class LoadTests
    {
        [Fact]
        public void FirstTickShowsWhatWasLoaded()
        {
            Assert.Contains("notify: Haulage Missions Loaded\n63 Businesses\n18 Cargos", new Session().Do("tick"));
        }

        [Fact]
        public void KeysComeFromTheIniOrTheirDefaults()
        {
            Session remapped = new Session("[CONTROLS]\nStartMissions=F5\nMenuDown=Down\nSelect=Return\n");
            remapped.Offers();
            Assert.DoesNotContain("Haulage Jobs", remapped.Do("screen"));
            Assert.Contains("Haulage Jobs", remapped.Do("key F5", "tick", "screen"));
            Assert.Contains("Current Job", remapped.Do("key Down", "key Return"));

            Session absent = new Session("[SETTINGS]\n");
            absent.Offers();
            Assert.Contains("Haulage Jobs", absent.Do("screen"));
            Assert.Contains("Current Job", absent.Do("key NumPad2", "key NumPad5"));
        }
    }
}
