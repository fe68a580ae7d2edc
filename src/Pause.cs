/*
 * Controls the in-level pause menu and its options. Set toggles pausing: it flips isPause, the
 * button and pause panels, the paused flag and TouchController pause, reapplies the saved
 * sensitivity and raises the static OnClicked event. The resume, reset and exit handlers flip
 * isPause before calling Set, and reset and exit then fade out and name a follow-up method that
 * reloads this level or loads the menu. The options share PlayerPrefs keys with Menu, and a layout
 * screen lets the player drag on-screen buttons.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

    [System.Serializable]
    public class PanelClass
    {
        /// <summary>
        /// mOptions and mChangeButton are shown at the origin and hidden at x = 1500, while
        /// mButtons and mPause are switched by their active state.
        /// </summary>
        public GameObject mButtons, mPause, mOptions, mChangeButton;
    }
    [System.Serializable]
    public class OptionsClass
    {
        public string SenName = "Sensitivity";
        public UIToggle DisableSound, FpsMeter;
        public UISlider SenX, SenY;
        public UILabel SenXLabel, SenYLabel;
    }
    [System.Serializable]
    public class ShowClass
    {
        public bool Show;
        public GameObject[] Elements;
    }
    public PanelClass PanelElements;
    public OptionsClass OptionsElements;
    public ShowClass ShowElements;
    public nGUI_DragButton[] ChangeButtons;
    public delegate void ClickAction();
    /// <summary>
    /// Static, so subscribers register on the class itself rather than on one Pause instance.
    /// </summary>
    public static event ClickAction OnClicked;
    /// <summary>
    /// When false, Set does nothing, which also makes Escape and every handler that relies on Set
    /// leave the pause state unchanged.
    /// </summary>
    public bool Enable = true;
    public bool isPause;
    public vp_FPPlayerEventHandler Player;

 
    AudioController cb_AudioController;

    void Awake()
    {
		// In the Windows editor an AudioController is created from resources when none exists, so
		// Start can find one by tag.
		if (Application.platform == RuntimePlatform.WindowsEditor && GameObject.Find("AudioController") == null)
			Instantiate(Resources.Load("Prefabs/Other/AudioController", typeof(GameObject)));
    }

	void Start ()
    {
		AudioController.PlayMusicPlaylist ();

        OptionsElements.FpsMeter.value = PlayerPrefs.GetInt("FpsMeter",0) == 1 ? true : false;

        cb_AudioController = GameObject.FindGameObjectWithTag("AudioController").GetComponent<AudioController>();
        // A stored 1, the default, means sound is on; 0 checks the toggle and mutes the
        // controller.
        if (PlayerPrefs.GetInt("DisableSound", 1) == 1)
        {
            OptionsElements.DisableSound.value = false;
        }
        else {
            OptionsElements.DisableSound.value = true;
            cb_AudioController.Volume = 0f;
            cb_AudioController.DisableAudio = true;
        }
        // A Language value of 0, or no saved value, picks English; any other value picks Russian.
        if (PlayerPrefs.GetInt("Language", 0) == 0)
            LanguageManager.LoadLanguageFile(Language.English);
        else
            LanguageManager.LoadLanguageFile(Language.Russian);
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            Application.targetFrameRate = 60;
        OptionsElements.SenName = LanguageManager.GetText("Sensitivity");
        // Maps the saved slider value to touch sensitivity as value * 20 + 1, so the default 0.3
        // gives 7 and a 0 to 1 slider gives 1 to 21.
        TouchController.SetSensitivity(new Vector2(PlayerPrefs.GetFloat("SenX", 0.3f) * 20 + 1f, PlayerPrefs.GetFloat("SenY", 0.3f) * 20 + 1));
	}
	
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Set();
        // Each press flips Show, and OnShowGUI then deactivates the listed elements while Show is
        // true.
        if (cInput.GetKeyDown("ShowGUI"))
        {
            ShowElements.Show = !ShowElements.Show;
            OnShowGUI();
        }
        OptionsElements.SenXLabel.text = OptionsElements.SenName + " X: " + OptionsElements.SenX.value.ToString("f2");
        OptionsElements.SenYLabel.text = OptionsElements.SenName + " Y: " + OptionsElements.SenY.value.ToString("f2");
	}

    void OnPause()
    {
        // Does nothing while Time.timeScale is 0.
        if (Time.timeScale != 0)
            Set();
    }

    public void Set()
    {
        if (Enable)
        {
            isPause = !isPause;

            PanelElements.mButtons.SetActive(!PanelElements.mButtons.activeSelf);
            PanelElements.mPause.SetActive(!PanelElements.mPause.activeSelf);

            PanelElements.mPause.transform.position = Vector3.zero;
            PanelElements.mOptions.transform.position = new Vector3(1500f,0f,0f);

            vp_TimeUtility.Paused = !vp_TimeUtility.Paused;
            TouchController.Pause();
			// Reapplied on every toggle, so sensitivity saved from the options while paused takes
			// effect on resume.
			TouchController.SetSensitivity(new Vector2(PlayerPrefs.GetFloat("SenX", 0.3f) * 20 + 1f, PlayerPrefs.GetFloat("SenY", 0.3f) * 20 + 1));
            if (OnClicked != null)
                OnClicked();
        }
       
    }

    void OnResume()
    {
        // With Enable true, Set flips isPause again, so the panels and pause state toggle while
        // isPause ends as it started.
        isPause = !isPause;
        Set();
    }

    

    void OnResetLevel()
    {
        isPause = !isPause;
        Set();
        // Set runs before the fade so the game is unpaused first; EasyFader calls
        // OnStartResetLevel by name when the fade ends.
        EasyFader.FadeIn(Color.white, 0.4f,"OnStartResetLevel", gameObject);
        
        CheckPointSystem.Clean(); 
        AudioController.StopAll(0.7f);
    }

    void OnStartResetLevel()
    {
        Application.LoadLevel(Application.loadedLevelName);
    }

    void OnExit()
    {
        isPause = !isPause;
        Set();
        EasyFader.FadeIn(Color.white, 0.4f, "OnStartExit", gameObject);

        CheckPointSystem.Clean();
        AudioController.StopAll(0.7f);
    }

    void OnStartExit()
    {
        Application.LoadLevel("Menu");
    }

    void  OnShowGUI()
    {
       // Each element is active only while Show is false.
       for (int i = 0; i < ShowElements.Elements.Length; i++)
            ShowElements.Elements[i].SetActive(!ShowElements.Show);
    }

    void OnOptions()
    {
        PanelElements.mPause.transform.position = new Vector3(1500f, 0f, 0f);
        PanelElements.mOptions.transform.position = Vector3.zero;
    }

    void OnFpsMeter()
    {
        PlayerPrefs.SetInt("FpsMeter", OptionsElements.FpsMeter.value ? 1 : 0);
    }

    void OnOptionsPause()
    {
        PanelElements.mOptions.transform.position = new Vector3(1500f, 0f, 0f);
        PanelElements.mPause.transform.position = Vector3.zero;
    }

    void OnEnable()
    {
        OptionsElements.SenX.onDragFinished += SaveSen;
        OptionsElements.SenY.onDragFinished += SaveSen;
        OptionsElements.SenX.value = PlayerPrefs.GetFloat("SenX", 0.3f);
        OptionsElements.SenY.value = PlayerPrefs.GetFloat("SenY", 0.3f);
    }

    void OnDisable()
    {
        OptionsElements.SenX.onDragFinished -= SaveSen;
        OptionsElements.SenY.onDragFinished -= SaveSen;
    }

    void SaveSen()
    {
        print("SaveSen");
        PlayerPrefs.SetFloat("SenX", OptionsElements.SenX.value);
        PlayerPrefs.SetFloat("SenY", OptionsElements.SenY.value);
    }

    void OnDisableSound()
    {
        print("asd");
        if (OptionsElements.DisableSound.value)
        {
            PlayerPrefs.SetInt("DisableSound", 0);
            AudioController.StopAll();
            cb_AudioController.Volume = 0f;
            cb_AudioController.DisableAudio = true;
        }
        else
        {
            PlayerPrefs.SetInt("DisableSound", 1);
            cb_AudioController.DisableAudio = false;
            cb_AudioController.Volume = 100f;
            AudioController.PlayMusicPlaylist();
        }
    }

    /// <summary>
    /// Opens the button-layout screen and enables every drag button so that dragging and double
    /// clicks move and resize them.
    /// </summary>
    void OnChangeButton()
    {
        PanelElements.mButtons.SetActive(true);
        PanelElements.mOptions.transform.position = new Vector3(1500f, 0f, 0f);
        PanelElements.mChangeButton.transform.position = Vector3.zero;

        // Applies the current Show state to the elements without changing it.
        OnShowGUI();
        for (int i = 0; i < ChangeButtons.Length; i++)
            ChangeButtons[i].Enabled = true;
    }

    void OnChangeButtonDefault()
    {
        // Each button returns to zero position and unit scale, and the reset values are saved.
        for (int i = 0; i < ChangeButtons.Length; i++)
            ChangeButtons[i].OnDefaultPosition();
    }

    /// <summary>
    /// Reverses OnChangeButton: the layout screen is hidden, options reappear and dragging is
    /// turned off again.
    /// </summary>
    void OnChangeButtonBack()
    {
        PanelElements.mButtons.SetActive(false);
        PanelElements.mOptions.transform.position = Vector3.zero;
        PanelElements.mChangeButton.transform.position = new Vector3(1500f, 0f, 0f);
        OnShowGUI();
        for (int i = 0; i < ChangeButtons.Length; i++)
            ChangeButtons[i].Enabled = false;
    }

}
