using UnityEngine;

/// <summary>
/// Shows the towel folded on the ground after it lands and opened while it is picked up. It does
/// this by switching its "Ground" and "Pressed" children.
/// </summary>
public class TowelSnapper : Snapper
{
    GameObject m_PackedObj;
    GameObject m_PressedObj;

    protected override void Start()
    {
        base.Start();

        // The landing callback is set before the children are looked up. The lookup happens within
        // the same Start call, so the references exist before any landing.
        GetComponent<GravityObject>().m_HitGroundDelegate = delegate ()
        {
            EnablePacked(true);
        };

        m_PressedObj = transform.Find("Pressed").gameObject;
        m_PackedObj = transform.Find("Ground").gameObject;
    }

    /// <summary>
    /// Exactly one of the two children is active at a time.
    /// </summary>
    void EnablePacked(bool value)
    {
        m_PressedObj.SetActive(!value);
        m_PackedObj.SetActive(value);
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        EnablePacked(false);

        base.ActionDown(mousePosition);
    }
}
