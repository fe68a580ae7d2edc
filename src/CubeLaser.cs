using UnityEngine;

/// <summary>
/// A laser cube that turns a quarter turn about the vertical axis.
/// </summary>
public class CubeLaser : MonoBehaviour {

    public void RotateLeft()
    {
        transform.Rotate(0, -90, 0);
    }

    public void RotateRight()
    {
        transform.Rotate(0, 90, 0);
    }
}
