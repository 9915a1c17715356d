/*
 * Holds a scene name and the asset bundle containing it, both settable at run time, and loads that
 * scene from the bundle when InitializeLevel runs. The false argument makes the scene replace the
 * current one rather than add to it.
 */
using AssetBundles;
using UnityEngine;

namespace AlvoMex.AssetBundles
{
    public class LoadScenes : MonoBehaviour
    {
        [SerializeField]
        private string sceneAssetBundle;
        [SerializeField]
        private string sceneName;

        public void SetAssetBundle(string name)
        {
            sceneAssetBundle = name;
        }

        public void SetName(string name)
        {
            sceneName = name;
        }

        public void InitializeLevel()
        {
            StartCoroutine(AssetBundleManager.LoadLevelAsync(sceneAssetBundle, sceneName, false));
        }
    }
}
