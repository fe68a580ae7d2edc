// Stand-in for the UFPS player classes: the player's event handler (a move vector and the Interact
// and Jump activities), the time utility's pause, its input wrapper and the moving platform.
using UnityEngine;

public class vp_Value<T>
{
    public T Value;
    public void Set(T value) => Value = value;
    public override string ToString() => Value.ToString();
}

/// <summary>Records how often it was started and stopped.</summary>
public class vp_Activity
{
    public int Started, Stopped;
    public bool TryStart() { Started++; return true; }
    public bool TryStop() { Stopped++; return true; }
    public override string ToString() => $"started {Started}, stopped {Stopped}";
}

public class vp_FPPlayerEventHandler : MonoBehaviour
{
    public vp_Value<Vector2> InputMoveVector = new vp_Value<Vector2>();
    public vp_Activity Interact = new vp_Activity(), Jump = new vp_Activity();
}

public static class vp_TimeUtility
{
    /// <summary>Pausing stops time (timeScale 0); unpausing runs it again at 1.</summary>
    public static bool Paused { get => Time.timeScale == 0; set => Time.timeScale = value ? 0 : 1; }
}

public static class vp_Input
{
    public static float GetAxisRaw(string name) => Input.GetAxisRaw(name);
}

public class vp_MovingPlatform : MonoBehaviour
{
    /// <summary>World positions the platform can stand at, set by the scene.</summary>
    public Vector3[] Waypoints;
    public int TargetedWaypoint;
    public void GoTo(int index)
    {
        TargetedWaypoint = index;
        transform.position = Waypoints[index];
    }
}
