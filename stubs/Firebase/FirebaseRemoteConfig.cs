// Stands in for Firebase Remote Config, which reads values that the game's makers set on a
// server. There is no server here: every value is the game's in-app default, or empty (false, "",
// 0) when it has none, unless the player (the host) or a test sets it with SetValue.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Firebase.RemoteConfig
{
    /// <summary>One remote value, read as the type the caller wants.</summary>
    public class ConfigValue
    {
        private readonly string m_Value;

        internal ConfigValue(string value)
        {
            m_Value = value ?? string.Empty;
        }

        public string StringValue
        {
            get { return m_Value; }
        }

        /// <summary>"true", "1", "yes", "y" and "on" (any case) are true; anything else is false.</summary>
        public bool BooleanValue
        {
            get
            {
                switch (m_Value.Trim().ToLowerInvariant())
                {
                    case "true":
                    case "1":
                    case "yes":
                    case "y":
                    case "on":
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>The value as a whole number, or 0 when it is not one.</summary>
        public long LongValue
        {
            get
            {
                long result;
                if (long.TryParse(m_Value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }
                return 0;
            }
        }
    }

    public static class FirebaseRemoteConfig
    {
        private static readonly Dictionary<string, string> s_Values = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> s_Defaults = new Dictionary<string, string>();

        /// <summary>The game's in-app values, read while nothing else is set for a key.</summary>
        public static void SetDefaults(IDictionary<string, object> defaults)
        {
            lock (s_Values)
            {
                foreach (KeyValuePair<string, object> pair in defaults)
                    s_Defaults[pair.Key] = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
            }
        }

        public static ConfigValue GetValue(string key)
        {
            return GetValue(key, null);
        }

        /// <summary>The namespace is not used: there is one set of values here.</summary>
        public static ConfigValue GetValue(string key, string configNamespace)
        {
            string value;
            lock (s_Values)
            {
                if (key == null || (!s_Values.TryGetValue(key, out value) && !s_Defaults.TryGetValue(key, out value)))
                {
                    value = string.Empty;
                }
            }
            return new ConfigValue(value);
        }

        /// <summary>
        /// The host's or a test's part, in place of the server: sets a value; null removes it, so
        /// that it reads empty again.
        /// </summary>
        public static void SetValue(string key, string value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            lock (s_Values)
            {
                if (value == null)
                {
                    s_Values.Remove(key);
                }
                else
                {
                    s_Values[key] = value;
                }
            }
        }
    }
}
