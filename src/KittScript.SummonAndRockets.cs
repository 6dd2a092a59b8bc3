/*
 * Summons the scripted car in one of two variants and runs the rockets it fires. Each summon
 * method loads that variant's sound clips into the shared media players when the sound options are
 * on. It then spawns the car above the player, moves it onto a street, tunes and hardens it, seats
 * a hidden driver, and sets the flags (called, FollowTimerBool, pedNeeded, kVersion) that other
 * handlers read. The two rocket timer handlers share the rocket fields, and whichever one explodes
 * a rocket first clears rocketFired so the other stops. RotationToDirection, findWaypoint and PTFX
 * are helpers for aiming, blip lookup and looped particle effects.
 */
using GTA;
using GTA.Math;
using GTA.Native;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Media;

namespace KittVehicle
{
    public partial class KittScript : Script // 新建脚本类
    {
        /// <summary>
        /// Summons the first variant on the Ruiner model, using the K2000 scanner, key and intro
        /// clips together with the K3000 rocket clips.
        /// </summary>
        private void versionOne()//Version 1
        {
            //声音相关
            #region Version 1  初始化
            if (ScannerSound)
            {
                // mediaPlayer2 is only created when ScannerSound is on, so any code that plays it
                // has to respect the same flag.
                mediaPlayer2 = new System.Windows.Media.MediaPlayer();
                mediaPlayer2.Open(new Uri(GamePath + @"\scripts\KSounds\K2000Scanner.wav"));
                mediaPlayer2.Volume = SoundVolume;
            }

            if (SoundEffects)
            {
                // Each clip gets its own MediaPlayer instance, so several clips can play at the
                // same time, and each takes its volume from SoundVolume.
                mediaPlayer3 = new System.Windows.Media.MediaPlayer();
                mediaPlayer3.Volume = SoundVolume;
                mediaPlayer3.Open(new Uri(GamePath + @"\scripts\KSounds\K2000Key.wav"));

                mediaPlayer4 = new System.Windows.Media.MediaPlayer();
                mediaPlayer4.Open(new Uri(GamePath + @"\scripts\KSounds\K3000RocketLoad.wav"));
                mediaPlayer4.Volume = SoundVolume;

                mediaPlayer5 = new System.Windows.Media.MediaPlayer();
                mediaPlayer5.Open(new Uri(GamePath + @"\scripts\KSounds\K2000Intro.wav"));
                mediaPlayer5.Volume = SoundVolume;

                mediaPlayer6 = new System.Windows.Media.MediaPlayer();
                mediaPlayer6.Open(new Uri(GamePath + @"\scripts\KSounds\K3000RocketShot.wav"));
                mediaPlayer6.Volume = SoundVolume;
                // Music setup runs only inside the SoundEffects branch, so it is skipped when
                // effects are off.
                MusikInitialisation();
            };
            #endregion

            #region Version 1 KITT生成
            //放真正的KITT出来
            DisplayText("~r~K.I.T.T ~s~快到了!!!!");
            kVersion = 1;
            Follow = false;
            plusPos = new Vector3(0.0f, 0.0f, 0.0f);
            // plusPos is zero here, so the spawn point is the player's X and Y at height 100. For
            // example, a player at (120, -340, 30) gives (120, -340, 100), and PlaceOnNextStreet
            // then moves the car onto a road.
            Vector3 spawnLoc = new Vector3(player.Position.X + plusPos.X, player.Position.Y + plusPos.Y, 100);
            //KITT
            Function.Call(Hash.REQUEST_MODEL, new Model(VehicleHash.Ruiner));
            KITT = World.CreateVehicle("RUINER", spawnLoc);
            // Mission-entity status keeps the engine from cleaning up the car while the script
            // still holds a reference to it.
            Function.Call(Hash.SET_ENTITY_AS_MISSION_ENTITY, KITT, true, false);
            Function.Call((Hash)0x3B988190C0AA6C0B, KITT, false);
            KITT.PlaceOnNextStreet();
            KITT.PlaceOnNextStreet();
            KITT.AddBlip();  //LIFE VERSION added blip!
            // Fetches the blip that was just added so its sprite and colour can be changed;
            // hasBlib records that the car now has a blip.
            Blip blip = Function.Call<Blip>(Hash.GET_BLIP_FROM_ENTITY, KITT);
            Function.Call(Hash.SET_BLIP_SPRITE, blip, 225);
            blip.Color = BlipColor.Red;
            hasBlib = true;
            // Mod kit 0 has to be set before the SET_VEHICLE_MOD and TOGGLE_VEHICLE_MOD calls
            // below, or the game ignores them.
            Function.Call(Hash.SET_VEHICLE_MOD_KIT, KITT, 0);
            Function.Call(Hash.SET_VEHICLE_WINDOW_TINT, KITT, 1);
            Function.Call(Hash.TOGGLE_VEHICLE_MOD, KITT, 12, 4);
            KITT.SetMod(VehicleMod.Spoilers, 0, true);
            Function.Call(Hash.SET_VEHICLE_NUMBER_PLATE_TEXT_INDEX, KITT, 2);
            Function.Call(Hash.SET_VEHICLE_EXTRA_COLOURS, KITT, 0, 0);
            Function.Call(Hash.SET_VEHICLE_EXTRA, KITT, 2, 0);
            Function.Call(Hash.SET_VEHICLE_EXTRA, KITT, 3, -1);
            Function.Call(Hash.SET_VEHICLE_MOD, KITT, 11, 3);
            Function.Call(Hash.SET_VEHICLE_MOD, KITT, 12, 2);
            Function.Call(Hash.SET_VEHICLE_MOD, KITT, 13, 2);
            Function.Call(Hash.SET_VEHICLE_MOD, KITT, 15, 2);
            Function.Call(Hash.SET_VEHICLE_MOD, KITT, 16, 4);
            Function.Call(Hash.SET_VEHICLE_WHEEL_TYPE, KITT, 2);
            Function.Call(Hash.SET_VEHICLE_MOD, KITT, 23, 8);
            Function.Call(Hash.TOGGLE_VEHICLE_MOD, KITT, 18, true);
            Function.Call(Hash.TOGGLE_VEHICLE_MOD, KITT, 22, true);
            // The driver spawns 50 units above the player, away from the player's position, and is
            // then warped into the driver seat. With permanent events blocked, it reacts to script
            // tasks rather than to world events.
            pKITT = World.CreatePed("IG_Michelle", player.Position + new Vector3(0f, 0f, 50f));
            Function.Call(Hash.SET_ENTITY_AS_MISSION_ENTITY, pKITT, true, false);
            pKITT.BlockPermanentEvents = true;
            pKITT.IsVisible = false;
            pKITT.IsInvincible = true;
            pKITT.Task.WarpIntoVehicle(KITT, VehicleSeat.Driver);
            // These flags are set only after both the car and the driver exist, so handlers that
            // key on them can find both.
            called = true;
            FollowTimerBool = true;

            // Together with the calls below, this keeps the car from taking visible damage,
            // bursting its tires, breaking or blowing up from large explosions.
            KITT.IsInvincible = true;
            KITT.CanBeVisiblyDamaged = false;
            KITT.CanTiresBurst = false;
            Function.Call(Hash.SET_VEHICLE_CAN_BREAK, KITT, false);
            Function.Call((Hash)0xD8050E0EB60CF274, KITT, true);
            Function.Call(Hash.SET_VEHICLE_EXPLODES_ON_HIGH_EXPLOSION_DAMAGE, KITT, false);
            pedNeeded = true;
            closeMenu();
            #endregion
        }

