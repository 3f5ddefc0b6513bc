// Stand-in for the game's script API (ScriptHookVDotNet v2); the game can't run here. The natives
// that the script and src/GTAV_Functions.cs call act on the state in StandIn.
using System.Globalization;

namespace GTA.Native
{
    public enum VehicleHash { ArmyTrailer, Barracks3, Bulldozer, Caddy, Crusader, Tanker, Tanker2, Tr4, TrFlat, TrailerLogs, Trailers, Trailers2, Trailers3 }

    /// <summary>
    /// In this stub the members take consecutive values from zero instead of the game's native
    /// hashes, so they are meaningful only to the Run switch below.
    /// </summary>
    public enum Hash : ulong
    {
        _ADD_TEXT_COMPONENT_STRING, _DISPLAY_HELP_TEXT_FROM_STRING_LABEL, _DRAW_NOTIFICATION, _DRAW_TEXT,
        _SET_NOTIFICATION_MESSAGE, _SET_NOTIFICATION_TEXT_ENTRY, _SET_TEXT_COMPONENT_FORMAT, _SET_TEXT_ENTRY,
        ATTACH_VEHICLE_TO_TRAILER, BEGIN_TEXT_COMMAND_SET_BLIP_NAME, DISABLE_CONTROL_ACTION, DRAW_RECT,
        END_TEXT_COMMAND_SET_BLIP_NAME, GET_VEHICLE_TRAILER_VEHICLE, IS_CONTROL_JUST_PRESSED,
        IS_DISABLED_CONTROL_JUST_PRESSED, IS_VEHICLE_ATTACHED_TO_TRAILER,
        SET_TEXT_CENTRE, SET_TEXT_COLOUR, SET_TEXT_FONT, SET_TEXT_SCALE
    }

    public class InputArgument
    {
        internal readonly object Value;

        InputArgument(object value)
        {
            Value = value;
        }

        public static implicit operator InputArgument(int value) => new InputArgument(value);
        public static implicit operator InputArgument(float value) => new InputArgument(value);
        public static implicit operator InputArgument(bool value) => new InputArgument(value);
        public static implicit operator InputArgument(string value) => new InputArgument(value);
        public static implicit operator InputArgument(Vehicle value) => new InputArgument(value);
        public static implicit operator InputArgument(Blip value) => new InputArgument(value);
        public static implicit operator InputArgument(OutputArgument value) => new InputArgument(value);
    }

    public class OutputArgument
    {
        internal object Value;

        public T GetResult<T>() => (T)Value;
    }

    public static class Function
    {
        // The text being composed, and the colour and scale of the next drawn text.
        static string text = "", sender, subject, colour;
        static object scale;

        public static void Call(Hash hash, params InputArgument[] arguments) => Run(hash, arguments);

        public static T Call<T>(Hash hash, params InputArgument[] arguments) => (T)Run(hash, arguments);

        static object Run(Hash hash, InputArgument[] a)
        {
            // A hash with no case here does nothing and gives null. This covers SET_TEXT_FONT,
            // SET_TEXT_CENTRE and DISABLE_CONTROL_ACTION, which in the game set the font, centre
            // the text or disable the control.
            switch (hash)
            {
                case Hash._SET_NOTIFICATION_TEXT_ENTRY:
                case Hash._SET_TEXT_COMPONENT_FORMAT:
                case Hash._SET_TEXT_ENTRY:
                case Hash.BEGIN_TEXT_COMMAND_SET_BLIP_NAME:
                    text = "";
                    break;
                case Hash._ADD_TEXT_COMPONENT_STRING:
                    text += (string)a[0].Value;
                    break;
                case Hash._SET_NOTIFICATION_MESSAGE:
                    sender = (string)a[4].Value;
                    subject = (string)a[5].Value;
                    break;
                case Hash._DRAW_NOTIFICATION:
                    StandIn.Report("notify: " + sender + " | " + subject + " | " + text);
                    break;
                case Hash._DISPLAY_HELP_TEXT_FROM_STRING_LABEL:
                    StandIn.ShowHelp(text);
                    break;
                case Hash.END_TEXT_COMMAND_SET_BLIP_NAME:
                    ((Blip)a[0].Value).Name = text;
                    break;
                case Hash.SET_TEXT_COLOUR:
                    colour = string.Format("{0},{1},{2}", a[0].Value, a[1].Value, a[2].Value);
                    break;
                case Hash.SET_TEXT_SCALE:
                    scale = a[0].Value;
                    break;
                case Hash._DRAW_TEXT:
                    StandIn.Frame.Add(string.Format(CultureInfo.InvariantCulture, "text \"{0}\" at {1:0.###},{2:0.###} colour {3} scale {4}", text, a[0].Value, a[1].Value, colour, scale));
                    break;
                case Hash.DRAW_RECT:
                    StandIn.Frame.Add(string.Format(CultureInfo.InvariantCulture, "rect at {0:0.###},{1:0.###} size {2:0.###}x{3:0.###} colour {4},{5},{6},{7}",
                        a[0].Value, a[1].Value, a[2].Value, a[3].Value, a[4].Value, a[5].Value, a[6].Value, a[7].Value));
                    break;
                // Both checks read the same pressed set and ignore the control group in a[0]. In
                // the game, a disabled control does not register as just pressed with
                // IS_CONTROL_JUST_PRESSED.
                case Hash.IS_CONTROL_JUST_PRESSED:
                case Hash.IS_DISABLED_CONTROL_JUST_PRESSED:
                    return StandIn.PressedThisFrame.Contains((int)a[1].Value);
                case Hash.ATTACH_VEHICLE_TO_TRAILER:
                    Vehicle truck = (Vehicle)a[0].Value, trailer = (Vehicle)a[1].Value;
                    if (trailer.Exists && truck.Position.DistanceTo(trailer.Position) <= (float)a[2].Value) { truck.Trailer = trailer; }
                    break;
                case Hash.IS_VEHICLE_ATTACHED_TO_TRAILER:
                    return ((Vehicle)a[0].Value).Trailer != null;
                case Hash.GET_VEHICLE_TRAILER_VEHICLE:
                    ((OutputArgument)a[1].Value).Value = ((Vehicle)a[0].Value).Trailer;
                    return ((Vehicle)a[0].Value).Trailer != null;
            }
            return null;
        }
    }
}
