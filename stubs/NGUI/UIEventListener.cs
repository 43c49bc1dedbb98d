// Stand-in for NGUI: UIEventListener (per-object event delegates fired by UICamera's messages)
using UnityEngine;

// The collider a prefab gave it, as UIButton's.
[RequireComponent(typeof(BoxCollider))]
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    /// <summary>
    /// Only these seven events have delegates here, while NGUI's listener also has ones such as
    /// onSubmit, onScroll, onDrop and onKey.
    /// </summary>
    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public BoolDelegate onHover;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;
    public VoidDelegate onDragStart;
    public VectorDelegate onDrag;

    public void OnClick() { if (onClick != null) onClick(gameObject); }
    public void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
    public void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
    public void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    public void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
    public void OnDragStart() { if (onDragStart != null) onDragStart(gameObject); }
    public void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
