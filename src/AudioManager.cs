/*
 * Plays background music, notice voices, win jingles, common sounds and experience-growth sounds,
 * each on its own AudioSource that is added to this object on first request. Requests go through
 * GetSoundImmediate, which passes a cached clip straight to a static ready handler or starts a
 * coroutine that loads and caches the clip, then hands it over. The clip cache, most sources and
 * the mute flags are static. Initialization must run first to set the instance and read the saved
 * mute settings.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// The clip is null when loading failed, and param is passed through unchanged from the play
    /// request.
    /// </summary>
    public delegate void SoundReadyHandler(AudioClip AV, string szName, object param);
    /// <summary>
    /// Set by Initialization and returned by instance, which every Play method goes through.
    /// </summary>
    private static AudioManager AudioMgr = null;
    private static AudioSource MainAudio = null;
    private AudioSource m_UIAudio;
    private static AudioSource m_WinAudio;
    private static AudioSource m_CommonAudio = null;//新添加的资源的AudioSource
    private static AudioSource m_Exp_GrowthAudio = null;//经验提升的AudioSource
    public static AudioSource m_NoticeVoice = null;
    public AudioSource UIAudio
    {
        get { return m_UIAudio; }
        set { m_UIAudio = value; }
    }

    /// <summary>
    /// Saved values are 1 for on and 0 for muted; a missing key counts as on.
    /// </summary>
    public static readonly string s_SoundPlayerPrefsKey = "BKSoundOn";
    public static readonly string s_AudioPlayerPrefsKey = "AudioOn";
    private static bool bBKSoundMute = false;
    private static bool bAudioMute = false;
	
	/// <summary>
	/// Shared by all instances until ClearAllSoundList, and keyed by the name as requested.
	/// </summary>
	static private Dictionary<string, AudioClip> m_AllSoundList = new Dictionary<string, AudioClip>();
	static private string m_CurrentBkgSound = string.Empty;
    /// <summary>
    /// Setting either mute property stores and saves the flag but changes no playing source.
    /// SetBKSoundState applies the background flag, and the ready handlers read the flags as each
    /// clip starts.
    /// </summary>
    public static bool BKSoundMute
    {
        get { return bBKSoundMute; }
        set
        {
            bBKSoundMute = value;
            if (bBKSoundMute)
            {
                PlayerPrefs.SetInt(s_SoundPlayerPrefsKey, 0);
            }
            else
            {
                PlayerPrefs.SetInt(s_SoundPlayerPrefsKey, 1);
            }
        }
    }
    public static bool AudioMute
    {
        get { return bAudioMute; }
        set
        {
            bAudioMute = value;
            if (bAudioMute)
            {
                PlayerPrefs.SetInt(s_AudioPlayerPrefsKey, 0);
            }
            else
            {
                PlayerPrefs.SetInt(s_AudioPlayerPrefsKey, 1);
            }
        }
    }

	public void ClearAllSoundList()
	{
		m_AllSoundList.Clear();
	}
	
    public void PlayNoticeSound(string sdName, bool bLoop = false)
    {
        if (!string.IsNullOrEmpty(sdName))
        {
            if (m_NoticeVoice == null)
            {
                m_NoticeVoice = gameObject.AddComponent<AudioSource>();
            }
            instance.GetSoundImmediate(sdName, NoticeReadyHandler, null, true);
        }
    }
    /// <summary>
    /// Each handler stops its source before swapping clips, so a new sound interrupts the previous
    /// one on that source instead of overlapping it.
    /// </summary>
    static private void NoticeReadyHandler(AudioClip clip, string szName, object param)
    {
        if (clip == null)
        {
            return;
        }
        if (clip != null && m_NoticeVoice != null)
        {
            m_NoticeVoice.loop = false;
            m_NoticeVoice.Stop();
            m_NoticeVoice.clip = clip;
            m_NoticeVoice.rolloffMode = AudioRolloffMode.Custom;
            m_NoticeVoice.mute = bAudioMute;
            m_NoticeVoice.volume = 1.0f;
            m_NoticeVoice.Play();
        }
    }
    /// <summary>
    /// Background music loops and follows the background mute flag, while the other handlers use
    /// the general audio flag.
    /// </summary>
    static private void BKSoundReadyHandler(AudioClip clip, string szName, object param)
    {
        if (clip == null)
        {
            return;
        }
        if (clip != null && MainAudio != null)
        {
            MainAudio.loop = true;
            MainAudio.Stop();
            MainAudio.clip = clip;
            MainAudio.rolloffMode = AudioRolloffMode.Custom;
            MainAudio.mute = bBKSoundMute;
            MainAudio.volume = 1.0f;
            MainAudio.Play();
        }
    }

    /// <summary>
    /// Win clips load without streaming, unlike background music and notices.
    /// </summary>
    public void PlayWinSound(string szName, bool bLoop = false)
    {
        if (!string.IsNullOrEmpty(szName))
        {
            if (m_WinAudio == null)
            {
                m_WinAudio = gameObject.AddComponent<AudioSource>();
            }
            instance.GetSoundImmediate(szName, WinSoundReadyHandler,null,false);
        }
    }
    /// <summary>
    /// 新添加的资源，只要调用，直接播放
    /// </summary>
    /// <param name="szName"></param>
    /// <param name="bLoop"></param>
    public void PlayCommonSound(string szName, bool bLoop = false,bool IsDelay=false)
    {
        if (!string.IsNullOrEmpty(szName))
        {
            
            if (m_CommonAudio == null)
            {
                m_CommonAudio = gameObject.AddComponent<AudioSource>();
            }
            // IsDelay becomes the handler's param, so true delays playback by 1.5 s.
            instance.GetSoundImmediate(szName, CommonSoundReadyHandler, IsDelay, false);
        }
    }

    static private void CommonSoundReadyHandler(AudioClip clip, string szName, object param)
    {
        if (clip == null)
        {
            return;
        }
        if (clip != null && m_CommonAudio != null)
        {
            m_CommonAudio.loop = false;
            m_CommonAudio.Stop();
            m_CommonAudio.clip = clip;
            m_CommonAudio.rolloffMode = AudioRolloffMode.Custom;
            m_CommonAudio.mute = bAudioMute;
            m_CommonAudio.volume = 1.0f;

            if ((bool)param)
            {
                m_CommonAudio.PlayDelayed(1.5f);
            }
            else
            {
                m_CommonAudio.Play();
            }
        }
    }
     /// <summary>
    /// 新添加的资源，只要调用，直接播放
    /// </summary>
    /// <param name="szName"></param>
    /// <param name="bLoop"></param>
     public void PlayExp_GrowthSound(string szName, bool bLoop = false)
    {
        if (!string.IsNullOrEmpty(szName))
        {
            if (m_Exp_GrowthAudio == null)
            {
                m_Exp_GrowthAudio = gameObject.AddComponent<AudioSource>();
            }
            // bLoop becomes the handler's param and decides whether the growth sound loops.
            instance.GetSoundImmediate(szName, Exp_GrowthSoundReadyHandler, bLoop, false);
        }
    }

    static private void Exp_GrowthSoundReadyHandler(AudioClip clip, string szName, object param)
    {
        if (clip == null)
        {
            return;
        }
        if (clip != null && m_Exp_GrowthAudio != null)
        {
            // Background music is stopped, not paused, so it does not resume by itself afterwards;
            // the win handler does the same.
            if(MainAudio != null)
            {
                MainAudio.Stop();
            }

            m_Exp_GrowthAudio.loop = false;
            if(param!= null)
                m_Exp_GrowthAudio.loop = (bool)param;
            m_Exp_GrowthAudio.Stop();
            m_Exp_GrowthAudio.clip = clip;
            m_Exp_GrowthAudio.rolloffMode = AudioRolloffMode.Custom;
            m_Exp_GrowthAudio.mute = bAudioMute;
            m_Exp_GrowthAudio.volume = 1.0f;
            m_Exp_GrowthAudio.Play();
        }
    }

    public void CloseExp_Growth()
    {
        if(m_Exp_GrowthAudio != null)
        {
            m_Exp_GrowthAudio.Stop();
        }
    }
    static private void WinSoundReadyHandler(AudioClip clip, string szName, object param)
    {
        if (clip == null)
        {
            return;
        }
        if (clip != null && m_WinAudio != null)
        {
            if (MainAudio != null)
            {
                MainAudio.Stop();
            }
            m_WinAudio.loop = false;
            m_WinAudio.Stop();
            m_WinAudio.clip = clip;
            m_WinAudio.rolloffMode = AudioRolloffMode.Custom;
            m_WinAudio.mute = bAudioMute;
            m_WinAudio.volume = 1.0f;
            m_WinAudio.Play();
        }
    }

    /// <summary>
    /// If two background requests load at once, whichever finishes last sets the playing clip;
    /// m_CurrentBkgSound holds the latest name requested.
    /// </summary>
    public void PlayBKSound(string sdName, bool bLoop = true)
    {
        if (!string.IsNullOrEmpty(sdName))
        {
			m_CurrentBkgSound = sdName;
            if (MainAudio == null)
            {
                MainAudio = gameObject.AddComponent<AudioSource>();
            }
            instance.GetSoundImmediate(sdName, BKSoundReadyHandler, null,true);
        }
    }

    /// <summary>
    /// Applies only the background mute flag, to the background, win and notice sources.
    /// </summary>
    public void SetBKSoundState()
    {
        if (MainAudio != null)
        {
            MainAudio.mute = bBKSoundMute;
        }
        if (m_WinAudio != null)
        {
            m_WinAudio.mute = bBKSoundMute;
        }
        if (m_NoticeVoice != null)
        {
            m_NoticeVoice.mute = bBKSoundMute;
        }
    }

    /// <summary>
    /// Sets the instance, loads both mute flags with on as the default, and adds the UI source.
    /// Calling it again adds another AudioSource.
    /// </summary>
    public void Initialization()
    {
        // Singleton
        AudioMgr = this;

        int res = PlayerPrefs.HasKey(s_SoundPlayerPrefsKey) ? PlayerPrefs.GetInt(s_SoundPlayerPrefsKey) : 1;
        int res2 = PlayerPrefs.HasKey(s_AudioPlayerPrefsKey) ? PlayerPrefs.GetInt(s_AudioPlayerPrefsKey) : 1;
        bBKSoundMute = res == 0 ? true : false;
        bAudioMute = res2 == 0 ? true : false;

        m_UIAudio = gameObject.AddComponent<AudioSource>();
    }

    public static AudioManager instance
    {
        get { return AudioMgr; }
    }

    /// <summary>
    /// Calls the handler at once when the clip is cached, otherwise later from the loading
    /// coroutine, so playback may not have started on return.
    /// </summary>
    public void GetSoundImmediate(string szName, SoundReadyHandler handler, object param=null,bool bStream=false)
    {
        AudioClip ac = null;
        if (m_AllSoundList.TryGetValue(szName, out ac))
        {
            handler(ac, szName, param);
        }
        else
        {
            LoadSound(szName, handler, param, bStream);
        }
    }

    /// <summary>
    /// Returns the cached clip, or null when loading starts or the name is empty; an empty name
    /// never reaches the handler.
    /// </summary>
    public AudioClip LoadSound(string sFile, SoundReadyHandler sHandler, object param, bool bStream = false)
    {
        AudioClip ac = null;

        if (sFile == null || sFile == string.Empty)
            return null;

        if (m_AllSoundList.TryGetValue(sFile, out ac))
        {
            sHandler(ac, sFile, param);
        }
        else
        {
            // ac is null here, and the loaded clip reaches the caller only through the handler.
            StartCoroutine(LoadSoundE(ac, sFile, sHandler, param, bStream));
        }

        return ac;
    }

    /// <summary>
    /// A name containing a double quote, an empty file name, a missing loader or a load error ends
    /// with the handler receiving null and nothing cached.
    /// </summary>
    private IEnumerator LoadSoundE(AudioClip ac, string sFile, SoundReadyHandler sHandler, object param, bool bStream = false)
    {
        ac = null;

        if (sFile != null && sFile != string.Empty)
        {
            if (sFile.Contains("\""))
            {
                Log.Debug("can not find audio" + sFile);
            }
            else
            {
                string szFileName = string.Empty;
                szFileName = Path.GetFileNameWithoutExtension(sFile);
                if (szFileName != null && szFileName != string.Empty)
                {

                    // Only the bare file name plus the audio suffix is loaded, so folders or
                    // extensions in sFile matter only for the cache key.
                    WWWLoader wLoder = ResourceManager.Instance.AsyncLoadAudio(szFileName+ABDefine.szSuffixAudio, bStream);
                    if (wLoder != null)
                    {
                        while (wLoder.progress < 1.0f)
                        {
                            yield return null;
                        }

                        if (wLoder.Error == null)
                        {
                            ac = wLoder.GetWWWAudioClip();
                        }
                    }
                    else
                    {
                        Log.Debug("can not find audio file " + sFile);
                    }
                }
                else
                {
                    Log.Debug("can not find audio" + sFile);
                }
            }
        }
        else
        {
            Log.Debug("sFile is null " + sFile);
        }

        if (ac != null)
        {
            // An overlapping load of the same name may have cached a clip already. The first clip
            // stays, and both handlers still run.
            if (!m_AllSoundList.ContainsKey(sFile))
            {
                m_AllSoundList.Add(sFile, ac);
            }
        }

        if (sHandler != null)
        {
            sHandler(ac, sFile, param);
        }
    }
}
