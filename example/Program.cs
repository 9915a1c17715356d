// The start: builds the first scene as the editor would, then passes each argument to NativeBridge as the native app's JSON.
using System.Reflection;
using AlvoMex.AssetBundles;
using UnityEngine;

var main = new GameObject("GameMain");
main.AddComponent<CMyConfig>();
main.AddComponent<CMySql>();
main.AddComponent<CoinManager>();
var gameMain = main.AddComponent<GameMain>();
var loader = main.AddComponent<LoadScenes>();
var bridge = main.AddComponent<NativeBridge>();
typeof(NativeBridge).GetField("gamemain", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(bridge, gameMain);
bridge.sceneloader = loader;
gameMain.onInitialized.AddListener(loader.InitializeLevel);
foreach (var json in args)
{
    bridge.UpdateNativeData(json);
    Engine.Step(0.02f);
    MobileNativeMessage.PressOK();
}
