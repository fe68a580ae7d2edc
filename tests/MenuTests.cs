/*
 * xUnit tests drive the menu scene through newline-separated script commands passed to Play, then
 * check panel positions, label text, audio state, player prefs and the loaded level. Each test
 * begins with a Play call that loads Menu, sometimes after setting prefs, the system language or
 * the platform. Passing the returned host to later Play or Printed calls continues the same
 * session, so commands run in order against the state earlier ones left. A panel counts as shown
 * at the zero vector and as hidden at OffScreen.
 */
using UnityEngine;
using Xunit;
using static GameTests;

public class MenuTests
{
    [Fact]
    public void MenuButtonsMovePanelsOnAndOffScreen()
    {
        // Clicking Helps must bring the help panel to the origin and move the main menu away.
        var host = Play("load Menu\nsend Helps OnClick");
        Assert.Equal(Vector3.zero, Position("mHelp"));
        Assert.Equal(OffScreen, Position("mMenu"));
        // Each Back click is sent before the next opening click, and the asserts check that the
        // previous panel left as the next one arrived.
        Play("send HelpBack OnClick\nsend Options OnClick\nsend GamepadConfig OnClick", host);
        Assert.Equal(new[] { OffScreen, OffScreen, Vector3.zero }, new[] { Position("mHelp"), Position("mOptions"), Position("mGamePad") });
        Play("send GamepadConfigBack OnClick\nsend OptionsBack OnClick\nsend SelectLevel OnClick", host);
        Assert.Equal(new[] { OffScreen, OffScreen, Vector3.zero }, new[] { Position("mGamePad"), Position("mOptions"), Position("mSelectLevel") });
        Play("send SelectLevelBack OnClick", host);
        Assert.Equal(new[] { Vector3.zero, OffScreen }, new[] { Position("mMenu"), Position("mSelectLevel") });
    }

