/*
 * Drives Level1 through Host command lines and checks the pause menu and its option pages, prefs
 * applied at load, the editable button layout, touch and mouse joysticks, keyboard and gamepad
 * movement, and what the A and B buttons do to each kind of cube. Each test builds the scene with
 * Play and reads results back through GameTests' name lookups, so every name used must exist in
 * the loaded scene. Static state such as prefs, Time.timeScale, the checkpoint and event handlers
 * outlives a test.
 */
using UnityEngine;
using Xunit;
using static GameTests;

public class LevelTests
{
    /// <summary>
    /// Looked up again on each use, so after a reload these give the components of the new scene.
    /// </summary>
    static PlayerShooter Shooter => Find<PlayerShooter>("MainCamera");
    static vp_FPPlayerEventHandler Player => Find<vp_FPPlayerEventHandler>("Player");
    static TouchController Touch => Find<TouchController>("TouchController");

    [Fact]
    public void EscapeTogglesPauseAndResumeUndoesIt()
    {
        int clicked = 0;
        Pause.ClickAction count = () => clicked++;
        // OnClicked is static, so the handler is removed in finally to keep it from counting
        // clicks in later tests.
        Pause.OnClicked += count;
        try
        {
            // Options is clicked before pausing, yet Escape must still show the pause page with
            // the options page off screen.
            var host = Play("pref SenX 0.5\nload Level1\nsend Options OnClick\nkey Escape");
            Assert.Equal((false, true, 0f, false), (Obj("mButtons").activeSelf, Obj("mPause").activeSelf, Time.timeScale, Touch.enabled));
            Assert.Equal((Vector3.zero, OffScreen), (Position("mPause"), Position("mOptions")));
            Assert.Equal((new Vector2(11, 7), 1), (Touch.Sensitivity, clicked));
            // Pressing the pause button while already paused keeps time stopped.
            Play("send PauseButton OnClick", host);
            Assert.Equal(0f, Time.timeScale);
            Play("send Resume OnClick", host);
            Assert.Equal((true, false, 1f, true, 2), (Obj("mButtons").activeSelf, Obj("mPause").activeSelf, Time.timeScale, Touch.enabled, clicked));
            // With Enable false neither Escape nor the pause button stops time or raises
            // OnClicked, so the count stays at 2.
            Find<Pause>("Pause").Enable = false;
            Play("key Escape\nsend PauseButton OnClick", host);
            Assert.Equal((1f, 2), (Time.timeScale, clicked));
        }
        finally { Pause.OnClicked -= count; }
    }

    [Fact]
    public void LevelStartPlaysMusicAndAppliesThePrefs()
    {
        Play("pref SenX 0.5\npref FpsMeter 1\nload Level1");
        Assert.True(AudioController.IsPlaying("Music"));
        Assert.Equal((true, false, new Vector2(11, 7)), (Find<UIToggle>("FpsMeter").value, Find<UIToggle>("DisableSound").value, Touch.Sensitivity));
        Play("pref DisableSound 0\nload Level1");
        // A DisableSound pref of 0 turns the toggle on and the audio off, with volume 0.
        Assert.Equal((true, 0f, true), (Find<UIToggle>("DisableSound").value, Find<AudioController>("AudioController").Volume, Find<AudioController>("AudioController").DisableAudio));
    }

    [Fact]
    public void ResetReloadsTheLevelAndExitLoadsTheMenu()
    {
        var host = Play("load Level1\nkey Escape");
        // Set after the load, so only the reset can clear it; the reset must also return the
        // player to (0, 1, 0).
        CheckPointSystem.Point = new Vector3(5, 1, 5);
        Play("send ResetLevel OnClick", host);
        Assert.Equal(("Level1", 1f, Vector3.zero), (Application.loadedLevelName, Time.timeScale, CheckPointSystem.Point));
        Assert.Equal(new Vector3(0, 1, 0), Position("Player"));
        Play("key Escape\nsend Exit OnClick", host);
        Assert.Equal(("Menu", 1f), (Application.loadedLevelName, Time.timeScale));
        // Leaving for the menu also stops the level music.
        Assert.False(AudioController.IsPlaying("Music"));
    }

