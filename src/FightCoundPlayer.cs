/*
 * Plays unit sounds on a FighterSound's AudioSource for a given SoundType: PlaySound packs the
 * target, type and callback and asks AudioManager for the clip under "UnitSound/", and
 * SoundReadyHandler sets up the source and plays the clip.
 */
using UnityEngine;


internal static class FightCoundPlayer
{

    /// <summary>
    /// Called after the sound is handled, including when the clip failed to load, but not when the
    /// FighterSound is null.
    /// </summary>
    public delegate void OnPlayHandler();

    private static string getPrefixSoundName(string szName)
    {
        return "UnitSound/" + szName;
    }
   
    private class PlayerParam
    {
        public SoundType    eType;
        public float        fDelayTime;
        public OnPlayHandler kOnPlayHandler;
        public FighterSound kFighterSound;
    };

    /// <summary>
    /// A null clip still invokes the callback so callers waiting on it continue. A null AudioSource
    /// from the indexer skips playback but still invokes the callback. Playback starts at once with
    /// Play.
    /// </summary>
    private static void SoundReadyHandler(AudioClip clip, string szName, object param)
    {
        PlayerParam kPlayerParam = param as PlayerParam;

        if (clip == null)
        {
            if (kPlayerParam.kOnPlayHandler != null)
                kPlayerParam.kOnPlayHandler();

            return;
        }

        if (kPlayerParam.kFighterSound == null)
            return;

        AudioSource audio = kPlayerParam.kFighterSound[kPlayerParam.eType];
        //更新设置
        if (clip != null && audio!=null)
        {
            // Stopping before the clip is swapped makes the new sound replace any sound still
            // playing. Volume is forced to 1 and mute follows the global AudioManager flag.
            audio.loop = false;
            audio.Stop();
            audio.clip = clip;
            audio.rolloffMode = AudioRolloffMode.Custom;
            audio.mute = AudioManager.AudioMute;
            audio.volume = 1;
            audio.Play();
        }

        if (kPlayerParam.kOnPlayHandler != null)
            kPlayerParam.kOnPlayHandler();
    }

    /// <summary>
    /// The name is not checked for null or empty here; it is prefixed with "UnitSound/" and passed
    /// on as it is.
    /// </summary>
    public static void PlaySound(FighterSound ctrl, string szSoundName, SoundType eSType, float fDelayTime = 0f, OnPlayHandler m_Handler = null)
    {
        PlayerParam kPlayParam = new PlayerParam();
        kPlayParam.eType = eSType;
        kPlayParam.kFighterSound = ctrl;
        kPlayParam.fDelayTime = fDelayTime;
        kPlayParam.kOnPlayHandler = m_Handler;

        AudioManager.instance.GetSoundImmediate(getPrefixSoundName(szSoundName), SoundReadyHandler, kPlayParam);
    }

}
