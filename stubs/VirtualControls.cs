// Stand-in for the virtual-controls button, VCButtonBase. It reads no screen: the host sets what a
// press did this frame.
using UnityEngine;

public class VCButtonBase : MonoBehaviour
{
    public bool PressBeganThisFrame, PressEndedThisFrameToggle;

    /// <summary>The button on the active object of that name.</summary>
    public static VCButtonBase GetInstance(string name) => GameObject.Find(name)?.GetComponent<VCButtonBase>();
}
