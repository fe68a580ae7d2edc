// The engine's part for the game's scripts: builds the Menu and Level scenes in code, as their scene
// files would, runs the scripts' Awake, OnEnable, Start and Update, and feeds them the player's
// input from text commands (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Host
{
    /// <summary>
    /// Scripts already given Awake (and OnEnable), and scripts already given Start; Wake adds to
    /// these sets so each script gets each call once, however many frames pass.
    /// </summary>
    readonly HashSet<MonoBehaviour> awake = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();
    /// <summary>
    /// Last position of each touch finger id, kept across commands so a later touch of the same
    /// finger gets its deltaPosition.
    /// </summary>
    readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();

    /// <summary>A fresh start of the game: no objects, no prefs, time running.</summary>
    public Host()
    {
        // The number parsing in Run and the F2 and F3 formats of printed vectors and colours
        // follow the current culture, so the invariant culture keeps '.' as the decimal mark on
        // any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The object list, prefs and input axes are static, so a new Host clears what an earlier
        // one in the same process left.
        GameObject.All.Clear();
        PlayerPrefs.DeleteAll();
        Input.axes.Clear();
        Input.EndFrame();
        Time.timeScale = 1;
        Application.platform = RuntimePlatform.Android;
        Application.systemLanguage = SystemLanguage.English;
    }

    public void Load(string scene)
    {
        // A scene is dropped by taking its objects out of the shared list; the object named
        // AudioController stays, so its playing set and volume carry over between scenes.
        GameObject.All.RemoveAll(g => g.name != "AudioController");
        Application.loadedLevelName = scene;
        // Cleared before building, so only a load asked for during a later command makes Run load
        // again.
        Application.levelToLoad = null;
        // Only the first load creates the audio object; Get adds its script, whose Awake then runs
        // in Wake with the scene's other scripts.
        if (GameObject.Find("AudioController") == null)
        {
            Obj("AudioController").tag = "AudioController";
            Get<AudioController>("AudioController");
        }
        if (scene == "Menu") BuildMenu();
        else if (scene.StartsWith("Level")) BuildLevel();
        else throw new ArgumentException("no scene " + scene);
        Wake();
    }

    /// <summary>
    /// Copies of the object list and of each component list are taken, so a call that creates
    /// objects or adds components does not break the loop; the active check runs lazily, so an
    /// object that an earlier call in the same pass deactivates is skipped. Disabled scripts are
    /// returned too.
    /// </summary>
    IEnumerable<MonoBehaviour> Scripts() =>
        GameObject.All.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());

    /// <summary>Awake and OnEnable, then Start, for the scripts that are active for the first time.</summary>
    void Wake()
    {
        // awake.Add is true only for a script not seen before, and ToList forms the whole batch
        // before any Awake runs. Awake runs even for a disabled script; OnEnable runs only for an
        // enabled one.
        foreach (var s in Scripts().Where(awake.Add).ToList())
        {
            UnityEngine.Object.CallMethod(s, "Awake");
            if (s.enabled) UnityEngine.Object.CallMethod(s, "OnEnable");
        }
        // A second pass, so every Start comes after all Awakes of the batch; a disabled script is
        // not added to started, so it gets Start at the first Wake after it is enabled.
        foreach (var s in Scripts().Where(s => s.enabled && started.Add(s)).ToList())
            UnityEngine.Object.CallMethod(s, "Start");
    }

    public void Frame(int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            Wake();
            foreach (var s in Scripts())
                if (s.enabled) UnityEngine.Object.CallMethod(s, "Update");
            Input.EndFrame();
        }
    }

    public void Run(string line)
    {
        // Text after '#' is a comment, and runs of spaces separate words: "slide Volume 0.5  #
        // half" gives slide, Volume and 0.5. A blank or comment-only line does nothing.
        var w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        // Finds the first object of that name whether it is active or not, unlike GameObject.Find,
        // so inactive panels can still be named in commands.
        GameObject O(int i) => GameObject.All.FirstOrDefault(g => g.name == w[i]) ?? throw new ArgumentException("no object " + w[i]);
        switch (w[0])
        {
            case "load": Load(w[1]); break;
            case "frame": Frame(w.Length > 1 ? int.Parse(w[1]) : 1); break;
            case "send": O(1).SendMessage(w[2]); break;
            case "toggle":
                O(1).GetComponent<UIToggle>().value ^= true;
                O(1).SendMessage("OnClick");
                break;
            case "slide":
                var slider = O(1).GetComponent<UISlider>();
                slider.value = F(2);
                slider.onDragFinished?.Invoke();
                break;
            case "drag":
                O(1).SendMessage("OnDrag", new Vector2(F(2), F(3)));
                O(1).SendMessage("OnDragEnd");
                break;
            case "key": Input.keysDown.Add(Enum.Parse<KeyCode>(w[1])); Frame(); break;
            // The value comes first and the rest of the line is the axis name, so "axis 0.5 Mouse
            // X" sets the axis "Mouse X" to 0.5.
            case "axis": Input.axes[string.Join(" ", w.Skip(2))] = F(1); break;
            case "tap":
                var button = O(1).GetComponent<VCButtonBase>();
                // A tap takes two frames, one with the press beginning and one with the release;
                // each flag is cleared after its frame.
                button.PressBeganThisFrame = true;
                Frame();
                button.PressBeganThisFrame = false;
                button.PressEndedThisFrameToggle = true;
                Frame();
                button.PressEndedThisFrameToggle = false;
                break;
            case "touch":
                int id = int.Parse(w[1]);
                var phase = Enum.Parse<TouchPhase>(w[2]);
                var at = new Vector2(F(3), F(4));
                // A Began touch has no delta; later phases measure from the finger's last
                // position, and a finger not yet seen gets zero. Finger 0 Moved from (100, 100) to
                // (130, 90) gives (30, -10).
                var delta = phase == TouchPhase.Began ? Vector2.zero : at - fingers.GetValueOrDefault(id, at);
                Input.touches.Add(new Touch { fingerId = id, phase = phase, position = at, deltaPosition = delta });
                fingers[id] = at;
                UICamera.hoveredObject = w.Length > 5 ? O(5) : null;
                Frame();
                break;
            case "mouse":
                Input.mousePosition = new Vector3(F(2), F(3));
                // down presses and up releases; any other word, such as move, keeps the button
                // held with no press or release this frame.
                Input.mouseDown = w[1] == "down";
                Input.mouseUp = w[1] == "up";
                Input.mouseHeld = w[1] != "up";
                UICamera.hoveredObject = w.Length > 4 ? O(4) : null;
                Frame();
                break;
            case "aim":
                var eye = Camera.main.transform;
                var d = (O(1).transform.position - eye.position).normalized;
                // Points the main camera at the object: yaw is atan2(d.x, d.z), and pitch is minus
                // asin(d.y), since a positive x angle tilts forward downwards. An object straight
                // ahead on +z gives (0, 0, 0); one 45 degrees up, d = (0, 0.71, 0.71), gives pitch
                // -45. The world rotation is set, and the setter turns it into one local to the
                // player.
                eye.rotation = Quaternion.Euler(-(float)Math.Asin(d.y) * Mathf.Rad2Deg, (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
                break;
            case "grounded": GameObject.Find("Player").GetComponent<CharacterController>().isGrounded = w[1] == "yes"; break;
            case "pref":
                var text = string.Join(" ", w.Skip(2));
                // The value's type is chosen by parsing: "pref k 2" stores an int, "pref k 0.5" a
                // float, and "pref k Blue Cube" the string "Blue Cube".
                if (int.TryParse(text, out var n)) PlayerPrefs.SetInt(w[1], n);
                else if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) PlayerPrefs.SetFloat(w[1], f);
                else PlayerPrefs.SetString(w[1], text);
                break;
            case "prefs":
                foreach (var p in PlayerPrefs.All) Console.WriteLine($"{p.Key} = {p.Value}");
                break;
            case "platform": Application.platform = Enum.Parse<RuntimePlatform>(w[1]); break;
            case "language": Application.systemLanguage = Enum.Parse<SystemLanguage>(w[1]); break;
            case "show": Show(O(1).transform, ""); break;
            default: throw new ArgumentException("unknown command " + w[0]);
        }
        // A scene requested during the command is loaded here, after the whole command has run, so
        // no scene is swapped out in the middle of a frame.
        if (Application.levelToLoad != null) Load(Application.levelToLoad);
    }

    /// <summary>The object and its children: state, then each script's public values.</summary>
    static void Show(Transform t, string indent)
    {
        Console.WriteLine($"{indent}{t.name}: active {t.gameObject.activeSelf}, position {t.position}, rotation {t.eulerAngles}, scale {t.localScale}");
        foreach (var c in t.gameObject.components.OfType<MonoBehaviour>())
            foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var v = f.GetValue(c);
                // Skipped: nulls, engine objects, delegates, arrays, values of nested non-enum
                // types such as Pause.PanelClass, and enabled when it is true, so a script's
                // enabled shows only when it is off.
                if (v == null || v is UnityEngine.Object || v is Delegate || v is Array || f.FieldType.IsNested && !f.FieldType.IsEnum || v is true && f.Name == "enabled") continue;
                Console.WriteLine($"{indent}  {c.GetType().Name}.{f.Name} = {(v is IEnumerable<string> e ? string.Join(", ", e) : v)}");
            }
        foreach (Transform child in t) Show(child, indent + "  ");
    }

    /// <summary>
    /// Names act as keys while building: an existing object of that name, active or not, is reused;
    /// otherwise one is made and added to the scene.
    /// </summary>
    static GameObject Obj(string name) => GameObject.All.FirstOrDefault(g => g.name == name) ?? new GameObject(name);
    static T Get<T>(string name) where T : Component => (T)Get(name, typeof(T));
    /// <summary>
    /// An existing component of the type or of a subclass is returned before a new one is added, so
    /// asking twice gives the same script; Get&lt;UILabel&gt;("Language") puts a label on the
    /// object that holds the language selector.
    /// </summary>
    static Component Get(string name, Type type) => Obj(name).GetComponent(type) ?? Obj(name).AddComponent(type);

    /// <summary>Fills each empty object field of a script with the object named after the field.</summary>
    static void Wire(object script)
    {
        // Only public fields that are still null are filled, so fields set by hand before the call
        // stay; Menu.mOptions, for one, becomes the object named mOptions. Fields of other types,
        // nested classes included, are not entered.
        foreach (var f in script.GetType().GetFields())
            if (f.GetValue(script) == null && f.FieldType == typeof(GameObject)) f.SetValue(script, Obj(f.Name));
            else if (f.GetValue(script) == null && typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(script, Get(f.Name, f.FieldType));
    }

    /// <summary>A click on the object sends the message to the target, as NGUI's buttons do.</summary>
    static void Buttons(GameObject target, params string[] nameThenMessage)
    {
        for (int i = 0; i < nameThenMessage.Length; i += 2)
        {
            var b = Get<UIButtonMessage>(nameThenMessage[i]);
            b.target = target;
            b.functionName = nameThenMessage[i + 1];
        }
    }

    static GameObject Place(string name, float x, float y, float z, string tag = "Untagged", GameObject parent = null, bool solid = true)
    {
        var g = Obj(name);
        g.tag = tag;
        // The parent is set before localPosition, so the position is taken relative to the new
        // parent; a null parent makes the object a root.
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        if (solid) g.AddComponent<Collider>();
        return g;
    }

    static void BuildMenu()
    {
        var menu = Get<Menu>("Menu");
        Wire(menu);
        foreach (var panel in new[] { menu.mOptions, menu.mGamePad, menu.mSelectLevel, menu.mHelp })
            panel.transform.position = new Vector3(1500, 0, 0);
        Buttons(menu.gameObject, "Newgame", "OnNewGame", "SelectLevel", "OnSelectLevel", "Options", "OnMenuOptions",
            "Helps", "OnHelp", "Quit", "OnQuit", "SelectLevelBack", "OnSelectLevelBack", "OptionsBack", "OnOptionsMenu",
            "GamepadConfig", "OnGamepadConfig", "GamepadConfigBack", "OnBackGamePad", "HelpBack", "OnHelpBack",
            "ContactUs", "OnContactUs", "DisableSound", "OnDisableSound", "FpsMeter", "OnFpsMeter");

        var language = Get<nGUI_Select_Language>("Language");
        Get<UILabel>("Language");
        language.Sensitivity = menu;
        language.graphics = Get<nGUI_SliderSaved>("Graphics");
        language.graphics.Slider = Get<UISlider>("Graphics");
        language.graphics.Label = Get<UILabel>("GraphicsLabel");
        language.ComingSoon = new[] { Get<UILabel>("ComingSoon") };
        Get<nGUI_Coming_Soon>("ComingSoon");
        language.HelpText = Enumerable.Range(0, 3).Select(i => Get<UILabel>("HelpText" + i)).ToArray();
        Wire(language);

        for (int i = 1; i <= 3; i++)
        {
            Get<UILabel>("Level" + i).text = i.ToString();
            Get<nGUI_Select_Level>("Level" + i).Open = i == 1;
        }
        Get<cb_StandartGamePadInputs>("GamePadInputs");
        for (int i = 0; i < 13; i++)
        {
            Get<UILabel>("Key" + i);
            Get<NguiSelectKey>("Key" + i).n = i;
        }
        Get<NguiSelectKey>("ResetInputs").ResetClick = true;
        var banner = Get<nGUI_Banner>("Banner");
        Wire(banner);
        banner.transform.position = new Vector3(1500, 0, 0);
    }

    static void BuildLevel()
    {
        Get<cb_StandartGamePadInputs>("GamePadInputs");
        // The player stands at y 1 with scale (1, 2, 1), so its CharacterController box spans y 0
        // to 2: min is (0, 1, 0) minus half the scale, (-0.5, 0, -0.5).
        var player = Place("Player", 0, 1, 0, solid: false);
        player.transform.localScale = new Vector3(1, 2, 1);
        Get<CharacterController>("Player");
        // The camera's local offset is scaled by the player's scale, so it sits at world (0, 1.8,
        // 0): (0, 1, 0) plus 0.4 times 2. The MainCamera tag makes it Camera.main.
        Place("MainCamera", 0, 0.4f, 0, "MainCamera", player, false);
        Get<Camera>("MainCamera");
        Get<PlayerShooter>("MainCamera").Layer = -1;
        Get<Camera>("uiCamera").orthographic = true;

        var buttons = Obj("mButtons");
        var drag = new List<nGUI_DragButton>();
        foreach (var name in new[] { "ButtonA", "ButtonB", "ButtonJump" })
        {
            Place(name, 0, 0, 0, parent: buttons, solid: false);
            Get<VCButtonBase>(name);
            drag.Add(Get<nGUI_DragButton>(name));
        }
        Get<UISprite>("ButtonABackground").transform.parent = Obj("ButtonA").transform;
        Get<UISprite>("ButtonBBackground").transform.parent = Obj("ButtonB").transform;

        var touch = Get<TouchController>("TouchController");
        // The nested joystick classes are not components, so Wire does not create them; they are
        // made first, then Wire fills the object fields of Joystick and of the controller itself.
        touch.Joystick = new TouchController.JoystickClass
        {
            DynamicJoystick = new TouchController.DynamicJoystickClass(),
            StaticJoystick = new TouchController.StaticJoystickClass(),
        };
        Wire(touch.Joystick);
        Wire(touch);

        var pause = Get<Pause>("Pause");
        Wire(pause.PanelElements = new Pause.PanelClass());
        Wire(pause.OptionsElements = new Pause.OptionsClass());
        pause.ShowElements = new Pause.ShowClass { Elements = new[] { Obj("PauseButton"), Obj("ButtonA"), Obj("ButtonB"), Obj("ButtonJump") } };
        pause.ChangeButtons = drag.ToArray();
        pause.Player = Get<vp_FPPlayerEventHandler>("Player");
        pause.PanelElements.mPause.SetActive(false);
        pause.PanelElements.mOptions.transform.position = new Vector3(1500, 0, 0);
        pause.PanelElements.mChangeButton.transform.position = new Vector3(1500, 0, 0);
        Buttons(pause.gameObject, "PauseButton", "OnPause");
        string[] labelled = { "Resume", "OnResume", "Resume", "ResetLevel", "OnResetLevel", "ResetLevel", "Exit", "OnExit", "Exit",
            "Options", "OnOptions", "Options", "OptionsBack", "OnOptionsPause", "Back", "ChangeButton", "OnChangeButton", "ChangeButton",
            "ChangeButtonDefault", "OnChangeButtonDefault", "Default", "ChangeButtonBack", "OnChangeButtonBack", "Back",
            "DisableSound", "OnDisableSound", "DisableAllSound", "FpsMeter", "OnFpsMeter", "FpsMeter" };
        for (int i = 0; i < labelled.Length; i += 3)
        {
            Buttons(pause.gameObject, labelled[i], labelled[i + 1]);
            Get<UILabel>(labelled[i]).text = labelled[i + 2];
            Get<nGUI_Select_Language_Pause>(labelled[i]).Key = ""; // left blank, as the inspector saves it
        }

        Place("CubePickUp", 0, 1, 4, "CubePickUp");
        Place("CubeSetPickUp", -1, 0, 1, "CubeSetPickUp");
        // CubeJump has no collider of its own; JumpBody inside it does, and JumpPad sits 0.5 above
        // it at world (3, 1.5, 4), where Wire finds it for GreenJumpCube.
        var jump = Place("CubeJump", 3, 1, 4, "CubeJump", solid: false);
        Place("JumpBody", 0, 0, 0, parent: jump);
        Place("JumpPad", 0, 0.5f, 0, parent: Obj("JumpBody"), solid: false);
        Wire(Get<GreenJumpCube>("JumpBody"));
        Place("CubeUse", 6, 1, 4, "CubeUse");
        Place("Linked", 6, 3, 6, solid: false).SetActive(false);
        Wire(Get<CubeUse>("CubeUse"));
        var stretch = Place("CubeStretch", -3, 1, 4, "CubeStretch", solid: false);
        Place("Platform", 0, 0, 0, parent: stretch);
        Get<vp_MovingPlatform>("Platform").Waypoints = Enumerable.Range(0, 5).Select(i => new Vector3(-3, 1 + i, 4)).ToArray();
        Place("CubeLaser", 9, 1, 4, "CubeLaser");
        Get<CubeLaser>("CubeLaser");
        var rubik = Place("CubeRubik", 12, 1.5f, 4, "CubeRubik", solid: false);
        Get<CubeRubik>("CubeRubik");
        // Eight pieces, one per corner, named by their halves: UpLeftBack sits at (-0.5, 0.5,
        // -0.5) from the cube's centre at (12, 1.5, 4).
        foreach (var y in new[] { "Up", "Down" })
            foreach (var x in new[] { "Left", "Right" })
                foreach (var z in new[] { "Back", "Forward" })
                    Place(y + x + z, x == "Left" ? -0.5f : 0.5f, y == "Up" ? 0.5f : -0.5f, z == "Back" ? -0.5f : 0.5f, parent: rubik);
        Place("CubeDrag", 1.5f, 1, -1, "CubeDrag");
        Place("CubeIce", -2, 1, 1, "CubeIce");
    }
}
