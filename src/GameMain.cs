/***
 * 
 *  Manager the game init and start.
 * 
 * 
 */
using AlvoMex.UnityEventExtensions;
using System.Collections;
using UnityEngine;

using AssetBundles;

/// <summary>
/// Once the device reports network reachability, points AssetBundleManager at AssetBundleServerURL,
/// waits for the initialization coroutine when one is returned, then fires onInitialized. Without a
/// network it shows a message and calls Start again when that message completes, so it keeps
/// retrying until reachable. SetAssetBundleServerURL affects loading only if it is called before
/// Initialize runs, because the address is read there.
/// </summary>
public class GameMain : MonoBehaviour
{
    public string LocalAssetBundleServerURL = @"http://192.168.1.99/AssetBundles/";
    public string DevAssetBundleServerURL = @"http://dev-assets.example/AssetBundles/";
    public string AssetBundleServerURL;
    public SimpleEvent onInitialized;

    public void SetAssetBundleServerURL(string newUrl)
    {
        AssetBundleServerURL = newUrl;
    }
	void Start () {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(Initialize());
        }else
        {
            var msg = new MobileNativeMessage("提示", "无法连接到网络...");
            msg.OnComplete += Start;
        }
    }

	protected IEnumerator Initialize(){
	    // Initialize AssetBundle
        AssetBundleManager.SetSourceAssetBundleURL(AssetBundleServerURL);
        var request = AssetBundleManager.Initialize();
        if (request != null)
            yield return StartCoroutine(request);
        if(onInitialized!=null)
            onInitialized.Invoke();
    }

    // Update is called once per frame
    void Update()
    {
    }

}
