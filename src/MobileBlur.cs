/*
 * Image effect that, while inBlur is true, shrinks the camera image and runs it through three
 * passes of blurMaterial before writing the result out. Otherwise it copies the image unchanged.
 * CheckResources runs on every blurred frame and keeps whatever material the base helper returns,
 * and OnDisable destroys that material.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MobileBlur : blurBase
{
    public enum BlurType
    {
        StandardGauss,
        SgxGauss,
    }

    public BlurType blurType = BlurType.StandardGauss;

    /// <summary>
    /// Used as a right shift on the source size: 1 halves each side, 2 quarters it.
    /// </summary>
    [Range(0.0f, 2.0f)]
    public int downsample = 1;

    [Range(0.0f, 10.0f)]
    public float blurSize = 3.0f;

    [Range(1, 3)]
    public int blurIterations = 2;

    //Blur图片模糊shader 
    public Shader blurShader = null;
    private Material blurMaterial = null;

    public bool inBlur = false;

    //设置模糊 
    private bool CheckResources()
    {
        CheckSupport(false);

        blurMaterial = CheckShaderAndCreateMaterial(blurShader, blurMaterial);


        if (!isSupported)
        {
            ReportAutoDisable();
        }

        return isSupported;
    }

    void OnDisable()
    {
        if (blurMaterial)
        {
            DestroyImmediate(blurMaterial);
        }
    }

    RenderTexture rt;
    GameObject bg;
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (inBlur)
        {
            // When the effect is unsupported, the frame is still copied through unblurred so that
            // destination gets written.
            if (CheckResources() == false)
            {
                Graphics.Blit(source, destination);
                return;
            }

            // Example: a 1920x1080 source with downsample 1 gives 960x540 textures.
            int rtW = source.width >> downsample;
            int rtH = source.height >> downsample;

            //Create 3 RenderTexture objects 
            RenderTexture rt1 = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
            RenderTexture rt2 = RenderTexture.GetTemporary(rtW, rtH, 0, rtFormat);
            RenderTexture rt3 = RenderTexture.GetTemporary(rtW, rtH, 0, rtFormat);

            Graphics.Blit(source, rt1, blurMaterial, 0);

            //Blur horizontal 
            //横向模糊 
            Graphics.Blit(rt1, rt2, blurMaterial, 1);

            //Blur vertical 
            //纵向模糊 
            Graphics.Blit(rt2, rt3, blurMaterial, 2);

            Graphics.Blit(rt3, destination);
            // Each temporary texture is handed back to Unity's pool every frame; skipping a
            // release would allocate new ones each frame.
            RenderTexture.ReleaseTemporary(rt1);
            RenderTexture.ReleaseTemporary(rt2);
            RenderTexture.ReleaseTemporary(rt3);
        }
        else
        {
            Graphics.Blit(source, destination);
        }
    }
}
