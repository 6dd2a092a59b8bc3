using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Media;
using GTA;
using GTA.Math;
using GTA.Native;
using Color = System.Drawing.Color;

namespace KittVehicle
{
    public partial class KittScript : Script
    {
        /// <summary>
        /// The start. The host runs in the game folder, so the settings are read from scripts\KittVehicle.ini
        /// under the current directory; then every timer is started with its handler and both menus are built.
        /// </summary>
        public KittScript()
        {
            GamePath = Directory.GetCurrentDirectory();
            iniFile = ScriptSettings.Load(GamePath + @"\scripts\KittVehicle.ini");
            Menu_Key = iniFile.GetValue("HOTKEYS", "Menu_Key", Keys.F5);
            Transform_Key = iniFile.GetValue("HOTKEYS", "Transform_Key", Keys.F6);
            MENU_UP_Key = iniFile.GetValue("HOTKEYS", "MENU_UP_Key", Keys.NumPad8);
            MENU_DOWN_Key = iniFile.GetValue("HOTKEYS", "MENU_DOWN_Key", Keys.NumPad2);
            MENU_RETURN_Key = iniFile.GetValue("HOTKEYS", "MENU_RETURN_Key", Keys.NumPad5);
            Camouflage_Key = iniFile.GetValue("HOTKEYS", "Camouflage_Key", Keys.F7);
            SSC_Key = iniFile.GetValue("HOTKEYS", "SSC_Key", Keys.F8);
            Rocket_Key = iniFile.GetValue("HOTKEYS", "Rocket_Key", Keys.F9);
            Autocruise_Key = iniFile.GetValue("HOTKEYS", "Autocruise_Key", Keys.F11);
            ScannerSound = iniFile.GetValue("SETTINGS", "ScannerSound", true);
            SoundEffects = iniFile.GetValue("SETTINGS", "SoundEffects", true);
            SoundVolume = iniFile.GetValue("SETTINGS", "SoundVolume", 0.5);
            DLC = iniFile.GetValue("SETTINGS", "DLC", false);
            DLCSetting = iniFile.GetValue("SETTINGS", "DLCSetting", false);
            Pilot = iniFile.GetValue("SETTINGS", "Pilot", false);

            FollowTimer = StartTimer(1000, followTimerTick);
            scannerTimer = StartTimer(1000, scannerTick);
            TMenuTimer = StartTimer(100, TMenuTick);
            TransformTimer = StartTimer(500, TransformTimerTick);
            CamouflageTimer = StartTimer(10, CamouflageTimerTick);
            // SSC starts ready; sscTick counts its countdown in seconds.
            SSC = true;
            sscText = true;
            SSCTimer = StartTimer(1000, sscTick);
            rocketDirTimer = StartTimer(50, rocketDirTimerH);
            timer = StartTimer(100, rocketexp);
            swimTimer = StartTimer(10, swimTimerTick);

            menu = BuildMenu(new[] { "K.I.T.T 2000", "K.I.T.T 3000" }, 310, out menuItem, out menuText);
            // modeMenu() writes the captions of the mode menu each time it draws it.
            menu2 = BuildMenu(new[] { "", "", "", "" }, 290, out menu2Item, out menu2Text);

            Tick += OnTick;
            KeyDown += OnKeyDown;
        }

        private System.Windows.Forms.Timer StartTimer(int interval, EventHandler handler)
        {
            var started = new System.Windows.Forms.Timer();
            started.Interval = interval;
            started.Tick += handler;
            started.Start();
            return started;
        }

        /// <summary>
        /// The rows stand right under the 73-pixel banner drawn at (500, 170), 30 pixels each.
        /// </summary>
        private UIContainer BuildMenu(string[] captions, int width, out UIRectangle[] items, out UIText[] texts)
        {
            items = new UIRectangle[captions.Length];
            texts = new UIText[captions.Length];
            for (int i = 0; i < captions.Length; i++)
            {
                items[i] = new UIRectangle(new Point(500, 243 + i * 30), new Size(width, 30), Color.FromArgb(150, 0, 0, 0));
                texts[i] = new UIText(captions[i], new Point(510, 246 + i * 30), 0.4f);
            }
            return new UIContainer(new Point(500, 243), new Size(width, captions.Length * 30), Color.FromArgb(100, 0, 0, 0));
        }

