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

            Assert.False(Kitt.menuActive);
            Assert.Equal("dominator", Kitt.KITT.Model.ToString());
            Assert.Equal(225, Kitt.KITT.CurrentBlip.SpriteId);
            Assert.Contains(Kitt.pKITT + " Task.DriveTo(" + Kitt.KITT + ", " + Game.Player.Character.Position + ", 5, 20)", Host.Log);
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

        [Fact]
        public void MenuKeyOpensNoMenuOnceKittExists()
        {
            Summon(styleTwo: false);
            Assert.Equal("ruiner", Kitt.KITT.Model.ToString());

            Key(Kitt.Menu_Key);
            Assert.False(Kitt.menuActive);
        }

        [Fact]
        public void AddOnModelIsUsedOnlyWhenInstalled()
        {
            Kitt.DLC = Kitt.DLCSetting = true;
            Summon(styleTwo: true);
            Assert.Equal("dominator", Kitt.KITT.Model.ToString());
            Assert.Contains("DLC ~r~安裝不正确           ", Host.Feed);
            Assert.False(Kitt.DLC || Kitt.DLCSetting);
        }

        [Fact]
        public void InstalledAddOnModelIsSummoned()
        {
            Host.Addon("knight");
            Kitt.DLC = Kitt.DLCSetting = true;
            Summon(styleTwo: true);
            Assert.Equal("knight", Kitt.KITT.Model.ToString());
            Assert.True(Kitt.DLC && Kitt.DLCSetting);
        }
    }
}
