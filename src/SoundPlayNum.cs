/*
 * Per unit type, counts playing sounds of each SoundType against one shared maximum.
 */
using System;

/// <summary>
/// 声音播放数量限制
/// </summary>
public class SoundPlayNum
{
    public static int s_iSoundTypeCount = Enum.GetValues(typeof(SoundType)).Length;

    public int[] cur;
    public int max;
    public SoundPlayNum(int max)
    {
        cur = new int[s_iSoundTypeCount];
        this.max = max;
    }

    public void Clear()
    {
        for (int i = 0; i < s_iSoundTypeCount; i++)
            cur[i] = 0;
    }

    public bool IsCanPlay(SoundType type)
    {
        // With max 2, a count of 2 still passes, and the increment after it makes 3.
        return cur[(int)type] <= max;
    }

    public void IncPlayCount(SoundType type)
    {
        cur[(int)type]++;
    }
}
