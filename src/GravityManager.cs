/*
 * Lets objects fall onto the ground below them and land there. ApplyGravity casts three downward
 * rays from the object's bottom, then takes the nearest hit. It either tweens the object down to
 * that hit or lands it at once. It may then slide it sideways when its left and right edges stand
 * over ground at different heights. m_FallingObjects holds each object from the start of a fall
 * until HitGround runs, so a second ApplyGravity on the same object is ignored meanwhile.
 * HitGround sets depth and parent, plays the drop sound and fires the landing delegates.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GravityManager : MainComponent
{
	/// <summary>
	/// Objects whose fall is in progress; entries are removed only in HitGround.
	/// </summary>
	public List<GameObject> m_FallingObjects = new List<GameObject>();

	/// <summary>
	/// Rays start at the bottom's left, center and right points in that order, so index 0 is left
	/// and 2 is right, which TweenHorizontal relies on.
	/// </summary>
	public List<RaycastHit2D> GetRays(GravityObject go, Vector3 offset)
	{
		List<RaycastHit2D> list = new List<RaycastHit2D>();
		list.Add(Physics2D.Raycast(go.m_Bottom.GetLeftSidePoint() + offset, -Vector2.up, 100f, go.m_Mask));
		list.Add(Physics2D.Raycast(go.m_Bottom.GetCenterPoint() + offset, -Vector2.up, 100f, go.m_Mask));
		list.Add(Physics2D.Raycast(go.m_Bottom.GetRightSidePoint() + offset, -Vector2.up, 100f, go.m_Mask));
		return list;
	}

	public float GetMinimumDistance(List<RaycastHit2D> rays)
	{
		// A ray that hits nothing is not the nearest ground; with no hit at all this is 0.
		return rays.Where((x) => x.collider != null).Select((x) => x.distance).DefaultIfEmpty().Min();
	}

	public float GetMaximumDistance(List<RaycastHit2D> rays)
	{
		return rays.Max((x) => x.distance);
	}

	/// <summary>
	/// Misses count here with distance 0; the max is recomputed for every element tested, and the
	/// first ray at that distance wins.
	/// </summary>
	public RaycastHit2D GetMaximumDistanceRay(List<RaycastHit2D> rays)
	{
		return rays.FirstOrDefault((x) => x.distance == GetMaximumDistance(rays));
	}

	/// <summary>
	/// With no hitting ray this returns the default hit, whose collider is null and distance 0.
	/// </summary>
	public RaycastHit2D GetMinimumDistanceRay(List<RaycastHit2D> rays)
	{
		return rays.FirstOrDefault((x) => x.collider != null && x.distance == GetMinimumDistance(rays));
	}

	/// <summary>
	/// The ordered Idle-layer position gets the hit collider's z added on top, so the object sits
	/// relative to the surface it landed on; a miss keeps the plain ordered position.
	/// </summary>
	void OrderObject(GravityObject go, RaycastHit2D hit)
	{
		if(hit.collider == null)
		{
            go.transform.position = go.GetOrderedPosition(go.transform.position, ZLayer.Idle, go.m_Floor);
        }
		else
		go.transform.position = go.GetOrderedPosition(go.transform.position, ZLayer.Idle, go.m_Floor) + new Vector3(0,0,hit.collider.transform.position.z);
	}

	/// <summary>
	/// Disabling only when the object cannot change floor keeps its rays from landing on the
	/// elevator collider; passing true always turns the collider back on.
	/// </summary>
	public void EnableElevator(GravityObject go, bool value)
	{
		if(!go.m_CanChangeFloor && !value)
		App._Instance.m_Camera.m_ElevatorCollider.GetComponent<Collider2D>().enabled = value;
		if(value)
		App._Instance.m_Camera.m_ElevatorCollider.GetComponent<Collider2D>().enabled = true;
	}

	public void ApplyGravity(GravityObject go, bool useSounds = true, Vector3 offset = new Vector3())
	{
		// The elevator collider must be disabled before the rays are cast and enabled again
		// afterwards, or the rays would see it.
		EnableElevator(go, false);
		List<RaycastHit2D> hits = GetRays(go, offset);
		ApplyGravity(go, hits, GetMinimumDistanceRay(hits), useSounds, offset);
		EnableElevator(go, true);
	}

	public void ApplyGravity(GravityObject go, List<RaycastHit2D> hits, RaycastHit2D predefinedHit, bool useSounds = true, Vector3 offset = new Vector3())
	{
		// Guard against restarting a fall already in progress; the object is added to the list
		// before any tween so later calls see it.
		if(IsAlreadyFalling(go)) return;
		m_FallingObjects.Add(go.gameObject);
		RaycastHit2D hit = predefinedHit;
	
		float distance = hit.distance;
		Vector2 target = hit.point;

		// Gaps of 0.1 or less land instantly, including a miss, whose distance is 0.
		if(distance > 0.1f)
		{
			TweenVertical(go, distance, target, hit, useSounds);
		} else
		{
			HitGround(go, hit, useSounds);
		}
		TweenHorizontal(hits, distance, go, offset);
	}

	/// <summary>
	/// Duration is the distance over 5 for BounceIn and over 10 otherwise, clamped to 0.1–2 s; for
	/// a 4-unit drop that is 0.8 s or 0.4 s. The target y subtracts the bottom's center offset so
	/// that point ends on the hit. The landing callback is passed in a different argument slot for
	/// BounceIn.
	/// </summary>
	void TweenVertical(GravityObject go, float distance, Vector2 target, RaycastHit2D hit, bool useSound)
	{
		go.SetFalling(true);
		float target_z = hit.collider.transform.position.z;
		if (go.m_FallMethod == UITweener.Method.BounceIn) {
			TweenPositionY.Begin(go.gameObject, Mathf.Clamp(distance / 5f, 0.1f, 2f), go.transform.position.y, target.y - go.m_Bottom.m_Center.y, target_z, true, go.m_FallMethod, null, delegate {
                HitGround(go, hit, useSound);
            }, go.m_Floor);
        }
        else
        {
            TweenPositionY.Begin(go.gameObject, Mathf.Clamp(distance / 10f, 0.1f, 2f), go.transform.position.y, target.y - go.m_Bottom.m_Center.y, target_z, true, go.m_FallMethod, delegate {
                HitGround(go, hit, useSound);
            }, go.m_Floor);
        }
    }

    /// <summary>
    /// Picks the ray with the smallest distance, misses included; with &lt;= a tie goes to the
    /// later ray.
    /// </summary>
    void CalcDistanceAndTarget(ref float dist, ref Vector2 targ, ref RaycastHit2D hit, List<RaycastHit2D> hits)
    {
        int iRay = 0;
        float dst = float.MaxValue;
        for (int i = 0; i < hits.Count; i++)
        {
            if (hits[i].distance <= dst)
            {
                dst = hits[i].distance;
                iRay = i;
            }
        }
        hit = hits[iRay];
        dist = hit.distance;
        targ = hit.point;
    }

    void HitGround(GravityObject go, RaycastHit2D hit, bool useSounds)
    {
        // Depth is set before the parent changes.
        OrderObject(go, hit);
        if (go.m_CanChangeParent == true)
        {
            // Floor-changing objects take any hit surface as parent; others are never parented to
            // the elevator collider.
            if (go.m_CanChangeFloor == true)
            {
                go.transform.SetParent(hit.transform);
            }
            else if (App._Instance.m_Camera.m_ElevatorCollider.transform != hit.transform)
            {
                go.transform.SetParent(hit.transform);
            }
        }
        // Removal and SetFalling(false) come before the miss check, so a fall that hit nothing
        // still ends and can start again.
        m_FallingObjects.Remove(go.gameObject);
        go.SetFalling(false);
        if (hit.transform == null)
        {
            return;
        }
        // Every GravityObject component on the object gets its landing delegate, not just go.
        GravityObject[] gos = go.GetComponents<GravityObject>();
        if (useSounds) go.DropSound();
        for (int i = 0; i < gos.Length; i++)
        {
            if (gos[i].m_HitGroundDelegate != null)
            {
                gos[i].m_HitGroundDelegate();
            }
        }
        // Landing characters trigger a repositioning of all characters.
        if (go.GetComponent<Character>() != null)
        {
            App._Instance.m_Reposition.RepositionCharacters();
        }

    }

	/// <summary>
	/// Runs only for unshifted rays with all three present. A left distance of 0.2 and a right one
	/// of 1.0 differ by 0.8, which passes the 0.3 threshold. A ray from the right point lowered by
	/// 0.2 is cast leftwards; if it hits at 0.5, x slides to x-0.5, toward the nearer ground.
	/// </summary>
	void TweenHorizontal(List<RaycastHit2D> hits, float distance, GravityObject go, Vector3 offset)
	{
		if(offset != new Vector3())
		return;
		if(hits.Count < 3) return;
		int indexA = 0, indexB = 0;
		float dist1 = float.MaxValue, dist2 = 0;
		if(hits[0].distance > hits[2].distance)
		{
			indexA = 2;
			dist1 = hits[2].distance;
			indexB = 0;
			dist2 = hits[0].distance;
		} else
		{
			indexA = 0;
			dist1 = hits[0].distance;
			indexB = 2;
			dist2 = hits[2].distance;
		}

		if(Mathf.Abs(dist2 - dist1) < 0.3f) return;

		RaycastHit2D otherHit = Physics2D.Raycast(go.m_Bottom.GetPointByIndex(indexB) - new Vector3(0, dist1, 0), indexA < 1 ? -Vector2.right: Vector2.right, 100f, go.m_Mask);

		TweenPositionX.Begin(go.gameObject, Mathf.Clamp(distance/10f, 0.1f, 2f), go.transform.position.x, go.transform.position.x - (indexA < 1 ?  otherHit.distance : -otherHit.distance), true, UITweener.Method.EaseIn, null);
	}

	/// <summary>
	/// Slides by a fixed offset; only the duration depends on the nearest ground distance.
	/// </summary>
	public void TweenHorizontal(GravityObject go, float offset)
	{
		List<RaycastHit2D> hits = GetRays(go, Vector3.zero);
		RaycastHit2D hit = GetMinimumDistanceRay(hits);
		float distance = hit.distance;
		TweenPositionX.Begin(go.gameObject, Mathf.Clamp(distance/10f, 0.1f, 2f), go.transform.position.x, go.transform.position.x + offset, true, UITweener.Method.EaseIn, null);
	}

	bool IsAlreadyFalling(GravityObject go)
	{
		return m_FallingObjects.Contains(go.gameObject);
	}
}
