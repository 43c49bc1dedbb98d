/*
 * Adds an AudioUIPlay with a button clip on Awake, and keeps a static current slot that OnPress
 * sets and then clears straight away.
 */
using UnityEngine;

public class HeroSkillInfo : MonoBehaviour
{
    public static HeroSkillInfo current;

   public int iCardSkillId = 0;

    AudioUIPlay asAudio;
    void Awake()
    {
        asAudio =gameObject.AddComponent<AudioUIPlay>();
        asAudio.AddClip("UISound/BigButton");
      
    }
    void OnPress(bool pressed)
    {
        if (current != null) return;

        current = this;
  
        current = null;

    }
}
