/*
 * Runs the main menu: it restores the saved sound, FPS meter and look sensitivity settings into
 * the UI controls, writes them back to PlayerPrefs as the player changes them, and swaps between
 * the menu, options, gamepad, level select and help panels. A panel is shown by placing it at the
 * origin and hidden by moving it to x = 1500, so each panel-switch handler moves exactly two
 * panels. Starting a game or quitting takes two steps: a handler starts a white fade and passes
 * EasyFader the name of a follow-up method on this gameObject, and that method does the actual
 * load or quit.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

    /// <summary>
    /// Prefix for the sensitivity labels that Update rebuilds every frame; it is public so another
    /// component can replace it with translated text.
    /// </summary>
    public string SenName = "Sensitivity";
    public GameObject mMenu, mOptions, mGamePad, mSelectLevel, mHelp;
    public UIToggle DisableSound, FpsMeter;
    public UISlider SenX, SenY;
    public UILabel SenXLabel, SenYLabel;
    AudioController cb_AudioController;
    void Start()
    {
        cb_AudioController = GameObject.Find("AudioController").GetComponent<AudioController>();
        // The stored flag is inverted relative to the toggle: 1, also the default, means sound is
        // on and leaves the toggle unchecked, while 0 means muted.
        if (PlayerPrefs.GetInt("DisableSound", 1) == 1)
        {
            DisableSound.value = false;
            AudioController.Play("MenuSound");
        }
        else
        {
            DisableSound.value = true;
            cb_AudioController.Volume = 0f;
            cb_AudioController.DisableAudio = true;
        }
        FpsMeter.value = PlayerPrefs.GetInt("FpsMeter",0) == 1 ? true : false;

        EasyFader.instanceStartFadeOut(Color.white, 0.1f);
        ChartBoostSystem.ShowAds();
    }
	
	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable keeps repeated enables from stacking
		// SaveSen handlers; sensitivity is saved only when a drag ends, not on every change.
		SenX.onDragFinished += SaveSen;
		SenY.onDragFinished += SaveSen;
        // Both axes default to 0.3 when nothing has been saved yet.
        SenX.value = PlayerPrefs.GetFloat("SenX", 0.3f);
        SenY.value = PlayerPrefs.GetFloat("SenY", 0.3f);
	}

    void OnDisable()
    {
        SenX.onDragFinished -= SaveSen;
        SenY.onDragFinished -= SaveSen;
    }

    void OnNewGame()
    {
        // The string names the method EasyFader calls on this gameObject once the fade ends, so
        // renaming OnStartNewGame stops the level from loading.
        EasyFader.FadeIn(Color.white, 0.2f, "OnStartNewGame", gameObject);
        AudioController.Stop("MenuSound", 2.2f);
    }

    void OnStartNewGame()
    {
        print("NewGame");
        Application.LoadLevel("Level1");
    }

    void OnQuit()
    {
        EasyFader.FadeIn(Color.white, 0.2f, "OnStartQuit", gameObject);
        AudioController.Stop("MenuSound", 2.2f);
    }

    void OnStartQuit()
    {
        Application.Quit();
        print("Quit");
    }

    void OnMenuOptions()
    {
        mMenu.transform.position = new Vector3(1500, 0, 0);
        mOptions.transform.position = Vector3.zero;
    }

    void OnOptionsMenu()
    {
        mOptions.transform.position = new Vector3(1500, 0, 0);
        mMenu.transform.position = Vector3.zero;
    }

    void Update()
    {
        SenXLabel.text = SenName + " X: " + SenX.value.ToString("f2");
        SenYLabel.text = SenName + " Y: " + SenY.value.ToString("f2");
        // While sound is on, the menu music is restarted whenever it is found not playing.
        if (!DisableSound.value && !AudioController.IsPlaying("MenuSound"))
        {
            AudioController.Play("MenuSound");
        }
    }

    void SaveSen()
    {
        print("SaveSen");
        PlayerPrefs.SetFloat("SenX", SenX.value);
        PlayerPrefs.SetFloat("SenY", SenY.value);
    }

    void OnBackGamePad()
    {
        mGamePad.transform.position = new Vector3(1500, 0, 0);
        mOptions.transform.position = Vector3.zero;
    }

    /// <summary>
    /// Keeps the inverted flag in step with the toggle: checked writes 0 and silences the
    /// controller, unchecked writes 1, restores volume 100 and restarts the menu music.
    /// </summary>
    void OnDisableSound()
    {
        print("asd");
        if (DisableSound.value)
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
            AudioController.Play("MenuSound");
        }
    }

    void OnGamepadConfig()
    {
        mOptions.transform.position = new Vector3(1500, 0, 0);
        mGamePad.transform.position = Vector3.zero;
    }

    void OnSelectLevelBack()
    {
        mSelectLevel.transform.position = new Vector3(1500, 0, 0);
        mMenu.transform.position = Vector3.zero;
    }

    void OnSelectLevel()
    {
        mMenu.transform.position = new Vector3(1500, 0, 0);
        mSelectLevel.transform.position = Vector3.zero;
    }

    void OnHelp()
    {
        mMenu.transform.position = new Vector3(1500, 0, 0);
        mHelp.transform.position = Vector3.zero;
    }

    void OnHelpBack()
    {
        mHelp.transform.position = new Vector3(1500, 0, 0);
        mMenu.transform.position = Vector3.zero;
    }

    void OnContactUs()
    {
        Application.OpenURL("mailto:contact@studio.example?subject=Cubedise&body=");
    }

    void OnFpsMeter()
    {
        PlayerPrefs.SetInt("FpsMeter", FpsMeter.value ? 1 : 0);
    }
}
