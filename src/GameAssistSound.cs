/*
 * Plays hint voice clips through one shared AudioSource added to the UI camera. InitAudioSource
 * must run first; until it does, both play calls return false. Both play calls request the clip
 * from AudioManager, and AssistSoundReadyHandler plays it once it is ready.
 */
using UnityEngine;
using Table;
using Logic;

public class GameAssistSound
{
    private static AudioSource m_kAudioSource = null;

    public static void InitAudioSource()
    {
        if (m_kAudioSource == null)
        {
            m_kAudioSource = CameraManager.Instance.goUICamera.gameObject.AddComponent<AudioSource>();
        }
    }

    public static bool PlayAssistSound(string szName, bool bLoop = false)
    {
        if (m_kAudioSource == null)
        {
            return false;
        }

        if (!string.IsNullOrEmpty(szName))
        {
            // The normal variant refuses while another clip is playing; true means the request was
            // made, not that the clip played.
            if (m_kAudioSource.isPlaying)
            {
                return false;
            }
            AudioManager.instance.GetSoundImmediate(szName, AssistSoundReadyHandler, null, false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 强制打断当前语音
    /// </summary>
    public static bool PlayAssistSoundbreak(string szName, bool bLoop = false)
    {
        if (m_kAudioSource == null)
        {
            return false;
        }

        if (!string.IsNullOrEmpty(szName))
        {
            // Stops the current clip first, so this variant is not blocked by a clip already
            // playing.
            m_kAudioSource.Stop();
            AudioManager.instance.GetSoundImmediate(szName, AssistSoundReadyHandler, null, false);
            return true;
        }
        return false;
    }

    static void AssistSoundReadyHandler(AudioClip clip, string szName, object param)
    {
        // A null clip is ignored, and whatever is already playing continues.
        if (clip == null)
        {
            return;
        }

        if (clip != null && m_kAudioSource != null)
        {
            if (m_kAudioSource != null)
            {
                m_kAudioSource.Stop();
            }
            // Each ready clip replaces the current one and plays once at full volume, following
            // the global mute setting.
            m_kAudioSource.loop = false;
            m_kAudioSource.Stop();
            m_kAudioSource.clip = clip;
            m_kAudioSource.rolloffMode = AudioRolloffMode.Custom;
            m_kAudioSource.mute = AudioManager.AudioMute;
            m_kAudioSource.volume = 1.0f;
            m_kAudioSource.Play();
        }
    }
}
