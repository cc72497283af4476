// The host's engine side: resets the engine stand-in, registers the scene builders, loads the
// launch scene, and turns commands into frames, taps, pointer moves and focus changes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Fresh engine with its persistentDataPath at saveDir, the scenes registered, and the launch scene loaded.</summary>
    public static void Start(string saveDir)
    {
        NewProcess();
        Engine.Reset(saveDir);
        Scenes.Register();
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (!Debug.unityLogger.logEnabled && (type == LogType.Error || type == LogType.Exception)) Console.WriteLine($"[{type}] {text}" + (type == LogType.Exception ? "\n" + stack : ""));
        };
        SceneManager.LoadScene("ApplicationScene");
        Engine.Step();
    }

    /// <summary>A launch starts a new process: the game's static fields get back the values they had
    /// before the first launch (collections and plain objects as fresh copies).</summary>
    static List<(FieldInfo field, object value)> initialStatics;
    static void NewProcess()
    {
        initialStatics ??= typeof(ApplicationScene).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, Copy(f.GetValue(null)))).ToList();
        foreach (var (field, value) in initialStatics) field.SetValue(null, Copy(value));
    }

    static object Copy(object v) => v switch
    {
        null or string or Delegate or UnityEngine.Object => v,
        Array a => a.Clone(),
        System.Collections.IEnumerable e => Activator.CreateInstance(v.GetType(), e),
        _ when v.GetType().IsValueType => v,
        _ => typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null),
    };

    public static void Wait(float seconds) => Engine.Run(seconds);

    /// <summary>Taps the active object named name; "name#N" taps the N-th of that name (from 1) in the windows, top first.</summary>
    public static bool Tap(string name)
    {
        int hash = name.LastIndexOf('#'), n = 1;
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash); else n = 1;
        var target = UIManagerWindows().Reverse().SelectMany(w => w.GetComponentsInChildren<Transform>()).Where(t => t.name == name).Skip(n - 1).FirstOrDefault()?.gameObject
                     ?? (n == 1 ? GameObject.Find(name) : null);
        bool done = PointerRouter.Tap(target);
        Engine.Step();
        return done;
    }

    public static void Pointer(float x, float y, bool pressed)
    {
        Input.SetPointer(new Vector2(x, y), pressed);
        Engine.Step();
    }

    public static void Focus(bool focus)
    {
        foreach (var m in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            Engine.CallMessage(m, "OnApplicationFocus", new object[] { focus }, true);
            Engine.CallMessage(m, "OnApplicationPause", new object[] { !focus }, true);
        }
        Engine.Step();
    }

    public static void Quit()
    {
        foreach (var m in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()) Engine.CallMessage(m, "OnApplicationQuit", null, true);
        PlayerPrefs.Save();
    }

    /// <summary>The open windows, in opening order (top last).</summary>
    public static IEnumerable<UIWindowBase> UIManagerWindows()
    {
        var ui = UIManager.GetInstance();
        if (ui == null) return new UIWindowBase[0];
        var list = (List<UIWindowBase>)typeof(UIManager).GetField("windowsTotal", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ui);
        return list.Where(w => w != null).ToArray();
    }

    public static string TopWindow() => "top: " + (UIManagerWindows().LastOrDefault()?.name ?? "(none)");

    /// <summary>The active scene, the open windows (top last), and in each its active buttons and shown texts.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        sb.AppendLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (var w in UIManagerWindows())
        {
            sb.AppendLine("window: " + w.name);
            var buttons = w.GetComponentsInChildren<Selectable>().Where(b => b.IsInteractable()).Select(b => b.name).Distinct();
            sb.AppendLine("  buttons: " + string.Join(", ", buttons));
            foreach (var t in w.GetComponentsInChildren<Text>().Where(t => t.text != ""))
                sb.AppendLine($"  {t.name}: {t.text.Replace("\n", " / ")}");
        }
        return sb.ToString();
    }
}