        private void OnTick(object sender, EventArgs e)
        {
            player = Game.Player.Character;
            if (menuActive == true)
            {
                createMenu();
            }
            if (menu2Active == true)
            {
                modeMenu();
            }
            // The hidden driver hands KITT over once it is within 10 m of the player; until then it is sent
            // to the player's current position each time the follow countdown runs out.
            if (called == true)
            {
                if (KITT.Position.DistanceTo(player.Position) < 10f)
                {
                    called = false;
                    pKITT.Delete();
                    pedNeeded = false;
                    PlaySound(mediaPlayer5);
                }
                else if (FollowTimerBool == true)
                {
                    pKITT.Task.DriveTo(KITT, player.Position, 5f, 20f);
                    FollowTimerBool = false;
                    followTime = 5;
                }
            }
            if (KITT != null && scannerPlay == true && mediaPlayer2 != null)
            {
                PlaySound(mediaPlayer2);
                scannerPlay = false;
                scannerTime = 3;
            }
            // Each flag that TransformTimerTick sets is handed to its mode once.
            if (AttackTransformation == true)
            {
                AttackTransformation = false;
                attackModeM();
                if (attackMode == true)
                {
                    PlaySound(mediaPlayer7);
                }
            }
            if (Mode4x4Transformation == true)
            {
                Mode4x4Transformation = false;
                Mode4x4M();
            }
            if (OldschoolTransformation == true)
            {
                OldschoolTransformation = false;
                ModeOldschoolM();
            }
            if (PoliceTransformation == true)
            {
                PoliceTransformation = false;
                ModePoliceM();
            }
            // Going into the water gives swimTimerTick one forward push (driveWater); while in it with the player
            // driving, each countdown it runs steers KITT.
            if (KITT != null)
            {
                if (KITT.IsInWater == true && inWater == false)
                {
                    driveWater = true;
                }
                inWater = KITT.IsInWater;
                if (inWater == true && player.CurrentVehicle == KITT && Swim == false)
                {
                    Swim = true;
                    swimTime = 1;
                }
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Menu_Key && KITT == null)
            {
                menuActive = !menuActive;
            }
            else if (menuActive == true)
            {
                menuIndex = MoveIndex(e.KeyCode, menuIndex, menuItem.Length);
                if (e.KeyCode == MENU_RETURN_Key)
                {
                    menuActive = false;
                    if (menuIndex == 0)
                    {
                        versionOne();
                    }
                    else
                    {
                        versionTwo();
                    }
                }
            }
            else if (menu2Active == true)
            {
                menu2Index = MoveIndex(e.KeyCode, menu2Index, menu2Item.Length);
                if (e.KeyCode == MENU_RETURN_Key)
                {
                    menu2Active = false;
                    StartTransformation(menu2Index + 1);
                }
            }
            else if (KITT != null)
            {
                // Style 2 chooses its mode from the mode menu; style 1 has only Super Pursuit (Transformation 1).
                if (e.KeyCode == Transform_Key && kVersion == 2)
                {
                    menu2Active = true;
                    TMenuBool = true;
                    TMenutime = 1;
                }
                else if (e.KeyCode == Transform_Key)
                {
                    StartTransformation(1);
                }
                if (e.KeyCode == Camouflage_Key)
                {
                    Camouflage = true;
                    if (InCamouflage == false)
                    {
                        CamouflagColor = NearestColor();
                    }
                }
                if (e.KeyCode == SSC_Key && SSC == true)
                {
                    SSC = false;
                    sscTime = 10;
                }
                if (e.KeyCode == Rocket_Key && player.CurrentVehicle == KITT)
                {
                    RocketKey();
                }
                if (e.KeyCode == Autocruise_Key && KITT.GetPedOnSeat(VehicleSeat.Driver) == player)
                {
                    Autocruise();
                }
            }
        }

