using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game for one test: its own PERSISTENT_DATA_PATH folder, the engine's scene emptied, the
/// game's static state reset, a repeatable random sequence, then the scene built as the player does.
/// </summary>
public sealed class TestGame : IDisposable
{
    public readonly string DataPath;

    /// <param name="firstLaunch">false: the game was started before, so no tip panel and no guide.</param>
    public TestGame(bool firstLaunch = false, string dataPath = null, int seed = 7)
    {
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "orchard-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        Start(seed, firstLaunch);
    }

    private void Start(int seed, bool firstLaunch = true)
    {
        EngineHost.Reset();
        ResetStatics();
        if (!firstLaunch)
        {
            PlayerPrefs.SetInt("FirstLogin", 1);
        }
        UnityEngine.Random.InitState(seed);
        GameScene.Build();
        EngineHost.Tick();
    }

    /// <summary>Quits as the player does at the end of its input, then starts again on the same folder.</summary>
    public void Restart(int seed = 7)
    {
        EngineHost.Quit();
        Start(seed);
    }

    public static void ResetStatics()
    {
        foreach (var type in typeof(Main).Assembly.GetTypes())
        {
            if (type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type.GetConstructor(Type.EmptyTypes) != null)
            {
                ClearStatics(typeof(SingletonBase<>).MakeGenericType(type));
            }
            if (type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(TSingleton<>))
            {
                ClearStatics(type.BaseType);
            }
        }
        ClearStatics(typeof(ViewUpdate));
        Main.Instance = null;
    }

    private static void ClearStatics(Type type)
    {
        foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (!field.IsLiteral && !field.IsInitOnly)
            {
                field.SetValue(null, null);
            }
        }
    }

    public GameObject Find(string spec)
    {
        var found = EngineHost.Find(spec);
        Assert.True(found != null, "no active object " + spec + "\n" + Screen());
        return found;
    }

    public void Click(string spec)
    {
        EngineHost.Click(Find(spec));
        EngineHost.Tick();
    }

    public void Keys(params KeyCode[] keys)
    {
        EngineHost.PressKeys(keys);
        EngineHost.Tick();
    }

    public void Wait(float seconds) => EngineHost.Wait(seconds);

    /// <summary>Presses the watering button this many times, each time waiting for the watering to land.</summary>
    public void Water(int times)
    {
        for (int i = 0; i < times; i++)
        {
            Click("Watering/BackGround");
            Wait(1.2f);
        }
    }

    public string Screen()
    {
        EngineHost.Tick();
        return ScreenText.Describe();
    }

    public string Text(string spec) => Find(spec).GetComponent<UnityEngine.UI.Text>().text;

    public PlayerData Data => SingletonBase<DataManager>.Instance.PlayerData;

    public void Dispose()
    {
        EngineHost.Reset();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
