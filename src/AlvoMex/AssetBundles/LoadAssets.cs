/*
 * Loads the prefab that a LoadAssetsData names from its asset bundle and places a copy under this
 * object. InstantiateGameObject starts the coroutine, which waits for the load request and adds
 * nothing when no asset comes back.
 */
using System.Collections;
using AssetBundles;
using UnityEngine;

namespace AlvoMex.AssetBundles
{
    public class LoadAssets : MonoBehaviour
    {
        public void InstantiateGameObject(LoadAssetsData data)
        {
            StartCoroutine(InstantiateGameObjectAsync(data));
        }

        protected IEnumerator InstantiateGameObjectAsync(LoadAssetsData data)
        {
            var request = AssetBundleManager.LoadAssetAsync(data.AssetBundleName, data.AssetName, typeof(GameObject));
            yield return StartCoroutine(request);
            var prefab = request.GetAsset<GameObject>();
            if (prefab != null)
            {
                // Passing false keeps the prefab's own position values as local ones under this
                // object.
                Instantiate(prefab).transform.SetParent(transform, false);
            }
        }
    }
}
