/*
 * Shows a banner and localizes its text. When the saved game type is 1 and the app is either not
 * reported genuine or has a different installer than one fixed package name, the banner is moved
 * to the origin. Clicking hides it in the editor and opens a store page elsewhere.
 */
using UnityEngine;

public class nGUI_Banner : MonoBehaviour {

    public GameObject Banner;
    public UILabel BannerHeader;
    public UILabel BannerText;
	void Start ()
    {
        if (PlayerPrefs.GetInt("TypeGame") == 1)
        {
            if (!Application.genuine || GetAndroidInstallSource() != "com.android.vending")
            {
                print("Banner");
                Banner.transform.position = Vector3.zero;
            }
        }
        if (PlayerPrefs.GetInt("Language", 0) == 0)
            LanguageManager.LoadLanguageFile(Language.English);
        else
            LanguageManager.LoadLanguageFile(Language.Russian);

        BannerHeader.text = LanguageManager.GetText("BannerHeader");
        BannerText.text = LanguageManager.GetText("BannerText");
        tes = GetAndroidInstallSource();
	}

    private string tes;
    /// <summary>
    /// On a device, asks Android's PackageManager through JNI for this package's installer name. In
    /// the Windows editor it returns a fixed string that never equals the expected installer, so
    /// there the banner shows whenever the game type is 1.
    /// </summary>
    string GetAndroidInstallSource()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
            string strPackageName = currentActivity.Call<string>("getPackageName");
            return pm.Call<string>("getInstallerPackageName", strPackageName);
        }
        else
            return "asdas";
    }

    void OnClick()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
            Banner.transform.position = new Vector3(1500, 0, 0);
        else
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.TelmeLia.Cubedise&hl=ru");
    }
}
