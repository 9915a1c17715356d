// Stand-in for the asset-bundle manager plug-in (AssetBundles): reads plain-text bundles from the server URL.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetBundles
{
    public class AssetBundleLoadOperation : IEnumerator
    {
        internal GameObject asset;
        public object Current => null;
        public bool MoveNext() => false;
        public void Reset() { }
        public T GetAsset<T>() where T : UnityEngine.Object => asset as T;
    }

    public static class AssetBundleManager
    {
        static string url;
        static string[] bundles;

        public static void SetSourceAssetBundleURL(string absolutePath) => url = absolutePath;

        // The manifest lists the bundles, a bundle its assets and scenes, one a line.
        public static AssetBundleLoadOperation Initialize()
        {
            bundles = Read("manifest");
            return new AssetBundleLoadOperation();
        }

        // A listed asset comes back as a new GameObject of that name: prefabs need the engine.
        public static AssetBundleLoadOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            return new AssetBundleLoadOperation { asset = Holds(assetBundleName, assetName) ? new GameObject(assetName) : null };
        }

        public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive)
        {
            if (Holds(assetBundleName, levelName)) SceneManager.LoadScene(levelName);
            return new AssetBundleLoadOperation();
        }

        static bool Holds(string bundle, string name)
        {
            if (bundles != null && bundles.Contains(bundle) && Read(bundle)?.Contains(name) == true) return true;
            Debug.LogError("AssetBundleManager: " + name + " is not in bundle " + bundle);
            return false;
        }

        // http, file:// or a folder path; null when the file is not there.
        static string[] Read(string file)
        {
            try
            {
                var path = url + file;
                var text = path.StartsWith("http") ? new HttpClient().GetStringAsync(path).Result : File.ReadAllText(path.Replace("file://", ""));
                return text.Split('\n').Select(l => l.Trim()).ToArray();
            }
            catch (Exception e)
            {
                Debug.LogError("AssetBundleManager: " + e.Message);
                return null;
            }
        }
    }
}
