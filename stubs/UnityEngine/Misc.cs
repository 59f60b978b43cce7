// Stand-in for the Unity engine (UnityEngine): Debug, PlayerPrefs, Resources, Application, Screen, Camera, WWW, state-only components.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace UnityEngine;

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    public static void LogError(object message) => Console.WriteLine("Error: " + message);
    public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
}

// Kept in a JSON file (key -> [type, value]) so that the next start sees the last one's data.
public static class PlayerPrefs
{
    static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.prefs.json");
    static Dictionary<string, string[]> data;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    public static string FilePath { get => path; set { path = value; data = null; } }
    internal static void Reload() => data = null;
    static Dictionary<string, string[]> D => data ??= File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)) : new();
    static string Get(string key, string type) => D.TryGetValue(key, out var v) && v[0] == type ? v[1] : null;

    /// <summary>
    /// Each change is written to the file at once, whereas Unity keeps changes in memory until Save
    /// is called or the application quits.
    /// </summary>
    static void Set(string key, string type, string value)
    {
        if (Get(key, type) == value)
            return;
        D[key] = new[] { type, value };
        Save();
    }

    public static int GetInt(string key, int defaultValue = 0) => Get(key, "i") is string s ? int.Parse(s, Inv) : defaultValue;
    public static string GetString(string key, string defaultValue = "") => Get(key, "s") ?? defaultValue;
    public static void SetInt(string key, int value) => Set(key, "i", value.ToString(Inv));
    public static void SetString(string key, string value) => Set(key, "s", value ?? "");
    public static bool HasKey(string key) => D.ContainsKey(key);

    public static void DeleteKey(string key)
    {
        if (D.Remove(key))
            Save();
    }

    public static void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
        File.WriteAllText(path, JsonSerializer.Serialize(D));
    }
}

public static class Resources
{
    public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
    internal static readonly Dictionary<string, GameObject> prefabs = new();
    static readonly JsonSerializerOptions json = new()
    {
        IncludeFields = true,
        PropertyNameCaseInsensitive = true,
        AllowTrailingCommas = true,
        Converters = { new JsonStringEnumConverter() }
    };

    // Makes a hierarchy the host built (root inactive) a prefab asset: active again, never woken, not in the scene.
    public static void Register(string path, GameObject prefab)
    {
        MarkAsset(prefab);
        prefab.self = true;
        prefabs[path] = prefab;
    }

    static void MarkAsset(GameObject g)
    {
        g.asset = true;
        g.transform.children.ForEach(t => MarkAsset(t.go));
    }

    public static Object Load(string path) => Load(path, typeof(Object));
    public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

    public static Object Load(string path, Type type)
    {
        if (prefabs.TryGetValue(path, out var g))
            return type.IsInstanceOfType(g) ? g : typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : null;
        string f = Path.Combine(Folder, path), n = Path.GetFileName(path);
        if (typeof(ScriptableObject).IsAssignableFrom(type) && File.Exists(f + ".json"))
        {
            var o = (Object)JsonSerializer.Deserialize(File.ReadAllText(f + ".json"), type, json);
            o.name = n;
            return o;
        }
        foreach (var ext in new[] { ".txt", ".json", ".bytes" })
            if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(f + ext))
                return new TextAsset(File.ReadAllText(f + ext)) { name = n };
        return null;
    }
}

public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

public enum SystemLanguage
{
    Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
    Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
    Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
    Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
}

public static class Application
{
    static SystemLanguage? language;
    public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
    public static int targetFrameRate { get; set; } = -1;
    public static void Quit() => EngineLoop.quit = true;

    // From the OS culture unless the host sets it.
    public static SystemLanguage systemLanguage
    {
        get => language ??= Detect(CultureInfo.CurrentUICulture);
        set => language = value;
    }

