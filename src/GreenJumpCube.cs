using UnityEngine;

/// <summary>
/// A jump cube whose pad can be switched on and off. Only the pad is deactivated, never this
/// object, so the cube can still be found and switched back on.
/// </summary>
public class GreenJumpCube : MonoBehaviour {

    public GameObject JumpPad;

    public void OnActive()
    {
        JumpPad.SetActive(true);
    }

    public void OnDisable()
    {
        JumpPad.SetActive(false);
    }
}
