/*
 * On NGUI's OnPress message, sets the _LightTex vector on the shared material of every renderer
 * under this object to a grey value, and resets it to zero on release.
 */
using UnityEngine;

/// <summary>
/// 引用 材质球按钮
/// </summary>
public class MaterialButton : MonoBehaviour
{
    private Renderer[] _materialRenderers;
    private bool bChangeColor = false;

    void Awake()
    {
        _materialRenderers = gameObject.GetComponentsInChildren<Renderer>();
        if (_materialRenderers.Length < 1)
        {
            Log.Error("物体上没有材质球别挂这个脚本啊~");
        }
    }

    void OnPress(bool press)
    {
            if (press)
            {
                for (int i = 0; i < _materialRenderers.Length; ++i)
                {
                    // sharedMaterial is the material asset itself, so every other object using
                    // that material changes too.
                    _materialRenderers[i].sharedMaterial.SetVector("_LightTex", new Vector4(0.16f, 0.16f, 0.16f, 1));
                }
            }
            else
            {
                for (int i = 0; i < _materialRenderers.Length; ++i)
                {
                    _materialRenderers[i].sharedMaterial.SetVector("_LightTex", new Vector4(0f, 0f, 0f, 0));
                }
            }
    }
}