        /// <summary>
        /// Summons the second variant. This follows the same steps as versionOne but uses K3000
        /// clips, optional DLC model, a different set of mods, and optional scanner props.
        /// </summary>
        private void versionTwo()//Version 2
        {
            //声音相关
            #region Version 2  初始化
            if (ScannerSound)
            {
                mediaPlayer2 = new MediaPlayer();
                mediaPlayer2.Open(new Uri(GamePath + @"\scripts\KSounds\K3000Scanner.wav"));
                mediaPlayer2.Volume = SoundVolume;
            }

            if (SoundEffects)
            {
                mediaPlayer3 = new MediaPlayer();
                mediaPlayer3.Volume = SoundVolume;
                mediaPlayer3.Open(new Uri(GamePath + @"\scripts\KSounds\K3000Skimode.wav"));

                mediaPlayer4 = new MediaPlayer();
                mediaPlayer4.Open(new Uri(GamePath + @"\scripts\KSounds\K3000RocketLoad.wav"));
                mediaPlayer4.Volume = SoundVolume;

                mediaPlayer5 = new MediaPlayer();
                mediaPlayer5.Open(new Uri(GamePath + @"\scripts\KSounds\K3000Intro.wav"));
                // The intro clip plays at full volume whatever SoundVolume is set to.
                mediaPlayer5.Volume = 1.0;

                mediaPlayer6 = new MediaPlayer();
                mediaPlayer6.Open(new Uri(GamePath + @"\scripts\KSounds\K3000RocketShot.wav"));
                mediaPlayer6.Volume = SoundVolume;
                MusikInitialisation();
            };
            #endregion

            #region Version 2 KITT生成
            //放真正的KITT出来
            DisplayText("~r~K.I.T.T ~s~快到了!!!!");
            kVersion = 2;
            Follow = false;
            plusPos = new Vector3(0.0f, 0.0f, 0.0f);
            Vector3 spawnLoc = new Vector3(player.Position.X + plusPos.X, player.Position.Y + plusPos.Y, 100);
            //KITT
            //DOMINATOR
            if (DLC == true && DLCSetting == true)
            {
                Function.Call(Hash.REQUEST_MODEL, new Model("knight"));
                KITT = World.CreateVehicle("knight", spawnLoc);
            }
            else
            {
                Function.Call(Hash.REQUEST_MODEL, new Model(VehicleHash.Dominator));
                while (!Function.Call<bool>((Hash)0x98A4EB5D89A0C952, new Model(VehicleHash.Dominator)))
                {
                    Script.Wait(0);
                }
                KITT = World.CreateVehicle("DOMINATOR", spawnLoc);
            }
            // If creating the knight returned null, this spawns a Dominator instead and clears
            // both DLC flags, so later summons go straight to the Dominator path.
            if ((KITT == null) && (DLC == true) && DLCSetting == true)
            {
                KITT = World.CreateVehicle("DOMINATOR", spawnLoc);
                DLC = false;
                DLCSetting = false;
                DisplayText("DLC ~r~安裝不正确           ");
            }
            Function.Call(Hash.SET_ENTITY_AS_MISSION_ENTITY, KITT, true, false);
            Function.Call((Hash)0x3B988190C0AA6C0B, KITT, false);
            KITT.PlaceOnNextStreet();
            KITT.PlaceOnNextStreet();
            KITT.AddBlip();  //LIFE VERSION added blip!
            Blip blip = Function.Call<Blip>(Hash.GET_BLIP_FROM_ENTITY, KITT);
            Function.Call(Hash.SET_BLIP_SPRITE, blip, 225);
            blip.Color = BlipColor.Red;
            hasBlib = true;
            Function.Call(Hash.SET_VEHICLE_MOD_KIT, KITT, 0);
            Function.Call(Hash.SET_VEHICLE_WINDOW_TINT, KITT, 1);
            Function.Call(Hash.TOGGLE_VEHICLE_MOD, KITT, 12, 4);
            Function.Call(Hash.SET_VEHICLE_MOD, KITT, 2, 0);
            Function.Call(Hash.SET_VEHICLE_MOD, KITT, 3, 0);
            Function.Call(Hash.SET_VEHICLE_MOD, KITT, 11, 3);
            Function.Call(Hash.SET_VEHICLE_MOD, KITT, 12, 2);
            Function.Call(Hash.SET_VEHICLE_MOD, KITT, 13, 2);
            Function.Call(Hash.SET_VEHICLE_MOD, KITT, 15, 2);
            Function.Call(Hash.SET_VEHICLE_MOD, KITT, 16, 4);
            Function.Call(Hash.SET_VEHICLE_WHEEL_TYPE, KITT, 0);
            Function.Call(Hash.SET_VEHICLE_MOD, KITT, 23, 15);
            Function.Call(Hash.TOGGLE_VEHICLE_MOD, KITT, 18, true);
            Function.Call(Hash.TOGGLE_VEHICLE_MOD, KITT, 22, true);
            Function.Call(Hash.SET_VEHICLE_MOD, KITT, 23, 40);
            pKITT = World.CreatePed("IG_Michelle", player.Position + new Vector3(0f, 0f, 50f));
            pKITT.IsInvincible = true;

            Function.Call(Hash.SET_ENTITY_AS_MISSION_ENTITY, pKITT, true, false);
            pKITT.BlockPermanentEvents = true;
            // The two props are attached only when ScannerAnimation is off. They are mirrored
            // across the car's centre line at X ±0.45 with opposite roll, so one sits on each side
            // at the same height.
            if (ScannerAnimation == false)
            {
                Scanner = World.CreateProp(new Model("prop_parking_wand_01"), player.Position, true, true);
                Scanner.AttachTo(KITT, 0, new Vector3(0.45f, 1.87f, 0.581f), new Vector3(0f, 270f, -15f));
                Scanner2 = World.CreateProp(new Model("prop_parking_wand_01"), player.Position, true, true);
                Scanner2.AttachTo(KITT, 0, new Vector3(-0.45f, 1.87f, 0.581f), new Vector3(0f, 90f, 15f));
            }

            pKITT.IsVisible = false;
            pKITT.Task.WarpIntoVehicle(KITT, VehicleSeat.Driver);
            called = true;
            FollowTimerBool = true;

            KITT.IsInvincible = true;
            KITT.CanBeVisiblyDamaged = false;
            Function.Call(Hash.SET_DISABLE_VEHICLE_PETROL_TANK_DAMAGE, KITT, true);
            KITT.CanTiresBurst = false;
            Function.Call(Hash.SET_VEHICLE_CAN_BREAK, KITT, false);
            Function.Call((Hash)0xD8050E0EB60CF274, KITT, true);
            Function.Call(Hash.SET_VEHICLE_EXPLODES_ON_HIGH_EXPLOSION_DAMAGE, KITT, false);

            pedNeeded = true;
            closeMenu();
            #endregion
        }

