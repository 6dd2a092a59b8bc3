// Stand-in for the script host's GTA.Native: the natives that the script calls, with the game's real hashes.
// Every call is logged by name with its arguments; the natives whose answer the script reads are answered
// from the stand-in's world (Host), the rest only logged.
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using GTA.Math;

namespace GTA.Native
{
    public enum Hash : ulong
    {
        SET_VEHICLE_MOD = 0x6AF0636DDEDCB6DD,
        TOGGLE_VEHICLE_MOD = 0x2A1F4F37F95BAD08,
        SET_VEHICLE_EXTRA = 0x7EE3A3C5E4A40CC9,
        REQUEST_MODEL = 0x963D27A58DF860AC,
        SET_VEHICLE_EXPLODES_ON_HIGH_EXPLOSION_DAMAGE = 0x71B0892EC081D60A,
        SET_VEHICLE_CAN_BREAK = 0x59BF8C3D52C92F66,
        APPLY_FORCE_TO_ENTITY = 0xC5F68BE9613E2D18,
        SET_VEHICLE_WHEEL_TYPE = 0x487EB21CC7295BA1,
        SET_ENTITY_AS_MISSION_ENTITY = 0xAD738C3085FE7E11,
        SET_VEHICLE_WINDOW_TINT = 0x57C51E6BAD752696,
        SET_VEHICLE_MOD_KIT = 0x1F2AA07F00B3217A,
        SET_VEHICLE_STRONG = 0x3E8C8727991A8A0B,
        HAS_MODEL_LOADED = 0x98A4EB5D89A0C952,
        SET_BLIP_SPRITE = 0xDF735600A4696DAF,
        REMOVE_PARTICLE_FX_FROM_ENTITY = 0xB8FEAEEBCC127425,
        GET_BLIP_FROM_ENTITY = 0xBC8DBDCA2436F7E8,
        _SET_PTFX_ASSET_NEXT_CALL = 0x6C38AF3693A69A91,
        SET_VEHICLE_MOD_COLOR_2 = 0x816562BADFDEC83E,
        SET_VEHICLE_MOD_COLOR_1 = 0x43FEB945EE7F85B8,
        SET_VEHICLE_EXTRA_COLOURS = 0x2036F561ADD12E33,
        SET_VEHICLE_CUSTOM_SECONDARY_COLOUR = 0x36CED73BFED89754,
        SET_VEHICLE_CUSTOM_PRIMARY_COLOUR = 0x7141766F91D15BEA,
        REQUEST_NAMED_PTFX_ASSET = 0xB80D8756B4668AB6,
        IS_CONTROL_PRESSED = 0xF3A21BCD95725A4A,
        HAS_NAMED_PTFX_ASSET_LOADED = 0x8702416E512EC454,
        ATTACH_ENTITY_TO_ENTITY = 0x6B9BBD38AB0796DF,
        HAS_ENTITY_COLLIDED_WITH_ANYTHING = 0x8BAD02F0368D9E14,
        _SET_NOTIFICATION_TEXT_ENTRY = 0x202709F4C58A0424,
        _DRAW_NOTIFICATION = 0x2ED7843F8F801023,
        START_PARTICLE_FX_NON_LOOPED_ON_ENTITY = 0x0D53A3B8DA0809D2,
        START_PARTICLE_FX_LOOPED_ON_ENTITY = 0x1AE42C1660FD6517,
        SET_VEHICLE_NUMBER_PLATE_TEXT_INDEX = 0x9088EB5A43FFB0A1,
        SET_DISABLE_VEHICLE_PETROL_TANK_DAMAGE = 0x37C8252A7C92D017,
        _GET_BLIP_INFO_ID_ITERATOR = 0x186E5D252FA50E7D,
        GET_VEHICLE_DOOR_ANGLE_RATIO = 0xFE3F9C29F7B32BD5,
        GET_NEXT_BLIP_INFO_ID = 0x14F96AA50D6FBEA7,
        GET_FIRST_BLIP_INFO_ID = 0x1BEDE233E6CD2A1F,
        GET_ENTITY_SPEED_VECTOR = 0x9A8D700A51CB7B0D,
        GET_BLIP_INFO_ID_TYPE = 0xBE9B0959FFD0779B,
        GET_BLIP_INFO_ID_COORD = 0xFA7C7F0AADF25D09,
        DOES_BLIP_EXIST = 0xA6DB27D19ECBB7DA,
        _ADD_TEXT_COMPONENT_STRING = 0x6C188BE134E074AA,
        REQUEST_STREAMED_TEXTURE_DICT = 0xDFA2EF8E04127DD5,
        DRAW_SPRITE = 0xE7FFAE5EBF23D890,
        SET_VEHICLE_RADIO_ENABLED = 0x3B988190C0AA6C0B,
        DISABLE_VEHICLE_IMPACT_EXPLOSION_ACTIVATION = 0xD8050E0EB60CF274,
        SET_ENTITY_MAX_SPEED = 0x0E46A3FCBDE2A1B1,
    }

    public enum VehicleHash : uint
    {
        Police = 2046537925,
        Dominator = 80636076,
        SabreGT = 2609945748,
        Sadler = 3695398481,
        Ruiner = 4067225593,
    }

    public class InputArgument
    {
        internal readonly object Value;

