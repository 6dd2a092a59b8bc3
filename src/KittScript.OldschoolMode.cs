/*
 * Switches the KITT car between an alternate look and its normal form by replacing the vehicle
 * entity rather than changing it in place. Each call flips oldschoolMode. Switching on deletes the
 * scanner and weapon props and spawns a SabreGT. Switching off spawns a Dominator or "knight" and
 * reattaches static scanner props unless ScannerAnimation is set. In both directions the old car's
 * velocity, position, rotation, radio station and front occupants are captured before KITT is
 * deleted, then restored onto the new entity. Shared damage protections follow either branch, and
 * the method waits frame by frame while the model streams in.
 */
using System;
using GTA;
using GTA.Math;
using System.Windows.Forms;
using GTA.Native; // Also important; gives access to natives

namespace KittVehicle
{
    public partial class KittScript : Script
    {
        /// <summary>
        /// After this returns, KITT refers to a newly created vehicle, and attackMode, mode4x4 and
        /// policeMode are all false.
        /// </summary>
        void ModeOldschoolM()
        {
            if (oldschoolMode == false)
            {
                DisplayText("换剑齿虎  ");
                // With ScannerAnimation off, the scanner is a single pair of props. The animated
                // form keeps one prop per array slot, so each form is removed differently.
                if (ScannerAnimation == false)
                {
                    Scanner.Delete();
                    Scanner2.Delete();
                }
                else
                if (ScannerAnimation == true)
                {
                    // The flag is cleared during deletion and set back to true after the loop, so
                    // ScannerAnimation leaves this block with the value it entered with.
                    ScannerAnimation = false;
                    // Both arrays are walked with one shared index, and null slots are skipped.
                    for (int i = 0; i < ScannerArray.Length; i++)
                    {
                        if (ScannerArray[i] != null)
                            ScannerArray[i].Delete();
                        if (Scanner2Array[i] != null)
                            Scanner2Array[i].Delete();
                    }
                    ScannerAnimation = true;
                }



                // Each loaded weapon prop is deleted and its flag cleared. minigun2 is deleted
                // only while attackMode is still true, because attackMode is reset further down.
                if (minigunLoaded == true)
                {
                    minigunLoaded = false;
                    minigun.Delete();
                    if (attackMode == true)
                    {
                        minigun2.Delete();
                    }
                }
                if (rocketLoaded == true)
                {
                    rocketLoaded = false;
                    rocket.Delete();
                }
                if (rocket2Loaded == true && rocket2 != null)
                {
                    rocket2Loaded = false;
                    rocket2.Delete();
                }


                // Every other mode flag is reset, so oldschool becomes the only active mode.
                // ScannerInitial is cleared as well.
                attackMode = false;
                mode4x4 = false;
                oldschoolMode = true;
                policeMode = false;
                ScannerInitial = false;

                // These values are copied out before KITT.Delete, because they are needed for the
                // replacement car after the old entity is gone.
                Vector3 vel = KITT.Velocity;
                Vector3 pos = KITT.Position;
                Vector3 rot = KITT.Rotation;
                RadioStation radio = Game.RadioStation;



                // An empty seat leaves its variable null, so the warp step for that seat is
                // skipped later.
                Ped driver = null;
                if (KITT.GetPedOnSeat(GTA.VehicleSeat.Driver) != null)
                {
                    driver = KITT.GetPedOnSeat(GTA.VehicleSeat.Driver);
                }
                Ped passenger = null;
                if (KITT.GetPedOnSeat(GTA.VehicleSeat.Passenger) != null)
                {
                    passenger = KITT.GetPedOnSeat(GTA.VehicleSeat.Passenger);
                }
                KITT.Delete();






                // REQUEST_MODEL starts streaming. The loop yields one frame per check through
                // Script.Wait(0) and continues only once HAS_MODEL_LOADED reports true; it has no
                // time limit.
                Function.Call(GTA.Native.Hash.REQUEST_MODEL, (Model)GTA.Native.VehicleHash.SabreGT);
                while (!Function.Call<bool>(GTA.Native.Hash.HAS_MODEL_LOADED, (Model)GTA.Native.VehicleHash.SabreGT))
                {
                    Script.Wait(0);
                }

                // The replacement spawns 3 units above the old position, so an old z of 30 gives
                // 33.
                KITT = World.CreateVehicle(GTA.Native.VehicleHash.SabreGT, pos + new Vector3(0, 0, 3));
                KITT.IsDriveable = true;



                // The map marker is added only when the player is not one of the occupants that are
                // warped into the new car below.
                if (driver != player && passenger != player)
                {
                    KITT.AddBlip();
                    var blip = Function.Call<Blip>(GTA.Native.Hash.GET_BLIP_FROM_ENTITY, KITT);
                    // Sprite 225 and colour red are applied to the blip that was just attached to
                    // the car.
                    Function.Call(GTA.Native.Hash.SET_BLIP_SPRITE, blip, 225);
                    blip.Color = BlipColor.Red;
                    hasBlib = true;
                    
                }
                KITT.Rotation = rot;
                KITT.EngineRunning = true;
                Game.RadioStation = radio;
                if (driver != null)
                {
                    // ClearAllImmediately drops the driver's current task before the warp into the
                    // driver seat.
                    driver.Task.ClearAllImmediately();
                    driver.Task.WarpIntoVehicle(KITT, GTA.VehicleSeat.Driver);
                }
                if (passenger != null)
                {
                    passenger.Task.WarpIntoVehicle(KITT, GTA.VehicleSeat.Passenger);
                }
                // Velocity is written after the occupants are warped in, so the new car keeps
                // moving with the old car's motion.
                KITT.Velocity = vel;
                // Mod kit 0 is selected before the TOGGLE_VEHICLE_MOD and SetMod calls that
                // follow, which apply to that kit.
                Function.Call(GTA.Native.Hash.SET_VEHICLE_MOD_KIT, KITT, 0); //настройка машины
                Function.Call(GTA.Native.Hash.SET_VEHICLE_WINDOW_TINT, KITT, 1);

                Function.Call(GTA.Native.Hash.TOGGLE_VEHICLE_MOD, KITT, 12, 4);
                Function.Call((GTA.Native.Hash)0x3E8C8727991A8A0B, KITT, true);

                KITT.RimColor = VehicleColor.BrushedAluminium;
                KITT.WheelType = VehicleWheelType.Muscle;
                KITT.SetMod(VehicleMod.FrontWheels, 3, false);
                KITT.PrimaryColor = (VehicleColor)63;
                KITT.SecondaryColor = VehicleColor.MetallicBlack;
                KITT.PearlescentColor = VehicleColor.MetallicBlack;

                Function.Call(GTA.Native.Hash.TOGGLE_VEHICLE_MOD, KITT, 18, true);
                Function.Call(GTA.Native.Hash.TOGGLE_VEHICLE_MOD, KITT, 22, true);
                KITT.SetMod(VehicleMod.Grille, 1, true);
                KITT.SetMod(VehicleMod.Exhaust, 0, true);
                KITT.SetMod(VehicleMod.Hood, 0, true);
                KITT.SetMod(VehicleMod.Spoilers, 0, true);
                // Marking the car as a mission entity keeps the game from treating it as ambient
                // traffic to clean up.
                Function.Call(GTA.Native.Hash.SET_ENTITY_AS_MISSION_ENTITY, KITT, true, true);
                Function.Call((GTA.Native.Hash)0x3B988190C0AA6C0B, KITT, false);
                KITT.IsInvincible = true;
                KITT.CanBeVisiblyDamaged = false;
                KITT.CanTiresBurst = false;
                Function.Call(GTA.Native.Hash.SET_VEHICLE_CAN_BREAK, KITT, false);
                Function.Call((GTA.Native.Hash)0xD8050E0EB60CF274, KITT, true);
                Function.Call(GTA.Native.Hash.SET_VEHICLE_EXPLODES_ON_HIGH_EXPLOSION_DAMAGE, KITT, false);
            }
            else //возвращаем сканер
            {
                DisplayText("正常     ");

                // Clearing oldschoolMode makes the next call take the SabreGT branch again.
                attackMode = false;
                mode4x4 = false;
                oldschoolMode = false;
                policeMode = false;

              

                Vector3 vel = KITT.Velocity;
                Vector3 pos = KITT.Position;
                Vector3 rot = KITT.Rotation;
                RadioStation radio = Game.RadioStation;
           



                Ped driver = null;
                if (KITT.GetPedOnSeat(GTA.VehicleSeat.Driver) != null)
                {
                    driver = KITT.GetPedOnSeat(GTA.VehicleSeat.Driver);
                }
                Ped passenger = null;
                if (KITT.GetPedOnSeat(GTA.VehicleSeat.Passenger) != null)
                {
                    passenger = KITT.GetPedOnSeat(GTA.VehicleSeat.Passenger);
                }
                KITT.Delete();


                Function.Call(GTA.Native.Hash.REQUEST_MODEL, (Model)GTA.Native.VehicleHash.Dominator);
                

                while (!Function.Call<bool>(GTA.Native.Hash.HAS_MODEL_LOADED, (Model)GTA.Native.VehicleHash.Dominator))
                {
                    Script.Wait(0);
                }

                // The "knight" model is created by name only when both DLC and DLCSetting are
                // true. Otherwise DOMINATOR is used, which is the model awaited above.
                if (DLC == true && DLCSetting == true)
                    KITT = World.CreateVehicle("knight", pos);
                else
                    KITT = World.CreateVehicle("DOMINATOR", pos);

                // ScannerInitial is reset here just as in the other branch.
                ScannerInitial = false;


                KITT.IsDriveable = true;
                // Unlike the other branch, this blip is added whoever is aboard and gets no custom
                // sprite or colour.
                KITT.AddBlip();
                KITT.Rotation = rot;
                KITT.EngineRunning = true;
                Game.RadioStation = radio;
                if (driver != null)
                {
                    driver.Task.ClearAllImmediately();
                    driver.Task.WarpIntoVehicle(KITT, GTA.VehicleSeat.Driver);
                }
                if (passenger != null)
                {
                    passenger.Task.WarpIntoVehicle(KITT, GTA.VehicleSeat.Passenger);
                }
                KITT.Velocity = vel;



                Function.Call(GTA.Native.Hash.SET_VEHICLE_MOD_KIT, KITT, 0);

               
                Function.Call(GTA.Native.Hash.SET_VEHICLE_WINDOW_TINT, KITT, 1);

                Function.Call(GTA.Native.Hash.TOGGLE_VEHICLE_MOD, KITT, 12, 4);
                Function.Call(GTA.Native.Hash.SET_VEHICLE_MOD, KITT, 2, 0);
                Function.Call(GTA.Native.Hash.SET_VEHICLE_MOD, KITT, 3, 0);
                Function.Call(GTA.Native.Hash.SET_VEHICLE_MOD, KITT, 11, 3);
                Function.Call(GTA.Native.Hash.SET_VEHICLE_MOD, KITT, 12, 2);
                Function.Call(GTA.Native.Hash.SET_VEHICLE_MOD, KITT, 13, 2);
                Function.Call(GTA.Native.Hash.SET_VEHICLE_MOD, KITT, 15, 2);
                Function.Call(GTA.Native.Hash.SET_VEHICLE_MOD, KITT, 16, 4);
                KITT.SetMod(VehicleMod.RearBumper, 0, true);
                Function.Call(GTA.Native.Hash.SET_VEHICLE_WHEEL_TYPE, KITT, 0);
                // Mod slot 23 is set to 15 here and set again to 40 further down, so the later
                // call decides the final value.
                Function.Call(GTA.Native.Hash.SET_VEHICLE_MOD, KITT, 23, 15);


                KITT.RimColor = VehicleColor.BrushedAluminium;



                Function.Call(GTA.Native.Hash.TOGGLE_VEHICLE_MOD, KITT, 18, true);
                Function.Call(GTA.Native.Hash.TOGGLE_VEHICLE_MOD, KITT, 22, true); // дали фарам голобеленькую подсветкy
                Function.Call(GTA.Native.Hash.SET_VEHICLE_MOD, KITT, 23, 40);

                Function.Call(GTA.Native.Hash.SET_ENTITY_AS_MISSION_ENTITY, KITT, true, true);
                // Static scanner props are recreated only when ScannerAnimation is off. Each wand
                // is spawned at the player and then attached to KITT, with the pair mirrored at x
                // = 0.45 and -0.45 and opposite rotations (270 and 90, -15 and 15).
                if (ScannerAnimation == false)
                {
                    Scanner = GTA.World.CreateProp(new GTA.Model("prop_parking_wand_01"), player.Position, true, true);
                    Scanner.AttachTo(KITT, 0, new GTA.Math.Vector3(0.45f, 1.87f, 0.581f), new GTA.Math.Vector3(0, 270, -15));
                    Scanner2 = GTA.World.CreateProp(new GTA.Model("prop_parking_wand_01"), player.Position, true, true);
                    Scanner2.AttachTo(KITT, 0, new GTA.Math.Vector3(-0.45f, 1.87f, 0.581f), new GTA.Math.Vector3(0, 90, 15));
                }
            }
            // This runs after either branch, so the new car gets the same protections whichever
            // model was created. In the SabreGT branch, these repeat calls already made there.
            Function.Call((GTA.Native.Hash)0x3B988190C0AA6C0B, KITT, false);
            KITT.IsInvincible = true;
            KITT.CanBeVisiblyDamaged = false;
            KITT.CanTiresBurst = false;
            Function.Call(GTA.Native.Hash.SET_VEHICLE_CAN_BREAK, KITT, false);
            Function.Call((GTA.Native.Hash)0xD8050E0EB60CF274, KITT, true);
            Function.Call(GTA.Native.Hash.SET_VEHICLE_EXPLODES_ON_HIGH_EXPLOSION_DAMAGE, KITT, false);
            // menuVisible is cleared after every switch, whichever direction was taken.
            menuVisible = false;
        }
    }
}
