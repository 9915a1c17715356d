/*
 * Keeps a cursor into an array of asset descriptions and, on Start, Forward and Backward, clears
 * this object's children and instantiates the entry at the cursor through the required LoadAssets
 * component. A cursor that leaves the array wraps to the other end when Loop is set and is held at
 * the nearest end otherwise. An empty or null pool makes every load do nothing.
 */
using UnityEngine;

namespace AlvoMex.AssetBundles
{
    [RequireComponent(typeof(LoadAssets))]
    [RequireComponent(typeof(DestroyChildren))]
    public class LoadAssetsPool : MonoBehaviour
    {
        [SerializeField]
        private int index;
        public bool Loop = true;
        public LoadAssetsData[] LoadAssetsDataPool;

        protected LoadAssets mLoadAssets
        {
            get { return GetComponent<LoadAssets>(); }
        }
       
        void Start() { LoadAssets(); }

        public void Backward()
        {
            index--;
            LoadAssets();
        }
        public void Forward()
        {
            index++;
            LoadAssets();
        }

        private void LoadAssets()
        {
            if (LoadAssetsDataPool == null || LoadAssetsDataPool.Length == 0) return;
            // With 3 entries and Loop set, Forward from 2 gives 3, which resets to 0, and Backward
            // from 0 gives -1, which becomes 2; with Loop off they stay at 2 and 0.
            if (index != 0 && index >= LoadAssetsDataPool.Length)
            {
                if (Loop)
                    JumpToFirstIndex();
                else
                    JumpToLastIndex();
            }
            if (index < 0)
            {
                if (Loop) JumpToLastIndex();
                else
                    JumpToFirstIndex();
            }
            // Old children go before the new entry is instantiated.
            GetComponent<DestroyChildren>().Execute();
            var data = LoadAssetsDataPool[index];
            mLoadAssets.InstantiateGameObject(data);
        }

        private void JumpToLastIndex()
        {
            if (LoadAssetsDataPool.Length == 0)
            {
                JumpToFirstIndex();
                return;
            }
            index = LoadAssetsDataPool.Length-1;
        }
        private void JumpToFirstIndex()
        {
            index = 0;
        }
    }
}
