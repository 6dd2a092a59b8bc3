/*
 * Declares the state of the KittScript script, which derives from GTA.Script and has no methods
 * here. The fields cover the vehicle and peds, many boolean mode and key-held flags, integer
 * counters, Windows Forms timers, WPF media players, hotkeys stored as Keys values, and the
 * sprites and arrays for two menus. Only the two menu sprites, the two menu indexes and a few
 * bools have initializers, and those bools and indexes are set to their default values anyway.
 * Every other field starts as false, zero, a zero Vector3 or null, so reference fields such as
 * KITT, rocket or minigun need null checks until they are assigned.
 */
using System.Threading.Tasks;
using System.Drawing;
using GTA;
using GTA.Native;
using GTA.Math;


namespace KittVehicle
{
    public partial class KittScript : GTA.Script
    {
        public int test;
        public Vehicle KITT;

        /// <summary>
        /// Vector3 is a struct, so Force and the two ski force vectors start as the zero vector
        /// rather than null.
        /// </summary>
        public Vector3 Force;
        public Vector3 SkiForceLeft; 
        public Vector3 SkiForceRight;
        public Vector3 plusPos;
        public Ped player;
        public Ped pKITT;

        public float OldKSpeed;

        public bool repair, locked, called, pedNeeded, Follow, doorOpen;
        public bool HoldingN2, HoldingN1, HoldingN0, FPressed, attackMode, mode4x4, policeMode;
        public int Counter;
        public bool Task, Equipment;
        /// <summary>
        /// WPF objects such as the MediaPlayer fields below belong to the thread that created them,
        /// and a Dispatcher is the standard way to run work on that thread.
        /// </summary>
        public System.Windows.Threading.Dispatcher dispatcher;
        public bool menuVisible;
        public bool inWater, outOfWater;

        public bool addPressed;

        /// <summary>
        /// Starts as the zero vector, so any comparison made before the first assignment is against
        /// the world origin.
        /// </summary>
        public Vector3 oldPosition;

        //My auto cruise global variables
        public bool waypointFound;
        public Vector3 waypoint;
        public bool drivingToWaypoint;
        public bool arrived;

        //Rocket globals
        public bool rocketLoaded, rocketFired, rocketExploaded;
        public int rocketTime;
        public Vector3 rocketFDirection;

        public Prop rocket;
        public Prop rocket2;
        public bool rocket2Loaded;
        public bool rocket2Fired;
        public bool rocket2Exploaded;
        public bool rocketLoadedFirstTime;

        /// <summary>
        /// A System.Windows.Forms.Timer raises Tick through a Windows message loop on the thread
        /// that owns it, not on a thread-pool thread, and without a running loop its ticks never
        /// arrive.
        /// </summary>
        public System.Windows.Forms.Timer timer;
        public System.Windows.Forms.Timer rocketDirTimer;
        public System.Windows.Forms.Timer EMPTimer;
        public System.Windows.Forms.Timer repairTimer;
        public System.Windows.Forms.Timer FollowTimer;
        public System.Windows.Forms.Timer skiModeTimer;
        public System.Windows.Forms.Timer swimTimer;

        public bool Swim, driveWater;
        public int swimTime;
        public int skiModeTime;


        public bool FollowTimerBool;
        public int followTime;
        public int dMode;
        public int repairDelay;
        public bool empBool;
        public int empTime;
        public bool modActivated;
        public bool HoldingAK, HoldingRK, HoldingSSCK, HoldingEK, HoldingSubK, HoldingMG, HoldingKG;

        public bool notDriveable;
        public bool rTask;
        public GTA.Menu activeMenu;
        public int kVersion;
        public bool hasBlib;

        public bool pTask;
        public int taskType;

        //DEBUG TEXT FOR ANIMATION
        public int xText, yText;
        public string stringText;

        public bool SSC;
        public int sscTime;
        public System.Windows.Forms.Timer SSCTimer;
        public System.Windows.Forms.Timer SPMTimer;
        public bool sscText;

        public int skiMode;
        public bool HoldingSkiK, HoldingSkiK2;

        /// <summary>
        /// Eight independent WPF MediaPlayer instances, each able to hold its own open media; as
        /// DispatcherObjects they carry the thread affinity described at dispatcher.
        /// </summary>
        public System.Windows.Media.MediaPlayer mediaPlayer;
        public System.Windows.Media.MediaPlayer mediaPlayer2;
        public System.Windows.Media.MediaPlayer mediaPlayer3;
        public System.Windows.Media.MediaPlayer mediaPlayer4;
        public System.Windows.Media.MediaPlayer mediaPlayer5;
        public System.Windows.Media.MediaPlayer mediaPlayer6;
        public System.Windows.Media.MediaPlayer mediaPlayer7;
        public System.Windows.Media.MediaPlayer mediaPlayer8;

        /// <summary>
        /// System.Media.SoundPlayer plays WAV audio only.
        /// </summary>
        public System.Media.SoundPlayer soundPlayer;
        public System.Media.SoundPlayer soundPlayer2;

        public bool Intro;

        public System.Windows.Forms.Timer scannerTimer;
        public int scannerTime;

        public bool scannerPlay;

        public string GamePath;

        public System.Windows.Forms.Timer TMenuTimer;
        public int TMenutime;
        public bool TMenuBool;

        public System.Windows.Forms.Timer MGSTimer;
        public int mgsTime;

        public bool mgShoot;

        public bool showKITTname;
        public UIText KITTname;
        public System.Windows.Forms.Timer NameTimer;
        public int NameTime;

        public UIText KITTnameS;

