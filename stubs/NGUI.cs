// Stand-in for NGUI, the UI toolkit: labels, sprites, toggles, sliders, drag-drop items, the
// message button the scenes wire their clicks with, and UICamera's hovered object. It draws nothing.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
    public Color color = Color.white;
}

public class UIToggle : MonoBehaviour
{
    public bool value;
}

public class UISlider : MonoBehaviour
{
    public delegate void OnDragFinished();
    /// <summary>Called when the player lets go of the thumb.</summary>
    public OnDragFinished onDragFinished;
    public float value;
}

/// <summary>Forwards a click on its object to the target as the named message.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;
    void OnClick() => target.SendMessage(functionName);
}

public class UIDragDropItem : MonoBehaviour
{
    protected Transform mTrans;
    protected Collider mCollider;
    protected virtual void Start() { mTrans = transform; mCollider = collider; }
    protected virtual void OnDragDropMove(Vector3 delta) { mTrans.localPosition += delta; }
    protected virtual void OnDragDropEnd() { }
    void OnDrag(Vector2 delta) => OnDragDropMove(delta);
    void OnDragEnd() => OnDragDropEnd();
}

public static class UICamera
{
    /// <summary>The UI object under the finger or mouse, as the host reports it.</summary>
    public static GameObject hoveredObject;
}
