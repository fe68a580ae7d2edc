/*
 * Deactivates its own GameObject when the saved game type is 2.
 */
using UnityEngine;

public class nGUI_Coming_Soon : MonoBehaviour {
    GameObject nGameObject;
	void Start () {
        nGameObject = gameObject;
        if (PlayerPrefs.GetInt("TypeGame") == 2)
            nGameObject.SetActive(false);
	}
}
