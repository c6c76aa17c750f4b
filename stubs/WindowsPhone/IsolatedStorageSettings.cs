// Stand-in for the phone's IsolatedStorageSettings: the app's settings, kept as JSON in a file of the
// app's isolated store and saved on each change, so that they outlive a run.
using System.Collections.Generic;
using System.Text.Json;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        private const string FileName = "ApplicationSettings.json";
        private static IsolatedStorageSettings applicationSettings;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private IsolatedStorageSettings()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(FileName))
                    return;
                // Only true, false and null come back with their type in this stub; any other
                // stored value is read back as its JSON text, unlike the phone's settings, which
                // restore the stored type.
                using (var stream = store.OpenFile(FileName, FileMode.Open))
                    foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(stream))
                        values[pair.Key] = pair.Value.ValueKind switch
                        {
                            JsonValueKind.True => true,
                            JsonValueKind.False => false,
                            JsonValueKind.Null => null,
                            _ => pair.Value.ToString()
                        };
            }
        }

        public static IsolatedStorageSettings ApplicationSettings
        {
            get { return applicationSettings ??= new IsolatedStorageSettings(); }
        }

        public object this[string key]
        {
            get { return values[key]; }
            // Saves at once in this stub, unlike the phone, which writes only on Save or when the
            // app exits.
            set { values[key] = value; Save(); }
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        /// <summary>
        /// Throws on a key already there.
        /// </summary>
        public void Add(string key, object value)
        {
            values.Add(key, value);
            Save();
        }

        public void Clear()
        {
            values.Clear();
            Save();
        }

        private void Save()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.OpenFile(FileName, FileMode.Create))
                JsonSerializer.Serialize(stream, values);
        }
    }
}