    [Fact]
    public void PauseOptionsSwitchPagesAndStoreTheirSettings()
    {
        var host = Play("load Level1\nkey Escape\nsend Options OnClick");
        Assert.Equal((OffScreen, Vector3.zero), (Position("mPause"), Position("mOptions")));
        // Toggling DisableSound stores 0 in the pref, which the line above shows means sound off,
        // so nothing is left playing.
        Play("toggle FpsMeter\ntoggle DisableSound\nslide SenX 0.5\nframe", host);
        Assert.Equal((1, 0, 0.5f), (PlayerPrefs.GetInt("FpsMeter"), PlayerPrefs.GetInt("DisableSound"), PlayerPrefs.GetFloat("SenX")));
        Assert.Empty(Find<AudioController>("AudioController").Playing);
        // The label shows the slider value with two decimals.
        Assert.Equal("Sensitivity X: 0.50", Text("SenXLabel"));
        Play("send OptionsBack OnClick", host);
        Assert.Equal((Vector3.zero, OffScreen), (Position("mPause"), Position("mOptions")));
    }

    [Fact]
    public void ShowGuiKeyHidesAndShowsTheListedElements()
    {
        // Joystick2Button2 hides the listed elements and a second press shows them again.
        var host = Play("load Level1\nkey Joystick2Button2");
        Assert.False(Obj("PauseButton").activeSelf || Obj("ButtonA").activeSelf);
        Play("key Joystick2Button2", host);
        Assert.True(Obj("PauseButton").activeSelf && Obj("ButtonA").activeSelf);
    }

    [Fact]
    public void ButtonLayoutIsEditedSavedAndRestored()
    {
        var host = Play("load Level1\nkey Escape\nsend Options OnClick\nsend ChangeButton OnClick\ndrag ButtonA -5 2\ndrag ButtonA 3 0\nsend ButtonA OnDoubleClick");
        Assert.Equal((true, Vector3.zero), (Obj("mButtons").activeSelf, Position("mChangeButton")));
        // The two drags leave ButtonA at (3, 2, 0), and one double click raises its scale from 1
        // to 1.25.
        Assert.Equal((new Vector3(3, 2, 0), 1.25f), (Position("ButtonA"), Obj("ButtonA").transform.localScale.x));
        // Out of edit mode the same drag and double click change nothing.
        Play("send ChangeButtonBack OnClick\ndrag ButtonA 3 0\nsend ButtonA OnDoubleClick", host);
        Assert.Equal((new Vector3(3, 2, 0), 1.25f), (Position("ButtonA"), Obj("ButtonA").transform.localScale.x));
        // The edited layout is stored, so a reload keeps it.
        Play("load Level1", host);
        Assert.Equal((new Vector3(3, 2, 0), 1.25f), (Position("ButtonA"), Obj("ButtonA").transform.localScale.x));
        // Each double click adds 0.25: 1.25, 1.5, 1.75, 2.
        Play("send ChangeButton OnClick\nsend ButtonA OnDoubleClick\nsend ButtonA OnDoubleClick\nsend ButtonA OnDoubleClick", host);
        Assert.Equal(2f, Obj("ButtonA").transform.localScale.x);
        // One step past 2 wraps the scale round to 0.5.
        Play("send ButtonA OnDoubleClick", host);
        Assert.Equal(0.5f, Obj("ButtonA").transform.localScale.x);
        // The default button clears the saved layout, so the reload puts ButtonA back at zero with
        // scale 1.
        Play("send ChangeButtonDefault OnClick\nload Level1", host);
        Assert.Equal((Vector3.zero, 1f), (Position("ButtonA"), Obj("ButtonA").transform.localScale.x));
    }

