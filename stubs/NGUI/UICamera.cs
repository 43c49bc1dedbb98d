// Stand-in for NGUI: UICamera (event camera list, current touch/hover/selection state, Notify by SendMessage)
using UnityEngine;

/// <summary>
/// No input is read here: NGUI's UICamera raycasts each frame and sends hover, press and click
/// messages, while this one only keeps state and its Raycast always returns false.
/// </summary>
public class UICamera : MonoBehaviour
{
    public enum EventType { World_3D, UI_3D, World_2D, UI_2D }

    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public GameObject current;
        public GameObject pressed;
    }

    public static BetterList<UICamera> list = new BetterList<UICamera>();
    public static UICamera current;
    public static MouseOrTouch currentTouch;
    public static GameObject hoveredObject;
    public static GameObject selectedObject;
    static MouseOrTouch[] mMouse = new MouseOrTouch[] { new MouseOrTouch(), new MouseOrTouch(), new MouseOrTouch() };
    static bool mNotifying = false;
    static Camera mCurrentCamera;

    public static Camera currentCamera
    {
        get
        {
            if (mCurrentCamera == null)
                for (int i = 0; i < list.size && mCurrentCamera == null; ++i) mCurrentCamera = list[i].cachedCamera;
            return mCurrentCamera;
        }
        set { mCurrentCamera = value; }
    }

    public EventType eventType = EventType.UI_3D;
    public LayerMask eventReceiverMask = -1;
    public float rangeDistance = -1f;

    public static MouseOrTouch[] GetMouseORTOuch { get { return mMouse; } }

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    void Awake() { list.Add(this); }
    void OnDestroy() { list.Remove(this); }

    public static bool Raycast(Vector3 inPos) { return false; }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (mNotifying) return;
        mNotifying = true;
        try
        {
            if (NGUITools.GetActive(go))
            {
                go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
            }
        }
        finally { mNotifying = false; }
    }
}
