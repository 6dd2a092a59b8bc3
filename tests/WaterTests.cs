using System.Linq;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using Xunit;

namespace KittVehicle.Tests
{
    public class WaterTests : ScriptTest
    {
        int Forces(string arguments)
        {
            return Host.Log.Count(line => line == "APPLY_FORCE_TO_ENTITY(" + Kitt.KITT + ", " + arguments + ", True, True, True, True, True, True)");
        }

        [Fact]
        public void InWaterKittFloatsLevelsPushesOnceAndSteers()
        {
            Vehicle kitt = Summon(styleTwo: true);
            kitt.Rotation = new Vector3(0, 20, 0);
            string lift = "APPLY_FORCE_TO_ENTITY(" + kitt + ", 3, 0, 0, 0.9,";
            string turn = "True, -0.1, 0, 0, -1, 3, 0";

            Host.Water(kitt, true);
            Host.Frames(300);
            Assert.Contains(Host.Log, line => line.StartsWith(lift));
            Assert.True(Forces("True, 0, 0, -0.02, -3.5, 0, 0") > 0, "levelling");
            Assert.Equal(1, Forces("True, 0, 1, 0, 0, 1, 0"));
            Assert.Equal(0, Forces(turn));

            Host.Press(Keys.A);
            Host.Frames(100);
            Host.Release(Keys.A);
            Assert.True(Forces(turn) > 0);

            Host.Water(kitt, false);
            Host.Frames(100);
            int logged = Host.Log.Count;
            Host.Frames(300);
            Assert.DoesNotContain(Host.Log.Skip(logged), line => line.StartsWith("APPLY_FORCE_TO_ENTITY"));
            Assert.Equal(1, Forces("True, 0, 1, 0, 0, 1, 0"));
        }
    }
}
