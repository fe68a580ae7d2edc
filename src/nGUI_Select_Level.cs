using UnityEngine;
using System.Collections;

/// <summary>
/// Level-select button whose label text is its level number. Unless already marked Open, a level is
/// unlocked when PlayerPrefs holds 1 under the previous level's key; for example, label "3" checks
/// "Level2". Locked labels are drawn at half opacity, and clicking an open level fades out and then
/// loads "Level" + number.
/// </summary>
public class nGUI_Select_Level : MonoBehaviour {
	
    public int Level;
    public bool Open;
    UILabel nLabel;

    bool LiteLabel;

	// Use this for initialization
	void Start ()
    {
        
        nLabel = GetComponent<UILabel>();
        // int.Parse throws when the label text is not a whole number.
        Level = int.Parse(GetComponent<UILabel>().text);
        if (!Open && !LiteLabel)
        {
            Open = PlayerPrefs.GetInt("Level" + (Level - 1), 0) == 1 ? true : false;
            if (!Open)
                nLabel.color = new Color(nLabel.color.r, nLabel.color.g, nLabel.color.b, 0.5f);
        }
    }

    void OnClick()
    {
        if (Open)
        {
            EasyFader.FadeIn(Color.white, 0.2f, "LoadLevel", gameObject);
            AudioController.Stop("MenuSound", 2.2f);
        }
        if (LiteLabel && ChartBoostSystem.isInternet)
        StartCoroutine(OpenFullURL());
        
    }

    void LoadLevel()
    {
        Application.LoadLevel("Level" + Level);
    }

    IEnumerator OpenFullURL()
    {
        WWW wwws = new WWW("asdas");
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            wwws = new WWW("https://files.example/CubediseIOSFull.txt");
        else
            wwws = new WWW("https://files.example/CubediseFull.txt");
        // Waits for the download, then opens the address given by the downloaded text.
        yield return wwws;
        Application.OpenURL(wwws.text);
    }
}
