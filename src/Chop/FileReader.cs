using System;
using System.Collections.Generic;
using System.Linq;

namespace Chop
{
    /// <summary>
    /// The class that reads our configuration files.
    /// </summary>
    public class FileReader
    {
        /// <summary>
        /// The path to our file.
        /// </summary>
        private readonly string _filePath;
        /// <summary>
        /// Dictionary that holds the keys and value of the settings files.
        /// </summary>
        private readonly Dictionary<string, string> _values;

        /// <summary>
        /// A constructor that will fill the dictionary with its files.
        /// </summary>
        /// <param name="FilePath">The path to our file.</param>
        public FileReader(string FilePath)
        {
            _filePath = FilePath;
            _values = new Dictionary<string, string>();
            var lines = System.IO.File.ReadAllLines(_filePath);

            foreach (var line in lines)
            {
                // Lines are split on single quotes, so a setting is written as key='value';
                // everything after the second quote is ignored.
                var split = line.Split(new[] { '\'' });

                // A '#' anywhere before the first quote marks the line as a comment, and lines
                // without a quote are skipped.
                if (split.Length > 1 && !split[0].Contains('#'))
                {
                    // The last character before the quote is dropped, so "socket.port='30000'"
                    // yields key "socket.port" and value "30000". A key that appears again, such
                    // as one added by AddValue, takes the later value.
                    var key = split[0].Substring(0, split[0].Length-1).Replace(@"\'", @"'"); ;
                    var value = split[1].Replace(@"\'", @"'");
                    _values[key] = value;
                }
            }
        }

        /// <summary>
        /// Reads a value from a certain key in our file.
        /// </summary>
        /// <param name="key">Our key which we gonna read.</param>
        public string ReadValue(string key)
        {
            // This rereads the file; the value is what follows the first '=', without the quotes
            // of the format parsed in the constructor.
            var lines = System.IO.File.ReadAllLines(_filePath);
            return lines.Where(line => line.Contains('=')).Where(line => line.Split(new[] { '=' })[0] == key).Select(line => line.Split(new[] { '=' }, 2)[1].Trim('\'')).FirstOrDefault();
        }

        /// <summary>
        /// Writes a value to a certain key in our file.
        /// </summary>
        /// <param name="key">Our key which we gonna write.</param>
        /// <param name="value">Our value which we gonna fill in.</param>
        public void EditValue(string key, string value)
        {
            var lines = System.IO.File.ReadAllLines(_filePath);

            for (var i = 0; i < lines.Length; i++)
            {
                if (lines[i].Contains('='))
                {
                    // Split in two at the first '=', so anything after a second '=' is kept; the
                    // new value is written quoted, as the constructor reads it.
                    var split = lines[i].Split(new[] { '=' }, 2);
                    if (split[0] == key) split[1] = "'" + value + "'";
                    lines[i] = split[0] + '=' + split[1];
                }
            }

            System.IO.File.WriteAllLines(_filePath, lines);
        }

        /// <summary>
        /// Adds a value to a file.
        /// </summary>
        public void AddValue(string key, string value)
        {
            // A newline is written before the entry, so the file must not already end with a blank
            // line or an empty line builds up.
            System.IO.File.AppendAllText(_filePath, Environment.NewLine + key + "='" + value + "'");
        }

        /// <summary>
        /// Gets the value as a string value.
        /// </summary>
        /// <param name="key">The key which will be looked up.</param>
        public string GetString(string key)
        {
            // Returns null for a missing key, so callers that parse the result must handle that.
            if (_values.ContainsKey(key))
                return _values[key];

            return null;
        }

        /// <summary>
        /// Gets the value as a integer value.
        /// </summary>
        /// <param name="key">The key which will be looked up.</param>
        public int GetInt(string key)
        {
            // int.Parse throws on a missing key or non-numeric text; Main's catch turns that into
            // a shutdown.
            return int.Parse(GetString(key));
        }

        /// <summary>
        /// Gets the value as a boolean value.
        /// </summary>
        /// <param name="key">The key which will be looked up.</param>
        public bool GetBoolean(string key)
        {
            // Only the value 1 counts as true; any other number is false.
            return GetInt(key) == 1;
        }
    }
}
