using UnityEngine;

/// <summary>
/// A 2x2x2 cube of eight child pieces. Each turn takes the four pieces that now stand in one half
/// of the cube and turns them a quarter turn about the cube's centre.
/// </summary>
public class CubeRubik : MonoBehaviour {

    public void OnRotateUp()
    {
        Turn(Vector3.up, 1);
    }

    public void OnRotateDown()
    {
        Turn(Vector3.up, -1);
    }

    public void OnRotateLeft()
    {
        Turn(Vector3.right, -1);
    }

    public void OnRotateRight()
    {
        Turn(Vector3.right, 1);
    }

    /// <summary>Turns the pieces on the given side (1 or -1) of the centre along axis, about axis.</summary>
    void Turn(Vector3 axis, int side)
    {
        Vector3 centre = transform.position;
        axis = transform.rotation * axis;
        foreach (Transform piece in transform)
        {
            Vector3 offset = piece.position - centre;
            if ((offset.x * axis.x + offset.y * axis.y + offset.z * axis.z) * side > 0)
                piece.RotateAround(centre, axis, 90);
        }
    }
}
