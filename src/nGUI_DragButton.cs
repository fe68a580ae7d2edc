/*
 * Drag-and-drop item for an on-screen control that the player can move and resize only while
 * Enabled is set. Position and scale are stored through PlayerPrefsPlus under "Button" + name +
 * "a" and "b" and restored in Start, so buttons need distinct names.
 */
using UnityEngine;

public class nGUI_DragButton : UIDragDropItem {

    public bool Enabled;
    protected override void OnDragDropEnd()
    {
        if(Enabled)
            SaveData(mTrans);
    }
    protected override void OnDragDropMove(Vector3 delta)
    {
        if (Enabled)
        {
            mTrans.localPosition += delta;
            // After the move, world x is kept at 0 or above; the upper bound is always above the
            // current x.
            mTrans.position = new Vector3(Mathf.Clamp(mTrans.position.x, 0, mTrans.position.x + 9), mTrans.position.y, 0);
        }
    }

    void OnDoubleClick ()
    {
        if (Enabled)
        {
            // Each double click adds 0.25 to the scale, and at 2 or more it wraps to 0.5: 1, 1.25,
            // 1.5, 1.75, 2, then 0.5.
            if (mTrans.localScale.x >= 2)
                mTrans.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            else
                mTrans.localScale += new Vector3(0.25f, 0.25f, 0.25f);
            SaveData(mTrans);
		}
	}

    void SaveData(Transform m)
    {
        PlayerPrefsPlus.SetVector3("Button" + m.name + "a", m.localPosition);
        PlayerPrefsPlus.SetVector3("Button" + m.name + "b", m.localScale);
    }

    public void OnDefaultPosition()
    {
        mTrans.localPosition = Vector3.zero;
        mTrans.localScale = Vector3.one;
        PlayerPrefsPlus.SetVector3("Button" + mTrans.name + "a", mTrans.localPosition);
        PlayerPrefsPlus.SetVector3("Button" + mTrans.name + "b", mTrans.localScale);
    }

    /// <summary>
    /// Does not call the base Start, so it fills the inherited mTrans and mCollider itself before
    /// restoring the saved layout.
    /// </summary>
    protected override void Start ()
    {
        mTrans = transform;
        mCollider = collider;
        mTrans.localPosition = PlayerPrefsPlus.GetVector3("Button" + mTrans.name + "a", Vector3.zero);
        mTrans.localScale = PlayerPrefsPlus.GetVector3("Button" + mTrans.name + "b", Vector3.one);
	}
}
