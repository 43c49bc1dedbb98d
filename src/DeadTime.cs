using UnityEngine;

/// <summary>
/// Lifetime of an effect object: deadTime seconds after it is enabled the object switches itself
/// off. A zero deadTime, as on copies added at run time, leaves it on until its owner removes it.
/// </summary>
public class DeadTime : MonoBehaviour
{
    public float deadTime = 0;
    /// <summary>
    /// Set when ResTemplateMgr added this component because the effect's prefab had none.
    /// </summary>
    public bool runtimeAddDeadTime = false;

    void OnEnable()
    {
        if (deadTime > 0)
        {
            Invoke("TimeUp", deadTime);
        }
    }

    void OnDisable()
    {
        CancelInvoke("TimeUp");
    }

    void TimeUp()
    {
        gameObject.SetActive(false);
    }
}
