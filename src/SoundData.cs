/*
 * Tracks, per sound name, the audio sources that are playing, with at most five sources at once
 * under one name. PlayUnitSound registers a source under its name, creating the group on first
 * use. Update drops sources that have stopped playing, so it has to be called regularly to free
 * room under the cap.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Groups the audio sources registered under one sound id.
/// </summary>
internal class UnitSound 
{
    private string sID=string.Empty;
    public string SID
    {
        get { return sID; }
        set { sID = value; }
    }
    private List<AudioSource> ltAudioSource = new List<AudioSource>();
    public List<AudioSource> LtAudioSource
    {
        get { return ltAudioSource;}
        set {ltAudioSource = value;}
    }
}
public class SoundData
{
    private List<UnitSound> ltUnitSound = new List<UnitSound>();

    public void PlayUnitSound(AudioSource Audio,string sName,int iNum)
    {
        int SoundExit=SoundJudge(sName);

        if (SoundExit!=-1)
        {
            // Adding is allowed while Count is 4 or less, which gives at most five sources, so a
            // sixth request under the same name is ignored.
            if (ltUnitSound[SoundExit].LtAudioSource.Count > 4)
            {
                return;
            }
            ltUnitSound[SoundExit].LtAudioSource.Add(Audio);
        }
        else
        {
            UnitSound US = new UnitSound();
            US.SID = sName;

            US.LtAudioSource.Add(Audio);

            ltUnitSound.Add(US);
        }

        sName = iNum == -1 ? sName : sName + iNum; // 具体声音文件名
    }

    /// <summary>
    /// Linear search by id that returns the group's index, or -1 when the name is new.
    /// </summary>
    private int SoundJudge(string sID)
    {
        for (int i = 0; i < ltUnitSound.Count; ++i)
        {
            if (ltUnitSound[i].SID == sID)
            {
                return i;
            }
        }
        return -1;
    }

    public void Update()
    {
        // Walking backward keeps removals from shifting entries that haven't been visited yet.
        for (int i = ltUnitSound.Count; i > 0 ; --i)
        {
            UnitSound US = ltUnitSound[i-1];
            
            for (int j=US.LtAudioSource.Count; j > 0; --j)
            {
                AudioSource ASource=US.LtAudioSource[j-1];
                // Null entries are skipped and stay in the list, and they still count toward the
                // five-source limit.
                if (ASource == null)
                {
                    continue;
                }
                if(!ASource.isPlaying)
                {
                    US.LtAudioSource.Remove(ASource);   
                }
            }
        }
    }
}
