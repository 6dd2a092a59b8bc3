/*
 * Runs the timer callbacks and menu drawing for the scripted vehicle held in KITT. Most handlers
 * are countdowns: while a flag is in one state they decrement a counter, and when it drops below 1
 * they flip the flag that the rest of the script reads. The counters are never reset here, so
 * whoever arms a flag must set its counter first. Otherwise, if the counter is already below 1,
 * the flag flips on the next tick. The camouflage handler fades the custom paint one unit per
 * channel per tick. The swim handler applies lift and steering forces, and the menu methods draw
 * one frame of each list with the selected row highlighted.
 */
using System;
using GTA;
using GTA.Native;
using GTA.Math;
using System.Windows.Media;
using System.Windows.Media.Effects;
using KittVehicle.Menu;
using System.Drawing;
using System.Windows.Forms;
using System.Media;
using Color = System.Drawing.Color;


namespace KittVehicle
{
    public partial class KittScript : Script
    {
        /// <summary>
        /// Runs two fades. While Camouflage is set and InCamouflage is clear, each channel of the
        /// custom primary colour moves one step toward CamouflagColor, so a full swing of 255 takes
        /// up to 255 ticks. While both flags are set, the colour fades back to black instead. When
        /// Camouflage is clear, nothing changes.
        /// </summary>
        private void CamouflageTimerTick(Object sender, EventArgs e)
        {
            if (KITT != null)
            {
                if (Camouflage == true && InCamouflage == false)
                {
                    // Each channel moves by at most 1 per tick and never overshoots, because the
                    // comparison picks the direction. Color.FromArgb with three arguments keeps
                    // alpha at 255.
                    if (CamouflagColor.R > KITT.CustomPrimaryColor.R)
                    {
                        KITT.CustomPrimaryColor = Color.FromArgb(KITT.CustomPrimaryColor.R + 1, KITT.CustomPrimaryColor.G, KITT.CustomPrimaryColor.B);
                    }
                    else if (CamouflagColor.R < KITT.CustomPrimaryColor.R)
                    {
                        KITT.CustomPrimaryColor = Color.FromArgb(KITT.CustomPrimaryColor.R - 1, KITT.CustomPrimaryColor.G, KITT.CustomPrimaryColor.B);
                    }
                    if (CamouflagColor.G > KITT.CustomPrimaryColor.G)
                    {
                        KITT.CustomPrimaryColor = Color.FromArgb(KITT.CustomPrimaryColor.R, KITT.CustomPrimaryColor.G + 1, KITT.CustomPrimaryColor.B);
                    }
                    else if (CamouflagColor.G < KITT.CustomPrimaryColor.G)
                    {
                        KITT.CustomPrimaryColor = Color.FromArgb(KITT.CustomPrimaryColor.R, KITT.CustomPrimaryColor.G - 1, KITT.CustomPrimaryColor.B);
                    }
                    if (CamouflagColor.B > KITT.CustomPrimaryColor.B)
                    {
                        KITT.CustomPrimaryColor = Color.FromArgb(KITT.CustomPrimaryColor.R, KITT.CustomPrimaryColor.G, KITT.CustomPrimaryColor.B + 1);
                    }
                    else if (CamouflagColor.B < KITT.CustomPrimaryColor.B)
                    {
                        KITT.CustomPrimaryColor = Color.FromArgb(KITT.CustomPrimaryColor.R, KITT.CustomPrimaryColor.G, KITT.CustomPrimaryColor.B - 1);
                    }
                    // The fade ends once every channel is within 10 of the target.
                    if (Math.Abs(KITT.CustomPrimaryColor.R - CamouflagColor.R) < 10 && Math.Abs(KITT.CustomPrimaryColor.G - CamouflagColor.G) < 10 && Math.Abs(KITT.CustomPrimaryColor.B - CamouflagColor.B) < 10)
                    {
                        // Only an exact 55,55,55 target takes this branch. It snaps both custom
                        // colours to black and sets the stock paint colours instead of keeping the
                        // faded tint.
                        if (CamouflagColor == Color.FromArgb(55, 55, 55))
                        {
                            KITT.CustomPrimaryColor = Color.FromArgb(0, 0, 0);
                            KITT.CustomSecondaryColor = Color.FromArgb(0, 0, 0);
                            KITT.PrimaryColor = VehicleColor.MetallicSilver;
                            KITT.PrimaryColor = VehicleColor.BrushedSteel;
                            KITT.SecondaryColor = VehicleColor.MetallicSilver;
                            KITT.SecondaryColor = VehicleColor.BrushedSteel;
                        }
                        // Clearing Camouflage and setting InCamouflage stops this branch, so the
                        // fade back to black only starts once Camouflage is set again.
                        Camouflage = false;
                        InCamouflage = true;
                        WasCamouflage = true;
                    }
                }
                else
                {
                    if (Camouflage == true)
                    {
                        // Same stepping as above, with black as the target, so every channel only
                        // ever decreases here.
                        if (Color.Black.R > KITT.CustomPrimaryColor.R)
                        {
                            KITT.CustomPrimaryColor = Color.FromArgb(KITT.CustomPrimaryColor.R + 1, KITT.CustomPrimaryColor.G, KITT.CustomPrimaryColor.B);
                        }
                        else if (Color.Black.R < KITT.CustomPrimaryColor.R)
                        {
                            KITT.CustomPrimaryColor = Color.FromArgb(KITT.CustomPrimaryColor.R - 1, KITT.CustomPrimaryColor.G, KITT.CustomPrimaryColor.B);
                        }
                        if (Color.Black.G > KITT.CustomPrimaryColor.G)
                        {
                            KITT.CustomPrimaryColor = Color.FromArgb(KITT.CustomPrimaryColor.R, KITT.CustomPrimaryColor.G + 1, KITT.CustomPrimaryColor.B);
                        }
                        else if (Color.Black.G < KITT.CustomPrimaryColor.G)
                        {
                            KITT.CustomPrimaryColor = Color.FromArgb(KITT.CustomPrimaryColor.R, KITT.CustomPrimaryColor.G - 1, KITT.CustomPrimaryColor.B);
                        }
                        if (Color.Black.B > KITT.CustomPrimaryColor.B)
                        {
                            KITT.CustomPrimaryColor = Color.FromArgb(KITT.CustomPrimaryColor.R, KITT.CustomPrimaryColor.G, KITT.CustomPrimaryColor.B + 1);
                        }
                        else if (Color.Black.B < KITT.CustomPrimaryColor.B)
                        {
                            KITT.CustomPrimaryColor = Color.FromArgb(KITT.CustomPrimaryColor.R, KITT.CustomPrimaryColor.G, KITT.CustomPrimaryColor.B - 1);
                        }
                        // The fade back ends once every channel is within 10 of black.
                        if (Math.Abs(KITT.CustomPrimaryColor.R - Color.Black.R) < 10 && Math.Abs(KITT.CustomPrimaryColor.G - Color.Black.G) < 10 && Math.Abs(KITT.CustomPrimaryColor.B - Color.Black.B) < 10)
                        {
                            // Clearing both flags returns the handler to idle. For example, a
                            // channel at 200 needs 191 ticks before it is within 10 of black.
                            Camouflage = false;
                            InCamouflage = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Counts TransformTime down while Transforming is set. On expiry it raises one of four
        /// request flags chosen by Transformation (1 attack, 2 4x4, 3 oldschool, 4 police). Any
        /// other value just ends Transforming and raises no flag.
        /// </summary>
        private void TransformTimerTick(Object sender, EventArgs e)
        {
            if (Transforming == true)
            {
                TransformTime--;
                if (TransformTime < 1)
                {
                    Transforming = false;
                    if (Transformation == 1)
                    {
                        AttackTransformation = true;
                    }
                    else if (Transformation == 2)
                    {
                        Mode4x4Transformation = true;
                    }
                    else if (Transformation == 3)
                    {
                        OldschoolTransformation = true;
                    }
                    else if (Transformation == 4)
                    {
                        PoliceTransformation = true;
                    }
                }
            }
        }
        /// <summary>
        /// Counts down while pTaskBool is false and sets it once pTaskTime drops below 1. It is
        /// then latched, because nothing here clears it.
        /// </summary>
        private void pTaskTimerTick(Object sender, EventArgs e)
        {
            if (pTaskBool == false)
            {
                pTaskTime--;
                if (pTaskTime < 1)
                {
                    pTaskBool = true;
                }
            }
        }
        /// <summary>
        /// Counts down while ScannerNextFrame is set and clears that flag on expiry, so the flag
        /// holds for scannerTimerTime ticks.
        /// </summary>
        private void ScannerTimer2Tick(Object sender, EventArgs e)
        {
            if (ScannerNextFrame == true)
            {
                scannerTimerTime--;
                if (scannerTimerTime < 1)
                {
                    ScannerNextFrame = false;
                }
            }
        }
        /// <summary>
        /// Keeps mgShoot true for mgsTime ticks after it is set, then clears it.
        /// </summary>
        private void MGSTick(Object sender, EventArgs e)
        {
            if (mgShoot == true)
            {
                mgsTime--;
                if (mgsTime < 1)
                {
                    mgShoot = false;
                }
            }
        }
        /// <summary>
        /// Creates three players, each opened on a file under GamePath's scripts\KSounds folder,
        /// and sets their volume from SoundVolume. MediaPlayer.Volume expects 0 to 1. Open only
        /// loads the file, so playback must be started elsewhere.
        /// </summary>
        private void MusikInitialisation()
        {
            mediaPlayer = new MediaPlayer();
            mediaPlayer.Open(new Uri(GamePath + "\\scripts\\KSounds\\K3000Transform.wav"));
            mediaPlayer.Volume = SoundVolume;
            mediaPlayer7 = new MediaPlayer();
            mediaPlayer7.Open(new Uri(GamePath + "\\scripts\\KSounds\\K3000AttackMode.wav"));
            mediaPlayer7.Volume = SoundVolume;
            mediaPlayer8 = new MediaPlayer();
            mediaPlayer8.Open(new Uri(GamePath + "\\scripts\\KSounds\\K3000MiniGuns.mp3"));
            mediaPlayer8.Volume = SoundVolume;
        }
        /// <summary>
        /// When the TMenutime countdown expires, draws the mode menu exactly once from this tick.
        /// It does not keep the menu on screen.
        /// </summary>
        private void TMenuTick(Object sender, EventArgs e)
        {
            if (TMenuBool == true)
            {
                TMenutime--;
                if (TMenutime < 1)
                {
                    TMenuBool = false;
                    modeMenu();
                }
            }
        }

        /// <summary>
        /// Drives the vehicle on water. The first block spends one countdown of swimTime, then
        /// gives a single push and reads steering input once. The second block adds lift and
        /// levelling forces on every tick while the vehicle is airborne in water or Swim is set.
        /// </summary>
        private void swimTimerTick(Object sender, EventArgs e)
        {
            if (KITT != null)
            {
                // Requires the player to be seated in KITT specifically. Otherwise the countdown
                // is paused but the lift block below still runs.
                if (Swim == true && player.IsInVehicle() && player.CurrentVehicle == KITT)
                {
                    swimTime--;
                    if (swimTime < 1)
                    {
                        // driveWater gives a one-off forward shove at the moment the countdown
                        // ends. kVersion 2 also gets a small downward push, and the engine is
                        // forced on.
                        if (driveWater == true)
                        {
                            Function.Call(Hash.APPLY_FORCE_TO_ENTITY, KITT, true, 0f, 1f, 0f, 0f, 1f, 0f, true, true, true, true, true, true);
                            if (kVersion == 2)
                            {
                                Function.Call(Hash.APPLY_FORCE_TO_ENTITY, KITT, true, 0f, 0f, -0.25f, 0f, 0f, -0.25f, true, true, true, true, true, true);
                            }
                            KITT.EngineRunning = true;
                            driveWater = false;
                        }
                        // Keyboard keys and pad controls are checked together, so either input
                        // applies the same sideways or backward force for this single tick.
                        if (Game.IsKeyPressed(Keys.A) || Function.Call<bool>(Hash.IS_CONTROL_PRESSED, 2, 34) == true)
                        {
                            Function.Call(Hash.APPLY_FORCE_TO_ENTITY, KITT, true, -0.1f, 0f, 0f, -1f, 3f, 0f, true, true, true, true, true, true);
                        }
                        if (Game.IsKeyPressed(Keys.D) || Function.Call<bool>(Hash.IS_CONTROL_PRESSED, 2, 9) == true)
                        {
                            Function.Call(Hash.APPLY_FORCE_TO_ENTITY, KITT, true, 0.1f, 0f, 0f, 1f, 3f, 0f, true, true, true, true, true, true);
                        }
                        if (Game.IsKeyPressed(Keys.S) || Function.Call<bool>(Hash.IS_CONTROL_PRESSED, 2, 10) == true)
                        {
                            Function.Call(Hash.APPLY_FORCE_TO_ENTITY, KITT, true, 0f, -0.1f, 0f, 0f, 1f, 0f, true, true, true, true, true, true);
                        }
                        // Clearing Swim makes the steering run only once per armed countdown. The
                        // lift below then depends only on the water condition.
                        Swim = false;
                    }
                }
                // && binds tighter than ||, so this reads as (in water and not on all wheels) or
                // Swim.
                if (KITT.IsInWater == true && KITT.IsOnAllWheels == false || Swim == true)
                {
                    // Lift is 0.9 minus a tenth of vertical speed. Falling at -5 gives 1.4 upward,
                    // and rising at 9 gives 0, which damps bobbing.
                    KITT.ApplyForce(new Vector3(0, 0, -(Function.Call<Vector3>(Hash.GET_ENTITY_SPEED_VECTOR, KITT, false).Z) / 10 + .9f));
                    // Each pair applies equal and opposite forces at mirrored offsets, so the net
                    // push cancels. The size scales with rotation, e.g. Rotation.Y of 30 gives
                    // 0.03.
                    Function.Call(Hash.APPLY_FORCE_TO_ENTITY, KITT, true, 0f, 0f, -0.01f * (KITT.Rotation.Y / 10), -3.5f, 0f, 0f, true, true, true, true, true, true);
                    Function.Call(Hash.APPLY_FORCE_TO_ENTITY, KITT, true, 0f, 0f, 0.01f * (KITT.Rotation.Y / 10), 3.5f, 0f, 0f, true, true, true, true, true, true);
                    Function.Call(Hash.APPLY_FORCE_TO_ENTITY, KITT, true, 0f, 0.04f * (KITT.Rotation.Z / 10), 0f, 0f, -4f, 0f, true, true, true, true, true, true);
                    Function.Call(Hash.APPLY_FORCE_TO_ENTITY, KITT, true, 0f, -0.04f * (KITT.Rotation.Z / 10), 0f, 0f, 4f, 0f, true, true, true, true, true, true);
                }
            }
        }
        /// <summary>
        /// Only modes 3 and 4 are timed, and they drop back to 0 when skiModeTime expires. Other
        /// modes are left alone and keep the counter frozen.
        /// </summary>
        private void skiModeTimerTick(Object sender, EventArgs e)
        {
            if (skiMode == 3 || skiMode == 4)
            {
                skiModeTime--;
                if (skiModeTime < 1)
                {
                    skiMode = 0;
                }
            }

        }
        /// <summary>
        /// While Follow or called is set, counts down once and then latches FollowTimerBool true.
        /// Once latched, the counter stops and the flag stays set, because this code never clears
        /// it.
        /// </summary>
        private void followTimerTick(Object sender, EventArgs e)
        {
            if (Follow == true || called == true)
            {
                if (FollowTimerBool == false)
                {
                    followTime--;
                }
                if (followTime < 1 || FollowTimerBool == true)
                {
                    FollowTimerBool = true;
                }
            }
        }
        /// <summary>
        /// Sets repair in one of two ways. The first waits for repairDelay to expire with the mod
        /// active and doorOpen clear. The second happens at once when the player is in a vehicle
        /// and KITT's door 0 is nearly closed, bypassing the delay.
        /// </summary>
        private void repairDelayTick(Object sender, EventArgs e)
        {
            if (KITT != null)
            {
                if (repair == false && modActivated == true)
                {
                    repairDelay--;
                }
                // Because && binds tighter than ||, the two paths are independent. The second
                // ignores modActivated and repairDelay.
                if (repairDelay < 1 && repair == false && modActivated == true && doorOpen == false || player.IsInVehicle() && Function.Call<float>(Hash.GET_VEHICLE_DOOR_ANGLE_RATIO, KITT, 0) < 0.1f && repair == false)
                {
                    doorOpen = false;
                    repair = true;
                }
            }
        }
        /// <summary>
        /// Counts down while scannerPlay is false and sets it on expiry.
        /// </summary>
        private void scannerTick(Object sender, EventArgs e)
        {
            if (scannerPlay == false)
            {
                scannerTime--;
                if (scannerTime < 1)
                {
                    scannerPlay = true;
                }
            }
        }
        /// <summary>
        /// A two-stage cooldown shares one counter. Below 1 it clears the wanted level and notifies
        /// once. It keeps counting, and below -120 it restores SSC. Starting from 30, the clear
        /// happens on tick 30 and the restore on tick 151.
        /// </summary>
        private void sscTick(Object sender, EventArgs e)
        {
            if (SSC == false)
            {
                sscTime--;
            }
            // sscText makes the wanted-level clear and its message happen only once per cycle,
            // even though the counter keeps passing this test.
            if (sscTime < 1 && SSC == false && sscText == true)
            {
                Game.Player.WantedLevel = 0;
                DisplayText("你不在需要        ");
                sscText = false;
            }
            // Setting SSC stops the decrement, and sscText is re-armed for the next cycle.
            if (sscTime < -120 && SSC == false)
            {
                SSC = true;
                sscText = true;
                DisplayText("SSC从新可以帮忙         ");
            }
        }
        /// <summary>
        /// Reload countdown: when empTime expires, sets empBool and shows a message chosen by
        /// kVersion. Because empBool then blocks both the decrement and this branch, the message
        /// appears once.
        /// </summary>
        private void empTick(Object sender, EventArgs e)
        {
            if (empBool == false)
            {
                empTime--;
            }
            if (empTime < 1 && empBool == false)
            {
                empBool = true;
                if (kVersion == 2)
                {
                    DisplayText("EMP ~b~重装  ");
                }
                else
                {
                    DisplayText("机枪 ~b~重装    ");
                }
            }
        }
        /// <summary>
        /// Shows text as a game notification. The three natives must run in this order: declare a
        /// plain-string entry, add the text as its component, then draw.
        /// </summary>
        void DisplayText(string text)
        {
            Function.Call(Hash._SET_NOTIFICATION_TEXT_ENTRY, "STRING");
            Function.Call(Hash._ADD_TEXT_COMPONENT_STRING, text);
            Function.Call(Hash._DRAW_NOTIFICATION, false, false);
        }


        /// <summary>
        /// Draws one frame of the main menu and must be called every frame to stay visible.
        /// menuText must be at least as long as menuItem, or indexing fails.
        /// </summary>
        private void createMenu()
        {
            top.Draw();
            menu.Draw();
            for (int i = 0; i < menuItem.Length; i++)
            {
                menuItem[i].Draw();
                menuText[i].Draw();
                // The colours are set after Draw, so a change of menuIndex shows on the next
                // frame.
                if (i == menuIndex)
                {
                    menuItem[i].Color = Color.FromArgb(200, 255, 255, 255);
                    menuText[i].Color = Color.Black;
                }
                else
                {
                    menuItem[i].Color = Color.FromArgb(150, 0, 0, 0);
                    menuText[i].Color = Color.WhiteSmoke;
                }
            }
        }


        /// <summary>
        /// Draws one frame of the mode menu. Each row's caption reflects whether its mode is on: an
        /// active mode offers the shared first string, and an inactive one offers its own label.
        /// </summary>
        private void modeMenu()
        {
            string mode1;
            string mode2;
            string mode3;
            string mode4;
            if (attackMode == true)
            {
                mode1 = "正常     ";
            }
            else
            {
                mode1 = "攻击      ";
            }
            if (mode4x4 == true)
            {
                mode2 = "正常     ";
            }
            else
            {
                mode2 = "越野  ";
            }
            if (oldschoolMode == true)
            {
                mode3 = "正常     ";
            }
            else
            {
                mode3 = "换剑齿虎  ";
            }
            if (policeMode == true)
            {
                mode4 = "正常     ";
            }
            else
            {
                mode4 = "换警车          ";
            }
            top2.Draw();
            menu2.Draw();
            for (int i = 0; i < menu2Item.Length; i++)
            {
                menu2Item[i].Draw();
                menu2Text[i].Draw();
                if (i == menu2Index)
                {
                    menu2Item[i].Color = Color.FromArgb(200, 255, 255, 255);
                    menu2Text[i].Color = Color.Black;
                }
                else
                {
                    menu2Item[i].Color = Color.FromArgb(150, 0, 0, 0);
                    menu2Text[i].Color = Color.WhiteSmoke;
                }
            }
            // The captions are written after drawing, so they appear on the next call. menu2Text
            // needs at least four entries.
            menu2Text[0].Caption = mode1;
            menu2Text[1].Caption = mode2;
            menu2Text[2].Caption = mode3;
            menu2Text[3].Caption = mode4;
        }
    }
}
