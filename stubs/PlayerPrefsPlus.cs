// Stand-in for PlayerPrefsPlus: a Vector3 stored as three floats in PlayerPrefs.
using UnityEngine;

public static class PlayerPrefsPlus
{
    public static void SetVector3(string key, Vector3 v)
    {
        PlayerPrefs.SetFloat(key + ".x", v.x);
        PlayerPrefs.SetFloat(key + ".y", v.y);
        PlayerPrefs.SetFloat(key + ".z", v.z);
    }

    public static Vector3 GetVector3(string key, Vector3 defaultValue) => new Vector3(
        PlayerPrefs.GetFloat(key + ".x", defaultValue.x), PlayerPrefs.GetFloat(key + ".y", defaultValue.y), PlayerPrefs.GetFloat(key + ".z", defaultValue.z));
}
