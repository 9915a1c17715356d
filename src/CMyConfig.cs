/*
 * Holds inspector-editable configuration pairs, copies them into a dictionary on Start and
 * publishes the instance as Singleton for lookups by enum key. Until Start runs, Singleton is not
 * set by this instance and the dictionary is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class CMyConfig : MonoBehaviour
{
    [System.Serializable]
    public struct ConfigPair
    {
        public KeyCode Key;
        public string Value;

        public ConfigPair(KeyCode key, string val)
        {
            this.Key = key;
            this.Value = val;
        }

    }

    /// <summary>
    /// Default pairs, which the inspector can replace; KeyCode here is the nested enum, not
    /// UnityEngine.KeyCode.
    /// </summary>
    public ConfigPair[] ConfigPairs = new ConfigPair[]{
        new ConfigPair(CMyConfig.KeyCode.DBUrl, "db.example"),
        new ConfigPair(CMyConfig.KeyCode.DBUID, "<DB_USER>"),
        new ConfigPair(CMyConfig.KeyCode.DBPwd, "<DB_PASSWORD>"),
        new ConfigPair(CMyConfig.KeyCode.DBName, "appdb"),
        new ConfigPair(CMyConfig.KeyCode.DBPort, "3307"),
        new ConfigPair(CMyConfig.KeyCode.DownloadUrl, "http://download.example/ardown/learnbox.html"),
        new ConfigPair(CMyConfig.KeyCode.AppVersion, "0.0.1")
    };
    Dictionary<KeyCode, string> ConfigDictionary = new Dictionary<KeyCode, string>();

    /// <summary>
    /// Inside this class this enum hides UnityEngine.KeyCode.
    /// </summary>
    public enum KeyCode
    {
        DBUrl, DBUID, DBPwd, DBName, DBPort,AppVersion,DownloadUrl
    }

    /// <summary>
    /// The last instance whose Start has run holds this.
    /// </summary>
    public static CMyConfig Singleton { get; private set; }

    /// <summary>
    /// Returns an empty string for a key that has no pair.
    /// </summary>
    public string GetValue(KeyCode key)
    {
        if (ConfigDictionary.ContainsKey(key))
        {
            return ConfigDictionary[key];
        }
        return string.Empty;
    }

    // Use this for initialization
    void Start()
    {
        Singleton = this;
        if (ConfigPairs != null)
        {
            if (ConfigPairs.Length > 0)
            {
                foreach (var pair in ConfigPairs)
                {
                    // Indexer assignment means a duplicate key keeps the later value.
                    ConfigDictionary[pair.Key] = pair.Value;
                }
            }
        }
    }

}