        /***INI FILE SETTINGS***/
        /// HOTKEYS
        public ScriptSettings iniFile;
        /// <summary>
        /// Twenty-four hotkeys in one declaration; unassigned, each equals Keys.None, whose value
        /// is zero.
        /// </summary>
        public System.Windows.Forms.Keys Activation_Key,
            Menu_Key,
            Remove_Key,
            Flip_Key,
            Follow_Key,
            Fire_Key,
            Autocruise_Key,
            SkimodeL_Key,
            SkimodeR_Key,
            Rocket_Key,
            SSC_Key,
            EMP_Key,
            Equip_Key,
            Transform_Key,
            TurboBoost_Key,
            MENU_UP_Key,
            MENU_DOWN_Key,
            MENU_RETURN_Key,
            Minigun_Key,
            Unload_Minigun_Key,
            Parachute_Key,
            Camouflage_Key,
            Smoke_Key,
            Waypoint_Key
            ;

        /// <summary>
        /// These three, like menuActive and menu2Active, are set to false explicitly, which matches
        /// the default anyway.
        /// </summary>
        public bool mKeyUpP = false;
        public bool mKeyDownP = false;
        public bool mKeyReturP = false;
        public bool TwoMods;

        /// OTHER SETTINGS
        public bool ScannerSound;
        public bool SoundEffects;
        /// <summary>
        /// A double, so it is 0.0 until assigned.
        /// </summary>
        public double SoundVolume;
        public bool OtherMod;

        public bool minigunLoaded;
        public Entity minigun;
        public Entity minigun2;
        
        public Entity parachute;
        public bool ParachuteWasOpen;

        public bool InKITT;

        /*** GLOBALS FOR SCANNER ANI ***/
        public Entity Scanner, Scanner2;
        public bool General;
        public System.Windows.Forms.Timer ScannerTimer2;
        public int ScannerDirection;
        public bool ScannerAnimation;
        /// <summary>
        /// Both arrays start null, and their lengths stay fixed once they are created.
        /// </summary>
        public Entity[] ScannerArray, Scanner2Array;
        public int scanner1Count;
        /// <summary>
        /// All six floats start at 0.
        /// </summary>
        public float scanner1Position, scanner1Position2, scanner2Position, scanner2Position2, scannerPosition3, scannerPosition4;

        public bool DEBUG;

        public int DInt;
        /// <summary>
        /// A two-dimensional string array, null until allocated; every access needs both a row and
        /// a column index.
        /// </summary>
        public string[,] PTFXs;


        /*** Scanner AntiLagg ***/
        public bool ScannerSoundInVehicle;
        public int scannerTimerTime;
        public bool ScannerNextFrame;
        public float SCount;
        public bool ScannerInitial;
        public float SPos1;
        public float SPos2;

        public bool ScannerPlay;

        public bool wTask;

        public bool pTaskBool;
        public int pTaskTime;
        public System.Windows.Forms.Timer pTaskTimer;

        public int FollowTries;

        public bool Smoke;
        public int SmokeTime;
        public System.Windows.Forms.Timer SmokeTimer;

        public int Transformation;
        public bool Transforming;
        public int TransformTime;
        public System.Windows.Forms.Timer TransformTimer;
        public bool Mode4x4Transformation, OldschoolTransformation, AttackTransformation, PoliceTransformation;

        public bool oldschoolMode;
        public Vehicle NearestVehicle;
        public bool unMoveable;

        public System.Windows.Forms.Timer CamouflageTimer;
        public bool Camouflage;
        public int CamouflagTime;
        /// <summary>
        /// System.Drawing.Color is a struct, and an unassigned value equals Color.Empty, not black.
        /// </summary>
        public System.Drawing.Color CamouflagColor;
        public System.Drawing.Color OldCamouflage;
        public bool InCamouflage;
        public bool WasCamouflage;
        public bool PoliceSawCamou, PoliceIgnoresPlayer;

        public bool FirstEMP;

        public bool DLC;
        public bool DLCInitial, DLCSetting;

        public bool Pilot;

        public System.Windows.Forms.Timer deletePTTimer;
        public bool deletePTFX;
        public int deletePTTime;

        public System.Windows.Forms.Timer AutoCTimer;
        public bool autoC;

        public bool menuActive = false;

        /// <summary>
        /// Built when the KittScript instance is constructed: a banner sprite placed at (500, 170)
        /// and sized 310 by 73.
        /// </summary>
        KittVehicle.Menu.Sprite top = new KittVehicle.Menu.Sprite("banners", "generic_text_bg", new Point(500, 170), new Size(310, 73));

        public UIContainer menu;
        /// <summary>
        /// Private, unlike most fields, and starts at 0; menuItem and menuText stay null until
        /// allocated, so indexing them earlier throws a NullReferenceException.
        /// </summary>
        int menuIndex = 0;
        public UIRectangle[] menuItem;
        public UIText[] menuText;

        public bool menu2Active = false;

        /// <summary>
        /// Same texture dictionary, texture name and position as top, but 20 units narrower at 290
        /// by 73.
        /// </summary>
        KittVehicle.Menu.Sprite top2 = new KittVehicle.Menu.Sprite("banners", "generic_text_bg", new Point(500, 170), new Size(290, 73));

        public UIContainer menu2;
        /// <summary>
        /// Also starts at 0, and menu2Item and menu2Text are null until allocated, exactly as with
        /// menuIndex.
        /// </summary>
        int menu2Index = 0;
        public UIRectangle[] menu2Item;
        public UIText[] menu2Text;
    }
}
