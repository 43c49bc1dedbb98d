/*
 * Plays UI sounds. UISoundPlay loads a clip from "Audio/" and plays it, with an optional delay, on
 * an AudioSource kept on the UI root. AudioUIPlay is a component that plays a named clip on press
 * release through AudioManager's shared UIAudio.
 */
using UnityEngine;
using Logic;


internal static class UISoundPlay
{
    private static string getPrefixSoundName(string szName)
    {
        return "Audio/" + szName;
    }

    /// <summary>
    /// The delay travels as the callback parameter, a boxed float, and SoundReadyHandler unboxes
    /// it.
    /// </summary>
    public static void PlayEventSound(string szEventSound, float fDelayed = 0)
    {
        AudioManager.instance.GetSoundImmediate(getPrefixSoundName(szEventSound), SoundReadyHandler, fDelayed);
    }

    /// <summary>
    /// Returns the UI root's AudioSource, adding one the first time so later sounds reuse the same
    /// source. It returns null when no UI root exists.
    /// </summary>
    private static AudioSource GetUIAudioSource()
    {
        if (UISystem.UIRootGameObject != null)
        {
            AudioSource audio = UISystem.UIRootGameObject.audio;
            if (audio == null)
            {
                audio = UISystem.UIRootGameObject.AddComponent<AudioSource>();
            }
            return audio;
        }
        return null;
    }
    public static void SoundReadyHandler(AudioClip clip, string szName, object param)
    {
        if (clip != null)
        {
            AudioSource audio = GetUIAudioSource();
            audio.loop = false;
            audio.Stop();
            audio.clip = clip;
            audio.mute = AudioManager.AudioMute;
            // Any parameter that is not a float gives a delay of 0.
            audio.PlayDelayed(param is float ? (float)param : 0f);
        }
    }

}

/// <summary>
/// Plays a named UI clip when the press on its object is released, always on
/// AudioManager.instance.UIAudio.
/// </summary>
public class AudioUIPlay : MonoBehaviour
{
    private string m_AudioClipName;
    private Vector3 m_CurrPos;
    private AudioSource m_UIAudio = null;
    

    /// <summary>
    /// Ensures this object has an AudioSource, stores the clip name, and preloads the clip through
    /// LoadSound with a callback that does nothing.
    /// </summary>
    public void AddClip(string sFile)
    {
        if (m_UIAudio == null)
        {
            m_UIAudio = gameObject.AddComponent<AudioSource>();
        }

        m_AudioClipName = sFile;

        AudioManager.instance.LoadSound(sFile, SoundReadyHandler, null);
    }

    void SoundReadyHandler(AudioClip clip, string szName, object param)
    {
    }

    /// <summary>
    /// Raises the press event.
    /// </summary>
    void OnPress(bool isDown)
    {
        // Only a release, not the press itself, plays the sound.
        if (isDown == false)
            Play();
    }

    /// <summary>
    /// With no local source or no clip on it, the clip is loaded by name and PlayE runs on arrival;
    /// otherwise the clip on this object's AudioSource is played directly.
    /// </summary>
    public void Play()
    {
        if (m_UIAudio == null || m_UIAudio.clip == null)
            AudioManager.instance.LoadSound(m_AudioClipName, PlayE, null);
        else
            PlayE(gameObject.audio.clip);
    }

    /// <summary>
    /// When called directly, szName is empty, so a null clip logs an error without a name. The
    /// shared source is stopped and given the new clip, so only one sound played this way is heard
    /// at a time.
    /// </summary>
    void PlayE(AudioClip auClip, string szName = "", object param = null)
    {
        AudioManager.instance.UIAudio.playOnAwake = false;
        if (auClip == null)
        {
            Log.Error(szName + " 加载失败");
            return;
        }
        AudioManager.instance.UIAudio.clip = auClip;
        AudioManager.instance.UIAudio.Stop();
        AudioManager.instance.UIAudio.mute = AudioManager.AudioMute;
        AudioManager.instance.UIAudio.loop = false;
        AudioManager.instance.UIAudio.Play();

    }
}