        /// <summary>
        /// Runs on a timer and handles collision detonation for the primary rocket, and for the
        /// second rocket in attackMode.
        /// </summary>
        private void rocketDirTimerH(object sender, EventArgs e)
        {
            if (rocketFired && !rocketExploaded && rocket != null)
            {
                // Re-applies the stored firing rotation on every tick so the rocket keeps its
                // heading.
                rocket.Rotation = rocketFDirection;
                if (Function.Call<bool>(Hash.HAS_ENTITY_COLLIDED_WITH_ANYTHING, rocket))
                {
                    if (!policeMode)
                    {
                        // Outside policeMode the explosion is owned by the player; in policeMode
                        // it has no owner.
                        World.AddOwnedExplosion(player, rocket.Position, ExplosionType.Rocket, 3, 1);
                    }
                    else
                    {
                        World.AddExplosion(rocket.Position, ExplosionType.Rocket, 3, 1);
                    }
                    Function.Call(Hash.REMOVE_PARTICLE_FX_FROM_ENTITY, rocket);
                    // The rocket is deleted right away. Clearing rocketLoaded allows a new rocket
                    // to be loaded, and clearing rocketFired stops rocketexp from counting it
                    // down.
                    rocket.Delete();
                    rocketExploaded = true;
                    rocketLoaded = false;
                    rocketFired = false;
                }
            }
            // The second rocket is only tracked while attackMode is on, and it detonates on its
            // own collision independently of the first.
            if (attackMode && rocket2Fired && !rocket2Exploaded && rocket != null)
            {
                rocket2.Rotation = rocketFDirection;
                if (Function.Call<bool>(Hash.HAS_ENTITY_COLLIDED_WITH_ANYTHING, rocket2))
                {
                    if (!policeMode)
                    {
                        World.AddOwnedExplosion(player, rocket2.Position, ExplosionType.Rocket, 3, 1);
                    }
                    else
                    {
                        World.AddExplosion(rocket2.Position, ExplosionType.Rocket, 3, 1);
                    }
                    Function.Call(Hash.REMOVE_PARTICLE_FX_FROM_ENTITY, rocket2);
                    rocket2.Delete();
                    rocket2Exploaded = true;
                    rocket2Loaded = false;
                    rocket2Fired = false;
                }
            }
        }

