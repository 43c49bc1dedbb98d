/*
 * Post-processing effect that draws a timed wave distortion centred on a target's screen position.
 * Awake loads the shader, adds a key to the strength curve and computes the end threshold. On each
 * OnRenderImage call it advances TimeX and turns it into a progress value. It then either blits
 * through pass 1 of the material with the curve strength and position, restarts the cycle, or
 * disables itself at the end. Without the shader, the frame is copied unchanged.
 */
using UnityEngine;
using System;
[AddComponentMenu("Image Effects/BaseDistortionShock")]

public class BaseDistortionShock : MonoBehaviour
{
    //扭曲效果播放方式
    public enum EffectPlayType : byte
    {
        PlayOnce = 0,          //播放一次
        PlayLoop = 1           //循环播放
    }
    //扭曲贴图
    public Texture dispTex;
    public Shader SCShader;
    private Vector4 ScreenResolution;
    private Material SCMaterial;
    //扭曲强度
    [Range(1f, 5f)]
    public float Intensity = 2.6f;
    //扭曲频率
    [Range(0f, 5f)]
    public float Speed = 0.4f;
    //扭曲范围
    [Range(0f, 10f)]
    private float Size = 1f;
    //扭曲持续时间
    [Range(0f, 10f)]
    private float duraTime = 2f;
    //波光扭曲作用位置,为空时波光扭曲作用位置位于屏幕中心
    public Transform TargetTrans;
    //波光扭曲播放方式,循环播放或播放一次
    public EffectPlayType playType;
    //动画曲线
    public AnimationCurve StrengthCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    private float TimeX = 1f;
    private float Thresholdvalue;
    private float PosX = 0.5f, PosY = 0.5f;
    private float m_strength = 0;

    Material material
    {
        get
        {
            if (SCMaterial == null)
            {
                // Created on first access from SCShader and flagged so it is neither shown in the
                // hierarchy nor saved with the scene.
                SCMaterial = new Material(SCShader);
                SCMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return SCMaterial;
        }
    }

    void Awake()
    {
        SCShader = Shader.Find("GUI/BaseDistortionShock");

        // Adds a midpoint key, so the curve passes through 0.75 at 0.5.
        StrengthCurve.AddKey(0.5f, 0.75f);
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }
        if (dispTex != null)
        {
            material.SetTexture("_DispMap", dispTex);
        }
        // With duraTime 2, a cycle ends once progress passes 1.9.
        Thresholdvalue = duraTime - 0.1f;
    }

    void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
    {
        if (TargetTrans != null)
        {
            Vector3 v3 = camera.WorldToScreenPoint(TargetTrans.position);
            // Screen coordinates are divided by the screen size to give a 0 to 1 position for the
            // shader; without a target, the last position (initially the centre, 0.5) is kept.
            PosX = v3.x / Screen.width;
            PosY = v3.y / Screen.height;
        }
        if (SCShader != null)
        {
            TimeX += Time.deltaTime * Speed;
            // TimeX * f1 equals the fractional part of TimeX, so f2 is that fraction scaled to
            // duraTime; for example, TimeX 1.5 gives f2 = 1. At Speed 0.4 and 60 fps, TimeX grows
            // by about 0.0067 per frame, so the fraction reaches 0.95 after roughly 143 frames.
            float f1 = (TimeX - Mathf.Floor(TimeX)) / TimeX;
            float f2 = Mathf.Lerp(0, duraTime, TimeX * f1);
            if (f2 > Thresholdvalue && playType == EffectPlayType.PlayLoop)
            {
                // Looping restarts from 0, while PlayOnce resets TimeX to 1 so that a later
                // re-enable starts a fresh cycle.
                TimeX = 0;
            }
            else if (f2 > Thresholdvalue)
            {
                TimeX = 1f;
                gameObject.GetComponent<BaseDistortionShock>().enabled = false;
            }
            else
            {
                // The curve is sampled at TimeX itself, not at its fractional part.
                m_strength = StrengthCurve.Evaluate(TimeX);
                material.SetFloat("_SampleStrength", m_strength);
                material.SetFloat("_Value", PosX);
                material.SetFloat("_Value2", PosY);
                Graphics.Blit(sourceTexture, destTexture, material, 1);
            }
        }
        else
        {
            Graphics.Blit(sourceTexture, destTexture);
        }
    }
}
