/*
 * Wraps the game's text natives in one-call helpers: each one begins a text command with the
 * "STRING" format, adds the caller's text as a component, and then issues the native that shows it
 * as a notification, help prompt, screen text or blip name. The text is built up across these
 * calls, so the begin, add and finish calls must run in that order with no other text command
 * between them. Gampad reads a single control through the game's just-pressed check.
 */
using System.Drawing;
using GTA;
using GTA.Native;

namespace GTAV_Functions
{
    public enum CHAR { NOTSET }

    public enum IconType { FESTIVE_SURPRISE, FESTIVE_TREE }

    /// <summary>
    /// The game's control indexes.
    /// </summary>
    public enum GameControl
    {
        INPUT_CHARACTER_WHEEL = 19,
        INPUT_ENTER = 23,
        INPUT_VEH_HEADLIGHT = 74
    }

    public enum ControlState { WasDownThisFrame }

    /// <summary>
    /// Text, notification, blip and control helpers on the game's natives.
    /// </summary>
    public static class GTAVFunctions
    {
        public static void Notify(string text, string sender, string subject, CHAR picture, IconType icon, bool flash, bool saveToBrief)
        {
            Function.Call(Hash._SET_NOTIFICATION_TEXT_ENTRY, "STRING");
            Function.Call(Hash._ADD_TEXT_COMPONENT_STRING, text);
            // The picture's enum name is passed as both the texture dictionary and the texture
            // name, and the icon is passed as its integer value.
            Function.Call(Hash._SET_NOTIFICATION_MESSAGE, picture.ToString(), picture.ToString(), flash, (int)icon, sender, subject);
            // Shows the text composed above as a notification that does not blink. saveToBrief
            // decides whether it is also kept in the brief.
            Function.Call(Hash._DRAW_NOTIFICATION, false, saveToBrief);
        }

        public static void DisplayHelpTextThisFrame(string text)
        {
            Function.Call(Hash._SET_TEXT_COMPONENT_FORMAT, "STRING");
            Function.Call(Hash._ADD_TEXT_COMPONENT_STRING, text);
            Function.Call(Hash._DISPLAY_HELP_TEXT_FROM_STRING_LABEL, 0, false, true, -1);
        }

        public static void DrawText(string text, float x, float y, Color colour, float scale, bool centre, GTA.Font font)
        {
            Function.Call(Hash.SET_TEXT_FONT, (int)font);
            // The same value scales both axes, so the text is never stretched.
            Function.Call(Hash.SET_TEXT_SCALE, scale, scale);
            // All four channels, alpha included, are passed to the native as integers.
            Function.Call(Hash.SET_TEXT_COLOUR, (int)colour.R, (int)colour.G, (int)colour.B, (int)colour.A);
            Function.Call(Hash.SET_TEXT_CENTRE, centre);
            Function.Call(Hash._SET_TEXT_ENTRY, "STRING");
            Function.Call(Hash._ADD_TEXT_COMPONENT_STRING, text);
            Function.Call(Hash._DRAW_TEXT, x, y);
        }

        /// <summary>
        /// True when the control was just pressed (ControlState.WasDownThisFrame).
        /// </summary>
        public static bool Gampad(GameControl control, ControlState state)
        {
            // The state argument is never read. Every call asks whether the control was just
            // pressed in control group 0, whatever state the caller gives.
            return Function.Call<bool>(Hash.IS_CONTROL_JUST_PRESSED, 0, (int)control);
        }

        public static void SetBlipName(Blip blip, string name)
        {
            Function.Call(Hash.BEGIN_TEXT_COMMAND_SET_BLIP_NAME, "STRING");
            Function.Call(Hash._ADD_TEXT_COMPONENT_STRING, name);
            // Ends the text command on this blip, so the blip's name becomes the composed string.
            Function.Call(Hash.END_TEXT_COMMAND_SET_BLIP_NAME, blip);
        }
    }
}
