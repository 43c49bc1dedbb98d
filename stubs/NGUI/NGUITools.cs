// Stand-in for NGUI: NGUITools (activation, layers, child widgets, camera lookup)
using UnityEngine;

public static class NGUITools
{
    public static bool GetActive(Behaviour mb) { return mb && mb.enabled && mb.gameObject.activeInHierarchy; }

    public static bool GetActive(GameObject go) { return go && go.activeInHierarchy; }

    public static void SetActive(GameObject go, bool state) { SetActive(go, state, true); }

    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        if (!go) return;
        if (state) Activate(go.transform, compatibilityMode);
        else go.SetActive(false);
    }

    static void Activate(Transform t, bool compatibilityMode)
    {
        t.gameObject.SetActive(true);
        if (!compatibilityMode) return;
        for (int i = 0; i < t.childCount; ++i)
            if (t.GetChild(i).gameObject.activeSelf) return;
        for (int i = 0; i < t.childCount; ++i) Activate(t.GetChild(i), true);
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
    }

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static int CalculateNextDepth(GameObject go)
    {
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>()) depth = Mathf.Max(depth, w.depth);
        return depth + 1;
    }

    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = CalculateNextDepth(go);
        T widget = AddChild(go).AddComponent<T>();
        widget.width = 100;
        widget.height = 100;
        widget.depth = depth;
        // The object is named after the full type name here, such as UISprite, where NGUI drops a
        // leading UI and would name it Sprite.
        widget.gameObject.name = typeof(T).Name;
        return widget;
    }

    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        UISprite sprite = AddWidget<UISprite>(go);
        // Always Simple in this stub, while NGUI's AddSprite picks Sliced when the atlas sprite
        // has a border.
        sprite.type = UIBasicSprite.Type.Simple;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    public static Camera FindCameraForLayer(int layer)
    {
        int layerMask = 1 << layer;
        for (int i = 0; i < UICamera.list.size; ++i)
        {
            Camera cam = UICamera.list.buffer[i].cachedCamera;
            if (cam && (cam.cullingMask & layerMask) != 0) return cam;
        }
        Camera main = Camera.main;
        if (main && (main.cullingMask & layerMask) != 0) return main;
        foreach (Camera cam in Camera.allCameras)
            if (cam && (cam.cullingMask & layerMask) != 0) return cam;
        return null;
    }
}
