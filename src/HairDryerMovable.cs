/*
 * Replaces Parfume's Spray with a 2-unit raycast to the right that only reacts to hair or beard
 * colliders. On the character hit it plays a hair animation, closes the eyes and sets an
 * expression, and Stop undoes them.
 */
using UnityEngine;

public class HairDryerMovable : Parfume
{
    protected override void Spray()
    {
        RaycastHit2D r = Physics2D.Raycast(transform.position, Vector3.right, 2f, m_CharacterLayer);

        if (r.collider != null)
        {
            // Other colliders on the layer return without resetting the current target.
            if (r.collider.name != "HairTrigger"
                && r.collider.name != "BeardParent")
                return;

            Character c = r.transform.GetComponentInParent<Character>();

            // Switching to another character only resets the old one here; the new one is taken up
            // on a later call.
            if (m_LastTarget != null && m_LastTarget != c)
            {
                Stop();
            }
            else if (m_LastTarget == c && c != null)
            {
                if (m_Loop)
                    StartCoroutine(LoopEmotion(1.5f));
            }
            else
            {
                if (c == null)
                    return;

                m_LastTarget = c;
                m_LastTarget.PlayFacialExpression(m_SprayEmotion);
                c.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Hair").GetComponent<Animator>().Play("HairAnimation");
                c.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Eyes").GetComponent<Animator>().SetBool("Close", true);
            }
        }
        else
        {
            Stop();
        }
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        Stop();

        base.ActionUp(mousePosition);
    }

    /// <summary>
    /// Only acts while a target is held, and clears it so the next hit starts fresh.
    /// </summary>
    private void Stop()
    {
        //Reset last target
        if (m_LastTarget != null)
        {
            m_LastTarget.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Hair").GetComponent<Animator>().Play("Idle");
            m_LastTarget.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Eyes").GetComponent<Animator>().SetBool("Close", false);
            m_LastTarget = null;
        }
    }
}
