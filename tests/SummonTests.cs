using System.Linq;
using System.Windows.Media;
using GTA;
using Xunit;

namespace KittVehicle.Tests
{
    public class SummonTests : ScriptTest
    {
        [Fact]
        public void KeysPickStyleTwoThatDrivesToThePlayerAndHandsOver()
        {
            Key(Kitt.Menu_Key);
            Key(Kitt.MENU_DOWN_Key);
            Key(Kitt.MENU_RETURN_Key);
            Host.Frames(50);

            Assert.Equal("dominator", Kitt.KITT.Model.ToString());
            Assert.Equal(225, Kitt.KITT.CurrentBlip.SpriteId);
            Assert.Contains(Host.Log, l => l.StartsWith(Kitt.pKITT + " Task.DriveTo(" + Kitt.KITT));
            Assert.Same(Kitt.pKITT, Kitt.KITT.GetPedOnSeat(VehicleSeat.Driver));
            Assert.False(Kitt.pKITT.IsVisible);

            Host.Arrive();
            Host.Frames(1100);
            Assert.False(Kitt.called);
            Assert.False(Kitt.pedNeeded);
            Assert.Null(Kitt.KITT.GetPedOnSeat(VehicleSeat.Driver));
            Assert.Contains("Play K3000Intro.wav", MediaPlayer.Record);
            Assert.Contains("Play K3000Scanner.wav", MediaPlayer.Record);
        }
    }
}
