// Stands in for the SmartLocalization library's LanguageManager: a small working replacement.
// It loads the chosen language's strings from a plain data file shipped with the game,
// Localization/<code>.txt beside the program (one "key=value" a line, "#" starts a comment line,
// "\n" in a value is a line break), and looks keys up. A key the language lacks reads as an
// empty string (the library gives no text for it; empty rather than null, since the callers
// append to and replace in the text), and the miss is printed.
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
    public class LanguageManager
    {
        private const string DefaultLanguage = "en";

        private static LanguageManager s_Instance;
        private static readonly object s_Lock = new object();

        private readonly Dictionary<string, Dictionary<string, string>> m_Loaded =
            new Dictionary<string, Dictionary<string, string>>();
        private string m_Language;
        private Dictionary<string, string> m_Texts = new Dictionary<string, string>();

        private LanguageManager()
        {
            ChangeLanguage(DefaultLanguage);
        }

        /// <summary>The one manager; made at first use with English loaded.</summary>
        public static LanguageManager Instance
        {
            get
            {
                lock (s_Lock)
                {
                    if (s_Instance == null)
                    {
                        s_Instance = new LanguageManager();
                    }
                    return s_Instance;
                }
            }
        }

        /// <summary>Loads the language with this code; a code with no file keeps the language loaded.</summary>
        public void ChangeLanguage(string languageCode)
        {
            if (string.IsNullOrEmpty(languageCode) || languageCode == m_Language)
            {
                return;
            }
            Dictionary<string, string> texts;
            if (!m_Loaded.TryGetValue(languageCode, out texts))
            {
                texts = Load(languageCode);
                if (texts == null)
                {
                    Console.WriteLine("LanguageManager: no texts for language '" + languageCode + "', keeping '" + m_Language + "'");
                    return;
                }
                m_Loaded[languageCode] = texts;
            }
            m_Language = languageCode;
            m_Texts = texts;
        }

        public string GetTextValue(string key)
        {
            string value;
            if (key != null && m_Texts.TryGetValue(key, out value))
            {
                return value;
            }
            Console.WriteLine("LanguageManager: no text for key '" + key + "' in language '" + m_Language + "'");
            return string.Empty;
        }

        private static Dictionary<string, string> Load(string languageCode)
        {
            if (languageCode.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || languageCode.Contains(".."))
            {
                return null;
            }
            string path = Path.Combine(AppContext.BaseDirectory, "Localization", languageCode + ".txt");
            if (!File.Exists(path))
            {
                return null;
            }
            Dictionary<string, string> texts = new Dictionary<string, string>();
            foreach (string rawLine in File.ReadAllLines(path))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                int equals = line.IndexOf('=');
                if (equals <= 0)
                {
                    continue;
                }
                string key = line.Substring(0, equals).Trim();
                string value = line.Substring(equals + 1).Trim().Replace("\\n", "\n");
                texts[key] = value;
            }
            return texts;
        }
    }
}
