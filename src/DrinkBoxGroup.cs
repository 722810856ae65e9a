/*
 * A dispenser that hands out at most three drinks, one per press. A press is accepted only while
 * m_CanCreate is true. It triggers the "Give" animation, the particles and a sound, and 0.4 s
 * later takes the front drink from m_Drinks, tweens the remaining drinks between slots, and drops
 * the taken drink onto m_DropTarget with a rotation tween. The remaining count decides how many
 * drinks shift and when the next press is allowed. Once no drinks remain, the next dispense
 * disables the box collider instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DrinkBoxGroup : InteractableObject {

    /// <summary>
    /// Expected to hold three drinks at start, front first; Start reads their positions into v1 to
    /// v3.
    /// </summary>
    public List<GameObject> m_Drinks = new List<GameObject>();

    public Animator m_MainAnim;
    public CustomSoundType m_Sound;
    public Transform m_DropTarget;
    private bool m_CanCreate = true;

    private float m_RandomWidth = 0.15f;
    private float m_RandomHeight;
    public bool m_RotateBack = true;

    private GameObject m_Particle1;
    private GameObject m_Particle2;
    /// <summary>
    /// Slot positions of the first, second and third drink, used as tween endpoints when the queue
    /// shifts.
    /// </summary>
    private Vector3 v1, v2, v3;

    private int m_drinksRemain = 3;

    protected override void Start() {
        m_MainAnim = transform.parent.parent.GetComponent<Animator>();

        v1 = m_Drinks[0].transform.position;
        v2 = m_Drinks[1].transform.position;
        v3 = m_Drinks[2].transform.position;
        m_Particle1 = transform.Find("Particle1").gameObject;
        m_Particle2 = transform.Find("Particle2").gameObject;
    }

    public override void ActionDown(Vector3 mousePosition) {
        base.ActionDown(mousePosition);
        // m_CanCreate stays false until the forward-slide tween finishes, or the last drink drops.
        if (m_CanCreate) {
            m_CanCreate = false;
            StartCoroutine(Animate());
            StartCoroutine(AnimateParticles());
            App._Instance.m_Sounds.PlayOneShot(m_Sound);
        }
    }

    private IEnumerator Animate() {
        m_MainAnim.SetTrigger("Give");

        yield return new WaitForSeconds(0.4f);
        CreateDrink();
    }

    private void CreateDrink() {
        GameObject obj = null;

        // With three drinks left, drink 0 is dispensed and the other two are tweened between the
        // neighbouring slots v1/v2 and v2/v3. Pressing is allowed again only when the first of
        // these 0.3 s tweens finishes.
        if (m_drinksRemain == 3) {
            obj = m_Drinks[0];
            m_Drinks[0] = m_Drinks[1];
            m_Drinks[1] = m_Drinks[2];
            m_Drinks[2] = null;

            TweenPosition.Begin(m_Drinks[0], 0.3f, v1, v2, () => {
                m_CanCreate = true;
            });

            TweenPosition.Begin(m_Drinks[1], 0.3f, v2, v3);
        }
        else if (m_drinksRemain == 2) {
            obj = m_Drinks[0];
            m_Drinks[0] = m_Drinks[1];
            m_Drinks[1] = null;

            TweenPosition.Begin(m_Drinks[0], 0.3f, v1, v2, () => {
                m_CanCreate = true;
            });

        }
        else if (m_drinksRemain == 1) {
            obj = m_Drinks[0];
            m_Drinks[0] = null;
            // No tween runs for the last drink, so pressing is allowed again at once. The next
            // press finds none remaining and disables the collider.
            m_CanCreate = true;
        }
        else {
            // m_CanCreate stays false here, so no further dispense starts.
            GetComponent<BoxCollider2D>().enabled = false;
            return;
        }


        m_drinksRemain--;

        AnimateFalling(obj.GetComponent<GravityObject>());

        if (obj.GetComponent<PolygonCollider2D>() != null) {
            obj.GetComponent<PolygonCollider2D>().enabled = true;
        }
        // Every BoxCollider2D on the drink is enabled, not just the first one.
        if (obj.GetComponent<BoxCollider2D>() != null) {
            var cs = obj.GetComponents<BoxCollider2D>();
            foreach (var c in cs) {
                c.enabled = true;
            }
        }
    }

    private void AnimateFalling(GravityObject g) {
        // Casts up to 100 units straight down from the drink's bottom centre against its mask; the
        // hit distance becomes the fall length.
        RaycastHit2D hit = Physics2D.Raycast(g.m_Bottom.GetCenterPoint(), -Vector2.up, 100, g.m_Mask);
        float length = Vector2.Distance(g.m_Bottom.GetCenterPoint(), hit.point);
        // The duration length/(length*3) reduces to 1/3 s for any nonzero distance; a 2-unit fall,
        // for example, gives 2/6 ≈ 0.33 s. The landing spot is the drop target plus a random
        // offset, corrected by the bottom centre offset.
        TweenPosition.Begin(g.gameObject, length / (length * 3f), m_DropTarget.position + GetRandomOffset() - g.m_Bottom.m_Center, g.transform.position, () => {
            g.GetComponent<GravityObject>().DropSound();
            g.GetComponent<OrderedObject>().OrderObject(ZLayer.Idle);
            if (m_RotateBack) {
                // The first grab after landing reparents the drink to the current floor's
                // container, rotates it upright and then removes this handler, so it runs only
                // once.
                g.GetComponent<InteractableObject>().AddEvent(ActionType.Down, gameObject, () => {
                    g.transform.SetParent(App._Instance.m_Camera.m_FloorObjects[App._Instance.m_Camera.m_CurrentFloor].transform);
                    TweenRotation.Begin(g.gameObject, length / 8f, Quaternion.Euler(0f, 0f, 0f));
                    g.GetComponent<InteractableObject>().RemoveEvent(ActionType.Down, gameObject);
                }, 5f);
            }

        }, UITweener.Method.EaseIn);
        // Tips the drink to -90 degrees over length/8 seconds, e.g. 0.25 s for a 2-unit fall.
        TweenRotation.Begin(g.gameObject, length / 8f, Quaternion.Euler(0f, 0f, -90f));

    }

    private IEnumerator AnimateParticles() {
        m_Particle1.SetActive(true);
        m_Particle2.SetActive(true);

        yield return new WaitForSeconds(1f);

        m_Particle1.SetActive(false);
        m_Particle2.SetActive(false);
    }

    public Vector3 GetRandomOffset() {
        // The offset spans ±m_RandomWidth (0.15) horizontally and 0 to m_RandomHeight vertically.
        return new Vector3(Random.Range(-m_RandomWidth, m_RandomWidth), Random.Range(0f, m_RandomHeight), 0f);
    }

}
