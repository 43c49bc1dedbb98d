// Stand-in for NGUI: UIWidgetContainer (base of buttons and layout containers)
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
    public virtual void Reposition() { }
}
