/*
 * Parses JSON into a static settings record shared through Instance, copies its values into the
 * game's main object and scene loader, then raises OnNativeDataUpdated. The object survives scene
 * loads.
 */
using System;
using UnityEngine;
using AlvoMex.UnityEventExtensions;
using AlvoMex.AssetBundles;

public class NativeBridge : MonoBehaviour {
    public class NativeData {
        public string AssetBundleServerURL;
        public string SceneAssetbundleName;
        public string SceneName;
        public string Other;
    }
    public SimpleEvent OnNativeDataUpdated;
    private static NativeData mNativeData = null;

    [SerializeField]
    private GameMain gamemain;
    public LoadScenes sceneloader;
    static Action cg;

    /// <summary>
    /// The parsed record replaces the previous one for every bridge, since the field is static.
    /// </summary>
    public void UpdateNativeData(string json) {
        mNativeData = JsonUtility.FromJson<NativeData>(json);
        ApplyNativeData();
    }
    private bool isFirst = true;
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
    public void ApplyNativeData() {
        // Without received data, a message is created whose completion quits the application, and
        // nothing is applied.
        if (Instance == null) {
            MobileNativeMessage msg = new MobileNativeMessage("Tip", "NativeData is null");
            msg.OnComplete += Application.Quit;
            return;
        }

        if (gamemain != null) {
            gamemain.AssetBundleServerURL = Instance.AssetBundleServerURL;
        }

        if (sceneloader != null) {
            sceneloader.SetAssetBundle(Instance.SceneAssetbundleName);
            sceneloader.SetName(Instance.SceneName);
        }
        OnNativeDataUpdated.Invoke();

       
        // The first apply only configures targets; each later one also reinitializes the level
        // with the new values.
        if (!isFirst && sceneloader != null)
        {
            sceneloader.InitializeLevel();
        }
        isFirst = false;
        
    }


    public static NativeData Instance {
        get {
            return mNativeData;
        }
    }
}
