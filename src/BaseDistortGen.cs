/*
 * Starts a screen distortion on the main camera after a delay of beginT seconds. It either adds
 * and configures a BaseDistortionShock there or re-enables one that is already present.
 */
using UnityEngine;

public class BaseDistortGen : BeEffectAction
{
    [Range(1f, 10f)]
    public float Intensity = 2.6f;
    [Range(0f, 5f)]
    public float Speed = 0.4f;

    public float beginT;
    public BaseDistortionShock.EffectPlayType playType;
    public Transform TargetTrans;

    public override void SetStart()
    {
		// Invoke looks up BeginDistortionShock by its name string when the delay runs out.
		this.Invoke("BeginDistortionShock", beginT);
    }

    //开始波光扭曲
    void BeginDistortionShock()
    {
        BaseDistortionShock shock = Camera.main.gameObject.GetComponent<BaseDistortionShock>();

        if (!shock)
        {
            shock = Camera.main.gameObject.AddComponent<BaseDistortionShock>();
            if (TargetTrans == null)
            {
                // With no target assigned, the distortion is centred on this effect's own
                // transform.
                shock.TargetTrans = this.transform;
            }
            else
            {
                shock.TargetTrans = TargetTrans;
            }
            shock.Speed = Speed;
            shock.Intensity = Intensity;
            shock.playType = playType;
        }
        else
        {
            // An existing component is only re-enabled, so its target, speed, intensity and play
            // type keep their earlier values.
            shock.enabled = true;
        }
    }
}
