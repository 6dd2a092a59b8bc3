/*
 * Toggles the KITT vehicle between a police-car form and its normal form by deleting the current
 * vehicle and spawning a replacement in its place. Both directions first remove attached props,
 * clear the other mode flags and record the old vehicle's velocity, position, rotation and seated
 * peds, because the KITT field is overwritten by the new vehicle. The new vehicle then gets the
 * recorded rotation and velocity back, the peds are warped into it, and a fixed series of native
 * calls and property settings is applied. The method also sets menuVisible to false, so running it
 * closes the menu.
 */
using Controller = GTA.Control;
using System.Windows.Forms;
using System.Drawing;
using GTA;
using GTA.Native;
using GTA.Math;
using System.Media;
using System.Windows.Media;

namespace KittVehicle
{
    public partial class KittScript : Script
    {
        #region Police
        /// <summary>
        /// Chooses the direction from policeMode: false switches to the police vehicle, true
        /// switches back to the normal vehicle, and each branch sets policeMode to the other value.
        /// </summary>
        private void ModePoliceM()
        {
            // Police branch: shows the mode label, tears down scanner props and any loaded weapon
            // props, and then replaces the vehicle.
            if (policeMode == false)
            {
                this.DisplayText("警察模式           ");

                // With ScannerAnimation off, the scanner is the pair of single props Scanner and
                // Scanner2, deleted here without a null check.
                if (!ScannerAnimation)
                {
                    Scanner.Delete();
                    Scanner2.Delete();
                }
                else if (ScannerAnimation == true)
                {
                    // ScannerAnimation is cleared while the array props are deleted and then set
                    // back to true, so the flag has the same value when the block ends.
                    ScannerAnimation = false;

                    // Scanner2Array is read with ScannerArray's indices, so it must be at least as
                    // long as ScannerArray or the indexer throws.
                    for (var i = 0; i < ScannerArray.Length; i++)
                    {
                        if (ScannerArray[i] != null) ScannerArray[i].Delete();
                        if (Scanner2Array[i] != null) Scanner2Array[i].Delete();
                    }

                    ScannerAnimation = true;
                }

                if (minigunLoaded == true)
                {
                    minigunLoaded = false;

                    minigun.Delete();

                    // minigun2 is only deleted when attack mode is on; in any other mode only
                    // minigun is removed.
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
                // Unlike rocket, rocket2 is also checked for null before it is deleted.
                if (rocket2Loaded == true && rocket2 != null)
                {
                    rocket2Loaded = false;

                    rocket2.Delete();
                }

                // Clearing the other flags here leaves police mode as the only active mode.
                attackMode = false;
                mode4x4 = false;

                oldschoolMode = false;
                policeMode = true;

                ScannerInitial = false;

                // Velocity, position, rotation and occupants must be read before KITT.Delete()
                // below, because that vehicle is gone afterwards and KITT then refers to the new
                // one.
                var speed = KITT.Velocity;
                var position = KITT.Position;
                var rot = KITT.Rotation;
                Ped driver = null;

                // Each seat is checked separately; an empty seat leaves its ped variable null, and
                // that null later skips the warp for that seat.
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
                Function.Call((Hash)0x963D27A58DF860AC, new Model(VehicleHash.Police));


                // Yields one game tick per pass and does not go on until the native call on the
                // police model hash returns true, so the vehicle is only created after that check
                // passes.
                while (!Function.Call<bool>((Hash)0x98A4EB5D89A0C952, new Model(VehicleHash.Police).Hash))
                {
                    Script.Wait(0);
                }

                // The replacement is spawned 3 units above the old position, for example at z = 33
                // when the old car stood at z = 30.
                KITT = World.CreateVehicle(new Model(VehicleHash.Police), position + new Vector3(0, 0, 3));
                ScannerInitial = false;

                KITT.IsDriveable = true;

                // A blip is only added when the player is not one of the occupants that are warped
                // into the new vehicle below.
                if (driver == player || passenger == player)
                {
                }
                else
                {
                    KITT.AddBlip();
                    // The blip handle comes from a native call on the vehicle and then gets the
                    // fixed argument 225, a red colour and the hasBlib flag.
                    var blip = Function.Call<Blip>((Hash)0xBC8DBDCA2436F7E8, new InputArgument[1]
                    {
                        KITT
                    });
                    Function.Call((Hash)0xDF735600A4696DAF, new InputArgument[2]
                    {
                        blip,
                        225
                    });
                    blip.Color = BlipColor.Red;
                    hasBlib = true;
                }

                // The old rotation is applied before the peds are warped in and before the speed
                // is restored.
                KITT.Rotation = rot;
                KITT.EngineRunning = true;

                // The driver's tasks are cleared before the warp, while the passenger is warped
                // without clearing.
                if (driver != null)
                {
                    driver.Task.ClearAllImmediately();
                    driver.Task.WarpIntoVehicle(KITT, VehicleSeat.Driver);
                }
                if (passenger != null)
                {
                    passenger.Task.WarpIntoVehicle(KITT, VehicleSeat.Passenger);
                }
                // The velocity is set after the warps, so the car keeps the speed the old one had
                // at the moment of the swap.
                KITT.Velocity = speed;

                // A fixed sequence of native calls on the new vehicle follows, each with constant
                // arguments; the normal branch begins with the same first three calls.
                Function.Call((Hash)0x1F2AA07F00B3217A, new InputArgument[2]
                {
                    KITT,
                    0
                });


                Function.Call((Hash)0x57C51E6BAD752696, new InputArgument[2]
                {
                    KITT,
                    1
                });

                Function.Call((Hash)0x2A1F4F37F95BAD08, new InputArgument[3]
                {
                    KITT,
                    12,
                    4
                });

                Function.Call((Hash)0x3E8C8727991A8A0B, new InputArgument[2]
                {
                    KITT,
                    true
                });


                KITT.RimColor = VehicleColor.BrushedAluminium;

                Function.Call((Hash)0x2A1F4F37F95BAD08, new InputArgument[3]
                {
                    KITT,
                    18,
                    true
                });


                Function.Call((Hash)0x2A1F4F37F95BAD08, new InputArgument[3]
                {
                    KITT,
                    22,
                    true
                });


                Function.Call((Hash)0xAD738C3085FE7E11, new InputArgument[3]
                {
                    KITT,
                    true,
                    true
                });

                Function.Call((Hash)0x3B988190C0AA6C0B, new InputArgument[2]
                {
                    KITT,
                    false
                });

                // These damage settings and the native call after them are applied again after the
                // if/else, so in this branch they run twice.
                KITT.IsInvincible = true;
                KITT.CanBeVisiblyDamaged = false;
                KITT.CanTiresBurst = false;
                Function.Call((Hash)0x59BF8C3D52C92F66, new InputArgument[2]
                {
                    KITT,
                    false
                });
            }
            else
            {
                // Normal branch: same teardown of scanner props as above, but loaded weapon props
                // are not touched here.
                this.DisplayText("正常     ");

                if (!ScannerAnimation)
                {
                    Scanner.Delete();
                    Scanner2.Delete();
                }
                else if (ScannerAnimation == true)
                {
                    ScannerAnimation = false;

                    for (var i = 0; i < ScannerArray.Length; i++)
                    {
                        if (ScannerArray[i] != null) ScannerArray[i].Delete();
                        if (Scanner2Array[i] != null) Scanner2Array[i].Delete();
                    }

                    ScannerAnimation = true;
                }

                attackMode = false;
                mode4x4 = false;

                oldschoolMode = false;
                policeMode = false;

                ScannerInitial = false;

                // Besides the vehicle state, this branch also records the radio station so it can
                // be put back after the swap.
                var speed = KITT.Velocity;
                var position = KITT.Position;
                var rot = KITT.Rotation;
                var station = Game.RadioStation;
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


                // The wait covers only the Dominator model; when both DLC and DLCSetting are true
                // the vehicle is created from the "knight" name, which this loop does not cover.
                Function.Call((Hash)0x963D27A58DF860AC, new Model(VehicleHash.Dominator));

                while (!Function.Call<bool>((Hash)0x98A4EB5D89A0C952, new Model(VehicleHash.Dominator).Hash))
                {
                    Script.Wait(0);
                }

                // This branch spawns at the old position with no height offset.
                if (DLC && DLCSetting) KITT = World.CreateVehicle("knight", position);
                else KITT = World.CreateVehicle("DOMINATOR", position);
                ScannerInitial = false;

                KITT.IsDriveable = true;

                // Here a blip is always added, whoever is in the car, and hasBlib is left
                // unchanged.
                KITT.AddBlip();


                KITT.Rotation = rot;
                KITT.EngineRunning = true;

                // The recorded station is put back once the new vehicle exists and its engine is
                // running.
                Game.RadioStation = station;

                if (driver != null)
                {
                    driver.Task.ClearAllImmediately();
                    driver.Task.WarpIntoVehicle(KITT, VehicleSeat.Driver);
                }
                if (passenger != null)
                {
                    passenger.Task.WarpIntoVehicle(KITT, VehicleSeat.Passenger);
                }
                KITT.Velocity = speed;

                // A longer fixed set of native calls and mods follows for the normal vehicle; the
                // 0x6AF0636DDEDCB6DD call is made with several different slot and value pairs, and
                // slot 23 appears twice.
                Function.Call((Hash)0x1F2AA07F00B3217A, new InputArgument[2]
                {
                    KITT,
                    0
                });


                Function.Call((Hash)0x57C51E6BAD752696, new InputArgument[2]
                {
                    KITT,
                    1
                });

                Function.Call((Hash)0x2A1F4F37F95BAD08, new InputArgument[3]
                {
                    KITT,
                    12,
                    4
                });

                Function.Call((Hash)0x6AF0636DDEDCB6DD, new InputArgument[3]
                {
                    KITT,
                    2,
                    0
                });

                Function.Call((Hash)0x6AF0636DDEDCB6DD, new InputArgument[3]
                {
                    KITT,
                    3,
                    0
                });

                Function.Call((Hash)0x6AF0636DDEDCB6DD, new InputArgument[3]
                {
                    KITT,
                    11,
                    3
                });

                Function.Call((Hash)0x6AF0636DDEDCB6DD, new InputArgument[3]
                {
                    KITT,
                    12,
                    2
                });

                Function.Call((Hash)0x6AF0636DDEDCB6DD, new InputArgument[3]
                {
                    KITT,
                    13,
                    2
                });

                Function.Call((Hash)0x6AF0636DDEDCB6DD, new InputArgument[3]
                {
                    KITT,
                    15,
                    2
                });

                Function.Call((Hash)0x6AF0636DDEDCB6DD, new InputArgument[3]
                {
                    KITT,
                    16,
                    4
                });

                // The rear bumper mod is set through the wrapper and is followed directly by one
                // more native call with 0.
                KITT.SetMod(VehicleMod.RearBumper, 0, true);
                Function.Call((Hash)0x487EB21CC7295BA1, new InputArgument[2]
                {
                    KITT,
                    0
                });

                Function.Call((Hash)0x6AF0636DDEDCB6DD, new InputArgument[3]
                {
                    KITT,
                    23,
                    15
                });

                KITT.RimColor = VehicleColor.Chrome;

                Function.Call((Hash)0x2A1F4F37F95BAD08, new InputArgument[3]
                {
                    KITT,
                    18,
                    true
                });


                Function.Call((Hash)0x2A1F4F37F95BAD08, new InputArgument[3]
                {
                    KITT,
                    22,
                    true
                });

                Function.Call((Hash)0x6AF0636DDEDCB6DD, new InputArgument[3]
                {
                    KITT,
                    23,
                    40
                });


                Function.Call((Hash)0xAD738C3085FE7E11, new InputArgument[3]
                {
                    KITT,
                    true,
                    true
                });

                // Scanner props are only rebuilt when ScannerAnimation is off; with it on, the
                // array props deleted above are not created again here.
                if (ScannerAnimation == false)
                {
                    Scanner = World.CreateProp(new Model("prop_parking_wand_01"), player.Position, true, true);
                    // The two wands are created at the player's position and then attached to the
                    // car at mirrored offsets: x is ±0.45 with y 1.87 and z 0.581, and rotations
                    // (0, 270, -15) and (0, 90, 15).
                    Scanner.AttachTo(KITT, 0, new Vector3(0.45f, 1.87f, 0.581f), new Vector3(0, 270, -15));
                    Scanner2 = World.CreateProp(new Model("prop_parking_wand_01"), player.Position, true, true);
                    Scanner2.AttachTo(KITT, 0, new Vector3(-0.45f, 1.87f, 0.581f), new Vector3(0, 90, 15));
                }

            }
            // Runs after either branch, so whichever vehicle was spawned ends up invincible,
            // unable to show damage and with tyres that cannot burst.
            Function.Call((Hash)0x3B988190C0AA6C0B, new InputArgument[2]
                {
                    KITT,
                    false
                });

            KITT.IsInvincible = true;
            KITT.CanBeVisiblyDamaged = false;
            KITT.CanTiresBurst = false;
            Function.Call((Hash)0x59BF8C3D52C92F66, new InputArgument[2]
            {
                KITT,
                false
            });
            // Hides the menu after every toggle, whichever direction was taken.
            menuVisible = false;
        }
        #endregion
    }
}
