using UnityEngine;

/// <summary>
/// Sits on the temporary load camera: while a preload is open the camera renders the given root
/// once, so its shaders and meshes are on the GPU before the battle starts.
/// </summary>
public class AssetGPULoader : MonoBehaviour
{
    public void PreLoadExtraShader(GameObject go)
    {
        Shader.WarmupAllShaders();
    }

    public void BeginPreLoadObject(GameObject go)
    {
        gameObject.SetActive(true);
    }

    public void EndPreLoadObject()
    {
        gameObject.SetActive(false);
    }
}