    [Fact]
    public void DynamicJoystickFollowsATouchOnTheLeftAndADragOnTheRightTurns()
    {
        var host = Play("load Level1\ntouch 0 Began 100 100\ntouch 0 Moved 400 300");
        Assert.True(Obj("Joy").activeSelf);
        // The 300 by 200 pixel move expects a stick value of magnitude 0.1, the same as the 10
        // pixel moves in the static test.
        Assert.Equal(0.1f, ((Vector3)Touch.JoystickValue).magnitude, 4);
        // The joystick's finger, lifted, comes back on the right to turn: the stick stays still.
        Play("touch 0 Ended 400 300\ntouch 0 Began 900 300\ntouch 0 Moved 950 320", host);
        Assert.Equal((false, Vector2.zero), (Obj("Joy").activeSelf, Touch.JoystickValue));
        // A 50 pixel drag to the right gives 50 times 7 over 60; the mouse test's 60 pixel drag
        // likewise expects 7.
        Assert.Equal(50 * 7 / 60f, Touch.RotationValue.x, 4);
        Play("touch 0 Ended 950 320", host);
        Assert.Equal(Vector2.zero, Touch.RotationValue);
    }

    [Fact]
    public void StaticJoystickTakesOnlyATouchOnItAndTheMouseStandsInForTouches()
    {
        var host = Play("load Level1");
        // Set after the load, because loading builds a new TouchController.
        Touch.Joystick.Type = TouchController.JoystickClass.TypeJoystick.Static;
        // A touch that starts away from the stick moves nothing.
        Play("touch 0 Began 100 100\ntouch 0 Moved 110 100", host);
        Assert.Equal(Vector2.zero, Touch.JoystickValue);
        // The trailing Joy names the UI object under the touch, which the static stick needs
        // before it takes the finger.
        Play("touch 1 Began 320 360 Joy\ntouch 1 Moved 330 360", host);
        Assert.Equal(0.1f, ((Vector3)Touch.JoystickValue).magnitude, 4);
        Play("touch 1 Ended 330 360", host);
        Assert.Equal(Vector2.zero, Touch.JoystickValue);
        // With SimulateTouch the mouse drives the stick and, on the right, the turn as a touch
        // would.
        Touch.SimulateTouch = true;
        Play("mouse down 320 360 Joy\nmouse hold 310 360", host);
        Assert.Equal(0.1f, ((Vector3)Touch.JoystickValue).magnitude, 4);
        Play("mouse up 310 360\nmouse down 900 300\nmouse hold 960 300", host);
        Assert.Equal(Vector2.zero, Touch.JoystickValue);
        Assert.Equal(7f, Touch.RotationValue.x, 4);
    }

    [Fact]
    public void WhilePausedTouchesGiveNothing()
    {
        // Time is stopped, so neither the left touch nor the right drag gives stick or turn, and
        // the stick is not shown.
        Play("load Level1\nkey Escape\ntouch 0 Began 100 100\ntouch 0 Moved 400 300\ntouch 1 Began 900 300\ntouch 1 Moved 950 320");
        Assert.Equal((Vector2.zero, Vector2.zero, false), (Touch.JoystickValue, Touch.RotationValue, Obj("Joy").activeSelf));
    }

    [Fact]
    public void KeyboardAndGamepadAxesMoveThePlayerAndJumpRuns()
    {
        // Horizontal 0.7 and gamepad axis 1 at 0.6 together give an x of 1, and Vertical -0.4 with
        // gamepad axis 2 at 0.3 give a y of -0.7.
        var host = Play("load Level1\naxis 0.7 Horizontal\naxis 0.6 Joy2 Axis 1\naxis -0.4 Vertical\naxis 0.3 Joy2 Axis 2\nframe");
        Assert.Equal(1f, Player.InputMoveVector.Value.x);
        Assert.Equal(-0.7f, Player.InputMoveVector.Value.y, 4);
        // The on-screen jump button and the gamepad key each start and stop the jump once.
        Play("tap ButtonJump\nkey Joystick2Button1", host);
        Assert.Equal((2, 2), (Player.Jump.Started, Player.Jump.Stopped));
    }

