/*
 * Ticket dispenser that shows the next queue number. A click is accepted only while no round is
 * playing: it advances m_nr, shows the number on the digit sprites and the text mesh, and spawns a
 * new ticket from the hidden NrTicket template. Taking that ticket schedules ToPlay one second
 * later, which clears the text, shows the play sprite and accepts clicks again.
 */
using UnityEngine;

public class NrDispenser : InteractableObject
{
    public int m_nr;
    public GameObject m_TicketReference;
    public GameObject m_Single;
    public GameObject m_Dual1;
    public GameObject m_Dual2;
    public SpriteRenderer m_Play;
    public Sprite[] m_NrSprites;
    bool m_Playing;
    TextMesh m_Text;
    InteractableObject m_LastTicket;

    protected override void Start()
    {
        base.Start();
        m_TicketReference = transform.Find("NrTicket").gameObject;
        m_Play = transform.Find("NrDispencer_Play").GetComponent<SpriteRenderer>();
        m_Text = transform.Find("Text").GetComponent<TextMesh>();
    }

    public override void ActionClick(Vector3 mousePosition)
    {
        if (m_Playing)
        {
            return;
        }
        m_Playing = true;
        GetComponent<AudioSource>().Play();
        m_Play.enabled = false;
        ChangeNumber();
        // For example, m_nr 42 shows sprites 4 and 2 in the two-digit group, while 7 uses the
        // single sprite.
        if (m_nr / 10 > 0)
        {
            m_Single.SetActive(false);
            m_Dual1.transform.parent.gameObject.SetActive(true);
            m_Dual1.GetComponent<SpriteRenderer>().sprite = m_NrSprites[m_nr / 10];
            m_Dual2.GetComponent<SpriteRenderer>().sprite = m_NrSprites[m_nr % 10];
        }
        else
        {
            m_Single.SetActive(true);
            m_Dual1.transform.parent.gameObject.SetActive(false);
            m_Single.GetComponent<SpriteRenderer>().sprite = m_NrSprites[m_nr];
        }
        if (m_LastTicket)
        {
            m_LastTicket.ActionUp(Vector3.zero);
        }
        // The ticket is created as a child of the dispenser at the template's position, then moved
        // under the current floor object.
        GameObject obj = Instantiate(m_TicketReference, m_TicketReference.transform.position, m_TicketReference.transform.rotation,transform);
        m_LastTicket = obj.GetComponent<InteractableObject>();
        m_LastTicket.transform.SetParent(App._Instance.GetCurrentFloorObject().transform);
        // The handler runs once: it removes itself, destroys the ticket's TweenLocalPosition and
        // drops the reference, so only the newest ticket is tracked.
        m_LastTicket.AddEvent(ActionType.Down, m_LastTicket.gameObject, () =>
        {
            Invoke("ToPlay", 1);
            m_LastTicket.RemoveEvent(ActionType.Down, m_LastTicket.gameObject);
            Destroy(m_LastTicket.GetComponent<TweenLocalPosition>());
            m_LastTicket = null;
        }, 1);
        obj.SetActive(true);

    }
    void ChangeNumber()
    {
        // Counts from 1 to 99 and wraps, so 99 becomes 100 and is reset to 1.
        m_nr++;
        if (m_nr >= 100)
        {
            m_nr = 1;
        }
        // 11 is written with a space between its digits; every other number is written as is.
        if (m_nr == 11)
        {
            m_Text.text = "1 1";
        }
        else
        {
            m_Text.text = m_nr.ToString();
        }
    }
    public void ToPlay()
    {
        m_Text.text = string.Empty;
        m_Play.enabled = true;
        m_Playing = false;
    }

}
