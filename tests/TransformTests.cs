using System.Windows.Media;
using GTA;
using Xunit;

namespace KittVehicle.Tests
{
    public class TransformTests : ScriptTest
    {
        void PickMode(int downs)
        {
            Key(Kitt.Transform_Key);
            Assert.True(Kitt.menu2Active);
            for (int i = 0; i < downs; i++)
            {
                Key(Kitt.MENU_DOWN_Key);
            }
            Key(Kitt.MENU_RETURN_Key);
            Assert.False(Kitt.menu2Active);
            Host.Frames(1200);
        }

        [Theory]
        [InlineData(1, "sadler")]
        [InlineData(2, "sabregt")]
        [InlineData(3, "police")]
        public void ModeMenuPickChangesTheCarAndTheSamePickBringsItBack(int row, string model)
        {
            Summon(styleTwo: true);

            PickMode(row);
            Assert.Equal(row + 1, Kitt.Transformation);
            Assert.Equal(model, Kitt.KITT.Model.ToString());
            Assert.Same(Game.Player.Character, Kitt.KITT.GetPedOnSeat(VehicleSeat.Driver));
            Assert.Contains("Play K3000Transform.wav", MediaPlayer.Record);

            PickMode(0);
            Assert.Equal("dominator", Kitt.KITT.Model.ToString());
            Assert.Same(Game.Player.Character, Kitt.KITT.GetPedOnSeat(VehicleSeat.Driver));
        }

        [Fact]
        public void AttackModeTogglesItsModsOnStyleTwo()
        {
            Vehicle car = Summon(styleTwo: true);

            PickMode(0);
            Assert.True(Kitt.attackMode);
            Assert.Equal(1, car.Mods[0]);
            Assert.True(car.Neons[VehicleNeonLight.Front]);
            Assert.Contains("Play K3000AttackMode.wav", MediaPlayer.Record);

            PickMode(0);
            Assert.False(Kitt.attackMode);
            Assert.Equal(-1, car.Mods[0]);
            Assert.False(car.Neons[VehicleNeonLight.Front]);
            Assert.Same(car, Kitt.KITT);
        }

        [Fact]
        public void StyleOneGoesStraightIntoSuperPursuit()
        {
            Summon(styleTwo: false);

            Key(Kitt.Transform_Key);
            Assert.False(Kitt.menu2Active);
            Host.Frames(1200);
            Assert.True(Kitt.attackMode);
            Assert.Equal(1, Kitt.KITT.Mods[(int)VehicleMod.Hood]);
            Assert.Contains("超級跟随      ", Host.Feed);
        }
    }
}
