/*
 * Gathers the object's AudioSources so FighterSound can index them.
 */
using UnityEngine;

public class FighterSoundGORootWrap : UnityObjectRoot
{
    public AudioSource[] m_kAudioSource;

    void Awake()
    {
        m_kAudioSource = gameObject.GetComponents<AudioSource>();
    }
}
