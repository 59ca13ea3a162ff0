using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh start of the app with its own data folder and its output read back.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly string data = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter output = new StringWriter();
    Host started;

    protected Play()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
        // The game's statics start from their defaults, as in a new run.
        foreach (Type type in typeof(SaveSystem).Assembly.GetTypes())
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsInitOnly && !field.IsLiteral) field.SetValue(null, null);
        Console.SetOut(output);
    }

    /// <summary>
    /// The app, started at the menu on first use, so a test can write its save file before.
    /// </summary>
    protected Host host => started ??= new Host();

    /// <summary>
    /// A run in which the menu has already started once, so the ad service is never initialized.
    /// </summary>
    protected static void NoAds()
    {
        typeof(MainMenuControler).GetField("isLaunched", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
    }

    protected string Output => output.ToString();

    protected GameData Saved
    {
        get => JsonUtility.FromJson<GameData>(File.ReadAllText(Path.Combine(data, "SavedData")));
        set => File.WriteAllText(Path.Combine(data, "SavedData"), JsonUtility.ToJson(value));
    }

    protected T Get<T>(string name) => host.Find(name).GetComponent<T>();

    protected static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    public void Dispose() { Directory.Delete(data, true); }
}
