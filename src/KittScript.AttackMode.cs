/*
 * Switches the KITT vehicle into or out of attack mode. One of three paths runs on each call. From
 * no special mode, the current vehicle is restyled in place. From attack mode, those changes are
 * undone. From the 4x4, old-school or police mode, the vehicle is deleted and rebuilt in attack
 * trim with its occupants, motion and radio carried over. All paths share the mode flags, the
 * minigun, rocket and scanner props, and `KITT` itself, and every call ends with `menuVisible`
 * cleared. Two small helpers close all menus and drop `activeMenu`.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GTA;
using GTA.Math;
using GTA.Native;


namespace KittVehicle
{
    public partial class KittScript : Script
    {
	    // Attack Mode
	    private void attackModeM()
	    {
            // This path runs only when no mode flag is set. Otherwise the else branch decides: an
            // active attack mode is turned off, and another active mode is replaced by a rebuilt
            // vehicle.
            if (!attackMode && !mode4x4 && !oldschoolMode && !policeMode)
            {
                // Convert Mode <<<<<<<<<<<<<

                // Load Minigun
                if (minigunLoaded)
                {
                    // The single minigun is swapped for a mirrored pair at x offsets +0.5 and
                    // -0.5. Each prop spawns one unit above the player and is then attached to
                    // bone 1 of `KITT`, so the spawn point only matters until the attach call.
                    minigun.Delete();
                    minigun = World.CreateProp(new Model("prop_minigun_01"), new Vector3(Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z + 1f), false, false);
                    Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, minigun, KITT, 1, 0.5f, 1.5f, 0.85f, 0f, 0f, 90f, true, true, true, true, 1, true);
                    minigun2 = World.CreateProp(new Model("prop_minigun_01"), new Vector3(Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z + 1f), false, false);
                    Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, minigun2, KITT, 1, -0.5f, 1.5f, 0.85f, 0f, 0f, 90f, true, true, true, true, 1, true);
                }

                // Super Pursuit Mode
                if (kVersion == 1)
                {
                    // The label shown depends on `kVersion`: value 1 gets one text, and any other
                    // value gets the other.
                    DisplayText("超級跟随      ");
                }
                else
                {
                    DisplayText("攻击      ");
                }

                // Setting the flag here means the next call takes the exit branch.
                attackMode = true;

                // Mod slot 0 gets index 2 only when `Pilot`, `DLC` and `DLCSetting` are all true,
                // and index 1 otherwise. The exit path sets slot 0 back to 0 for `kVersion` 1 and
                // to -1 for other versions.
                if( Pilot && DLC && DLCSetting)
                {
                    Function.Call(Hash.SET_VEHICLE_MOD, KITT, 0, 2);
                }
                else
                {
                    Function.Call(Hash.SET_VEHICLE_MOD, KITT, 0, 1);
                }
                
                // Slots 6 and 5 get index 0 here, and the exit path sets both back to -1.
                Function.Call(Hash.SET_VEHICLE_MOD, KITT, 6, 0);
                Function.Call(Hash.SET_VEHICLE_MOD, KITT, 5, 0);
                
                Function.Call(Hash.SET_VEHICLE_EXTRA_COLOURS, KITT, 0, 0);
                
                Function.Call(Hash.SET_VEHICLE_STRONG, KITT, true);
                
                // This raw-hash call with 280f is repeated unchanged in the rebuild path.
                Function.Call((Hash)0x0E46A3FCBDE2A1B1, KITT, 280f);

                // Only version 2 changes wheels, paint, neon and the front bumper. Other versions
                // change just the hood mod, and the exit path undoes the same split.
                if( kVersion == 2)
                {
                    // Attack Mode 2 Version

                    if (Pilot)
                    {
                        // With `Pilot`, the current wheel type is kept and front-wheel slot 23
                        // gets index 15. Otherwise wheel type 2 is set first, so index 22 is
                        // applied under that type.
                        Function.Call(Hash.SET_VEHICLE_MOD, KITT, 23, 15);
                    }
                    else
                    {
                        // Front Tires
                        Function.Call(Hash.SET_VEHICLE_WHEEL_TYPE, KITT, 2);
                       
                        Function.Call(Hash.SET_VEHICLE_MOD, KITT, 23, 22);
                    }

                    // All four colour calls pass RGB 0,0,0, which paints primary, secondary and
                    // both mod colours black.
                    Function.Call(Hash.SET_VEHICLE_CUSTOM_PRIMARY_COLOUR, KITT, 0, 0, 0);
                    Function.Call(Hash.SET_VEHICLE_MOD_COLOR_1, KITT, 0, 0, 0);
                    Function.Call(Hash.SET_VEHICLE_MOD_COLOR_2, KITT, 0, 0, 0);
                    Function.Call(Hash.SET_VEHICLE_CUSTOM_SECONDARY_COLOUR, KITT, 0, 0, 0);

                    // Neon Lights
                    KITT.SetNeonLightsOn(VehicleNeonLight.Front, true);
                    // Neon is turned on for all four sides and coloured blue. The version 2 exit
                    // path turns the four sides off again.
                    KITT.SetNeonLightsOn(VehicleNeonLight.Back, true);
                    KITT.SetNeonLightsOn(VehicleNeonLight.Left, true);
                    KITT.SetNeonLightsOn(VehicleNeonLight.Right, true);
                    KITT.NeonLightsColor = System.Drawing.Color.Blue;

                    KITT.SetMod(VehicleMod.FrontBumper, 0, true);
                }
                else
                {
                    KITT.SetMod(VehicleMod.Hood, 1, true);
                }
                // This raw-hash call with false is repeated on all three paths.
                Function.Call((Hash)0x3B988190C0AA6C0B, KITT, false);

                // The same damage-protection block runs on every path, so the vehicle keeps these
                // protections whichever mode it ends in.
                KITT.IsInvincible = true;
                KITT.CanBeVisiblyDamaged = false;
                KITT.CanTiresBurst = false;
                Function.Call(Hash.SET_VEHICLE_CAN_BREAK, KITT, false);
                Function.Call((Hash)0xD8050E0EB60CF274, KITT, true);
                Function.Call(Hash.SET_VEHICLE_EXPLODES_ON_HIGH_EXPLOSION_DAMAGE, KITT, false);
            }
            else
            {
                // This is the exit path. It undoes the entry changes for the current `kVersion`.
                if (attackMode)
                {
                    // Convert Mode >>>>>>>>>>>>>>
                    attackMode = false;
                    if (kVersion == 1)
                    {
                        Function.Call(Hash.SET_VEHICLE_MOD, KITT, 0, 0);
                    }
                    else
                    {
                        Function.Call(Hash.SET_VEHICLE_MOD, KITT, 0, -1);
                    }
                    DisplayText("正常     ");

                    // Detach Minigun
                    if (minigunLoaded)
                    {
                        // minigun2 exists whenever minigunLoaded is set in attack mode, because
                        // both entry paths create it.
                        minigun.Delete();
                        // Only one minigun is recreated, attached at the centre offset 0.0.
                        // `minigun2` is not recreated here.
                        minigun2.Delete();
                        minigun = World.CreateProp(new Model("prop_minigun_01"), new Vector3(Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z + 1f), false, false);
                        Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, minigun, KITT, 1, 0.0f, 1.5f, 0.85f, 0f, 0f, 90f, true, true, true, true, 1, true);
                    }
                    // The version 2 reset removes the bumper mod and switches off the neons. It
                    // then sets brushed-aluminium rims and the Sport wheel type before applying
                    // wheel mod 40 under that type.
                    if (kVersion == 2)
                    {
                        KITT.SetMod(VehicleMod.FrontBumper, -1, true);
                        KITT.SetNeonLightsOn(VehicleNeonLight.Front, false);
                        KITT.SetNeonLightsOn(VehicleNeonLight.Back, false);
                        KITT.SetNeonLightsOn(VehicleNeonLight.Left, false);
                        KITT.SetNeonLightsOn(VehicleNeonLight.Right, false);
                        KITT.RimColor = VehicleColor.BrushedAluminium;
                        KITT.WheelType = GTA.VehicleWheelType.Sport;
						
						Function.Call(Hash.SET_VEHICLE_MOD, KITT, 23, 40);

                    }
                    else
                    {
                        KITT.SetMod(VehicleMod.Hood, -1, true);
                    }
                    // Only `rocket2Loaded` is checked. When it is set, both rockets are marked
                    // exploded, not fired and not loaded, and both props are deleted. The rebuild
                    // path has the same block.
                    if(rocket2Loaded)
                    {
                        rocketLoaded = false;
                        rocketExploaded = true;
                        rocketFired = false;
                        rocket2Loaded = false;
                        rocket2Exploaded = true;
                        rocket2Fired = false;
                        rocket.Delete();
                        rocket2.Delete();
                    }
                    // Slots 6 and 5 return to -1, and the strong flag is cleared.
                    Function.Call(Hash.SET_VEHICLE_MOD, KITT, 6, -1);
                    Function.Call(Hash.SET_VEHICLE_MOD, KITT, 5, -1);
                    Function.Call(Hash.SET_VEHICLE_STRONG, KITT, false);
                    Function.Call((Hash)0x3B988190C0AA6C0B, KITT, false);
                    // The damage protections are reapplied even in normal mode.
                    KITT.IsInvincible = true;
                    KITT.CanBeVisiblyDamaged = false;
                    KITT.CanTiresBurst = false;
                    Function.Call(Hash.SET_VEHICLE_CAN_BREAK, KITT, false);
                    Function.Call((Hash)0xD8050E0EB60CF274, KITT, true);
                    Function.Call(Hash.SET_VEHICLE_EXPLODES_ON_HIGH_EXPLOSION_DAMAGE, KITT, false);
                }
                else if (!attackMode && (mode4x4 || oldschoolMode || policeMode) )
                {
                    DisplayText("攻击      ");


                    // Convert Mode >>>>>>>>

                    if (!ScannerAnimation)
                    {
                        // Without animation, only the two static scanner props exist, so only they
                        // are deleted.
                        Scanner.Delete();
                        Scanner2.Delete();
                    }

                    if (ScannerAnimation)
                    {
                        // The flag is cleared for the deletion loop and set back to true
                        // afterwards. The loop indexes `Scanner2Array` with `ScannerArray.Length`,
                        // so the second array must be at least as long. Null entries are skipped.
                        ScannerAnimation = false;

                        for (int a = 0; a < ScannerArray.Length; a++)
                        {
                            if (ScannerArray[a] != null)
                                ScannerArray[a].Delete();

                            if (Scanner2Array[a] != null)
                                Scanner2Array[a].Delete();

                        }

                        ScannerAnimation = true;

                    }


                    if (rocket2Loaded)
                    {
                        rocketLoaded = false;
                        rocketExploaded = true;
                        rocketFired = false;
                        rocket2Loaded = false;
                        rocket2Exploaded = true;
                        rocket2Fired = false;
                        rocket.Delete();
                        rocket2.Delete();
                    }

                    // Attack mode is made exclusive by clearing the other three mode flags, and
                    // `notDriveable` is reset as well.
                    attackMode = true;
                    mode4x4 = false;
                    oldschoolMode = false;
                    policeMode = false;
                    notDriveable = false;

                    // Save Variables
                    Vector3 currentVelocity = KITT.Velocity;
                    Vector3 currentPosition = KITT.Position;
                    Vector3 currentRotation = KITT.Rotation;
                    RadioStation currentRadio = Game.RadioStation;
                    Ped driver = null;
                    // A null result means the seat is empty. In that case the ped stays null and
                    // no warp happens later.
                    if (KITT.GetPedOnSeat(VehicleSeat.Driver) != null)
                    {
                        driver = KITT.GetPedOnSeat(VehicleSeat.Driver);
                    }
                    Ped passenger = null;
                    if (KITT.GetPedOnSeat(VehicleSeat.Passenger) != null)
                    {
                        passenger = KITT.GetPedOnSeat(VehicleSeat.Passenger);
                    }
                    // Anything attached to the old vehicle, such as the minigun, still refers to
                    // that entity until it is replaced further down.
                    KITT.Delete();
                    
                    // DLC
                    if( DLC && DLCSetting)
                    {
                        // The DLC model is requested and created straight away. The Dominator path
                        // instead yields one frame per `Wait(0)` until the model reports loaded.
                        Function.Call(Hash.REQUEST_MODEL, new Model("knight"));
                        KITT = World.CreateVehicle("knight", currentPosition);
                    }
                    else
                    {
                        Function.Call(Hash.REQUEST_MODEL, new Model(VehicleHash.Dominator));
                        while (!Function.Call<bool>(Hash.HAS_MODEL_LOADED, new Model(VehicleHash.Dominator)))
                        Script.Wait(0);

                        KITT = World.CreateVehicle("DOMINATOR", currentPosition);
                    }


                    // `ScannerInitial` is cleared for the new vehicle.
                    ScannerInitial = false;

                    KITT.IsDriveable = true;
                    KITT.AddBlip();
                    // The vehicle is created at the saved position, and its rotation is restored
                    // here.
                    KITT.Rotation = currentRotation;
                    KITT.EngineRunning = true;
                    Game.RadioStation = currentRadio;

                    if (driver != null)
                    {
                        // Only the driver's tasks are cleared before the warp. The passenger is
                        // warped directly.
                        driver.Task.ClearAllImmediately();
                        driver.Task.WarpIntoVehicle(KITT, VehicleSeat.Driver);
                    }
                    if (passenger != null)
                    {
                        passenger.Task.WarpIntoVehicle(KITT, VehicleSeat.Passenger);
                    }

                    // Velocity is restored after the occupants are seated, so the rebuilt car
                    // continues at the speed the old one had.
                    KITT.Velocity = currentVelocity;

                    Function.Call((Hash)0x3B988190C0AA6C0B, KITT, false);
                    // Mod kit 0 is selected before any `SET_VEHICLE_MOD` call on the new vehicle,
                    // because mods apply against the chosen kit.
                    Function.Call(Hash.SET_VEHICLE_MOD_KIT, KITT, 0);
                    Function.Call(Hash.SET_VEHICLE_WINDOW_TINT, KITT, 1);
                    Function.Call(Hash.TOGGLE_VEHICLE_MOD, KITT, 12, 4);
                    Function.Call(Hash.SET_VEHICLE_STRONG, KITT, false);
                    Function.Call((Hash)0x0E46A3FCBDE2A1B1, KITT, 280f);
                    Function.Call(Hash.TOGGLE_VEHICLE_MOD, KITT, 18, true);
                    Function.Call(Hash.TOGGLE_VEHICLE_MOD, KITT, 22, true);
                    Function.Call((Hash)0xAD738C3085FE7E11, KITT, true, true);

                    // From here the rebuilt vehicle gets the same slot 0, 5 and 6 mods as the
                    // in-place entry path, but always in the version 2 styling whatever `kVersion`
                    // is.
                    if( Pilot && DLC && DLCSetting)
                    {
                        Function.Call(Hash.SET_VEHICLE_MOD, KITT, 0, 2);
                    }
                    else
                    {
                        Function.Call(Hash.SET_VEHICLE_MOD, KITT, 0, 1);
                    }
                    Function.Call(Hash.SET_VEHICLE_MOD, KITT, 6, 0);
                    Function.Call(Hash.SET_VEHICLE_MOD, KITT, 5, 0);
                    Function.Call(Hash.SET_VEHICLE_STRONG, KITT, true);
                    Function.Call(Hash.SET_VEHICLE_EXTRA_COLOURS, KITT, 0, 0);
                    // Wheel type 0 is set first. With `Pilot` it is kept and wheel mod index 15 is
                    // used, while without `Pilot` it is overridden by type 2 and index 22.
                    Function.Call(Hash.SET_VEHICLE_WHEEL_TYPE, KITT, 0);
                    
                    if (Pilot)
                    {
                        Function.Call(Hash.SET_VEHICLE_MOD, KITT, 23, 15);
                    }
                    else
                    {
                        Function.Call(Hash.SET_VEHICLE_WHEEL_TYPE, KITT, 2);
                        Function.Call(Hash.SET_VEHICLE_MOD, KITT, 23, 22);
                    }

                    Function.Call(Hash.SET_VEHICLE_CUSTOM_PRIMARY_COLOUR, KITT, 0, 0, 0);
                    Function.Call(Hash.SET_VEHICLE_MOD_COLOR_1, KITT, 0, 0, 0);
                    Function.Call(Hash.SET_VEHICLE_MOD_COLOR_2, KITT, 0, 0, 0);

                    // The rebuilt car also gets side-skirt and rear-bumper mods, which the
                    // in-place entry path does not apply.
                    KITT.SetMod(VehicleMod.SideSkirt, 0, false);
                    // Lights
                    Function.Call(Hash.SET_VEHICLE_CUSTOM_SECONDARY_COLOUR, KITT, 0, 0, 0);
                    KITT.SetNeonLightsOn(VehicleNeonLight.Front, true);
                    KITT.SetNeonLightsOn(VehicleNeonLight.Back, true);
                    KITT.SetNeonLightsOn(VehicleNeonLight.Left, true);
                    KITT.SetNeonLightsOn(VehicleNeonLight.Right, true);
                    KITT.NeonLightsColor = System.Drawing.Color.Blue;

                    KITT.SetMod(VehicleMod.FrontBumper, 0, true);
                    KITT.SetMod(VehicleMod.RearBumper, 0, true);

                    // Scanner
                    
                    if(!ScannerAnimation)
                    {
                        // The scanner props are recreated only when no animation runs. The pair is
                        // placed at mirrored offsets of ±0.45 with rotations of 270/-15 and 90/15,
                        // and spawned at `player.Position` before being attached.
                        Scanner = World.CreateProp(new Model("prop_parking_wand_01"), player.Position, true, true);
                        Scanner.AttachTo(KITT, 0, new Vector3(0.45f, 1.87f, 0.581f), new Vector3(0, 270, -15));

                        Scanner2 = World.CreateProp(new Model("prop_parking_wand_01"), player.Position, true, true);
                        Scanner2.AttachTo(KITT, 0, new Vector3(-0.45f, 1.87f, 0.581f), new Vector3(0, 90, 15));
                    }


                    // Load Minigun: the pair goes onto the new vehicle, as on the entry path above.
                    if (minigunLoaded)
                    {
                        // The old minigun was attached to the deleted vehicle, so it is deleted
                        // and the pair is re-attached to the new `KITT`.
                        minigun.Delete();
                        minigun = World.CreateProp(new Model("prop_minigun_01"), new Vector3(Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z + 1f), false, false);
                        Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, minigun, KITT, 1, 0.5f, 1.5f, 0.85f, 0f, 0f, 90f, true, true, true, true, 1, true);
                        minigun2 = World.CreateProp(new Model("prop_minigun_01"), new Vector3(Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z + 1f), false, false);
                        Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, minigun2, KITT, 1, -0.5f, 1.5f, 0.85f, 0f, 0f, 90f, true, true, true, true, 1, true);
                    }

                    KITT.IsInvincible = true;
                    KITT.CanBeVisiblyDamaged = false;
                    KITT.CanTiresBurst = false;
                    Function.Call(Hash.SET_VEHICLE_CAN_BREAK, KITT, false);
                    Function.Call((Hash)0xD8050E0EB60CF274, KITT, true);
                    Function.Call(Hash.SET_VEHICLE_EXPLODES_ON_HIGH_EXPLOSION_DAMAGE, KITT, false);
                }

            }
		    // Exactly one of the three branches runs on every call, and the menu flag is cleared
		    // afterwards in all cases.
		    menuVisible = false;
	    }

        /// <summary>
        /// This closer also clears `addPressed`. Both closers close every menu first and then clear
        /// `activeMenu`.
        /// </summary>
        private void closeMenu2()
        {
            addPressed = false;
            View.CloseAllMenus();
            activeMenu = null;
        }

        /// <summary>
        /// This closer leaves `addPressed` unchanged.
        /// </summary>
        private void closeMenu()
	    {
		    View.CloseAllMenus();
		    activeMenu = null;
	    }


    }
}
