using UnityEngine;

/// <summary>
/// Localizes a single label. The label's own text is used as the lookup key when Key is empty.
/// </summary>
public class nGUI_Select_Language_Pause : MonoBehaviour {

    private UILabel thisLabel;
    public string Key;
	void Start ()
    {
        thisLabel = GetComponent<UILabel>();
        if(string.IsNullOrEmpty(Key))
        Key = thisLabel.text;
        if (PlayerPrefs.GetInt("Language",0) == 0)
            LanguageManager.LoadLanguageFile(Language.English);
        else
            LanguageManager.LoadLanguageFile(Language.Russian);

        thisLabel.text = LanguageManager.GetText(Key);
	}
}
