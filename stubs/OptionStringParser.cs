// Stand-in for ORiN2.CAO.Provider.Utility.OptionStringParser, the middleware's option string
// parser, which can't be had here. It parses "Key=Value" pairs separated by commas; keys and
// values are trimmed and keys are matched without regard to case.
using System;
using System.Collections.Generic;

namespace ORiN2.CAO.Provider.Utility
{
    public class OptionStringParser
    {
        private readonly Dictionary<string, string> options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public OptionStringParser(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            foreach (string pair in text.Split(','))
            {
                int separator = pair.IndexOf('=');
                if (separator >= 0)
                {
                    options[pair.Substring(0, separator).Trim()] = pair.Substring(separator + 1).Trim();
                }
            }
        }

        /// <summary>
        /// The value of the key, or null when the key is absent.
        /// </summary>
        public string this[string key]
        {
            get
            {
                string value;
                return options.TryGetValue(key, out value) ? value : null;
            }
        }

        public bool ContainsKey(string key)
        {
            return options.ContainsKey(key);
        }

        public string GetOption(string key)
        {
            return this[key];
        }
    }
}
