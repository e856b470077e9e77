// Replacement for NGUI's UIDragDropItem and UIDragDropRoot: an item that starts a drag when pressed and moved (or held), rides under the drag root meanwhile, and goes back (or, as a copy, away) when dropped.
using System.Collections.Generic;
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    public enum Restriction { None, PressAndHold }

    public static List<UIDragDropItem> draggedItems = new List<UIDragDropItem>();

    public Restriction restriction;
    public bool cloneOnDrag;
    public bool interactable = true;
    public float pressAndHoldDelay = 1f;

    protected UICamera.MouseOrTouch mTouch;
    protected bool mPressed;
    protected bool mDragging;
    protected float mDragStartTime;
    Transform mParent;
    bool mIsClone;

    // Nothing to set up here; DropSlot extends these.
    protected virtual void Awake() { }

    protected virtual void Start() { }

    protected virtual void OnDisable()
    {
        draggedItems.Remove(this);
        mPressed = mDragging = false;
    }

    protected virtual void OnPress(bool isPressed)
    {
        mPressed = isPressed;
        if (!isPressed) return;
        mTouch = UICamera.currentTouch;
        mDragStartTime = RealTime.time + pressAndHoldDelay;
    }

    protected virtual void Update()
    {
        if (restriction == Restriction.PressAndHold && mPressed && !mDragging && mDragStartTime < RealTime.time)
            StartDragging();
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (restriction == Restriction.None && mPressed && !mDragging) StartDragging();
        if (mDragging) transform.localPosition += (Vector3)delta;
    }

    protected virtual void OnDragEnd()
    {
        if (mDragging) OnDragDropEnd();
    }

    // A copy is dragged instead of this item when cloneOnDrag is set.
    public virtual void StartDragging()
    {
        if (!interactable || mDragging) return;
        if (!cloneOnDrag)
        {
            mDragging = true;
            OnDragDropStart();
            return;
        }
        UIDragDropItem copy = NGUITools.AddChild(transform.parent.gameObject, gameObject).GetComponent<UIDragDropItem>();
        copy.transform.position = transform.position;
        copy.mTouch = mTouch;
        copy.mPressed = copy.mDragging = true;
        copy.OnClone(gameObject);
        copy.OnDragDropStart();
        mPressed = false;
    }

    protected virtual void OnClone(GameObject original)
    {
        mIsClone = true;
        cloneOnDrag = false;
    }

    protected virtual void OnDragDropStart()
    {
        draggedItems.Add(this);
        mParent = transform.parent;
        if (UIDragDropRoot.root != null) transform.SetParent(UIDragDropRoot.root, true);
    }

    protected virtual void OnDragDropEnd()
    {
        draggedItems.Remove(this);
        mDragging = mPressed = false;
        if (mIsClone) Destroy(gameObject);
        else transform.SetParent(mParent, true);
    }
}

public class UIDragDropRoot : MonoBehaviour
{
    public static Transform root;

    void OnEnable() { root = transform; }

    void OnDisable()
    {
        if (root == transform) root = null;
    }
}
