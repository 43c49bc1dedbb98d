/*
 * Base for effect components; SetStart does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class BeEffectAction : MonoBehaviour
{
    //设置开始播放
    virtual public void SetStart(){}
}
