// Stand-in for the game's script API (ScriptHookVDotNet v2) and its script loader; the game can't
// run here. The loader creates each Script subclass, raises Tick and KeyDown, and disposes it at
// unload: here the host in stubs/GameHost does that through RaiseTick, RaiseKeyDown and Dispose.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace GTA
{
    public abstract class Script : IDisposable
    {
        public event EventHandler Tick;
        public event KeyEventHandler KeyDown;

        /// <summary>Milliseconds of game time between two ticks.</summary>
        public int Interval { get; set; }

        /// <summary>The .ini beside the script's file, as the loader reads it.</summary>
        public ScriptSettings Settings { get; }

        protected Script()
        {
            Settings = new ScriptSettings(Path.ChangeExtension(StandIn.ScriptFile ?? GetType().Assembly.Location, ".ini"));
        }

        /// <summary>Holds the script while the game goes on for ms milliseconds.</summary>
        public static void Wait(int ms)
        {
            StandIn.GameTime += ms;
        }

        public void RaiseTick() => Tick?.Invoke(this, EventArgs.Empty);

        public void RaiseKeyDown(Keys key) => KeyDown?.Invoke(this, new KeyEventArgs(key));

        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool A_0)
        {
        }
    }

    public class ScriptSettings
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal ScriptSettings(string path)
        {
            if (!File.Exists(path)) { return; }
            string section = "";
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]")) { section = line.Substring(1, line.Length - 2); }
                else if (equals > 0 && !line.StartsWith(";")) { values[section + "]" + line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim(); }
            }
        }

        /// <summary>The value of the key in the section, or defaultvalue when it is absent or unreadable.</summary>
        public T GetValue<T>(string section, string name, T defaultvalue)
        {
            string value;
            if (!values.TryGetValue(section + "]" + name, out value)) { return defaultvalue; }
            try
            {
                return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), value, true) : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
            {
                return defaultvalue;
            }
        }
    }
}
