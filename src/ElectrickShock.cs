/*
 * A defibrillator paddle that can be dragged like a gravity object. Pressing it narrows its
 * trigger box and tweens the "HeartBeat1" child to half its local offset. While the paddle is
 * pressed, a Character entering the trigger gets the shock animator flag, and m_Tweens restart; a
 * character new to this press also gets a vibrating expression and starts the sound. Staying in
 * the trigger repeats the enter logic about once per second. Releasing clears every shocked
 * character, stops the sound, restores the box, and tweens the paddle and the part back to their
 * start positions.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElectrickShock : GravityObject {

    private Transform m_Parent;
    private Vector3 m_StartPosition;
    private TweenLocalPosition m_TweenReturn;
    private Transform m_OtherPart;
    private Vector3 m_OtherPartInitPosition;
    private ExpressionType m_EmotionType = ExpressionType.Laugh;
    /// <summary>
    /// Characters shocked during the current press, so each character's expression and sound start
    /// only once.
    /// </summary>
    private List<Character> m_Characters = new List<Character>();
    private BoxCollider2D m_Coll;
    public UITweener[] m_Tweens;
    public GameObject m_HeartTween;

    /// <summary>
    /// Countdown in seconds for OnTriggerStay2D; the enter logic repeats when it drops below zero.
    /// </summary>
    private float m_Timer = 1f;



    protected override void Start() {
        m_StartPosition = transform.localPosition;
        m_TweenReturn = GetComponent<TweenLocalPosition>();
        m_Parent = transform.parent;
        m_OtherPart = transform.Find("HeartBeat1");
        m_OtherPartInitPosition = m_OtherPart.localPosition;
        m_Coll = GetComponent<BoxCollider2D>();

        // The idle trigger box is wider (1.4) and shifted left (-0.5); ActionDown swaps in the
        // narrower 0.88-wide box.
        m_Coll.offset = new Vector2(-0.5f, 0f);
        m_Coll.size = new Vector2(1.4f, 0.55f);
    }

    public override void ActionDown(Vector3 mousePosition) {
        base.ActionDown(mousePosition);
        m_Coll.offset = new Vector2(-0.24f, 0f);
        m_Coll.size = new Vector2(0.88f, 0.55f);

        TweenLocalPosition.Begin(m_OtherPart.gameObject, 0.4f, m_OtherPartInitPosition * 0.5f);
        if (m_HeartTween)
            m_HeartTween.SetActive(true);
    }

    public override void ActionUp(Vector3 mousePosition) {
        if (m_HeartTween)
            m_HeartTween.SetActive(false);
        foreach (Character c in m_Characters) {
            c.SetAnimatorState("ElectrickShock", false);
        }
        // Clearing the list makes the next press treat every character as new.
        m_Characters.Clear();
        GetComponent<AudioSource>().Stop();
        EnableTweenReturn();
        TweenLocalPosition.Begin(m_OtherPart.gameObject, 0.4f, m_OtherPartInitPosition);
        m_Coll.offset = new Vector2(-0.5f, 0f);
        m_Coll.size = new Vector2(1.4f, 0.55f);
        base.ActionUp(mousePosition);
    }

    private void OnTriggerEnter2D(Collider2D c) {
        // Trigger contacts are ignored unless the paddle is held.
        if (!m_Pressed)
            return;

        Character ch = c.GetComponent<Character>();
        if (ch != null) {
            if (!m_Characters.Contains(ch)) {
                ch.PlayVibratingFacialExpression(m_EmotionType);
                m_Characters.Add(ch);


                GetComponent<AudioSource>().Play();
            }

            // The flag is set on every call, including repeats from OnTriggerStay2D, while the
            // sound and expression start only for new characters.
            ch.m_Animator.SetBool("ElectrickShock", true);

            foreach (UITweener t in m_Tweens) {
                t.Reset();
                t.Play(true);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D c) {
        if (!m_Pressed)
            return;

        Character ch = c.GetComponent<Character>();
        if (ch != null) {
            if (m_Characters.Contains(ch)) {
                m_Characters.Remove(ch);
            }

            ch.m_Animator.SetBool("ElectrickShock", false);

            // The sound keeps playing while any other shocked character is still touched.
            if (m_Characters.Count == 0) {
                GetComponent<AudioSource>().Stop();
            }

            foreach (UITweener t in m_Tweens) {
                // Jumps each tween to its end state and stops it.
                t.Sample(1f, false);
                t.enabled = false;
            }

        }
    }

    protected virtual void OnTriggerStay2D(Collider2D c) {
        // One timer serves every collider staying in the trigger. With two characters inside, it
        // drains twice per physics step, so the repeat comes about twice as often.
        if (m_Timer < 0f) {
            OnTriggerEnter2D(c);
            m_Timer = 1f;
        }
        else {
            m_Timer -= Time.fixedDeltaTime;
        }
    }

    private void EnableTweenReturn() {
        // Reparents to the original parent before reading localPosition, so the return tween
        // starts from the current spot in that parent's space.
        transform.SetParent(m_Parent);
        m_TweenReturn.from = transform.localPosition;
        m_TweenReturn.to = m_StartPosition;
        m_TweenReturn.Reset();
        m_TweenReturn.enabled = true;
        App._Instance.m_Sounds.PlayOneShot(CustomSoundType.SnapSound, 0.4f);
    }


}