    [Fact]
    public void PickUpTakesACubeAndSetPickUpPutsItInTheNextCell()
    {
        var host = Play("load Level1\naim CubePickUp\ntap ButtonA");
        // A taken cube is kept far away at (2000, 2000, 2000) with scale zero.
        Assert.Equal((1, new Vector3(2000, 2000, 2000), Vector3.zero), (Shooter.Cubes, Position("CubePickUp"), Obj("CubePickUp").transform.localScale));
        Assert.True(AudioController.IsPlaying("Fire"));
        Play("aim CubeSetPickUp\ntap ButtonB", host); // CubeIce in the next cell, (-2, 1, 1), does not block
        Assert.Equal((0, new Vector3(-1, 1, 1), Vector3.one), (Shooter.Cubes, Position("CubePickUp"), Obj("CubePickUp").transform.localScale));
        // Each of the two taps starts and stops Interact once.
        Assert.Equal((2, 2), (Player.Interact.Started, Player.Interact.Stopped));
    }

    [Fact]
    public void PlacingIsBlockedByIceDragLayer30OrLeavingTheGround()
    {
        var host = Play("load Level1\naim CubePickUp\ntap ButtonA\naim CubeSetPickUp");
        foreach (var blocker in new[] { "CubeIce", "CubeDrag", "CubeUse" })
        {
            // Each pass puts one blocker at z 1.9 beside the target cell (-1, 1, 1); CubeUse is
            // put on layer 30 first, so a layer 30 object blocks placing too.
            Obj("CubeUse").layer = 30;
            Obj(blocker).transform.position = new Vector3(-1, 1, 1.9f);
            Play("tap ButtonB", host);
            Assert.Equal(1, Shooter.Cubes);
            // The blocker is sent far below so it cannot block the next pass.
            Obj(blocker).transform.position = new Vector3(0, -50, 0);
        }
        // The cube stays held while the player is off the ground and is placed once grounded
        // again.
        Play("grounded no\ntap ButtonB", host);
        Assert.Equal(1, Shooter.Cubes);
        Play("grounded yes\ntap ButtonB", host);
        Assert.Equal(0, Shooter.Cubes);
    }

    [Fact]
    public void ButtonsWorkJumpUseStretchRubikAndLaserCubes()
    {
        var host = Play("load Level1\naim JumpBody\ntap ButtonA");
        Assert.False(Obj("JumpPad").activeSelf);
        Play("tap ButtonB\naim CubeUse\ntap ButtonA", host);
        Assert.True(Obj("JumpPad").activeSelf && Obj("Linked").activeSelf);
        Play("tap ButtonB", host);
        Assert.False(Obj("Linked").activeSelf);
        // Five presses on the platform leave it at waypoint 4, standing at (-3, 5, 4).
        for (int i = 0; i < 5; i++) Play("aim Platform\ntap ButtonA", host);
        Assert.Equal((4, new Vector3(-3, 5, 4)), (Find<vp_MovingPlatform>("Platform").TargetedWaypoint, Position("Platform")));
        // B steps the platform back one waypoint.
        Play("aim Platform\ntap ButtonB", host);
        Assert.Equal(3, Find<vp_MovingPlatform>("Platform").TargetedWaypoint);
        Play("aim CubeLaser\ntap ButtonA", host);
        // A turns the laser cube to a yaw of 270 degrees.
        Assert.Equal(270f, Obj("CubeLaser").transform.eulerAngles.y, 2);
        Play("aim UpLeftBack\ntap ButtonA", host);
        // A on the top left back piece moves it and the piece below to these cells, and B on the
        // lower piece moves the pieces to the next positions.
        Assert.Equal((new Vector3(11.5f, 2, 4.5f), new Vector3(11.5f, 1, 3.5f)), (Position("UpLeftBack"), Position("DownLeftBack")));
        Play("aim DownLeftBack\ntap ButtonB", host);
        Assert.Equal((new Vector3(11.5f, 2, 3.5f), new Vector3(12.5f, 1, 3.5f)), (Position("DownLeftBack"), Position("DownRightBack")));
    }