    static SystemLanguage Detect(CultureInfo c)
    {
        string n = c.Name;
        if (n.StartsWith("zh"))
            return n.Contains("Hant") || n.EndsWith("TW") || n.EndsWith("HK") || n.EndsWith("MO") ? SystemLanguage.ChineseTraditional
                : n.Contains("Hans") || n.EndsWith("CN") || n.EndsWith("SG") ? SystemLanguage.ChineseSimplified : SystemLanguage.Chinese;
        string e = (c.IsNeutralCulture || c.Parent.Name == "" ? c : c.Parent).EnglishName;
        return char.IsLetter(e[0]) && Enum.TryParse(e, out SystemLanguage l) ? l : SystemLanguage.Unknown;
    }
}

public static class Screen
{
    /// <summary>
    /// These are fixed, writable fields, unlike Unity, where Screen.width and Screen.height are
    /// read-only properties giving the actual screen size.
    /// </summary>
    public static int width = 720, height = 1280;
}

public class Camera : Behaviour
{
    public float orthographicSize = 5;
    public float aspect => (float)Screen.width / Screen.height;

    public static Camera main => EngineLoop.all.Find(g => !g.asset && g.tag == "MainCamera" && g.activeInHierarchy
        && g.GetComponent<Camera>() is Camera c && c.enabled)?.GetComponent<Camera>();

    // Orthographic.
    public Vector3 ScreenToWorldPoint(Vector3 s)
    {
        // Only the position and orthographicSize are used, and the camera's rotation is ignored,
        // unlike Unity, which maps through the whole camera transform.
        var p = transform.position;
        return new(p.x + (s.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
            p.y + (s.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z + s.z);
    }

    public Vector3 WorldToScreenPoint(Vector3 w)
    {
        var p = transform.position;
        return new(((w.x - p.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
            ((w.y - p.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - p.z);
    }
}

public class AudioClip : Object
{
    /// <summary>
    /// The length is one second by default and can be set, unlike Unity, where length is read-only
    /// and comes from the audio data.
    /// </summary>
    public float length = 1;
}

// State only: a clip that does not loop plays for its length of game time; a destroyed source plays nothing.
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1;
    public bool loop, mute, playOnAwake = true;
    bool playing;
    double end;
    public bool isPlaying => !dead && playing && clip != null && (loop || EngineLoop.now < end);

    public void Play()
    {
        playing = clip != null;
        end = EngineLoop.now + (playing ? clip.length : 0);
    }

    public void Stop() => playing = false;
}

public static class AudioListener
{
    public static float volume = 1;
}

public class Sprite : Object { }

public class Renderer : Component
{
    public bool enabled = true;
}

public class SpriteRenderer : Renderer
{
    public Sprite sprite;
    public Color color = Color.white;
}

public class Collider2D : Behaviour { }

public class BoxCollider2D : Collider2D { }

public class PolygonCollider2D : Collider2D { }

/// <summary>
/// No physics runs for this body, unlike Unity, where a dynamic Rigidbody2D falls under gravity and
/// collides.
/// </summary>
public class Rigidbody2D : Component { }

// The plain stand-in for the physics spring: each fixed step puts its object at target. Until a target is set,
// target follows the object (autoConfigureTarget).
public class TargetJoint2D : Behaviour
{
    [SerializeField] Vector2 m_Target;
    public bool autoConfigureTarget = true;

    public Vector2 target
    {
        get => autoConfigureTarget ? transform.position : m_Target;
        set { m_Target = value; autoConfigureTarget = false; }
    }

    void FixedUpdate()
    {
        if (!autoConfigureTarget)
            transform.position = new Vector3(m_Target.x, m_Target.y, transform.position.z);
    }
}

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

// A real HTTP GET.
public class WWW
{
    static readonly HttpClient http = new() { Timeout = TimeSpan.FromSeconds(10) };
    readonly Task<string> task;

    public WWW(string url)
    {
        try
        {
            task = http.GetStringAsync(url);
        }
        catch (Exception e)
        {
            task = Task.FromException<string>(e);
        }
    }

    public bool isDone => task.IsCompleted;
    public string error => !task.IsCompleted || task.IsCompletedSuccessfully ? null : task.Exception?.GetBaseException().Message ?? "canceled";
    public string text => task.IsCompletedSuccessfully ? task.Result : "";
}
