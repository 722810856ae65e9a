/*
 * Machine that swaps one food for another. A food tagged FoodExchangable or FoodExchangableNoEat
 * that enters its trigger gets a release handler, and releasing it there compares its sprite with
 * each ChangableObject. On a match the food is shrunk, moved to DestroyPosition and destroyed, the
 * machine animates, and 2.4 s later the next output prefab for that input appears at
 * CreatePosition. m_CanChange stays false from the match until the new object's tween ends, which
 * blocks both swaps and trigger handling. A click only plays the animation, particles and sound.
 */
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;

public class FoodExchanger : InteractableObject
{
    public CustomSoundType m_Sound;
    ParticleSystem m_ParticleTop;
    ParticleSystem m_Particles;

    public ChangableObject[] m_Changables;

    GameObject m_CreateObject;
    GameObject m_CurrentTargetObject;
    Transform m_DestroyPosition;
    Transform m_CreatePosition;

    protected override void Start()
    {
        base.Start();
        m_DestroyPosition = transform.Find("DestroyPosition");
        m_CreatePosition = transform.Find("CreatePosition");
        m_Particles = transform.Find("Particle").GetComponent<ParticleSystem>();
        m_ParticleTop = transform.Find("Particle_flow").GetComponent<ParticleSystem>();
    }

    public override void ActionClick(Vector3 mousePosition)
    {
        base.ActionClick(mousePosition);
        GetComponent<Animation>().Play();
        StartCoroutine(AnimateParticle());
        App._Instance.m_Sounds.PlayOneShot(m_Sound);
    }
    /// <summary>
    /// Cleared when a match starts and set back only in CreateObject's tween callback, the last
    /// step of a swap.
    /// </summary>
    bool m_CanChange = true;

    private void OnTriggerEnter2D(Collider2D c)
    {
        if (!m_CanChange)
        {
            return;
        }
        if (c.CompareTag("FoodExchangable")|| c.CompareTag("FoodExchangableNoEat"))
        {
            m_CurrentTargetObject = c.gameObject;
            // The handler is registered on the food under this machine's gameObject, which lets
            // OnTriggerExit2D remove exactly this registration if the food leaves before it is
            // released.
            m_CurrentTargetObject.GetComponent<InteractableObject>()
                .AddEvent(ActionType.Up, gameObject, () => {
                    // The sound plays on every release inside the trigger, even when no
                    // ChangableObject matches.
                    App._Instance.m_Sounds.PlayOneShot(m_Sound);
                    for (int i = 0; i < m_Changables.Length; i++)
                    {
                        if (m_Changables[i].IsInputEqual(c.gameObject))
                        {
                            m_CanChange = false;
                            m_CurrentTargetObject = c.gameObject;
                            m_CreateObject = m_Changables[i].GetOutput();
                            DestroyObject();
                        }
                    }
                },5);
        }
    }
    private void OnTriggerExit2D(Collider2D c)
    {
        if (!m_CanChange)
        {
            return;
        }
        if (c.CompareTag("FoodExchangable")|| c.CompareTag("FoodExchangableNoEat"))
        {
            c.GetComponent<InteractableObject>().RemoveEvent(ActionType.Up, gameObject);
        }
        if (c.gameObject == m_CurrentTargetObject)
        {
            m_CurrentTargetObject = null;
        }
    }

    void DestroyObject()
    {
        // Gravity is switched off and the ObjectInstanceCreator is removed, so the food neither
        // falls nor spawns a copy while it is animated away.
        m_CurrentTargetObject.GetComponent<GravityObject>().EnableGravity(false);
        Destroy(m_CurrentTargetObject.GetComponent<ObjectInstanceCreator>());
        Vector3 position = new Vector3(m_CurrentTargetObject.transform.position.x, m_CurrentTargetObject.transform.position.y, m_DestroyPosition.position.z);
        // AnimateMashine runs when this 0.3 s move ends, so the destruction and the output timer
        // start only once the food has reached the machine.
        TweenPosition.Begin(m_CurrentTargetObject, 0.3f, m_DestroyPosition.position, position,AnimateMashine, UITweener.Method.EaseInOut);
        TweenScale.Begin(m_CurrentTargetObject, 0.2f, m_CurrentTargetObject.transform.localScale, Vector3.one * 0.1f, 0.1f, UITweener.Method.EaseIn);
    }

    void AnimateMashine()
    {
        Destroy(m_CurrentTargetObject);
        GetComponent<Animation>().Play();
        // 2.4 s equals the whole AnimateParticle sequence (0.1 + 0.9 + 1.4), so the output appears
        // just as the lower particles stop.
        Invoke("CreateObject", 2.4f);
        StartCoroutine(AnimateParticle());
    }

    IEnumerator AnimateParticle()
    {
        var em = m_ParticleTop.emission;
        em.enabled = true;
        var em2 = m_Particles.emission;
        yield return new WaitForSeconds(0.1f);
        em.enabled = false;
        yield return new WaitForSeconds(0.9f);
        em2.enabled = true;
        yield return new WaitForSeconds(1.4f);
        em2.enabled = false;
    }

    void CreateObject()
    {
        Vector3 targetPosition = m_CreateObject.transform.position;
        // The same random x shift in [-0.2, 0.2] is added to both ends of the tween, which runs
        // between the create point and the prefab's own stored position, so successive outputs do
        // not land on the same spot.
        Vector3 offset = new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), 0, 0);
        GameObject obj = Instantiate(m_CreateObject, m_CreatePosition.position,Quaternion.identity);
        TweenScale.Begin(obj, 0.3f, Vector3.one * 0.1f, Vector3.one, 0, UITweener.Method.EaseOut);
        TweenPosition.Begin(obj, 0.3f, targetPosition + offset, m_CreatePosition.position+offset,()=> {
            m_CanChange = true;
        }, UITweener.Method.EaseInOut);
        m_CreateObject = null;
    }
}

[System.Serializable]
public class ChangableObject
{
    [HideInInspector]
    public string Name;

    public Sprite m_Input;
    public GameObject m_Output1;
    public GameObject m_Output2;
    public List<GameObject> m_Outputs;
    int m_Index;
    public GameObject GetOutput()
    {
        // m_Index wraps before the read, so with three outputs successive calls return indices 0,
        // 1, 2, 0, 1 and so on.
        if (m_Index >= m_Outputs.Count)
        {
            m_Index = 0;
        }
        GameObject ret = m_Outputs[m_Index];
        m_Index++;
        return ret;
    }

    public bool IsInputEqual(GameObject g)
    {
        // Compares sprite references, so only that exact sprite asset on the object's
        // SpriteRenderer matches.
        SpriteRenderer renderer = g.GetComponent<SpriteRenderer>();
        return renderer.sprite == m_Input;
    }
}
