/*
 * Relays to native code: it asks the NativeBridge in the scene, searched again on each access, to
 * initialize its level, and passes strings to the static NativeBridgeSendMessage of the named
 * class.
 */
using UnityEngine;

public class NativeBridgeHelper : MonoBehaviour
{
    private const string CLASS_NAME = "com.valsazo.unity.NativeBridge";

    private NativeBridge bridge
    {
        get { return GameObject.FindObjectOfType<NativeBridge>(); }
    }

    public void LoadBridgeScene()
    {
        if (bridge != null)
        {
            bridge.sceneloader.InitializeLevel();
        }
    }
    public void SendMessageToNative(string args)
    {
        NativeBridgeProxyPool.CallStatic(CLASS_NAME, "NativeBridgeSendMessage", args);
    }
}
