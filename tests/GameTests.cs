/*
 * Runs the game without a screen through a Host that takes one text command per line, and gives
 * the level tests their shared helpers: Play feeds commands, Printed captures console output while
 * they run, and the lookups find scene objects by name. The scripts keep static state, so the
 * assembly attribute runs tests one at a time; tests run in parallel would see each other's prefs,
 * input and time scale. The two tests here check that both language files carry the same keys and
 * that a loaded scene runs frames and reads axis input.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts share static state (prefs, input, time), as one running game does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>The game (a fresh one if none is given) after the commands, one a line.</summary>
    internal static Host Play(string commands, Host host = null)
    {
        // Passing a host carries on the same game, so a test can run commands, assert, then run
        // more on the scene it already built.
        host ??= new Host();
        foreach (var line in commands.Split('\n')) host.Run(line);
        return host;
    }

    /// <summary>What the scripts print while the commands run.</summary>
    internal static string Printed(Host host, string commands)
    {
        var output = new StringWriter();
        // The old writer is put back in finally, so a failing command does not leave later tests
        // writing into this StringWriter.
        var console = Console.Out;
        Console.SetOut(output);
        try { Play(commands, host); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// The position a menu page is moved to when hidden; the level tests compare page positions
    /// against it and Vector3.zero.
    /// </summary>
    internal static readonly Vector3 OffScreen = new Vector3(1500, 0, 0);
    /// <summary>
    /// Gives the first object with that name, or null; the helpers below then throw on a name the
    /// scene lacks.
    /// </summary>
    internal static GameObject Obj(string name) => GameObject.All.Find(g => g.name == name);
    internal static T Find<T>(string name) => Obj(name).GetComponent<T>();
    internal static Vector3 Position(string name) => Obj(name).transform.position;
    internal static string Text(string name) => Find<UILabel>(name).text;

    [Fact]
    public void LanguageFilesGiveTheTextsOfBothLanguages()
    {
        LanguageManager.LoadLanguageFile(Language.English);
        Assert.Equal("New game", LanguageManager.GetText("NewGame"));
        LanguageManager.LoadLanguageFile(Language.Russian);
        Assert.Equal("Новая игра", LanguageManager.GetText("NewGame"));
        var english = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources/Languages/English.txt"));
        var russian = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources/Languages/Russian.txt"));
        // Compares only the key before each '=', line by line, so both files must list the same
        // keys in the same order.
        Assert.Equal(Array.ConvertAll(english, l => l.Split('=')[0]), Array.ConvertAll(russian, l => l.Split('=')[0]));
    }

    [Fact]
    public void ALoadedSceneRunsItsFrames()
    {
        // The axis is set before the last frame, so that frame is the one that must copy 1 into
        // the move vector's x.
        Play("load Level1\nframe 3\naxis 1 Horizontal\nframe");
        Assert.Equal(1f, Find<vp_FPPlayerEventHandler>("Player").InputMoveVector.Value.x);
        Assert.Equal("Level1", Application.loadedLevelName);
    }
}
