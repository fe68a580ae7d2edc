using UnityEngine;

/// <summary>
/// A switch cube: button A switches the linked object on, button B switches it off.
/// </summary>
public class CubeUse : MonoBehaviour {

    public GameObject Linked;

    public void OnPressA()
    {
        Linked.SetActive(true);
    }

    public void OnPressB()
    {
        Linked.SetActive(false);
    }
}
