/*
 * Drives a draggable baby figure: picking it up clears its sitting pose, and dropping it sets
 * sitting again unless a nearby event exists and the baby's Snapper has a parent. Emotion requests
 * play a mouth animation and a matching sound. On enable it reapplies the pose held in
 * m_lastState, which snap holders write while they hold the baby.
 */
using System.Collections.Generic;
using UnityEngine;

public class Baby : GravityObject
{
    private GameObject m_AudioSource;
    public List<SoundList> m_EmotionSound;
    public string m_lastState;
    public Sprite[] m_MouthSprites;
    public Animator m_Emotion;

    public void PlayMouthAnimation(BabyEmotion emotion)
    {
        m_Emotion.Play(emotion.ToString());
        // The emotion enum value is also the index into m_EmotionSound, so that list's order must
        // match the enum.
        AudioClip c = m_EmotionSound[(int)emotion].GetSound();
        m_AudioSource = App._Instance.m_Sounds.CreateAudioShot(c);
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        
        GetComponent<Animator>().SetBool("Sit", false);
    }
    
    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        if (GetClosestEvent(ref m_ExtraUpEvent) == null)
        {
            GetComponent<Animator>().SetBool("Sit", true);
        }
        else
        {
            if (GetComponent<Snapper>().m_Parent == null)
            {
                GetComponent<Animator>().SetBool("Sit", true);
            }
        }
    }
    
    private void OnEnable()
    {
        m_Emotion = transform.Find("BabyHead/Mouth").GetComponent<Animator>();
        if (m_lastState == "Lay")
        {
            GetComponent<Animator>().SetBool("Lay", true);
        }
        else
        {
            GetComponent<Animator>().SetBool("Sit", true);
        }
            
    }
}
