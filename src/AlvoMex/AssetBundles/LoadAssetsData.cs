/*
 * Names one asset and the asset bundle that holds it, for LoadAssets.
 */
using System;

namespace AlvoMex.AssetBundles
{
    [Serializable]
    public class LoadAssetsData
    {
        public string AssetBundleName;
        public string AssetName;
    }
}