        /// <summary>
        /// The timeout detonation path. Each tick while a rocket is fired, rocketTime goes down by
        /// one.
        /// </summary>
        private void rocketexp(object sender, EventArgs e)
        {
            if (rocketFired)
            {
                rocket.Rotation = rocketFDirection;
                // Detonation happens only when the count lands exactly on zero. For example,
                // rocketTime 40 explodes on the 40th tick; a count that is already at or below
                // zero never matches, so that rocket waits for a collision instead.
                rocketTime--;

                if (!rocketExploaded && rocketTime == 0)
                {
                    Function.Call(Hash.REMOVE_PARTICLE_FX_FROM_ENTITY, rocket);
                    Vector3 Pos = rocket.Position;
                    // The position is read first, and then the rocket is handed back to the engine
                    // with MarkAsNoLongerNeeded instead of being deleted.
                    rocket.MarkAsNoLongerNeeded();
                    if (!policeMode)
                    {
                        World.AddOwnedExplosion(player, Pos, ExplosionType.Rocket, 3, 1);
                    }
                    else
                    {
                        World.AddExplosion(Pos, ExplosionType.Rocket, 3, 1);
                    }
                    rocketExploaded = true;
                    rocketLoaded = false;
                    rocketFired = false;
                    // In attackMode the second rocket detonates at the same moment, always with an
                    // unowned explosion, whatever policeMode is.
                    if (attackMode)
                    {
                        Function.Call(Hash.REMOVE_PARTICLE_FX_FROM_ENTITY, rocket2);
                        Vector3 Pos2 = rocket2.Position;
                        rocket2.MarkAsNoLongerNeeded();
                        World.AddExplosion(Pos2, ExplosionType.Rocket, 3, 1);
                        rocket2Exploaded = true;
                        rocket2Loaded = false;
                        rocket2Fired = false;
                    }
                }
            }
        }

