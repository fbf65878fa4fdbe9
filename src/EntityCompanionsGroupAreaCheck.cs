/*
 * Scales the inspector radius once at Start by the larger of the object's world X and Z scale,
 * then caches twice that value.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EntityCompanionsGroupAreaCheck : MonoBehaviour
{
	public float radius;

	private float radiusDouble;
	
	public EntityCompanionsGroupAreaCheck() {
	}
	
	public virtual void Start() {
		Vector3 scale = transform.lossyScale;
		radius *= scale.x <= scale.z ? scale.z : scale.x;
		radiusDouble = radius * 2f;
	}
	
	/// <summary>
	/// Before Start runs, this returns the unscaled inspector value.
	/// </summary>
	public virtual float GetRadius() {
		
		return radius;
	}
	
	public virtual float GetRadiusDouble() {
		
		return radiusDouble;
	}
	
	public virtual void Main() {
		
	}
}