    [Fact]
    public void QuitStopsTheMusicAndQuitsAndNewGameLoadsLevel1()
    {
        var host = Play("load Menu");
        Assert.True(AudioController.IsPlaying("MenuSound"));
        // Printed returns the output of the given command, which must mention Application.Quit; by
        // then the menu music must also have stopped.
        Assert.Contains("Application.Quit", Printed(host, "send Quit OnClick"));
        Assert.False(AudioController.IsPlaying("MenuSound"));
        Play("send Newgame OnClick", host);
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("Player"));
    }

    [Fact]
    public void SoundStartsFromItsInvertedPrefAndFollowsTheToggle()
    {
        // The DisableSound pref is read inverted: a stored 0 shows the toggle as checked and
        // starts with audio disabled, volume 0 and no menu music.
        var host = Play("pref DisableSound 0\nload Menu");
        var audio = Find<AudioController>("AudioController");
        Assert.True(Find<UIToggle>("DisableSound").value);
        Assert.Equal((0f, true, false), (audio.Volume, audio.DisableAudio, AudioController.IsPlaying("MenuSound")));
        // The first toggle stores 1, which means sound on: volume 100, audio enabled and the menu
        // music playing.
        Play("toggle DisableSound", host);
        Assert.Equal(1, PlayerPrefs.GetInt("DisableSound"));
        Assert.Equal((100f, false, true), (audio.Volume, audio.DisableAudio, AudioController.IsPlaying("MenuSound")));
        Play("toggle DisableSound", host);
        Assert.Equal(0, PlayerPrefs.GetInt("DisableSound"));
        // Toggling back stores 0 and leaves nothing in Playing.
        Assert.Empty(audio.Playing);
    }

    [Fact]
    public void FpsMeterToggleStartsFromItsPrefAndStoresIt()
    {
        var host = Play("pref FpsMeter 1\nload Menu");
        Assert.True(Find<UIToggle>("FpsMeter").value);
        Play("toggle FpsMeter", host);
        Assert.Equal(0, PlayerPrefs.GetInt("FpsMeter", 1));
    }

    [Fact]
    public void SensitivityIsSavedOnlyWhenADragEnds()
    {
        // With no SenX pref, the label shows 0.30, while SenY takes the stored 0.6; both are
        // printed with two decimals.
        var host = Play("pref SenY 0.6\nload Menu\nframe");
        Assert.Equal("Sensitivity X: 0.30", Text("SenXLabel"));
        Assert.Equal("Sensitivity Y: 0.60", Text("SenYLabel"));
        // Setting the value directly updates the label on the next frame but stores nothing; the
        // -1 default reveals a missing pref. Only the slide command, which ends a drag, saves
        // 0.45.
        Find<UISlider>("SenX").value = 0.45f;
        Play("frame", host);
        Assert.Equal("Sensitivity X: 0.45", Text("SenXLabel"));
        Assert.Equal(-1f, PlayerPrefs.GetFloat("SenX", -1));
        Play("slide SenX 0.45", host);
        Assert.Equal(0.45f, PlayerPrefs.GetFloat("SenX"));
    }

    [Fact]
    public void ContactUsOpensTheMailAddress()
    {
        Assert.Contains("Application.OpenURL mailto:", Printed(Play("load Menu"), "send ContactUs OnClick"));
    }

    [Fact]
    public void FirstLaunchTakesTheSystemLanguageAndAClickSwitchesIt()
    {
        // With no Start1Game pref, the Russian system language selects Rus, stores Language 1 and
        // sets Start1Game to 1.
        var host = Play("language Russian\nload Menu\nframe");
        Assert.Equal(("Rus", 1, 1), (Text("Language"), PlayerPrefs.GetInt("Language"), PlayerPrefs.GetInt("Start1Game")));
        Assert.Equal(("Новая игра", "Графика: Высоко", "Чувствительность X: 0.30"), (Text("Newgame"), Text("GraphicsLabel"), Text("SenXLabel")));
        // One click switches Language from 1 to 0; after a frame every localized label, slider
        // labels included, reads in English.
        Play("send Language OnClick\nframe", host);
        Assert.Equal(("Eng", 0), (Text("Language"), PlayerPrefs.GetInt("Language")));
        Assert.Equal(("New game", "Graphics: High", "Sensitivity X: 0.30"), (Text("Newgame"), Text("GraphicsLabel"), Text("SenXLabel")));
        Assert.Equal(("Help", "Show GUI", "Back"), (Text("Helps"), Text("ShowGUI"), Text("GamepadConfigBack")));
    }

    [Fact]
    public void LaterLaunchesTakeTheLanguagePrefNotTheSystemLanguage()
    {
        // Once Start1Game is 1, the Language pref decides alone: 1 gives Rus, and when the pref is
        // absent the result is Eng even with a Russian system language.
        Play("pref Start1Game 1\npref Language 1\nload Menu");
        Assert.Equal(("Rus", "Новая игра"), (Text("Language"), Text("Newgame")));
        Play("pref Start1Game 1\nlanguage Russian\nload Menu");
        Assert.Equal(("Eng", "New game"), (Text("Language"), Text("Newgame")));
    }

    [Fact]
    public void GraphicsSliderIsSavedWhenADragEndsAndNamesItsSetting()
    {
        var host = Play("load Menu\nframe");
        Assert.Equal("Graphics: High", Text("GraphicsLabel"));
        // The default label is High. A slide to 0 gives Fast, a slide to 0.7 still reads Fast
        // while saving 0.7, and a slide to 0.5 reads Normal.
        Play("slide Graphics 0\nframe", host);
        Assert.Equal(("Graphics: Fast", 0f), (Text("GraphicsLabel"), PlayerPrefs.GetFloat("Graphics")));
        Play("slide Graphics 0.7\nframe", host);
        Assert.Equal(("Graphics: Fast", 0.7f), (Text("GraphicsLabel"), PlayerPrefs.GetFloat("Graphics")));
        Play("slide Graphics 0.5\nframe", host);
        Assert.Equal("Graphics: Normal", Text("GraphicsLabel"));
    }

    [Fact]
    public void OnlyOpenLevelsLoadAndLockedOnesAreDimmed()
    {
        // With Level1 stored as 1, Level2 is at full alpha and Level3 is dimmed to 0.5; clicking
        // Level3 keeps Menu loaded with its music playing.
        var host = Play("pref Level1 1\nload Menu");
        Assert.Equal((1f, 0.5f), (Find<UILabel>("Level2").color.a, Find<UILabel>("Level3").color.a));
        Play("send Level3 OnClick", host);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.True(AudioController.IsPlaying("MenuSound"));
        Play("send Level2 OnClick", host);
        Assert.Equal("Level2", Application.loadedLevelName);
    }

    [Fact]
    public void KeyRemapBindsTheNextKeyOrAxisAndResetRestoresTheDefaults()
    {
        var host = Play("load Menu\nframe");
        Assert.Equal("Joy2 Axis 5-", Text("Key9"));
        // Clicking a key slot waits for the next input. Key9 takes a joystick button, and Key0
        // takes axis 7 held negative, shown with a minus suffix; with that axis still held, MoveUp
        // reports pressed.
        Play("send Key9 OnClick\nframe\nkey Joystick2Button5\nsend Key0 OnClick\naxis -1 Joy2 Axis 7\nframe", host);
        Assert.Equal(("Joystick2Button5", "Joy2 Axis 7-"), (Text("Key9"), Text("Key0")));
        Assert.True(cInput.GetButton("MoveUp"));
        // The axis returns to 0 before ResetInputs, which restores both slots to their defaults.
        Play("axis 0 Joy2 Axis 7\nsend ResetInputs OnClick\nframe", host);
        Assert.Equal(("Joy2 Axis 5-", "Joy2 Axis 2-"), (Text("Key9"), Text("Key0")));
    }

    [Fact]
    public void BannerComesOnScreenForAnUnverifiedCopyAndOpensTheStore()
    {
        // With TypeGame 1 on the default platform, the banner is on screen and a click opens the
        // store page. On WindowsEditor it stays off screen even after a click, and with TypeGame 0
        // it is off screen too.
        var host = Play("pref TypeGame 1\nload Menu");
        Assert.Equal(Vector3.zero, Position("Banner"));
        Assert.Equal(("Full version", "Get the full game with every level from the store."), (Text("BannerHeader"), Text("BannerText")));
        Assert.Contains("Application.OpenURL https://play.google.com/store/apps/", Printed(host, "send Banner OnClick"));
        Play("pref TypeGame 1\nplatform WindowsEditor\nload Menu\nsend Banner OnClick");
        Assert.Equal(OffScreen, Position("Banner"));
        Play("pref TypeGame 0\nload Menu");
        Assert.Equal(OffScreen, Position("Banner"));
    }

    [Fact]
    public void ComingSoonHidesOnlyForTypeGame2()
    {
        // ComingSoon is inactive with TypeGame 2 and active with TypeGame 1.
        Play("pref TypeGame 2\nload Menu");
        Assert.False(Obj("ComingSoon").activeSelf);
        Play("pref TypeGame 1\nload Menu");
        Assert.True(Obj("ComingSoon").activeSelf);
    }
}
