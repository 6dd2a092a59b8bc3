using System;
using System.Windows.Forms;
using System.Windows.Media;
using GTA;
using KittVehicle;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KittVehicle.Tests
{
    /// <summary>A new world with the script created in it as the host does, one frame run; its timers end with the test.</summary>
    public abstract class ScriptTest : IDisposable
    {
        protected readonly KittScript Kitt;

        protected ScriptTest()
        {
            MediaPlayer.Record.Clear();
            Kitt = Host.Start<KittScript>();
            Host.Frames(0);
        }

        protected void Key(Keys key)
        {
            Host.Press(key);
            Host.Frames(0);
            Host.Release(key);
        }

        /// <summary>Runs frames until the condition holds, for at most the given time.</summary>
        protected void FramesUntil(Func<bool> condition, int ms)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition() && clock.ElapsedMilliseconds < ms)
            {
                Host.Frames(0);
            }
        }

        /// <summary>Summons KITT from the style menu, lets it arrive and, unless told not to, puts the player at the wheel.</summary>
        protected Vehicle Summon(bool styleTwo, bool enter = true)
        {
            Key(Kitt.Menu_Key);
            if (styleTwo)
            {
                Key(Kitt.MENU_DOWN_Key);
            }
            Key(Kitt.MENU_RETURN_Key);
            Host.Arrive();
            Host.Frames(0);
            if (enter)
            {
                Host.Enter(Kitt.KITT);
            }
            return Kitt.KITT;
        }

        public void Dispose()
        {
            foreach (var field in typeof(KittScript).GetFields())
            {
                (field.GetValue(Kitt) as Timer)?.Dispose();
            }
        }
    }
}
