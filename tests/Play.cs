using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the example's scene, as a new process would: the game's static state as the
// runtime first sets it, saved data in a new file (or the one given), and what it prints kept in Log.
public static class Play
{
    static StringWriter log;

    public static string Log => log.ToString();

    static Dictionary<FieldInfo, object> statics;

    public static string Start(string prefs = null)
    {
        // The statics are taken once, after every class constructor has run, so each Start puts
        // back the first values of all non-const, non-readonly statics.
        if (statics == null)
        {
            statics = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(GameManager).Assembly.GetTypes())
            {
                if (type.ContainsGenericParameters) continue;
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsLiteral && !field.IsInitOnly) statics[field] = field.GetValue(null);
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> field in statics)
        {
            // the game's static lists start empty
            field.Key.SetValue(null, field.Value is IList && !(field.Value is Array) ? Activator.CreateInstance(field.Value.GetType()) : field.Value);
        }
        // The SDK stub lies outside the game's assembly, so its switches are not in statics and
        // are reset here.
        TJSDKBase.PayResult = false;
        TJAds.RewardReady = true;
        // Each Start gets a new temporary save file, and a test passes the old path to mimic a
        // restart on the same save.
        PlayerPrefs.FilePath = prefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json");
        log = new StringWriter();
        // Debug writes to Console, so this gathers the game's output for Clean.
        Console.SetOut(log);
        Host.Start();
        return PlayerPrefs.FilePath;
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Host.Do(command);
    }

    // The run went through without an exception logged by the engine.
    public static void Clean()
    {
        // "Exception: " is the prefix Debug.LogException writes.
        Assert.DoesNotContain("Exception: ", Log);
    }

    public static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static bool IsOpen(SceneManager.SceneName scene)
    {
        return SceneManager.instance.Scenes[(int)scene].gameObject.activeSelf;
    }
}
