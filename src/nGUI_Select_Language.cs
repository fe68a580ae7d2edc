using UnityEngine;

/// <summary>
/// Language switch in the main menu that also fills in every localized menu label. On the first
/// launch, tracked by Start1Game, the language follows the system language; after that it comes
/// from the saved Language value, 0 for English and 1 for Russian. The button's own text, "Eng" or
/// "Rus", is the state OnClick reads to pick the other language, and each path loads the language
/// file before SetText reads from it. For Menu and the graphics slider, SetText sets the strings
/// they use to build labels each frame instead of setting a label.
/// </summary>
public class nGUI_Select_Language : MonoBehaviour {

    private UILabel thisLabel;
    public UILabel Newgame, SelectLevel, Options, Helps, Quit, SelectLevelBack, DisableAllSound, GamepadConfig;
    public UILabel[] ComingSoon;
    public Menu Sensitivity;
    public UILabel OptionsBack, FpsMeter, EffectCube, OnTips;

    public nGUI_SliderSaved graphics;

    public UILabel MoveUp, MoveDown, MoveLeft, MoveRight, LookUp, LookDown, LookLeft, LookRight, Jump, ButtonA, ButtonB, PickUp, ShowGUI, ResetInputs, GamepadConfigBack;

    public UILabel[] HelpText;
    public UILabel HelpBack;

    public UILabel RateLabel, RateNow, RateLater, RateNo;
	void Start ()
    {
        thisLabel = GetComponent<UILabel>();
        // Start1Game is written before the language is chosen, so the system language is consulted
        // only while that key is unset.
        if (PlayerPrefs.GetInt("Start1Game", 0) == 0)
        {
            PlayerPrefs.SetInt("Start1Game", 1);
            GetDefaultLanguage();
        }
        else if (PlayerPrefs.GetInt("Language", 0) == 0)
        {
            LanguageManager.LoadLanguageFile(Language.English);
            thisLabel.text = "Eng";
            SetText();
        }
        else
        {
            LanguageManager.LoadLanguageFile(Language.Russian);
            thisLabel.text = "Rus";
            SetText();
        }
	}

    void OnClick()
    {
        // Any text other than "Rus" leads to Russian, so a label showing neither value is treated
        // as English.
        if (thisLabel.text == "Rus")
        {
            LanguageManager.LoadLanguageFile(Language.English);
			thisLabel.text = "Eng";
            PlayerPrefs.SetInt("Language", 0);
            SetText();
        }
        else
        {
            LanguageManager.LoadLanguageFile(Language.Russian);
			thisLabel.text = "Rus";
            PlayerPrefs.SetInt("Language", 1);
            SetText();
        }
    }

    void GetDefaultLanguage()
    {
        // Only a Russian system language selects Russian; every other language falls back to
        // English.
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            LanguageManager.LoadLanguageFile(Language.Russian);
            PlayerPrefs.SetInt("Language", 1);
            thisLabel.text = "Rus";
        }
        else
        {
            LanguageManager.LoadLanguageFile(Language.English);
            PlayerPrefs.SetInt("Language", 0);
            thisLabel.text = "Eng";
        }
        SetText();
    }

    void SetText()
    {
        Newgame.text = LanguageManager.GetText("NewGame");
        SelectLevel.text = LanguageManager.GetText("SelectLevel");
        Options.text = LanguageManager.GetText("Options");
        Quit.text = LanguageManager.GetText("Quit");
        SelectLevelBack.text = LanguageManager.GetText("Back");
        // Every entry of ComingSoon gets the same string.
        for (int i = 0; i < ComingSoon.Length; i++)
            ComingSoon[i].text = LanguageManager.GetText("ComingSoon");
        // Menu uses this prefix the next time Update rebuilds its sensitivity labels.
        Sensitivity.SenName = LanguageManager.GetText("Sensitivity");
        DisableAllSound.text = LanguageManager.GetText("DisableAllSound");
        GamepadConfig.text = LanguageManager.GetText("GamePadConfig");
        OptionsBack.text = LanguageManager.GetText("Back");
        FpsMeter.text = LanguageManager.GetText("FpsMeter");
        EffectCube.text = LanguageManager.GetText("CubeEffect");
        OnTips.text = LanguageManager.GetText("isTips");
        graphics.Fast = LanguageManager.GetText("Fast");
        graphics.Normal = LanguageManager.GetText("Normal");
        graphics.High = LanguageManager.GetText("High");
        graphics.Graphic = LanguageManager.GetText("Graphic");

        MoveUp.text = LanguageManager.GetText("MoveUp");
        MoveDown.text = LanguageManager.GetText("MoveDown");
        MoveLeft.text = LanguageManager.GetText("MoveLeft");
        MoveRight.text = LanguageManager.GetText("MoveRight");
        LookUp.text = LanguageManager.GetText("LookUp");
        LookDown.text = LanguageManager.GetText("LookDown");
        LookLeft.text = LanguageManager.GetText("LookLeft");
        LookRight.text = LanguageManager.GetText("LookRight");
        Jump.text = LanguageManager.GetText("Jump");
        ButtonA.text = LanguageManager.GetText("ButtonA");
        ButtonB.text = LanguageManager.GetText("ButtonB");
        PickUp.text = LanguageManager.GetText("PickUp");
        ShowGUI.text = LanguageManager.GetText("ShowGUI");
        ResetInputs.text = LanguageManager.GetText("ResetInputs");
        GamepadConfigBack.text = LanguageManager.GetText("Back");

        // Keys follow the array index, CubeUI0, CubeUI1 and so on, so array order decides which
        // text each help label gets.
        for (int i = 0; i < HelpText.Length; i++)
            HelpText[i].text = LanguageManager.GetText("CubeUI" + i.ToString());
        HelpBack.text = LanguageManager.GetText("Back");
        Helps.text = LanguageManager.GetText("Help");

        RateLabel.text = LanguageManager.GetText("RateLabel");
        RateNow.text = LanguageManager.GetText("RateNow");
        RateLater.text = LanguageManager.GetText("Later");
        RateNo.text = LanguageManager.GetText("NoThanks");
    }
}
