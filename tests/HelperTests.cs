/*
 * Exercises shared helpers inside a TestGame: TimeCenter delays and countdowns, Utils conversions,
 * file access and UI extension methods, Misc child lookup and parsing, string, list and GameObject
 * pools, ResourcesManager loading, the UIManager panel lifecycle, red dots, NetWorks parsing, the
 * Gradient mesh effect and the NetCore ciphers. Timed checks advance the game with Wait and place
 * each expected firing between two waits. Log captures Debug output and Ui builds bare UI objects
 * for these checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class HelperTests
{
    /// <summary>What Debug.Log* writes while the action runs (the game turns logging off).</summary>
    public static string Log(Action action)
    {
        var old = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        Debug.unityLogger.logEnabled = true;
        try { action(); }
        finally { Console.SetError(old); Debug.unityLogger.logEnabled = false; }
        return log.ToString();
    }

    public static GameObject Ui(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // The RectTransform makes the object a UI element; a null parent leaves it at the scene
        // root.
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    [Fact]
    public void TimeCenterRunsDelaysCountDownsAndCancels()
    {
        using var game = new TestGame();
        var tc = SingletonBase<TimeCenter>.Instance;
        int once = 0, loops = 0, ranged = 0, cancelled = 0;
        // A 1 second delay has not fired by 0.9 s, has fired once by 2.9 s, and its task is gone
        // afterwards.
        int id = this.Delay(1f, () => once++);
        game.Wait(0.9f);
        Assert.Equal(0, once);
        game.Wait(2f);
        Assert.Equal(1, once);
        Assert.False(tc.HasTask(id));
        // A null callback is still accepted, and its task still ends.
        int bare = this.Delay(0.5f, null);
        game.Wait(1f);
        Assert.False(tc.HasTask(bare));

        int cd = this.CountDown(0.5f, () => loops++, 3);
        game.Wait(0.6f);
        // After the first of three 0.5 s loops fires, 2 loops remain.
        Assert.Equal(2, tc.GetLoopCount(cd));
        // Created with 3 and 2, the loop count reads 5 at once, yet the callback runs 3 times in
        // all.
        int fromMin = this.CountDown(0.2f, () => ranged++, 3, 2);
        Assert.Equal(5, tc.GetLoopCount(fromMin));
        game.Wait(2f);
        Assert.Equal(3, loops);
        Assert.Equal(3, ranged);
        Assert.False(tc.HasTask(cd) || tc.HasTask(fromMin));

        UnityAction action = () => cancelled++;
        int byId = this.Delay(0.5f, () => cancelled++);
        this.Delay(0.5f, action);
        // Cancelling by id or by the action delegate returns true once and false when nothing is
        // left to cancel.
        Assert.True(this.CancelDelay(byId));
        Assert.False(this.CancelDelay(byId));
        Assert.True(this.CancelDelay(action));
        Assert.False(this.CancelDelay(action));
        game.Wait(1f);
        Assert.Equal(0, cancelled);

        int fast = this.Delay(10f, () => once++);
        // At double speed the 10 s delay fires between 4.5 and 5.5 s.
        Assert.True(tc.TimeAcceleration(fast, 2));
        game.Wait(4.5f);
        Assert.Equal(1, once);
        game.Wait(1f);
        Assert.Equal(2, once);

        int ahead = this.Delay(4f, () => once++);
        // Moving current time past the 4 s target does not fire at once; the next tick does.
        Assert.True(tc.AddCurrentTime(ahead, 5));
        Assert.Equal(5f, tc.GetCurrentTime(ahead));
        Assert.Equal(2, once);
        EngineHost.Tick();
        Assert.Equal(3, once);

        int later = this.Delay(1f, () => once++);
        Assert.True(tc.AddTargetTime(later, 2));
        // Adding 2 s to a 1 s target leaves 3 s, and it fires between 2.5 and 3.5 s.
        Assert.Equal(3, tc.GetRemainingTimeToInt(later));
        game.Wait(2.5f);
        Assert.Equal(3, once);
        game.Wait(1f);
        Assert.Equal(4, once);

        // For a finished task the getters return -1 and the changers return false.
        Assert.Equal(-1f, tc.GetCurrentTime(later));
        Assert.Equal(-1f, tc.GetTargetTime(later));
        Assert.Equal(-1f, tc.GetRemainingTime(later));
        Assert.Equal(-1, tc.GetRemainingTimeToInt(later));
        Assert.Equal(-1, tc.GetLoopCount(later));
        Assert.False(tc.TimeAcceleration(later, 2) || tc.AddCurrentTime(later, 1) || tc.AddTargetTime(later, 1));
    }

    [Fact]
    public void UtilsConvertsReadsWritesTintsAndResets()
    {
        using var game = new TestGame();
        // Below 1000 the number stays plain, 1500 gives 1.5k, 12345 gives 1.2w with one decimal,
        // 15000000 gives 1.5kw, and negatives stay plain.
        Assert.Equal("999", 999.CoinToUnitCoin());
        Assert.Equal("1.5k", 1500.CoinToUnitCoin());
        Assert.Equal("1.2w", 12345f.CoinToUnitCoin());
        Assert.Equal("1.5kw", 15000000d.CoinToUnitCoin());
        Assert.Equal("-12345", (-12345).CoinToUnitCoin());
        Assert.Equal(250d, "250".UnitCoinToCoin());
        Assert.Equal(3000d, "3k".UnitCoinToCoin());
        Assert.Equal(25000d, "2.5w".UnitCoinToCoin());
        Assert.Equal(15000000d, "1.5kw".UnitCoinToCoin());
        // UnitCoinToCoin reverses the units and returns 0 for text that is not a number.
        Assert.Equal(0d, "abc".UnitCoinToCoin());
        // GetInt keeps only the digits: "x1,200" gives 1200 and "-3.5" gives 35 with sign and
        // point dropped; no digits, or more than an int holds, gives 0.
        Assert.Equal(1200, "x1,200".GetInt());
        Assert.Equal(35, "-3.5".GetInt());
        Assert.Equal(0, "none".GetInt());
        Assert.Equal(0, "99999999999".GetInt());

        // Timestamps are milliseconds, so 86400000 apart is one day.
        long now = Utils.DateTimeToUnixTimestamp(DateTime.Now);
        // A local zone may have moved its offset by an hour since 1970.
        Assert.InRange(Math.Abs(now - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()), 0, 3601000);
        Assert.Equal(now, Utils.DateTimeToUnixTimestamp(Utils.UnixTimestampToDateTime(now)));
        Assert.Equal(TimeSpan.FromDays(1), Utils.UnixTimestampToDateTime(86400000) - Utils.UnixTimestampToDateTime(0));

        string file = Path.Combine(game.DataPath, "new", "a.txt");
        // CreateFile makes the missing directory, overwrites an existing file and returns the
        // path; for a directory path it returns null.
        Assert.Equal(file, Utils.CreateFile(file, Encoding.UTF8.GetBytes("first")));
        Assert.Equal(file, Utils.CreateFile(file, Encoding.UTF8.GetBytes("果园")));
        Assert.Equal("果园", Utils.ReadFile(file));
        Assert.Equal(Encoding.UTF8.GetBytes("果园"), Utils.ReadFileBytes(file));
        Assert.Null(Utils.CreateFile(game.DataPath, new byte[1]));
        // A missing file reads as "" as text but as null as bytes.
        Assert.Equal("", Utils.ReadFile(file + ".missing"));
        Assert.Null(Utils.ReadFileBytes(file + ".missing"));

        var button = Ui("Button").AddComponent<Image>().gameObject.AddComponent<Button>();
        var label = Ui("Label", button.transform).AddComponent<Text>();
        var under = Ui("Under", Ui("Plain", button.transform).transform).AddComponent<Image>();
        // With no arguments the button is disabled, its disabledColor set to white, and image and
        // label turned gray.
        button.SetInteractable();
        Assert.False(button.interactable);
        Assert.Equal(Color.white, button.colors.disabledColor);
        Assert.Equal(Color.gray, button.image.color);
        Assert.Equal(Color.gray, label.color);
        // Passing true, red and true colours the label red and gives it the UIGrey material.
        button.SetInteractable(true, Color.red, true);
        Assert.True(button.interactable);
        Assert.Equal(Color.red, label.color);
        Assert.Equal("UIGrey", label.material.name);
        // Plain true restores white and the default material, reaching an image two levels down as
        // well.
        button.SetInteractable(true);
        Assert.Equal(Color.white, label.color);
        Assert.Same(label.defaultMaterial, label.material);
        Assert.Equal(Color.white, under.color);

        var parent = new GameObject("Parent").transform;
        parent.position = new Vector3(5, 5, 5);
        parent.rotation = Quaternion.Euler(0, 0, 90);
        parent.localScale = Vector3.one * 2;
        var t = new GameObject("Child").transform;
        t.SetParent(parent);
        t.localPosition = Vector3.one;
        t.localRotation = Quaternion.Euler(30, 0, 0);
        t.localScale = Vector3.one * 3;
        // Reset sets world values, putting the child at the origin with identity rotation, so its
        // localPosition is not zero under the moved parent; scale becomes one.
        t.Reset();
        Assert.True(Vector3.Distance(t.position, Vector3.zero) < 1e-4f);
        Assert.True(Quaternion.Angle(t.rotation, Quaternion.identity) < 0.01f);
        Assert.True(Vector3.Distance(t.localPosition, Vector3.zero) > 1);
        Assert.Equal(Vector3.one, t.localScale);
        t.localScale = Vector3.one * 3;
        // ResetLocal zeroes the local values instead.
        t.ResetLocal();
        Assert.Equal(Vector3.zero, t.localPosition);
        Assert.Equal(Quaternion.identity, t.localRotation);
        Assert.Equal(Vector3.one, t.localScale);
    }

    [Fact]
    public void MiscFindsChildrenConvertsAndTellsCameraPoints()
    {
        using var game = new TestGame();
        var root = Ui("Root").transform;
        var a = Ui("A", root);
        var b = Ui("B", root);
        var off = Ui("C", a.transform, false);
        var c = Ui("C", b.transform);
        var d = Ui("D", b.transform);
        var deep = Ui("C", d.transform);
        var camera = d.AddComponent<Camera>();
        // findChild searches every depth and counts inactive objects: the first "C" found is the
        // inactive one under A, ahead of B's.
        Assert.Same(a, Misc.findChild(root, "A"));
        Assert.Same(d, Misc.findChild(root, "D"));
        Assert.Same(off, Misc.findChild(root, "C"));
        // A slash path is resolved level by level.
        Assert.Same(d, Misc.findChild(root, "B/D"));
        Assert.Null(Misc.findChild(root, "X"));
        var list = new List<GameObject>();
        // findChildAlls returns only B's direct children, not deeper ones.
        Assert.Equal(new[] { c, d }, Misc.findChildAlls(root, "B", ref list));
        list = new List<GameObject> { a };
        // LoopFindChilds appends to the list already holding a, collects active "C"s at any depth
        // and skips the inactive one under A.
        Assert.Equal(new[] { a, c, deep }, Misc.LoopFindChilds(root, "C", ref list));
        Assert.Same(camera, Misc.findChildComponent<Camera>(root, "D"));
        Assert.Null(Misc.findChildComponent<Camera>(root, "A"));
        Assert.Null(Misc.findChildComponent<Camera>(root, "X"));

        // toInt turns empty or null into 0 but throws FormatException on text that is not a
        // number.
        Assert.Equal(0, Misc.toInt(""));
        Assert.Equal(0, Misc.toInt((string)null));
        Assert.Equal(42, Misc.toInt("42"));
        Assert.Throws<FormatException>(() => Misc.toInt("abc"));
        Assert.Equal(7u, Misc.toUInt("7"));
        Assert.Equal((short)-3, Misc.toShort("-3"));
        Assert.Equal((ushort)0, Misc.toUShort(""));
        Assert.Equal(2.5f, Misc.toFloat("2.5"));
        var comma = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = comma;
        // toFloat still reads "." as the decimal point when the current culture uses a comma.
        try { Assert.Equal(2.5f, Misc.toFloat("2.5")); }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        Assert.Equal(0f, Misc.toFloat(""));
        Assert.Equal("", Misc.toString((string)null));
        Assert.Equal("5", Misc.toString(5));
        Assert.Equal(1, Misc.toInt(true));
        // toBool of an int is true only for 1, toBool of a string only for exactly lowercase
        // "true", and toString of a bool is lowercase.
        Assert.True(Misc.toBool(1));
        Assert.False(Misc.toBool(2));
        Assert.True(Misc.toBool("true"));
        Assert.False(Misc.toBool("True"));
        Assert.Equal("false", Misc.toString(false));

        var cam = Main.Instance.MainCamera;
        // A point in front and within view is inside; one off to the side, behind, or past the far
        // plane is not; a null camera always answers true.
        Assert.True(Misc.isAPointInACamera(cam, new Vector3(0, 0, 10)));
        Assert.False(Misc.isAPointInACamera(cam, new Vector3(2000, 0, 10)));
        Assert.False(Misc.isAPointInACamera(cam, new Vector3(0, 0, -10)));
        Assert.False(Misc.isAPointInACamera(cam, new Vector3(0, 0, 2000)));
        Assert.True(Misc.isAPointInACamera(null, new Vector3(0, 0, -10)));
    }

    [Fact]
    public void PoolsReuseReleasedItemsAndResourcesLoad()
    {
        using var game = new TestGame();
        var sb = StringPool.GetStringBuilder();
        sb.Append("x");
        StringPool.Release(sb);
        // A released builder is handed back emptied.
        Assert.Same(sb, StringPool.GetStringBuilder());
        Assert.Equal(0, sb.Length);
        Assert.Equal("ab", StringPool.Concat("a", "b"));
        Assert.Equal("abc", StringPool.Concat("a", "b", "c"));
        Assert.Equal("1-2", StringPool.Format("{0}-{1}", 1, 2));
        var list = ListPool<int>.Get();
        list.Add(1);
        ListPool<int>.Release(list);
        // A second release only logs "already released", so the list is pooled once: the next Get
        // returns it, the one after gives a new list.
        Assert.Contains("already released", Log(() => ListPool<int>.Release(list)));
        Assert.Same(list, ListPool<int>.Get());
        Assert.Empty(list);
        Assert.NotSame(list, ListPool<int>.Get());

        var pool = SingletonBase<GameObjectPool>.Instance;
        const string water = UIManager.UIPrefabPath + "Water";
        var w = pool.Get(water);
        // Each pooled object is parented under an object named after its pool with "Pool"
        // appended.
        Assert.Equal("Water(Clone)", w.name);
        Assert.Equal("WaterPool", w.transform.parent.name);
        Assert.True(w.activeInHierarchy);
        pool.Release(w);
        Assert.False(w.activeSelf);
        var node = Ui("Node").transform;
        // Getting with a parent moves the pooled object there and activates it.
        Assert.Same(w, pool.Get(water, node));
        Assert.Same(node, w.transform.parent);
        Assert.True(w.activeSelf);
        pool.Release(w);
        w.SetActive(true);
        // Releasing again after reactivating only logs and does not add it twice.
        Assert.Contains("already released", Log(() => pool.Release(w)));
        Assert.Same(w, pool.Get(water));
        Assert.NotSame(w, pool.Get(water));
        // The named pool "tips" loads from the given path; once released, Get with a null path
        // returns the pooled object, then null when the pool is empty.
        var tip = pool.Get("tips", water);
        Assert.Equal("tipsPool", tip.transform.parent.name);
        pool.Release("tips", tip);
        Assert.Same(tip, pool.Get("tips", (string)null));
        Assert.Null(pool.Get("tips", (string)null));

        var rm = SingletonBase<ResourcesManager>.Instance;
        var prefab = Resources.Load<GameObject>(water);
        // With a parent, LoadAsset instantiates a GameObject but returns a TextAsset as it is;
        // without a parent it returns the prefab itself; a missing path gives null.
        var made = rm.LoadAsset<GameObject>(water, node);
        Assert.NotSame(prefab, made);
        Assert.Same(node, made.transform.parent);
        Assert.True(made.activeInHierarchy);
        Assert.Same(prefab, rm.LoadAsset<GameObject>(water));
        var config = rm.LoadAsset<TextAsset>("Config/PlantConfig", node);
        Assert.Same(Resources.Load<TextAsset>("Config/PlantConfig"), config);
        Assert.Null(rm.LoadAsset<GameObject>("Nothing", node));
        GameObject loaded = null;
        TextAsset text = null;
        // Async callbacks run on a later frame, not inside the call.
        rm.LoadAssetAsync<GameObject>(water, go => loaded = go);
        rm.LoadAssetAsync<TextAsset>("Config/PlantConfig", asset => text = asset);
        Assert.Null(loaded);
        game.Wait(0.1f);
        Assert.Equal("Water(Clone)", loaded.name);
        Assert.True(loaded.activeInHierarchy);
        Assert.Same(config, text);
    }

    [Fact]
    public void UIManagerOpensClosesCachesAndDestroysPanels()
    {
        using var game = new TestGame();
        game.Wait(3.5f);
        var ui = SingletonBase<UIManager>.Instance;
        Assert.Null(ui.GetScript<WelfarePanel>());
        // OpenPanel parents the panel under RootNode, sets an overriding sort order and adds a
        // raycaster.
        var welfare = ui.OpenPanel<WelfarePanel>(3);
        Assert.Same(welfare, ui.GetScript<WelfarePanel>());
        Assert.Same(ui.RootNode, welfare.transform.parent);
        Assert.Equal(3, welfare.GetComponent<Canvas>().sortingOrder);
        Assert.True(welfare.GetComponent<Canvas>().overrideSorting);
        Assert.NotNull(welfare.GetComponent<GraphicRaycaster>());
        Assert.True(welfare.gameObject.activeInHierarchy);
        // Closing only deactivates the panel and keeps it cached; reopening returns the same one
        // and keeps the first sort order 3 despite the 4.
        ui.ClosePanel<WelfarePanel>();
        Assert.False(welfare.gameObject.activeSelf);
        Assert.True(ui.HasPanel<WelfarePanel>());
        Assert.Same(welfare, ui.OpenPanel<WelfarePanel>(4));
        Assert.Equal(3, welfare.GetComponent<Canvas>().sortingOrder);
        Assert.True(welfare.gameObject.activeSelf);

        var protect = ui.OpenPanel<ProtectPanel>(2);
        // A newly opened panel goes last among its siblings, on top.
        Assert.Equal(ui.RootNode.childCount - 1, protect.transform.GetSiblingIndex());
        // Closing ProtectPanel by type hides it only after a delay, checked within 0.5 s.
        ui.ClosePanel(typeof(ProtectPanel));
        Assert.True(protect.gameObject.activeSelf);
        game.Wait(0.5f);
        Assert.False(protect.gameObject.activeSelf);
        welfare.gameObject.SetActive(false);
        // RecoverLastNode reactivates the welfare panel but leaves the closed protect panel
        // hidden.
        ui.RecoverLastNode();
        Assert.True(welfare.gameObject.activeSelf);
        Assert.False(protect.gameObject.activeSelf);

        // DestroyPanel drops the panel from the cache at once; the object itself compares equal to
        // null only after a tick.
        ui.DestroyPanel(typeof(WelfarePanel));
        Assert.False(ui.HasPanel<WelfarePanel>());
        EngineHost.Tick();
        Assert.True(welfare == null);
        var fresh = ui.OpenPanel<WelfarePanel>();
        Assert.True(fresh != null && fresh != welfare);
        // DestroyAllPanel removes every panel, including MainGamePanel.
        ui.DestroyAllPanel();
        EngineHost.Tick();
        Assert.True(fresh == null && protect == null);
        Assert.False(ui.HasPanel<MainGamePanel>());

        var dots = SingletonBase<RedDotManager>.Instance;
        Assert.False(dots.Check(new List<RedDotType> { RedDotType.HaveFruit, RedDotType.CountBox }));
        Assert.True(dots.Check(new List<RedDotType> { RedDotType.HaveFruit, RedDotType.BigTurnTable }));
        Assert.False(dots.Check(new List<RedDotType>()));
        var net = SingletonBase<NetWork>.Instance;
        // An empty response gives the default: null for a class, 0 for an int.
        Assert.Null(net.NetWorks<Fruits>(() => ""));
        Assert.Equal(0, net.NetWorks<int>(() => ""));
        Assert.Equal(300, net.NetWorks<Fruits>(() => "{\"id\":2,\"sellPrice\":300}").sellPrice);
    }

    [Fact]
    public void GradientColoursVerticesFromOneColourToTheOther()
    {
        using var game = new TestGame();
        var gradient = Ui("Gradient").AddComponent<Gradient>();
        // The vertices sit at y 100, 50, 0 and x 0, 50, 100, so the middle one gets the halfway
        // colour: (200 + 0) / 2 = 100, then 50 and 25.
        gradient.topColor = gradient.leftColor = new Color32(200, 100, 50, 255);
        gradient.bottomColor = gradient.rightColor = new Color32(0, 0, 0, 255);
        var mid = new Color32(100, 50, 25, 255);
        Assert.Equal(new[] { gradient.topColor, mid, gradient.bottomColor }, Colours(gradient, GradientDir.Vertical));
        Assert.Equal(new[] { gradient.leftColor, mid, gradient.rightColor }, Colours(gradient, GradientDir.Horizontal));
        // When disabled, the vertex colours stay white.
        gradient.enabled = false;
        Assert.All(Colours(gradient, GradientDir.Vertical), c => Assert.Equal(new Color32(255, 255, 255, 255), c));
    }

    private static Color32[] Colours(Gradient gradient, GradientDir dir)
    {
        gradient.gradientDir = dir;
        var vh = new VertexHelper();
        for (int i = 0; i < 3; i++) vh.AddVert(new Vector3(50 * i, 100 - 50 * i, 0), Color.white, Vector4.zero);
        vh.AddTriangle(0, 1, 2);
        gradient.ModifyMesh(vh);
        var verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);
        return verts.Select(v => v.color).ToArray();
    }

    [Fact]
    public void NetCoreRoundTripsEveryCipher()
    {
        // Keys are set up before any cipher is called.
        NetCore.InitKey();
        const string text = "果园 orchard 123";
        var bytes = Encoding.UTF8.GetBytes(text);
        var strings = new (Func<string, string>, Func<string, string>)[]
        {
            (NetCore.Encrypt.AES_ECBMode, NetCore.Decrypt.AES_ECBMode), (NetCore.Encrypt.AES_CBCMode, NetCore.Decrypt.AES_CBCMode),
            (NetCore.Encrypt.DES_ECBMode, NetCore.Decrypt.DES_ECBMode), (NetCore.Encrypt.RSA, NetCore.Decrypt.RSA),
            (NetCore.Encrypt.Base64_UTF8, NetCore.Decrypt.Base64_UTF8),
        };
        foreach (var (encrypt, decrypt) in strings)
        {
            // Each cipher must change the text and restore it exactly.
            string secret = encrypt(text);
            Assert.NotEqual(text, secret);
            Assert.Equal(text, decrypt(secret));
        }
        var blocks = new (Func<byte[], byte[]>, Func<byte[], byte[]>)[]
        {
            (NetCore.Encrypt.AES_CBCMode, NetCore.Decrypt.AES_CBCMode), (NetCore.Encrypt.DES_ECBMode, NetCore.Decrypt.DES_ECBMode),
            (NetCore.Encrypt.DES_CBCMode, NetCore.Decrypt.DES_CBCMode),
        };
        foreach (var (encrypt, decrypt) in blocks)
        {
            byte[] secret = encrypt(bytes);
            Assert.NotEqual(bytes, secret);
            Assert.Equal(bytes, decrypt(secret));
        }
        Assert.True(NetCore.Encrypt.RSA_SignAndVerify(text));
        Assert.Equal("YWJj", NetCore.Encrypt.Base64_ASCII("abc"));
        Assert.Equal("abc", NetCore.Decrypt.Base64_ASCII("YWJj"));
        // MD5_16 is the middle 16 hex digits of MD5_32, positions 8 to 23.
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", NetCore.Encrypt.MD5_32("abc"));
        Assert.Equal("3CD24FB0D6963F7D", NetCore.Encrypt.MD5_16("abc"));
    }
}
