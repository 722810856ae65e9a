/*
 * A cash register that opens and closes its drawer on click by reversing a local-position tween,
 * and that reacts to items placed on its trigger. A GravityObject entering the trigger
 * (characters, robots and babies excluded) starts a coroutine delayed by 0.5 s. If the item is
 * still inside then, a price derived from the item's hash code is shown. If the item is also being
 * held and the register has been enabled for more than 0.5 s, a light flashes and a beep plays.
 * CashDrawer forwards its clicks here and reads the open state this class writes into it.
 */
using UnityEngine;
using System.Collections;

public class Cash : InteractableObject {

    private Coroutine m_Routine;
    private GameObject m_Target;
    private float m_TimeEnabled;
    private Transform m_TriggerLight;
    public CashDrawer m_CashDrawer;
    private bool m_IsOpened;
    private System.Random m_Random;
    private Vector3 m_OpenedPosition;
    private Vector3 m_ClosedPosition;
    private TweenLocalPosition m_DrawerTween;
    private TextMesh m_Text;


    protected override void Start() {
        // Links the drawer back to this register so the drawer's clicks can be forwarded here.
        m_CashDrawer.m_Cash = this;
        m_DrawerTween = m_CashDrawer.GetComponent<TweenLocalPosition>();
        if (transform.Find("Text") != null)
            m_Text = transform.Find("Text").GetComponent<TextMesh>();
        // The tween's initial from and to values define the closed and open positions;
        // ToggleDrawer swaps them depending on the direction.
        m_ClosedPosition = m_DrawerTween.from;
        m_OpenedPosition = m_DrawerTween.to;
        m_TriggerLight = transform.Find("Light");
        base.Start();
    }

    public override void ActionClick(Vector3 mousePosition) {
        m_IsOpened = !m_IsOpened;
        // The state is mirrored into CashDrawer, which only accepts money while this flag is true.
        m_CashDrawer.m_IsOpened = m_IsOpened;
        ToggleDrawer(m_IsOpened);
        App._Instance.m_Sounds.PlayOneShot(m_IsOpened ? CustomSoundType.CashOpen : CustomSoundType.CashClose);
        base.ActionClick(mousePosition);
    }

    private void ToggleDrawer(bool open) {
        // The tween starts from the opposite end so it always runs toward the requested state,
        // e.g. opening goes from the closed position to the opened one.
        m_DrawerTween.from = open ? m_ClosedPosition : m_OpenedPosition;
        m_DrawerTween.to = open ? m_OpenedPosition : m_ClosedPosition;
        m_DrawerTween.Reset();
        m_DrawerTween.enabled = true;
    }

    void OnTriggerEnter2D(Collider2D c) {
        if (c.GetComponent<Character>())
            return;
        if (c.GetComponent<Robot>())
            return;

        if (c.GetComponent<Baby>())
            return;

        if (c.GetComponent<GravityObject>()) {
            m_Target = c.gameObject;
            // A new item cancels the pending beep for the previous item, so only the latest target
            // is handled.
            if (m_Routine != null)
                StopCoroutine(m_Routine);
            m_Routine = StartCoroutine(DelayedBeep(m_Target));
        }
    }

    void OnTriggerExit2D(Collider2D c) {
        // Clearing the target makes a pending DelayedBeep do nothing if the item left within 0.5
        // s.
        if (c.gameObject == m_Target)
            m_Target = null;
    }


    IEnumerator DelayedBeep(GameObject c) {
        yield return new WaitForSeconds(0.5f);
        if (m_Target != null) {
            // Seeding with the object's hash code gives the same price for the same object every
            // time. Next(0, 9) returns 0 to 8, so the text runs from "0.09" to "8.89".
            m_Random = new System.Random(c.gameObject.GetHashCode());

            if (m_Text != null)
                m_Text.text = m_Random.Next(0, 9) + "." + m_Random.Next(0, 9) + "9";


            // The time check suppresses the light and beep during the first 0.5 s after OnEnable.
            if (m_TriggerLight != null && Time.time - m_TimeEnabled > 0.5f && c.GetComponent<InteractableObject>().m_Pressed) {
                var ts = m_TriggerLight.GetComponent<TweenScale>();
                // Hides the light again once its scale tween finishes.
                ts.onFinished = () => { ts.gameObject.SetActive(false); };
                ts.Reset();
                ts.enabled = true;
                ts.gameObject.SetActive(true);
                App._Instance.m_Sounds.PlayOneShot(CustomSoundType.CashBeep);
            }
        }
    }



    void OnEnable() {
        m_TimeEnabled = Time.time;
    }
}
