/*
 * Tests whether the entity has come within distanceMin of a target point on the XZ plane. While
 * checking is off, Arrives returns true.
 */
using System;
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(EntityMain))]

public class EntityCheckDist : MonoBehaviour {

	// Really close
	public float distanceMin = 1f;
	
	private Vector3 targetPos;
	private bool checking = false;
	
	public virtual void Start() {
		
		ResetTargetPos();
	}
	
	public virtual void SetTargetPos(float posX, float posZ) {
	
		targetPos.x = posX;
		targetPos.z = posZ;
	}
	
	public virtual bool Arrives() {
		
		if (!checking)
			return true;
	
		// Copying the entity's own height removes vertical distance, so only X and Z count.
		targetPos.y = transform.position.y;
		return Vector3.Distance(targetPos, transform.position) <= distanceMin;
	}
	
	/// <summary>
	/// Points the target at the current position and stops checking. StartChecking must be called
	/// again for Arrives to measure distance.
	/// </summary>
	public virtual void ResetTargetPos() {
		targetPos.x = transform.position.x;
		targetPos.z = transform.position.z;
		
		StopChecking();
	}
	
	public virtual void StartChecking() {
		
		checking = true;
	}
	
	public virtual void StopChecking() {
		
		checking = false;
	}
	
	public virtual void Main() {
		
	}
	
}