        /// <summary>
        /// Turns a pitch/roll/heading rotation in degrees into a unit direction vector, ignoring
        /// roll.
        /// </summary>
        public static Vector3 RotationToDirection(Vector3 Rotation)
        {
            // 0.0174532924 is π/180, which converts degrees to radians.
            float heading = Rotation.Z * 0.0174532924f;
            float pitch = Rotation.X * 0.0174532924f;
            // The horizontal share shrinks as pitch rises, so the result stays at length 1. For
            // example, rotation (0, 0, 90) gives (-1, 0, 0), and rotation (30, 0, 0) gives (0,
            // 0.866, 0.5).
            float horizontal = Math.Abs((float)Math.Cos(pitch));
            return new Vector3
            {
                X = -(float)Math.Sin(heading) * horizontal,
                Y = (float)Math.Cos(heading) * horizontal,
                Z = (float)Math.Sin(pitch)
            };
        }

        /// <summary>
        /// Walks the blip list through one iterator id and stops at the first blip whose info type
        /// is 4.
        /// </summary>
        private bool findWaypoint()
        {
            int blipIterator = Function.Call<int>(Hash._GET_BLIP_INFO_ID_ITERATOR);//获取路径点标记ID
            Blip b = Function.Call<Blip>(Hash.GET_FIRST_BLIP_INFO_ID, blipIterator);
            while (Function.Call<bool>(Hash.DOES_BLIP_EXIST, b))
            {
                if (Function.Call<int>(Hash.GET_BLIP_INFO_ID_TYPE, b) == 4)
                {
                    // The match's coordinates go into the waypoint field. When the method returns
                    // false, the previous waypoint value is left unchanged.
                    this.waypoint = Function.Call<Vector3>(Hash.GET_BLIP_INFO_ID_COORD, b);
                    return true;
                }
                b = Function.Call<Blip>(Hash.GET_NEXT_BLIP_INFO_ID, blipIterator);
            }
            return false;
        }

        /// <summary>
        /// Starts a looped particle effect on entity e, at zero offset and rotation, scaled by
        /// scale.
        /// </summary>
        private void PTFX(Entity e, string ptfx, string asset, double scale)
        {
            Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, asset);
            // Blocks this script one frame at a time until the asset loads; an asset that never
            // loads would hold it here.
            while (!Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, asset))
            {
                Script.Wait(0);
            }
            // This has to come directly before the start call, because it sets the asset for the
            // next particle call only.
            Function.Call(Hash._SET_PTFX_ASSET_NEXT_CALL, asset);
            // The returned handle is discarded, so the effect can only be stopped through
            // REMOVE_PARTICLE_FX_FROM_ENTITY, as the rocket handlers do.
            Function.Call<int>(Hash.START_PARTICLE_FX_LOOPED_ON_ENTITY, ptfx, e, 0, 0, 0, 0, 0, 0, scale, 0, 0, 0);
        }
    }
}
