/*
 * Shows a gift button once remote config has been fetched with ActivateXmasEvent set to "1". The
 * gift count comes from today's entry in m_Dates, and any day in month 1 counts as 9. Pressing the
 * button spawns that many gifts on the camera's current floor, one per slot in m_GiftPositions,
 * then greys the button out.
 */
using Firebase.RemoteConfig;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class XmasEvent : MonoBehaviour
{
    public bool m_EventEnabled = false;
    public int m_GiftCount;
    public Dictionary<System.DateTime, int> m_Dates = new Dictionary<System.DateTime, int>();
    public System.DateTime m_Today;

    public Button m_ButtonObject;
    public Text m_ButtonText;

    public List<GameObject> m_Gifts = new List<GameObject>();
    public List<Transform> m_GiftPositions = new List<Transform>();

    void Start()
    {
        // Init runs on every fetch callback. m_GiftCount is set only on a match, so otherwise it
        // keeps its last value.
        InitRemoteConfigBase.m_OnDataFetched += Init;

        // Compared with the table keys by DateTime equality. Both are midnight values, so only the
        // date part matters.
        m_Today = System.DateTime.Today;

        m_Dates.Add(new System.DateTime(2018, 12, 24), 1);
        m_Dates.Add(new System.DateTime(2018, 12, 25), 2);
        m_Dates.Add(new System.DateTime(2018, 12, 26), 3);
        m_Dates.Add(new System.DateTime(2018, 12, 27), 4);
        m_Dates.Add(new System.DateTime(2018, 12, 28), 5);
        m_Dates.Add(new System.DateTime(2018, 12, 29), 6);
        m_Dates.Add(new System.DateTime(2018, 12, 30), 7);
        m_Dates.Add(new System.DateTime(2018, 12, 31), 8);
        m_Dates.Add(new System.DateTime(2019, 1, 1), 9);

        m_ButtonObject.onClick.AddListener(OnButtonPressed);
    }
    
    public void Init(bool newRemoteConfigValues)
    {
        m_EventEnabled = FirebaseRemoteConfig.GetValue("ActivateXmasEvent").StringValue == "1";

        if (m_EventEnabled)
        {
            CalculateGiftCount();

            if (m_GiftCount > 0) ActivateButton();
        }
    }

    public void ActivateButton()
    {
        m_ButtonObject.gameObject.SetActive(true);
        m_ButtonText.text = m_GiftCount.ToString();
    }

    public void CalculateGiftCount()
    {
        for (int i = 0; i < m_Dates.Count; i++)
        {
            if (m_Dates.ElementAt(i).Key == m_Today)
                m_GiftCount = m_Dates.ElementAt(i).Value;
        }

        // Checked after the table, so any date in month 1 of any year is overridden with 9.
        if (m_Today.Month == 1)
            m_GiftCount = 9;
    }

    public void OnButtonPressed()
    {
        StartCoroutine(SummonGifts());

        m_ButtonObject.interactable = false;
        m_ButtonObject.GetComponent<Image>().color = new Color(0.8F, 0.431F, 0.431F, 1F);
        m_ButtonText.color = new Color(1F, 1F, 1F, 0.549F);
        // The label shows the count plus one, capped at 9: a count of 4 reads 5, and a count of 9
        // stays 9.
        m_ButtonText.text = Mathf.Clamp(m_GiftCount + 1, 0, 9).ToString();
    }

    public IEnumerator SummonGifts()
    {
        for (int i = 0; i < m_GiftPositions.Count; i++)
        {
            // Slots past m_GiftCount are skipped, so at most m_GiftPositions.Count gifts appear,
            // with a random 0.2–0.7 s pause after each.
            if (i < m_GiftCount)
            {
                InstantiateGift(i);
                yield return new WaitForSeconds(Random.Range(0.2F, 0.7F));
            }
        }
    }

    public void InstantiateGift(int index)
    {
        int floor = App._Instance.m_Camera.m_CurrentFloor;
        // The gift is parented to the current floor's object. m_Gifts and m_GiftPositions are
        // matched by index.
        GameObject gift = Instantiate(m_Gifts[index], m_GiftPositions[index].position, Quaternion.identity, App._Instance.m_Camera.m_FloorObjects[floor].transform);

        GravityObject go = gift.GetComponent<GravityObject>();

        App._Instance.m_Particles.CreateParticle(ParticleType.GiftOpen, m_GiftPositions[index].position);
        
        go.ManualInit();

        go.AddEvent(ActionType.Down, go.gameObject, () => go.m_Mask = 256, 1F);
        go.ActionUp(Vector3.zero);
    }
}
