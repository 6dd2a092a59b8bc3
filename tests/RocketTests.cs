using System.Windows.Media;
using GTA;
using GTA.Math;
using Xunit;

namespace KittVehicle.Tests
{
    public class RocketTests : ScriptTest
    {
        [Fact]
        public void FiredRocketExplodesWhereItHitsAndCanBeLoadedAgain()
        {
            Vehicle kitt = Summon(styleTwo: true, enter: false);
            Key(Kitt.Rocket_Key);
            Assert.False(Kitt.rocketLoaded, "on foot, nothing is loaded");

            Host.Enter(kitt);
            kitt.Rotation = new Vector3(0, 0, 90);
            Key(Kitt.Rocket_Key);
            Prop rocket = Kitt.rocket;
            Assert.True(Kitt.rocketLoaded);
            Assert.Same(kitt, rocket.AttachedTo);
            Assert.Contains("Play K3000RocketLoad.wav", MediaPlayer.Record);

            Key(Kitt.Rocket_Key);
            Assert.True(Kitt.rocketFired);
            Assert.Null(rocket.AttachedTo);
            Assert.Equal(-100, rocket.Velocity.X, 3);
            Assert.Equal(0, rocket.Velocity.Y, 3);
            Assert.Contains(Host.Log, line => line.StartsWith("START_PARTICLE_FX_LOOPED_ON_ENTITY(proj_rpg_trail, " + rocket));
            Assert.Contains("Play K3000RocketShot.wav", MediaPlayer.Record);

            Host.Hit();
            Host.Frames(200);
            Assert.Contains("World.AddOwnedExplosion(" + Game.Player.Character + ", " + rocket.Position + ", Rocket, 3, 1)", Host.Log);
            Assert.DoesNotContain(rocket, Host.Entities);
            Assert.False(Kitt.rocketLoaded || Kitt.rocketFired);

            Key(Kitt.Rocket_Key);
            Assert.True(Kitt.rocketLoaded);
            Assert.NotSame(rocket, Kitt.rocket);
        }

        [Fact]
        public void RocketThatHitsNothingExplodesWhenItsFuseRunsOut()
        {
            Summon(styleTwo: true);
            Key(Kitt.Rocket_Key);
            Key(Kitt.Rocket_Key);
            Host.Frames(1000);
            Assert.True(Kitt.rocketFired);

            FramesUntil(() => !Kitt.rocketFired, 3000);
            Assert.True(Kitt.rocketExploaded);
            Assert.Contains("World.AddOwnedExplosion(" + Game.Player.Character + ", " + Kitt.rocket.Position + ", Rocket, 3, 1)", Host.Log);
        }

        [Fact]
        public void AttackModeLoadsAndFiresTwo()
        {
            Summon(styleTwo: true);
            Kitt.attackMode = true;
            Key(Kitt.Rocket_Key);
            Assert.True(Kitt.rocketLoaded && Kitt.rocket2Loaded);
            Assert.Equal(0.8f, Kitt.rocket2.Position.X - Kitt.rocket.Position.X, 3);

            Key(Kitt.Rocket_Key);
            Assert.True(Kitt.rocketFired && Kitt.rocket2Fired);
            Host.Hit();
            Host.Frames(200);
            Assert.True(Kitt.rocketExploaded && Kitt.rocket2Exploaded);
            Assert.DoesNotContain(Kitt.rocket2, Host.Entities);
        }

        [Fact]
        public void RotationToDirectionTurnsDegreesIntoAUnitDirection()
        {
            Vector3 west = KittScript.RotationToDirection(new Vector3(0, 0, 90));
            Vector3 up = KittScript.RotationToDirection(new Vector3(90, 0, 0));
            Assert.Equal(new[] { -1f, 0f, 0f }, new[] { west.X, west.Y, west.Z }, (a, b) => System.Math.Abs(a - b) < 1e-5);
            Assert.Equal(new[] { 0f, 0f, 1f }, new[] { up.X, up.Y, up.Z }, (a, b) => System.Math.Abs(a - b) < 1e-5);
        }
    }
}
