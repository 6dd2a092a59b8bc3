/*
 * Swaps the player's car between a Sadler pickup and a normal body, flipping mode4x4 on each call.
 * The normal body is the "knight" model when DLC and DLCSetting are both true, and a Dominator
 * otherwise. On the way to the pickup it first removes scanner props and any loaded weapon props.
 * Both paths record the car's motion, placement, radio station and front-seat occupants, delete
 * KITT, spawn the replacement into the same KITT field and then restore that state. Both then
 * apply the same damage-proofing to the new KITT and close the menu.
 */
using System.Drawing;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;
using System.Media;



namespace KittVehicle
{
    public partial class KittScript : Script
    {

        /// <summary>
        /// Branches on mode4x4. When it is false the car becomes the pickup and the flag is set;
        /// when it is true the normal body comes back and the flag is cleared. Two calls in a row
        /// therefore return to the normal car, and attackMode, oldschoolMode and policeMode are
        /// cleared on both paths.
        /// </summary>
        void Mode4x4M()
        {


            if (!mode4x4)
            {
                DisplayText("越野  ");

                
                    // When the scanner is not animating, Scanner and Scanner2 are deleted with no
                    // null check, so both must exist here. Otherwise each non-null entry of the
                    // two arrays is deleted. ScannerArray.Length bounds both arrays, so
                    // Scanner2Array must be at least as long.
                    if (!ScannerAnimation)
                    {
                        Scanner.Delete();
                        Scanner2.Delete();
                    }
                    else
                    {
                        if (ScannerAnimation)
                        {
                            // The flag is lowered for the deletion loop and raised again
                            // afterwards, so it leaves as it entered; nothing in between yields.
                            ScannerAnimation = false;
                            for (int i = 0; i < ScannerArray.Length; i++)
                            {
                                if (ScannerArray[i] != null)
                                    ScannerArray[i].Delete();

                                if (Scanner2Array[i] != null)
                                    Scanner2Array[i].Delete();
                            }
                            ScannerAnimation = true;
                        }
                    }
              
                // attackMode is still read here, before it is cleared below, because minigun2 is
                // only deleted when attack mode was on. rocket is deleted without a null check,
                // while rocket2 is checked first.
                if (minigunLoaded)
                {
                    minigunLoaded = false;
                    minigun.Delete();
                    if (attackMode)
                    {
                        minigun2.Delete();

                    }
                }
                if (rocketLoaded)
                {
                    rocketLoaded = false;
                    rocket.Delete();
                }
                if (rocket2Loaded && rocket2 != null)
                {

                    rocket2Loaded = false;
                    rocket2.Delete();


                }

                attackMode = false;
                mode4x4 = true;
                oldschoolMode = false;
                policeMode = false;

                ScannerInitial = false;
                // Velocity, position, rotation and radio are captured before KITT.Delete, since
                // the old handle no longer refers to a vehicle after that.
                var vel = KITT.Velocity;
                var pos = KITT.Position;
                var rot = KITT.Rotation;
                var radio = Game.RadioStation;


                // Occupants are kept in locals so they can be warped into the replacement; each
                // stays null when its seat is empty.
                Ped driver = null;
                if (KITT.GetPedOnSeat(VehicleSeat.Driver) != null)
                {
                    driver = KITT.GetPedOnSeat(VehicleSeat.Driver);
                }
                Ped passenger = null;
                if (KITT.GetPedOnSeat(VehicleSeat.Passenger) != null)
                {
                    passenger = KITT.GetPedOnSeat(VehicleSeat.Passenger);
                }



                KITT.Delete();


                // Spins with Wait(0), yielding one frame per pass, so the script blocks here until
                // the model is loaded and only then creates the vehicle.
                Function.Call(Hash.REQUEST_MODEL, new Model(VehicleHash.Sadler));

                while (!Function.Call<bool>(Hash.HAS_MODEL_LOADED, new Model(VehicleHash.Sadler)))
                {
                    Script.Wait(0);
                }

                // Spawned 3 units above the recorded position, so a car at (100, 200, 30)
                // reappears at (100, 200, 33). Rotation is restored below, and velocity only after
                // the occupants are seated.
                KITT = World.CreateVehicle("SADLER", pos + new Vector3(0, 0, 3));


                KITT.IsDriveable = true;

                // The same call is repeated for extras 0 through 9 with identical arguments.
                Function.Call(Hash.SET_VEHICLE_EXTRA, KITT, 0, -1);
                Function.Call(Hash.SET_VEHICLE_EXTRA, KITT, 1, -1);
                Function.Call(Hash.SET_VEHICLE_EXTRA, KITT, 2, -1);
                Function.Call(Hash.SET_VEHICLE_EXTRA, KITT, 3, -1);
                Function.Call(Hash.SET_VEHICLE_EXTRA, KITT, 4, -1);
                Function.Call(Hash.SET_VEHICLE_EXTRA, KITT, 5, -1);
                Function.Call(Hash.SET_VEHICLE_EXTRA, KITT, 6, -1);
                Function.Call(Hash.SET_VEHICLE_EXTRA, KITT, 7, -1);
                Function.Call(Hash.SET_VEHICLE_EXTRA, KITT, 8, -1);
                Function.Call(Hash.SET_VEHICLE_EXTRA, KITT, 9, -1);



                // The blip is added only when the player is not one of the occupants that are
                // warped into the new car below.
                if (driver != player && passenger != player)
                {
                    KITT.AddBlip();
                    // The blip just added is fetched back from the entity so its sprite and colour
                    // can be set, and hasBlib records that this blip was made.
                    Blip blip = Function.Call<Blip>(Hash.GET_BLIP_FROM_ENTITY, KITT);
                    Function.Call(Hash.SET_BLIP_SPRITE, blip, 225);
                    blip.Color = BlipColor.Red;
                    hasBlib = true;
                }

                KITT.Rotation = rot;
                KITT.EngineRunning = true;
                Game.RadioStation = radio;

                // The driver's tasks are cleared before the warp; the passenger is warped without
                // clearing.
                if (driver != null)
                {
                    driver.Task.ClearAllImmediately();
                    driver.Task.WarpIntoVehicle(KITT, VehicleSeat.Driver);
                }
                if (passenger != null)
                {
                    passenger.Task.WarpIntoVehicle(KITT, VehicleSeat.Passenger);
                }

                // Velocity is reapplied after the warps, carrying the old car's motion into the
                // new one.
                KITT.Velocity = vel;
                // The mod kit is set before the SET_VEHICLE_MOD calls that follow, as the game
                // needs a kit selected before mods apply.
                Function.Call(Hash.SET_VEHICLE_MOD_KIT, KITT, 0);
                Function.Call(Hash.SET_VEHICLE_WINDOW_TINT, KITT, 1);
                Function.Call(Hash.TOGGLE_VEHICLE_MOD, KITT, 12, 4);
                Function.Call(Hash.SET_VEHICLE_STRONG, KITT, true);
                KITT.RimColor = VehicleColor.BrushedAluminium;
                Function.Call(Hash.SET_VEHICLE_WHEEL_TYPE, KITT, 0);
                Function.Call(Hash.SET_VEHICLE_MOD, KITT, 23, 7, false);
                // Primary, secondary and mod colours are all set to zero values.
                Function.Call(Hash.SET_VEHICLE_CUSTOM_PRIMARY_COLOUR, KITT, 0, 0, 0);
                Function.Call(Hash.SET_VEHICLE_MOD_COLOR_1, KITT, 0, 0, 0);
                Function.Call(Hash.SET_VEHICLE_MOD_COLOR_2, KITT, 0, 0, 0);
                Function.Call(Hash.SET_VEHICLE_CUSTOM_SECONDARY_COLOUR, KITT, 0, 0, 0);
                Function.Call(Hash.TOGGLE_VEHICLE_MOD, KITT, 18, true);
                Function.Call(Hash.TOGGLE_VEHICLE_MOD, KITT, 22, true);
                Function.Call(Hash.SET_VEHICLE_MOD, KITT, 11, 3);
                Function.Call(Hash.SET_VEHICLE_MOD, KITT, 12, 2);
                Function.Call(Hash.SET_VEHICLE_MOD, KITT, 13, 2);
                Function.Call(Hash.SET_VEHICLE_MOD, KITT, 15, 2);
                Function.Call(Hash.SET_VEHICLE_MOD, KITT, 16, 4);
                // Marking the car as a mission entity keeps the game from removing it as ambient
                // traffic.
                Function.Call(Hash.SET_ENTITY_AS_MISSION_ENTITY, KITT, true, true);
                Function.Call((Hash)0x3B988190C0AA6C0B, KITT, false);

                // These protections are applied again after the if/else, so on this path they are
                // set twice with the same values.
                KITT.IsInvincible = true;
                KITT.CanBeVisiblyDamaged = false;
                KITT.CanTiresBurst = false;

                Function.Call(Hash.SET_VEHICLE_CAN_BREAK, KITT, false);
                Function.Call((Hash)0xD8050E0EB60CF274, KITT, true);
                Function.Call(Hash.SET_VEHICLE_EXPLODES_ON_HIGH_EXPLOSION_DAMAGE, KITT, false);

            }
            else
            {
                DisplayText("正常     ");

                attackMode = false;
                mode4x4 = false;
                oldschoolMode = false;
                policeMode = false;

                var vel = KITT.Velocity;
                var pos = KITT.Position;
                var rot = KITT.Rotation;
                var radio = Game.RadioStation;



                Ped driver = null;
                if (KITT.GetPedOnSeat(VehicleSeat.Driver) != null)
                {
                    driver = KITT.GetPedOnSeat(VehicleSeat.Driver);
                }
                Ped passenger = null;
                if (KITT.GetPedOnSeat(VehicleSeat.Passenger) != null)
                {
                    passenger = KITT.GetPedOnSeat(VehicleSeat.Passenger);
                }

                KITT.Delete();
                // knight is used only when DLC and DLCSetting are both true; in every other case
                // the Dominator path requests the model and waits for it to load.
                if (DLC && DLCSetting)
                {
                    Function.Call(Hash.REQUEST_MODEL, new Model("knight"));

                    KITT = World.CreateVehicle("knight", pos);
                }
                else
                {
                    Function.Call(Hash.REQUEST_MODEL, new Model(VehicleHash.Dominator));

                    while (!Function.Call<bool>(Hash.HAS_MODEL_LOADED, new Model(VehicleHash.Dominator)))
                    {
                        Script.Wait(0);
                    }

                    // Unlike the pickup, the normal car spawns at the recorded position with no
                    // height offset.
                    KITT = World.CreateVehicle("DOMINATOR", pos);
                }


                ScannerInitial = false;
                KITT.IsDriveable = true;

                // The normal car always gets a plain blip here, with no sprite, colour or hasBlib
                // change.
                KITT.AddBlip();
                KITT.Rotation = rot;
                KITT.EngineRunning = true;
                Game.RadioStation = radio;

                if (driver != null)
                {
                    driver.Task.ClearAllImmediately();
                    driver.Task.WarpIntoVehicle(KITT, VehicleSeat.Driver);
                }
                if (passenger != null)
                {
                    passenger.Task.WarpIntoVehicle(KITT, VehicleSeat.Passenger);
                }

                KITT.Velocity = vel;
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
                KITT.SetMod(VehicleMod.RearBumper, 0, true);
                Function.Call(Hash.SET_VEHICLE_WHEEL_TYPE, KITT, 0);
                // Slot 23 is set again at 262, so 40 is the value that remains.
                Function.Call(Hash.SET_VEHICLE_MOD, KITT, 23, 15);
                KITT.RimColor = VehicleColor.BrushedAluminium;
                Function.Call(Hash.TOGGLE_VEHICLE_MOD, KITT, 18, true);
                Function.Call(Hash.TOGGLE_VEHICLE_MOD, KITT, 22, true);
                Function.Call(Hash.SET_VEHICLE_MOD, KITT, 23, 40);
                Function.Call(Hash.SET_ENTITY_AS_MISSION_ENTITY, KITT, true, true);

                // Both wands are created at the player's position and then attached to KITT,
                // mirrored across the car. They sit at x = +0.45 and x = −0.45, each 1.87 forward
                // and 0.581 up, with rotations (0, 270, −15) and (0, 90, 15).
                if (!ScannerAnimation)
                {
                    Scanner = World.CreateProp(new Model("prop_parking_wand_01"), player.Position, true, true);
                    Scanner.AttachTo(KITT, 0, new Vector3(0.45f, 1.87f, 0.581f), new Vector3(0f, 270f, -15f));


                    Scanner2 = World.CreateProp(new Model("prop_parking_wand_01"), player.Position, true, true);
                    Scanner2.AttachTo(KITT, 0, new Vector3(-0.45f, 1.87f, 0.581f), new Vector3(0f, 90f, 15f));
                }
                else
                {
                    // When animating, the array props are deleted the same way as on the pickup
                    // path, and the flag again ends as it began.
                    if (ScannerAnimation)
                    {
                        ScannerAnimation = false;
                        for (int i = 0; i < ScannerArray.Length; i++)
                        {
                            if (ScannerArray[i] != null)
                                ScannerArray[i].Delete();

                            if (Scanner2Array[i] != null)
                                Scanner2Array[i].Delete();
                        }
                        ScannerAnimation = true;
                    }
                }
            }

            // This tail runs for whichever vehicle KITT now holds, making it invincible, free of
            // visible damage and tyre bursts, unbreakable and non-exploding on high explosion
            // damage.
            Function.Call((Hash)0x3B988190C0AA6C0B, KITT, false);

            KITT.IsInvincible = true;
            KITT.CanBeVisiblyDamaged = false;
            KITT.CanTiresBurst = false;

            Function.Call(Hash.SET_VEHICLE_CAN_BREAK, KITT, false);
            Function.Call((Hash)0xD8050E0EB60CF274, KITT, true);
            Function.Call(Hash.SET_VEHICLE_EXPLODES_ON_HIGH_EXPLOSION_DAMAGE, KITT, false);

            // The menu is hidden once the swap is finished.
            menuVisible = false;



        }




    }
}
