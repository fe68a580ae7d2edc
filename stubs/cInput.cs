// Stand-in for cInput, the key-remapping library. Keys are numbered in the order they are defined;
// each has a default binding and a current one kept in PlayerPrefs. A binding is a KeyCode name
// ("Joystick2Button1") or a joystick axis pushed one way ("Joy2 Axis 2-" is axis 2 of joystick 2
// below 0), read from Input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class cInput
{
    static readonly List<string> names = new List<string>(), defaults = new List<string>();
    static readonly Dictionary<string, (string negative, string positive)> axes = new Dictionary<string, (string, string)>();
    static int waitingFor = -1;

    /// <summary>Defines a key with its default binding; a key already defined keeps its binding.</summary>
    public static void SetKey(string name, string primary)
    {
        if (names.Contains(name)) return;
        names.Add(name);
        defaults.Add(primary);
    }

    public static void SetAxis(string name, string negative, string positive) => axes[name] = (negative, positive);

    static string Binding(int n) => PlayerPrefs.GetString("cInput." + names[n], defaults[n]);
    static string Binding(string name) => Binding(names.IndexOf(name));

    /// <summary>How far the binding is pressed: 0 or 1 for a key, the push for an axis.</summary>
    static float Amount(string binding, Dictionary<string, float> axisValues)
    {
        if (Enum.TryParse(binding, out KeyCode key)) return Input.GetKey(key) ? 1 : 0;
        float v = axisValues.TryGetValue(binding[..^1], out var a) ? a : 0;
        return Math.Max(binding.EndsWith("-") ? -v : v, 0);
    }

    public static float GetAxis(string name)
    {
        Listen();
        var (negative, positive) = axes[name];
        return Amount(Binding(positive), Input.axes) - Amount(Binding(negative), Input.axes);
    }

    public static bool GetButton(string name)
    {
        Listen();
        return Amount(Binding(name), Input.axes) > 0.5f;
    }

    public static bool GetKeyDown(string name)
    {
        Listen();
        string b = Binding(name);
        return Enum.TryParse(b, out KeyCode key) ? Input.GetKeyDown(key) : Amount(b, Input.axes) > 0.5f && Amount(b, Input.lastAxes) <= 0.5f;
    }

    public static string GetText(int n, int slot)
    {
        Listen();
        return Binding(n);
    }

    /// <summary>The next key or axis the player presses becomes key n's binding.</summary>
    public static void ChangeKey(int n, int slot) => waitingFor = n;

    public static void ResetInputs()
    {
        foreach (var name in names) PlayerPrefs.DeleteKey("cInput." + name);
    }

    static void Listen()
    {
        if (waitingFor < 0) return;
        string pressed = Input.keysDown.Select(k => k.ToString()).FirstOrDefault()
            ?? Input.axes.Where(a => Math.Abs(a.Value) > 0.5f && Math.Abs(Input.lastAxes.GetValueOrDefault(a.Key)) <= 0.5f)
                .Select(a => a.Key + (a.Value > 0 ? "+" : "-")).FirstOrDefault();
        if (pressed == null) return;
        PlayerPrefs.SetString("cInput." + names[waitingFor], pressed);
        waitingFor = -1;
    }
}
