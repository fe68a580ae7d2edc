using UnityEngine;

/// <summary>
/// Where the player comes back to after falling; PlayerShooter sets it when the level starts.
/// </summary>
public class KillZone : MonoBehaviour {

    public static Vector3 StartPos;
}
