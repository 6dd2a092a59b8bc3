using GTA;
using Xunit;

namespace KittVehicle.Tests
{
    public class SscTests : ScriptTest
    {
        [Fact]
        public void ClearsTheWantedLevelAfterItsCountdownThenIsReadyAgain()
        {
            Summon(styleTwo: true);
            Game.Player.WantedLevel = 3;

            Key(Kitt.SSC_Key);
            Assert.False(Kitt.SSC);
            Assert.InRange(Kitt.sscTime, 9, 10);
            Kitt.sscTime = 1;
            Host.Frames(1100);
            Assert.Equal(0, Game.Player.WantedLevel);
            Assert.Contains("你不在需要        ", Host.Feed);

            Key(Kitt.SSC_Key);
            Assert.False(Kitt.SSC);
            Assert.True(Kitt.sscTime < 1, "pressed before it is ready, nothing starts");

            Kitt.sscTime = -120;
            Host.Frames(1100);
            Assert.True(Kitt.SSC);
            Assert.Contains("SSC从新可以帮忙         ", Host.Feed);
        }
    }
}