    [Fact]
    public void PressesAtNothingErrAndNothingActsWhilePaused()
    {
        var host = Play("load Level1\naim CubeDrag\ntap ButtonA");
        Assert.Equal((true, false), (AudioController.IsPlaying("FireError"), AudioController.IsPlaying("Fire")));
        // The Interact count stays at the 1 from the first tap: while paused neither the tap nor
        // gamepad axis 5 at -1 reaches the player.
        Play("aim CubePickUp\nkey Escape\ntap ButtonA\naxis -1 Joy2 Axis 5\nframe", host);
        Assert.Equal((0, 1), (Shooter.Cubes, Player.Interact.Started));
    }

    [Fact]
    public void ButtonSpritesEaseTowardTheColourOfWhatIsAimedAt()
    {
        // Sixty frames at the stub's 1/60 second deltaTime give one second for the colours to
        // settle.
        var host = Play("load Level1\naim CubePickUp\nframe 60");
        Assert.True(Find<UISprite>("ButtonABackground").color.g < 0.01f && Find<UISprite>("ButtonABackground").color.r > 0.99f);
        Assert.True(Find<UISprite>("ButtonBBackground").color.g > 0.99f);
        Play("aim JumpBody\nframe 60", host);
        Assert.True(Find<UISprite>("ButtonABackground").color.r < 0.01f && Find<UISprite>("ButtonBBackground").color.r < 0.01f);
        Play("aim CubeDrag\nframe 60", host);
        Assert.True(Find<UISprite>("ButtonBBackground").color.r < 0.01f && Find<UISprite>("ButtonBBackground").color.b > 0.99f);
        // Moved to another spot, the drag cube turns button B red instead of blue.
        Obj("CubeDrag").transform.position = new Vector3(3, 1, -2);
        Play("aim CubeDrag\nframe 60", host);
        Assert.True(Find<UISprite>("ButtonBBackground").color.r > 0.99f);
    }

    [Fact]
    public void PlayerStartsAtTheCheckpointAndGraphicsPrefSetsQuality()
    {
        CheckPointSystem.Point = new Vector3(5, 1, 5);
        Play("pref Graphics 0.5\nload Level1");
        // The position was set when the scene loaded, so the asserts still see (5, 1, 5) after the
        // checkpoint is cleaned.
        CheckPointSystem.Clean();
        // A Graphics pref of 0.5 gives quality level 2; 0.0 below gives 1, and the last load
        // expects 3.
        Assert.Equal((new Vector3(5, 1, 5), new Vector3(0, 1, 0), 2), (Position("Player"), KillZone.StartPos, QualitySettings.GetQualityLevel()));
        Play("pref Graphics 0.0\nload Level1");
        Assert.Equal((new Vector3(0, 1, 0), 1), (Position("Player"), QualitySettings.GetQualityLevel()));
        Play("load Level1");
        Assert.Equal(3, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void PauseLabelsShowTheirKeysInThePrefLanguage()
    {
        // A Language pref of 1 shows the Russian texts; the load after it expects the English ones
        // again.
        Play("pref Language 1\nload Level1");
        Assert.Equal(("Продолжить", "Назад"), (Text("Resume"), Text("ChangeButtonBack")));
        Play("load Level1");
        Assert.Equal(("Resume", "Back"), (Text("Resume"), Text("ChangeButtonBack")));
    }
}
