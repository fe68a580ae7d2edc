using UnityEngine;

/// <summary>
/// The last checkpoint reached. Vector3.zero means none.
/// </summary>
public class CheckPointSystem : MonoBehaviour {

    public static Vector3 Point;

    public static void Clean()
    {
        Point = Vector3.zero;
    }
}
