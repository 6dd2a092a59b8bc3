using System;
using System.Drawing;
using GTA;
using Xunit;

namespace KittVehicle.Tests
{
    public class CamouflageTests : ScriptTest
    {
        [Fact]
        public void FadesToTheNearestCarAndBackToBlack()
        {
            Vehicle kitt = Summon(styleTwo: true);
            Vehicle red = Host.Car(Color.FromArgb(200, 30, 30));

            Key(Kitt.Camouflage_Key);
            Assert.Same(red, Kitt.NearestVehicle);
            FramesUntil(() => Kitt.InCamouflage, 15000);
            Assert.True(Kitt.InCamouflage);
            Assert.False(Kitt.Camouflage);
            Assert.InRange(kitt.CustomPrimaryColor.R, 191, 209);
            Assert.InRange(kitt.CustomPrimaryColor.G, 21, 39);

            Key(Kitt.Camouflage_Key);
            Assert.True(Kitt.Camouflage);
            Host.Frames(100);
            Assert.True(kitt.CustomPrimaryColor.R > 150, "the fade back goes step by step");
            FramesUntil(() => !Kitt.InCamouflage, 15000);
            Assert.False(Kitt.Camouflage);
            Assert.InRange(kitt.CustomPrimaryColor.R, 0, 9);
        }

        [Fact]
        public void WithNoCarNearTheGreyFadeEndsInBlackWithStockColours()
        {
            Vehicle kitt = Summon(styleTwo: true);

            Key(Kitt.Camouflage_Key);
            Assert.Null(Kitt.NearestVehicle);
            Assert.Equal(Color.FromArgb(55, 55, 55), Kitt.CamouflagColor);
            FramesUntil(() => Kitt.InCamouflage, 15000);
            Assert.Equal(Color.FromArgb(0, 0, 0), kitt.CustomPrimaryColor);
            Assert.Equal(VehicleColor.BrushedSteel, kitt.PrimaryColor);
            Assert.Equal(VehicleColor.BrushedSteel, kitt.SecondaryColor);
        }
    }
}
