// Stand-in for Firebase Remote Config (Firebase.RemoteConfig): the values are read from
// remote_config.json beside the program; an unknown key gives "", as Firebase does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        public string StringValue { get; internal set; }
    }

    public static class FirebaseRemoteConfig
    {
        internal static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??=
            JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "remote_config.json")));

        public static ConfigValue GetValue(string key) =>
            new ConfigValue { StringValue = Values.TryGetValue(key, out string v) ? v : "" };

        /// <summary>For tests: a value as the server would send it.</summary>
        public static void SetValue(string key, string value) => Values[key] = value;
    }
}
