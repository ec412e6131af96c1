/*
 * Parses the process command line once into a dictionary of lowercase keys and their values, and
 * caches it for later calls. Each key must start with '-'; the argument after it becomes its value
 * unless that argument also starts with '-', in which case the key is stored with "true".
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Tallowmere2
{
    public class CommandLineArgumentImporter
    {
        static Dictionary<string, string> Dict;
        public static Dictionary<string, string> ImportArguments()
        {
            // Later calls return the cached dictionary without reading the arguments again.
            if (Dict != null) return Dict;
            string[] args = Environment.GetCommandLineArgs();
            if (args.Length == 0) return null;

            Dict = new Dictionary<string, string>();
            // Index 0 is the program path and is skipped; n moves on by one for a switch or a
            // skipped token and by two for a key with a value. Example: -Width 800 -windowed gives
            // width=800 and windowed=true.
            for (int n = 1; n < args.Length;)
            {
                // Discern the key.
                string key = args[n].ToLower();
                // A token without a leading '-', or a lone '-', is skipped and flagged in the
                // local settings when an App exists.
                if (key.Length < 2 || key.Substring(0, 1) != "-")
                {
                    Debug.LogWarning("WARNING: CommandLineArgumentImporter.ImportArguments: Skipping argument: " + key +  "; key does not start with `-`");
                    var app = Tallowmere2.App.Global;
                    if (app)
                        app.localSettings.commandLineArgumentImporter_skippedAnArgument = true;
                    n++;
                    continue;
                }
                else key = key.Substring(1);

                // Discern whether this key has no value (just a switch) or not.
                int valueIndex = n + 1;
                bool hasValue;
                string value = "true";
                if (valueIndex < args.Length)
                {
                    value = args[valueIndex];
                    // A following token that starts with '-', such as -5, is read as the next key
                    // rather than as a value.
                    if (Has.Length(value) && value.Substring(0, 1) == "-") hasValue = false;
                    else hasValue = true;
                }
                else hasValue = false;
                if (hasValue) n+= 2;
                else
                {
                    n++;
                    value = "true";
                }

                // Assign it to the dictionary.
                Debug.Log("CommandLineArgumentImporter.ImportArguments: Importing argument: " + key + " = " + value);
                // A repeated key keeps the last value given.
                if (Dict.ContainsKey(key))
                    Dict[key] = value;
                else
                    Dict.Add(key, value);
            }

            return Dict;
        }
    }
}
