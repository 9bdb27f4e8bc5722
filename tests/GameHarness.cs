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
