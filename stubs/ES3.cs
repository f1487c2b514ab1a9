// Stand-in for Easy Save 3 (ES3 key/value file store, ES3AutoSaveMgr): written from the game's callers.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace ES3Internal
{
    public static class ES3File
    {
        public static string FilePath => Path.Combine(Application.persistentDataPath, "SaveFile.es3");
        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        });

        public static JObject Read()
        {
            var p = FilePath;
            if (!File.Exists(p)) return new JObject();
            var txt = File.ReadAllText(p);
            return string.IsNullOrWhiteSpace(txt) ? new JObject() : JObject.Parse(txt);
        }

        public static void Write(JObject data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, data.ToString(Formatting.Indented));
        }

        public static JToken ToToken<T>(T value) => value == null ? JValue.CreateNull() : JToken.FromObject(value, serializer);
        public static T FromToken<T>(JToken token) => token.ToObject<T>(serializer);
    }
}

public static class ES3
{
    public static void Save<T>(string key, T value)
    {
        var data = ES3Internal.ES3File.Read();
        data[key] = ES3Internal.ES3File.ToToken(value);
        ES3Internal.ES3File.Write(data);
    }

    public static T Load<T>(string key)
    {
        var data = ES3Internal.ES3File.Read();
        if (!data.TryGetValue(key, out var tok))
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"SaveFile.es3\".");
        return ES3Internal.ES3File.FromToken<T>(tok);
    }

    public static bool KeyExists(string key) => ES3Internal.ES3File.Read().ContainsKey(key);
}

/// <summary>
/// Empty in this stub, so nothing saves on its own; the Easy Save 3 component of this name runs the
/// asset's auto-save.
/// </summary>
public class ES3AutoSaveMgr : MonoBehaviour { }
