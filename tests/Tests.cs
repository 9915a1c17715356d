/*
 * Tests the game's behaviours under xUnit on the Engine class. Before each test the constructor
 * resets the engine and PlayerPrefs, sends console output into output and points the bundle
 * manager at none/. Tests build GameObjects, call Engine.Step to run Start, Update, due Invoke
 * calls and any pending scene load, then press OK on pop-ups or call methods. Results are checked
 * with Said, which counts printed text, and with results, to which listeners append letters or
 * values in firing order.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AlvoMex.AssetBundles;
using AlvoMex.UnityEventExtensions;
using AssetBundles;
using MySql.Data.MySqlClient;
using RenderHeads.Media.AVProVideo;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static CMyConfig;
using static MediaHelper;
using static RenderHeads.Media.AVProVideo.MediaPlayerEvent;

// One class, so tests run one at a time: the engine and the singletons are static.
public class Tests
{
    /// <summary>
    /// Four folders up from the test run's working folder. The trailing slash matters because
    /// AssetBundleManager.Read joins URL and file name with no separator, giving
    /// …/stubs/bundles/manifest.
    /// </summary>
    static readonly string Bundles = Path.GetFullPath("../../../../stubs/bundles/");
    static readonly string Json = "{\"AssetBundleServerURL\":\"" + Bundles + "\",\"SceneAssetbundleName\":\"scenes\",\"SceneName\":\"Main\"}";
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Each listener appends one letter or value, so a single string comparison checks both which
    /// events fired and their order, as in UIU.
    /// </summary>
    string results = "";

    public Tests()
    {
        // Reset comes before SetOut, so the OnDestroy calls it sends to the previous test's
        // objects print into that test's writer, not this one's. It clears pending Invoke calls
        // and PlayerPrefs but leaves Engine.time running.
        Engine.Reset();
        Console.SetOut(output);
        // The bundle URL and manifest are static, so every test starts from none/ instead of
        // whatever an earlier test served. Only Pool switches to Bundles.
        Serve("none/");
    }

    /// <summary>
    /// Splitting on the text gives one more piece than there are matches, so "aXbX" split on X
    /// gives three pieces and a count of 2. Substrings count too, so a prefix matches every line
    /// that starts with it.
    /// </summary>
    int Said(string line) => output.ToString().Split(line).Length - 1;

    static void Serve(string url)
    {
        AssetBundleManager.SetSourceAssetBundleURL(url);
        AssetBundleManager.Initialize();
    }

    // Private serialized fields, set and read as the editor does.
    static FieldInfo Field(object o, string name)
    {
        // GetField returns no private field that a base class declares, hence the climb through
        // BaseType. A name found nowhere ends with t null and a NullReferenceException.
        for (var t = o.GetType(); ; t = t.BaseType)
            if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) is FieldInfo f) return f;
    }

    static void Set(object o, string name, object value) => Field(o, name).SetValue(o, value);

    static T Get<T>(object o, string name) => (T)Field(o, name).GetValue(o);

    T Track<T>(T o)
    {
        Get<SimpleEvent>(o, "UnlockSuccess").AddListener(() => results += "S");
        Get<SimpleEvent>(o, "UnlockFailed").AddListener(() => results += "F");
        return o;
    }

    // The first scene, wired as the example wires it.
    NativeBridge Scene()
    {
        var main = new GameObject("GameMain");
        var game = main.AddComponent<GameMain>();
        var loader = main.AddComponent<LoadScenes>();
        var bridge = main.AddComponent<NativeBridge>();
        Set(bridge, "gamemain", game);
        bridge.sceneloader = loader;
        game.onInitialized.AddListener(loader.InitializeLevel);
        game.onInitialized.AddListener(() => results += "I");
        bridge.OnNativeDataUpdated.AddListener(() => results += "U");
        return bridge;
    }

    [Fact]
    public void StartLoadsTheNativeAppsSceneAndReloadsItOnUpdate()
    {
        var bridge = Scene();
        bridge.UpdateNativeData(Json);
        // Step runs Start on the new behaviours and then completes the requested load in the same
        // call, because SceneManager.Finish runs last in Step.
        Engine.Step(0);
        Assert.Equal(1, Said("Scene loaded: Main"));
        bridge.UpdateNativeData(Json);
        Engine.Step(0);
        Assert.Equal(2, Said("Scene loaded: Main"));
        // U for each update and one I: the second update reloads Main without raising
        // onInitialized again.
        Assert.Equal("UIU", results);
    }

    [Fact]
    public void StartWaitsForTheNetworkAndQuitsOnNullData()
    {
        var bridge = Scene();
        Application.internetReachability = NetworkReachability.NotReachable;
        Engine.Step(0);
        // With the network still down, OK brings the network message up a second time. That gives
        // the count of 2 before the next OK lets start-up go on to I.
        MobileNativeMessage.PressOK();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        MobileNativeMessage.PressOK();
        Assert.Equal(2, Said("提示: 无法连接到网络..."));
        Assert.Equal("I", results);
        // FromJson returns null for the JSON literal null. The NewLine in the expected text checks
        // that Application.Quit is printed right after the pop-up line, once OK is pressed.
        bridge.UpdateNativeData("null");
        MobileNativeMessage.PressOK();
        Assert.Equal(1, Said("Tip: NativeData is null" + Environment.NewLine + "Application.Quit"));
    }

    [Fact]
    public void NativeBridgeHelperReloadsTheBridgeSceneAndCallsJava()
    {
        Scene().UpdateNativeData(Json);
        Engine.Step(0);
        var helper = new GameObject("helper").AddComponent<NativeBridgeHelper>();
        helper.LoadBridgeScene();
        helper.SendMessageToNative("hello");
        Engine.Step(0);
        Assert.Equal(2, Said("Scene loaded: Main"));
        Assert.Equal(1, Said("com.valsazo.unity.NativeBridge.NativeBridgeSendMessage(hello)"));
    }

    // The pool's children after Start and after each move: + Forward, - Backward.
    string Pool(bool loop, string moves, params string[] assets)
    {
        // Serves the bundle folder, whose models bundle these cases expect to list Cube and Sphere
        // but not Teapot.
        Serve(Bundles);
        var pool = new GameObject("pool").AddComponent<LoadAssetsPool>();
        pool.Loop = loop;
        pool.LoadAssetsDataPool = assets.Select(a => new LoadAssetsData { AssetBundleName = "models", AssetName = a }).ToArray();
        Engine.Step(0);
        // GetComponentsInChildren returns the pool's own Transform first, so Skip(1) leaves the
        // loaded children, inactive ones included.
        Func<string> children = () => string.Join(",", pool.GetComponentsInChildren<Transform>(true).Skip(1).Select(t => t.gameObject.name));
        var seen = children();
        foreach (var move in moves)
        {
            if (move == '+') pool.Forward(); else pool.Backward();
            seen += " " + children();
        }
        return seen;
    }

    [Fact]
    public void PoolStepsThroughItsAssetsWrappingOnlyWithLoopAndSkipsMissingOnes()
    {
        // With Loop on: Cube, then Backward wraps to Sphere, then Forward returns to Cube. One
        // child per state shows that the old clone goes before the new one comes.
        Assert.Equal("Cube(Clone) Sphere(Clone) Cube(Clone)", Pool(true, "-+", "Cube", "Sphere"));
        // With Loop off, Backward at Cube and the second Forward at Sphere stay put, so the states
        // read Cube, Cube, Sphere, Sphere.
        Assert.Equal("Cube(Clone) Cube(Clone) Sphere(Clone) Sphere(Clone)", Pool(false, "-++", "Cube", "Sphere"));
        // Teapot is not in models, so the lookup is logged, no asset comes back and the pool stays
        // empty.
        Assert.Equal("", Pool(true, "", "Teapot"));
    }

    void TryCode(string port, string code)
    {
        // Config values are filled before Step because they are taken in at Start, as
        // ConfigGivesValuesByKeyOnceStarted shows. Each call adds a fresh lock object, and its
        // CMySql's Start makes it the Singleton.
        var go = new GameObject("lock");
        var pairs = go.AddComponent<CMyConfig>().ConfigPairs;
        pairs[0].Value = "127.0.0.1";
        pairs[1].Value = pairs[2].Value = "test";
        pairs[4].Value = port;
        go.AddComponent<CMySql>();
        var codeLock = go.AddComponent<CodeLockBhvr>();
        // 7 is the product id of the row inserted below.
        Set(codeLock, "_lockId", 7UL);
        codeLock.code = code;
        Engine.Step(0);
        codeLock.Unlock();
    }

    [Fact]
    public void CodeLockRefusesWrongAndUsedUpCodesAndAnUnreachableServer()
    {
        MySqlHelper.ExecuteNonQuery("Server=127.0.0.1;Uid=test;Pwd=test;Database=appdb;",
            "INSERT INTO verification_code (code, productid, num) VALUES (@code, @productid, 0)",
            new MySqlParameter("@code", "spent"), new MySqlParameter("@productid", 7));
        // Pasted into query text, this code would match every row, so its refusal as a wrong code
        // shows the lock does not build its query that way.
        TryCode("3306", "nope' OR '1'='1");
        TryCode("3306", "spent");
        // Port 1 has no MySQL server, so the connection fails and the lock reports that the unlock
        // server cannot be reached.
        TryCode("1", "spent");
        Assert.Equal(1, Said("提示: 解锁失败，错误的解锁码:nope' OR '1'='1"));
        Assert.Equal(1, Said("提示: 解锁失败，剩余解锁次数不足."));
        Assert.Equal(1, Said("提示: 解锁失败，无法连接到解锁服务器."));
        Assert.Equal(0, PlayerPrefs.GetInt("unlock_7", 0));
    }

    [Fact]
    public void LockOpensOnlyWhenUnlockedBefore()
    {
        var first = Track(new GameObject("lock").AddComponent<LockBhvr>());
        Engine.Step(0);
        first.Unlock();
        Track(new GameObject("lock").AddComponent<LockBhvr>());
        Engine.Step(0);
        Assert.Equal("FS", results);
    }

    [Fact]
    public void CoinHelperShowsTheBalanceAddsCoinsAndRefusesBadChanges()
    {
        var go = new GameObject("coins");
        go.AddComponent<CoinManager>().coin_ids = new ulong[] { 1 };
        var helper = Track(go.AddComponent<CoinHelper>());
        helper.coin_id = 1;
        Get<StringEvent>(helper, "OnStart").AddListener(value => results += value);
        Engine.Step(0);
        helper.ModifyCoin(5);
        helper.Start();
        helper.ModifyCoin(-6);
        PlayerPrefs.SetString("coin_1", "100");
        helper.ModifyCoin(1);
        helper.coin_id = 2;
        helper.ModifyCoin(1);
        // Step shows 0 through OnStart; +5 succeeds (S); a second Start shows 5; -6 would leave -1
        // (F); coin_1 set to 100 without its check reads as tampered (F); coin 2 is not in
        // coin_ids (F).
        Assert.Equal("0S5FFF", results);
        Assert.Equal(1, Said("提示: 资源不足。"));
        Assert.Equal(1, Said("警告: 非法篡改数据."));
        Assert.Equal(1, Said("错误: 货币类型异常:2"));
    }

    [Fact]
    public void CoinLockStaysLockedWithTooFewCoinsOrAnUnknownCoin()
    {
        var go = new GameObject("shop");
        go.AddComponent<CoinManager>().coin_ids = new ulong[] { 1 };
        var coinLock = Track(go.AddComponent<CoinLockBhvr>());
        // The balance of 0 cannot cover the price of 3, and coin 9 is not in coin_ids, so each
        // Unlock fails and shows its own message.
        Set(coinLock, "coin_id", 1UL);
        Set(coinLock, "price", 3L);
        Engine.Step(0);
        coinLock.Unlock();
        Set(coinLock, "coin_id", 9UL);
        coinLock.Unlock();
        Assert.Equal("FFF", results);
        Assert.Equal(1, Said("提示: 资源不足。"));
        Assert.Equal(1, Said("错误: 货币类型异常:9"));
    }

    [Fact]
    public void ConfigGivesValuesByKeyOnceStarted()
    {
        var config = new GameObject("config").AddComponent<CMyConfig>();
        Assert.Equal("", config.GetValue(KeyCode.DBName));
        Engine.Step(0);
        Assert.Equal("appdb", config.GetValue(KeyCode.DBName));
    }

    ProductCover Cover(string name)
    {
        var go = new GameObject(name);
        // Text is added first so that ProductCover's private NameText can point at it, and the
        // search compares against that text.
        go.AddComponent<Text>().text = name;
        var cover = go.AddComponent<ProductCover>();
        Set(cover, "NameText", go.GetComponent<Text>());
        return cover;
    }

    [Fact]
    public void SearchHidesCoversWhoseNameLacksTheText()
    {
        var apple = Cover("Apple");
        var banana = Cover("Banana");
        var input = new GameObject("search").AddComponent<InputField>();
        input.gameObject.AddComponent<ProductSearch>();
        Engine.Step(0);
        // Setting text raises onValueChanged. App is found in Apple but not in Banana, so only
        // Banana is hidden, and an empty text shows every cover again.
        input.text = "App";
        Assert.True(apple.gameObject.activeSelf);
        Assert.False(banana.gameObject.activeSelf);
        input.text = "";
        Assert.True(banana.gameObject.activeSelf);
        // Destroy sends OnDestroy at once, which takes Apple out of the shared list. The list must
        // then hold only Banana, so covers from earlier tests must already have left it when Reset
        // destroyed them.
        GameObject.Destroy(apple.gameObject);
        Assert.Equal(new[] { banana }, ProductManager.Instance.ProductCovers);
    }

    StringEvent Say(string tag)
    {
        var e = new StringEvent();
        e.AddListener(value => results += tag + value + " ");
        return e;
    }

    [Fact]
    public void MediaHelperReportsTimeSeeksAndPassesPlayerEvents()
    {
        var media = new GameObject("video").AddComponent<MediaHelper>();
        var player = media.GetComponent<MediaPlayer>();
        media.OnValueSet.Add(new ValueEntry { code = EventCode.OnTimeUsed, callback = Say("used ") });
        media.OnValueSet.Add(new ValueEntry { code = EventCode.OnTimeTotal, callback = Say("of ") });
        media.OnStatusChanged.Add(new Entry { code = EventType.Error, callback = Say("") });
        media.OnStatusChanged.Add(new Entry { code = EventType.Started, callback = Say("") });
        media.OnProgress.AddListener(p => results += p + " ");
        // 3722000 ms is 3722 s, over an hour, so the total shows as 1:02:02. The seek to 1861000
        // ms is 1861 s, shown as 31:01, which is also 0.5 of the length.
        player.DurationMs = 3722000;
        player.Seek(1861000);
        Engine.Step(0);
        // 0.25 × 3722000 = 930500 ms is the new position, and OnProgress stays silent, since 0.25
        // never shows up in results.
        media.Progress = 0.25f;
        // Only the Error entry matches this event, so LoadFailed is added and the Started entry
        // stays silent.
        player.Events.Invoke(player, EventType.Error, ErrorCode.LoadFailed);
        Assert.Equal("used 31:01 of 1:02:02 0.5 LoadFailed ", results);
        Assert.Equal(930500, player.GetCurrentTimeMs());
    }

    [Fact]
    public void AudioHelperPlaysTheNamedClipAndNothingForAnUnknownName()
    {
        var audio = new GameObject("audio").AddComponent<AudioHelper>();
        audio.clips = new[] { new AudioClip { name = "click" }, new AudioClip { name = "coin" } };
        audio.PlayAudio("coin");
        audio.PlayAudio("bell");
        Assert.Equal(1, Said("AudioSource.PlayOneShot: coin"));
        // bell is not among the clips, so its call printed nothing: the prefix count of 1 shows
        // only coin played.
        Assert.Equal(1, Said("AudioSource.PlayOneShot"));
    }

    [Fact]
    public void ApplyShaderGivesInactiveRenderersTheEnginesShader()
    {
        var model = new GameObject("model");
        var part = new GameObject("part");
        part.transform.SetParent(model.transform);
        // The renderer sits on an inactive child, so ApplyShader must reach inactive objects. A
        // different Shader with the same name shows the material's shader was looked up again by
        // name.
        part.SetActive(false);
        var shader = new Shader { name = "Standard" };
        var renderer = part.AddComponent<Renderer>();
        renderer.sharedMaterial = new Material { shader = shader };
        model.AddComponent<ApplyShader>();
        Engine.Step(0);
        Assert.NotSame(shader, renderer.sharedMaterial.shader);
        Assert.Equal("Standard", renderer.sharedMaterial.shader.name);
    }

    [Fact]
    public void CloneCopiesSourceUnderTargetActiveAtZero()
    {
        var source = new GameObject("source");
        source.SetActive(false);
        source.transform.localPosition = new Vector3 { x = 1 };
        var target = new GameObject("target");
        var clone = new GameObject("cloner").AddComponent<CloneBhvr>();
        clone.source = source.transform;
        clone.target = target.transform;
        Engine.Step(0);
        // The copy is named source(Clone), is active and has local position zero, though source
        // was inactive at x 1.
        clone.Execute();
        var copy = target.transform.GetChild(0).gameObject;
        Assert.Equal("source(Clone)", copy.name);
        Assert.True(copy.activeSelf);
        Assert.Equal(Vector3.zero, copy.transform.localPosition);
    }

    [Fact]
    public void DelayTriggerFiresOnceAfterItsDelay()
    {
        new GameObject("delay").AddComponent<DelayTrigger>().OnTrigger.AddListener(() => results += "T");
        // Nothing at 1.9 s; by 2.1 s it has fired, and 5 more seconds add no second T. Invoke
        // times are relative to Engine.time, which Reset does not clear.
        Engine.Step(1.9f);
        Assert.Equal("", results);
        Engine.Step(0.2f);
        Engine.Step(5);
        Assert.Equal("T", results);
    }

    [Fact]
    public void DestroyChildrenRemovesEveryChild()
    {
        var parent = new GameObject("parent");
        new GameObject("a").transform.SetParent(parent.transform);
        new GameObject("b").transform.SetParent(parent.transform);
        // No Step is needed, since Destroy detaches each child at once.
        parent.AddComponent<DestroyChildren>().Execute();
        Assert.Equal(0, parent.transform.childCount);
    }

    [Fact]
    public void DontDestroyOnLoadLeavesItsParentAndSurvivesASceneLoad()
    {
        var parent = new GameObject("parent");
        parent.AddComponent<DestroyChildren>();
        var child = new GameObject("child");
        child.transform.SetParent(parent.transform);
        child.AddComponent<DontDestroyOnLoad>();
        // Engine.Drop only looks at root objects, so child survives the load only once it has left
        // parent and is marked to keep. parent and its DestroyChildren are destroyed.
        Engine.Step(0);
        SceneManager.LoadScene("Main");
        Engine.Step(0);
        Assert.Null(child.transform.parent);
        Assert.Null(GameObject.FindObjectOfType<DestroyChildren>());
        Assert.NotNull(GameObject.FindObjectOfType<DontDestroyOnLoad>());
    }

    [Fact]
    public void InAppBrowserOpenerOpensItsPageAndClearsTheCache()
    {
        var opener = new GameObject("browser").AddComponent<InAppBrowserOpener>();
        opener.OnButtonClicked();
        opener.OnClearCacheClicked();
        Assert.Equal(1, Said("InAppBrowser.OpenURL: http://www.google.com"));
        Assert.Equal(1, Said("InAppBrowser.ClearCache"));
    }

    [Fact]
    public void SceneTransitionLoadsItsScene()
    {
        var transition = new GameObject("transition").AddComponent<Ricimi.SceneTransition>();
        transition.scene = "Main";
        transition.PerformTransition();
        Engine.Step(0);
        Assert.Equal(1, Said("Scene loaded: Main"));
    }

    [Fact]
    public void TapFiresTheTriggerAndTheModelsOnTap()
    {
        var model = new GameObject("model");
        model.AddComponent<TapGestureTrigger>().OnTap.AddListener(() => results += "T");
        model.AddComponent<ModelBhvr>().onTap.AddListener(() => results += "M");
        Engine.Step(0);
        // TapGesture came in while the two behaviours were added. Tap raises Tapped, giving T from
        // the trigger, then sends OnTap, giving M from the model.
        model.GetComponent<TapGesture>().Tap();
        Assert.Equal("TM", results);
    }
}