        public InputArgument(object value)
        {
            Value = value;
        }

        public static implicit operator InputArgument(bool value) => new InputArgument(value);
        public static implicit operator InputArgument(int value) => new InputArgument(value);
        public static implicit operator InputArgument(float value) => new InputArgument(value);
        public static implicit operator InputArgument(double value) => new InputArgument((float)value);
        public static implicit operator InputArgument(string value) => new InputArgument(value);
        public static implicit operator InputArgument(Model value) => new InputArgument(value);
        public static implicit operator InputArgument(Blip value) => new InputArgument(value);
        public static implicit operator InputArgument(Entity value) => new InputArgument(value);

        public override string ToString()
        {
            return Value is float f ? f.ToString("0.###", CultureInfo.InvariantCulture) : Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }

    public static class Function
    {
        public static void Call(Hash hash, params InputArgument[] arguments)
        {
            Call<object>(hash, arguments);
        }

        public static T Call<T>(Hash hash, params InputArgument[] arguments)
        {
            Host.Log.Add((Enum.IsDefined(typeof(Hash), hash) ? hash.ToString() : "0x" + ((ulong)hash).ToString("X16"))
                + "(" + string.Join(", ", arguments.Select(a => a.ToString())) + ")");
            object result = Answer(hash, arguments.Select(a => a.Value).ToArray());
            // Natives that Answer leaves to the default case come back as null, so Call<T> gives
            // default(T) whatever the arguments (false for IS_CONTROL_PRESSED, 0 for
            // GET_VEHICLE_DOOR_ANGLE_RATIO), where the game would report its own state.
            return result == null ? default(T) : (T)result;
        }

        static object Answer(Hash hash, object[] a)
        {
            object first = a.Length > 0 ? a[0] : null;
            Vehicle vehicle = first as Vehicle;
            Blip blip = first as Blip;
            Model model = first is int modelHash ? new Model(modelHash) : first is Model given ? given : default(Model);
            switch (hash)
            {
                case Hash.REQUEST_MODEL:
                    model.Request();
                    return null;
                case Hash.HAS_MODEL_LOADED:
                    return model.IsLoaded;
                case Hash.REQUEST_NAMED_PTFX_ASSET:
                    Host.PtfxAssets.Add((string)a[0]);
                    return null;
                case Hash.HAS_NAMED_PTFX_ASSET_LOADED:
                    // True as soon as the name has been requested, with none of the frames of
                    // streaming the game needs before the asset counts as loaded.
                    return Host.PtfxAssets.Contains((string)a[0]);
                case Hash.GET_ENTITY_SPEED_VECTOR:
                    return ((Entity)a[0]).Velocity;
                case Hash.GET_BLIP_FROM_ENTITY:
                    return ((Entity)a[0]).CurrentBlip;
                case Hash.HAS_ENTITY_COLLIDED_WITH_ANYTHING:
                    return ((Entity)a[0]).Collided;
                case Hash.SET_BLIP_SPRITE:
                    blip.SpriteId = (int)a[1];
                    return null;
                case Hash.SET_VEHICLE_MOD:
                    vehicle.Mods[(int)a[1]] = (int)a[2];
                    return null;
                case Hash.TOGGLE_VEHICLE_MOD:
                    vehicle.Toggles[(int)a[1]] = Convert.ToBoolean(a[2]);
                    return null;
                case Hash.SET_VEHICLE_WHEEL_TYPE:
                    vehicle.WheelType = (VehicleWheelType)(int)a[1];
                    return null;
                case Hash.SET_VEHICLE_CUSTOM_PRIMARY_COLOUR:
                    vehicle.CustomPrimaryColor = Color.FromArgb((int)a[1], (int)a[2], (int)a[3]);
                    return null;
                case Hash.SET_VEHICLE_CUSTOM_SECONDARY_COLOUR:
                    vehicle.CustomSecondaryColor = Color.FromArgb((int)a[1], (int)a[2], (int)a[3]);
                    return null;
                case Hash._SET_NOTIFICATION_TEXT_ENTRY:
                    // The text entry argument is ignored and the notice starts empty, so only the
                    // strings added before _DRAW_NOTIFICATION make up the text.
                    Host.Notice = "";
                    return null;
                case Hash._ADD_TEXT_COMPONENT_STRING:
                    Host.Notice += (string)a[0];
                    return null;
                case Hash._DRAW_NOTIFICATION:
                    Host.Feed.Add(Host.Notice);
                    return null;
                case Hash._GET_BLIP_INFO_ID_ITERATOR:
                    return Host.WaypointSprite;
                case Hash.GET_FIRST_BLIP_INFO_ID:
                    Host.BlipCursor = 0;
                    return Host.BlipOfSprite((int)a[0]);
                case Hash.GET_NEXT_BLIP_INFO_ID:
                    Host.BlipCursor++;
                    return Host.BlipOfSprite((int)a[0]);
                case Hash.DOES_BLIP_EXIST:
                    return Host.Blips.Contains(blip);
                case Hash.GET_BLIP_INFO_ID_TYPE:
                    return blip.Entity == null ? 4 : blip.Entity is Vehicle ? 1 : blip.Entity is Ped ? 2 : 3;
                case Hash.GET_BLIP_INFO_ID_COORD:
                    return blip.Position;
                default:
                    return null;
            }
        }
    }
}