        /// <summary>
        /// The custom primary colour of the nearest other vehicle within 50 m of KITT, kept in NearestVehicle;
        /// grey (55, 55, 55) when there is none.
        /// </summary>
        private Color NearestColor()
        {
            NearestVehicle = null;
            foreach (Vehicle nearby in World.GetNearbyVehicles(KITT.Position, 50f))
            {
                if (nearby != KITT && (NearestVehicle == null || nearby.Position.DistanceTo(KITT.Position) < NearestVehicle.Position.DistanceTo(KITT.Position)))
                {
                    NearestVehicle = nearby;
                }
            }
            return NearestVehicle != null ? NearestVehicle.CustomPrimaryColor : Color.FromArgb(55, 55, 55);
        }

        /// <summary>
        /// With no rocket loaded, loads one at KITT's front (two side by side in attack mode); with one loaded,
        /// fires it along KITT's heading. rocketexp explodes it when rocketTime runs out.
        /// </summary>
        private void RocketKey()
        {
            if (rocketLoaded == false)
            {
                rocket = LoadRocket(attackMode ? -0.4f : 0f);
                rocketLoaded = true;
                if (attackMode == true)
                {
                    rocket2 = LoadRocket(0.4f);
                    rocket2Loaded = true;
                }
                PlaySound(mediaPlayer4);
            }
            else if (rocketFired == false)
            {
                FireRocket(rocket);
                rocketFired = true;
                rocketExploaded = false;
                if (rocket2Loaded == true)
                {
                    FireRocket(rocket2);
                    rocket2Fired = true;
                    rocket2Exploaded = false;
                }
                rocketFDirection = KITT.Rotation;
                rocketTime = 20;
                PlaySound(mediaPlayer6);
            }
        }

        /// <summary>
        /// Drives the player in KITT to the map waypoint, or, pressed while on the way, ends the drive.
        /// </summary>
        private void Autocruise()
        {
            if (drivingToWaypoint == true)
            {
                player.Task.ClearAll();
                drivingToWaypoint = false;
            }
            else if (findWaypoint())
            {
                player.Task.DriveTo(KITT, waypoint, 10f, 40f);
                drivingToWaypoint = true;
            }
            else
            {
                DisplayText("没有找到路径点          ");
            }
        }

        private Prop LoadRocket(float offsetX)
        {
            Prop loaded = World.CreateProp(new Model("w_lr_rpg_rocket"), KITT.Position, false, false);
            loaded.AttachTo(KITT, 0, new Vector3(offsetX, 2.2f, 0.3f), new Vector3(0f, 0f, 0f));
            return loaded;
        }

        private void FireRocket(Prop fired)
        {
            fired.Detach();
            PTFX(fired, "proj_rpg_trail", "core", 1.0);
            fired.Velocity = RotationToDirection(KITT.Rotation) * 100f;
        }

        /// <summary>
        /// TransformTimerTick counts TransformTime down and then sets the flag of this Transformation.
        /// </summary>
        private void StartTransformation(int mode)
        {
            Transformation = mode;
            Transforming = true;
            TransformTime = 2;
            PlaySound(mediaPlayer);
        }

        /// <summary>
        /// MENU_UP and MENU_DOWN move the selection one row, and stop at the first and the last row.
        /// </summary>
        private int MoveIndex(Keys key, int index, int count)
        {
            if (key == MENU_UP_Key && index > 0)
            {
                return index - 1;
            }
            if (key == MENU_DOWN_Key && index < count - 1)
            {
                return index + 1;
            }
            return index;
        }

        /// <summary>
        /// Plays a sound from its start, if its player was loaded.
        /// </summary>
        private void PlaySound(MediaPlayer sound)
        {
            if (sound != null)
            {
                sound.Stop();
                sound.Play();
            }
        }
    }
}
