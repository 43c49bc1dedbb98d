using UnityEngine;

/// <summary>
/// Base of the camera image effects: checks that the effect can run here and builds the material
/// of its shader.
/// </summary>
public class blurBase : MonoBehaviour
{
    protected bool isSupported = true;
    protected RenderTextureFormat rtFormat = RenderTextureFormat.Default;

    protected bool CheckSupport(bool bNeedDepth)
    {
        isSupported = SystemInfo.supportsImageEffects && (!bNeedDepth || SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Depth));
        return isSupported;
    }

    /// <summary>
    /// Returns kMaterial when it already uses kShader, else a new material of kShader; null and
    /// unsupported when the shader is missing or cannot run.
    /// </summary>
    protected Material CheckShaderAndCreateMaterial(Shader kShader, Material kMaterial)
    {
        if (kShader == null || !kShader.isSupported)
        {
            isSupported = false;
            return null;
        }
        if (kMaterial != null && kMaterial.shader == kShader)
        {
            return kMaterial;
        }
        return new Material(kShader);
    }

    protected void ReportAutoDisable()
    {
        Debug.LogWarning("The image effect " + ToString() + " has been disabled as it's not supported on the current platform.");
        enabled = false;
    }
}
