using GTA;
using Xunit;

namespace KittVehicle.Tests
{
    public class AutocruiseTests : ScriptTest
    {
        [Fact]
        public void DrivesToTheWaypointAndAgainEndsTheDrive()
        {
            Vehicle kitt = Summon(styleTwo: true);
            Host.Waypoint(500, -300);

            Key(Kitt.Autocruise_Key);
            Assert.True(Kitt.drivingToWaypoint);
            Assert.Contains(Game.Player.Character + " Task.DriveTo(" + kitt + ", (500, -300, 0), 10, 40)", Host.Log);

            Key(Kitt.Autocruise_Key);
            Assert.False(Kitt.drivingToWaypoint);
            Assert.Null(Game.Player.Character.DriveTarget);
        }

        [Fact]
        public void WithNoWaypointOnlyTellsSo()
        {
            Summon(styleTwo: true);

            Key(Kitt.Autocruise_Key);
            Assert.False(Kitt.drivingToWaypoint);
            Assert.Null(Game.Player.Character.DriveTarget);
            Assert.Contains("没有找到路径点          ", Host.Feed);
        }
    }
}
