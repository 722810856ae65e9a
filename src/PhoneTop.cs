/*
 * A handset that binds a character when mounted and flies back to where it started when let go.
 * ApplyMountVisual limits the character to this object's m_Radius around m_CenterObj, and also
 * limits whatever that character is snapped to. It flips the sprite and starts the Talk
 * expression. ResetVisual undoes each of these and sets Neutral. Pressing shows the up sprite.
 * Releasing an unmounted handset, or unmounting one that is not held, tweens it back to the
 * position captured in Start.
 */
using UnityEngine;

public class PhoneTop : AnimatingMirrorMount 
{
	private Vector3 m_StartPosition;
	private TweenPosition m_TweenReturn;

	public Sprite m_DownSprite;
	public Sprite m_UpSprite;

	private SpriteRenderer m_SpriteRenderer;
    protected override void Start()
    {
        // Captured once, so every return tween ends at the scene's initial placement even after
        // many drags.
        m_StartPosition = transform.position;
        m_TweenReturn = GetComponent<TweenPosition>();
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        base.Start();
    }

    void OnEnable()
    {
        // Re-enabling an object that is still mounted restarts the Talk expression on the
        // character it is mounted to.
        if (m_IsMounted)
            m_Trigger.m_Parent.PlayFacialExpression(ExpressionType.Talk, new Color(), false);
    }

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyMountVisual(ct);
        ct.m_Parent.m_Radius = m_Radius;
        ct.m_Parent.m_CenterObj = m_CenterObj;
        ct.m_Parent.LimitRadius(true);
        ct.m_Parent.m_LimitRadius = true;
        GetComponent<SpriteRenderer>().flipX = true; ;
        // The character is expected to carry a Snapper; its m_Parent is whatever the character is
        // currently snapped onto.
        Snapper s = ct.m_Parent.GetComponent<Snapper>();
        
        if(s.m_Parent != null)
        {
            GravityObject go = s.m_Parent.GetComponent<GravityObject>();
            if(go != null)
            {
                // That object gets the same radius and center as the character, so the pair stay
                // bound around one point.
                go.m_Radius = m_Radius;
                go.m_CenterObj = m_CenterObj;
                go.LimitRadius(true);
                go.m_LimitRadius = true;
            }
        }

        ct.m_Parent.PlayFacialExpression(ExpressionType.Talk, new Color(), false);
    }

    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);
        ct.m_Parent.LimitRadius(false);
        ct.m_Parent.m_LimitRadius = false;
        GetComponent<SpriteRenderer>().flipX = false;
        Snapper s = ct.m_Parent.GetComponent<Snapper>();

        if (s.m_Parent != null)
        {
            GravityObject go = s.m_Parent.GetComponent<GravityObject>();
            if (go != null)
            {
                go.m_LimitRadius = false;
                go.LimitRadius(false);
            }
        }

        // While the handset is still held, the return is left to ActionUp, which tweens it home on
        // release if it is not mounted.
        if(!m_Pressed)
        EnableTweenReturn();

        ct.m_Parent.PlayFacialExpression(ExpressionType.Neutral, new Color(), false);
    }

	public override void ActionDown (Vector3 mousePosition)
	{
		base.ActionDown (mousePosition);
		m_SpriteRenderer.sprite = m_UpSprite;
	}
	public override void ActionUp (Vector3 mousePosition)
	{
		// Gravity is switched off so the released handset does not fall; it travels home through
		// the tween instead.
		EnableGravity(false);
		base.ActionUp (mousePosition);
		if(!m_IsMounted)
		{
		EnableTweenReturn();
		}
	}
	void EnableTweenReturn()
	{
		m_SpriteRenderer.sprite = m_DownSprite;
		m_TweenReturn.from = this.transform.position;
		m_TweenReturn.to = m_StartPosition;
		// Reset before enabling restarts the tween from the current position each time rather than
		// resuming an earlier run.
		m_TweenReturn.Reset();
		m_TweenReturn.enabled = true;
	}
	void PlayReturnSound()
	{
		App._Instance.m_Sounds.PlayOneShot(DropSoundType.Drop);
	}
}
