/*
 * Snap holder that poses a snapped baby. It sets this holder's animator bool on the snapped
 * object, records that state in the baby's m_lastState so Baby can restore it on enable, and
 * strips diapers on arrival when m_RemoveDiapers is set; release clears both. An object assigned
 * before Start is snapped in immediately.
 */
using UnityEngine;

public class BabySnapperHolder : SnapperHolder
{
    public BabyEmotion m_BabyEmotion;
    public string m_AnimationState;
    public bool m_RemoveDiapers;

    protected override void Start()
    {
        base.Start();
        if (m_SnapObject != null)
        {
            // Clearing m_SkippedStartSnap before the initial snap means that any snap sound played
            // here skips the delayed baby emotion sound.
            m_SkippedStartSnap = false;
            SnapDelegate(m_SnapObject, true);
            OnSnapped(m_SnapObject);
        }
    }

    public override void OnSnapped(Snapper g)
    {
        base.OnSnapped(g);

        Animator am = g.GetComponent<Animator>();
        if (am)
            am.SetBool(m_AnimationState, true);

        if (g.transform.GetComponent<Baby>())
        {
            g.transform.GetComponent<Baby>().m_lastState = m_AnimationState;
            var d = g.transform.Find("DiapersHolder");
            if (d == null)
                return;

            var dsnap = d.GetComponent<DiapersSnapperHolder>();
            // The diapers holder releases the diapers, the diapers get normal mouse-up handling
            // with a zero position, and then gravity drops them.
            if (dsnap.m_SnapObject != null && m_RemoveDiapers == true)
            {
                var diapers = dsnap.m_SnapObject;
                dsnap.OnReleased(diapers);
                dsnap.RemoveSnapDelegateP(diapers);
                diapers.GetComponent<Diapers>().ActionUp(new Vector3());
                diapers.GetComponent<GravityObject>().ApplyGravity();
            }
        }
    }

    protected override void PlaySnapSound()
    {
        if (m_SkippedStartSnap)
        {
            if (m_SnapObject.GetComponent<Baby>())
            {
                Invoke("PlayBabySound", 0.1f);
            }
        }

        base.PlaySnapSound();
        if (name == "BabyToilet")
        {
            // The int overload of Random.Range excludes 33, so the sound type is 30, 31 or 32.
            var val = (CustomSoundType)Random.Range(30, 33);
            App._Instance.m_Sounds.PlayOneShot(val);
        }
    }

    public override void OnReleased(Snapper g)
    {
        base.OnReleased(g);

        Animator am = g.GetComponent<Animator>();
        if (am)
            am.SetBool(m_AnimationState, false);

        if (g.transform.GetComponent<Baby>())
        {
            g.transform.GetComponent<Baby>().m_lastState = string.Empty;
        }
    }

    private void PlayBabySound()
    {
        m_SnapObject.GetComponent<Baby>().PlayMouthAnimation(m_BabyEmotion);
    }

}
