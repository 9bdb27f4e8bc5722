using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, with all static state and the profile fresh.</summary>
public abstract class GameHarness : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected GameHarness()
    {
        ResetStatics();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        File.Delete(prefs);
    }

    /// <summary>Every static field of the program back to its default, then its initializer again.</summary>
    void ResetStatics()
    {
        foreach (Type t in typeof(GameController).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (t.TypeInitializer == null) continue;
            // Reflection runs a type initializer only once; a call from IL runs it again.
            var rerun = new DynamicMethod("cctor", null, null, t.Module, true);
            ILGenerator il = rerun.GetILGenerator();
            il.Emit(OpCodes.Call, t.TypeInitializer);
            il.Emit(OpCodes.Ret);
            rerun.Invoke(null, null);
        }
        PlayerPrefs.FilePath = prefs;
    }

    /// <summary>Ends this run and starts the program again on the same saved profile.</summary>
    protected void Restart()
    {
        ResetStatics();
        Player.Start();
    }

    protected void Start() => Player.Start();

    protected void Click(string path) => Assert.StartsWith("clicked", Player.Click(path));

    protected void Wait(float seconds) => Player.Wait(seconds);

    protected static string Text(string path) => Scene.FindPath(path).GetComponent<Text>().text;

    protected static bool Active(string path) => Scene.FindPath(path)?.activeInHierarchy ?? false;
}

/// <summary>Plays battles from the main screen as a player would.</summary>
public abstract class BattleHarness : GameHarness
{
    protected const string Levels = "Canvas/UIMain/CenterContent/Scroll View/Viewport/Content/";
    protected static MapRoot Map => GameController._instance.mapRoot;

    protected BattleHarness() { UnityEngine.Random.Source = new System.Random(1); }

    /// <summary>Opens the level from its levelItem and closes the preview.</summary>
    protected void PlayLevel(int level)
    {
        Click(Levels + "LevelItems(Clone)[" + (level - 1) + "]/BG");
        Click("Canvas/UIBattle/Preview/OK");
    }

    /// <summary>Aims at screen point X Y, fires, and runs frames until the round has ended.</summary>
    protected void Shoot(float x, float y)
    {
        Player.Command("touch " + x + " " + y);
        for (int i = 0; i < 3000 && Map.shootGun.isShooting; i++) Lifecycle.Frame();
        Assert.False(Map.shootGun.isShooting);
    }

    protected static ChunkCollider[] Chunks() => Map.BaseColliders.OfType<ChunkCollider>().ToArray();

    protected static RigdiBall[] Balls() =>
        Enumerable.Range(0, Map.transform.childCount).Select(i => Map.transform.GetChild(i).GetComponent<RigdiBall>()).Where(b => b != null).ToArray();
}
