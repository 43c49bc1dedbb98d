/*
 * Plays magic skill sounds on a MgicalRealization's SkillSource after a delay, using clips loaded
 * by AudioManager from "Audio/MagicSound/"; PlaySound queues the request and SoundReadyHandler
 * plays the clip when it arrives.
 */
using UnityEngine;
using ClientUI;

internal static class MagicSoundPlayer
{
    private static string getPrefixSoundName(string szName)
    {
        return "Audio/MagicSound/" + szName;
    }

    private class PlayerParam
    {
        public MgicalRealization    magicGo;
        public SoundType            eType;
        public float                fDelayTime;
    };


    /// <summary>
    /// Only MagicSkill selects a source; any other value leaves the source null, and nothing plays.
    /// </summary>
    public enum SoundType
    {
        MagicSkill = 0,
    };

    /// <summary>
    /// A null clip or a null target is ignored quietly, and there is no callback.
    /// </summary>
    private static void SoundReadyHandler(AudioClip clip, string szName, object param)
    {
        if(clip==null)
        {
            return;
        }
        PlayerParam kPlayerParam = param as PlayerParam;
        if (kPlayerParam.magicGo == null)
            return;

        AudioSource audio = null;
        if (kPlayerParam.eType == SoundType.MagicSkill)
        {
            audio = kPlayerParam.magicGo.SkillSource;
        }

        //更新设置
        if (clip != null && audio!=null)
        {
            audio.loop = false;
            audio.Stop();
            audio.clip = clip;
            audio.rolloffMode = AudioRolloffMode.Custom;
            audio.mute = AudioManager.AudioMute;
            audio.volume = 1;
            // Starts after fDelayTime seconds, so the delay is applied here on the source rather
            // than during loading.
            audio.PlayDelayed(kPlayerParam.fDelayTime);
        }
    }

    /// <summary>
    /// A null or empty name returns without requesting anything.
    /// </summary>
    public static void PlaySound(MgicalRealization ctrl, string szSoundName, SoundType eSType, float fDelayTime)
	{
        if (!string.IsNullOrEmpty( szSoundName))
        {
            PlayerParam kPlayParam = new PlayerParam();
            kPlayParam.eType = eSType;
            kPlayParam.magicGo = ctrl;
            kPlayParam.fDelayTime = fDelayTime;

            AudioManager.instance.GetSoundImmediate(getPrefixSoundName(szSoundName), SoundReadyHandler, kPlayParam);
        }
    }
}
