/*
 * Scales the inspector radius once at Start by the larger of the object's world X and Z scale,
 * then caches twice that value.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EntityAttackAreaCheck : MonoBehaviour
{
	public float radius;
	
	private float radiusDouble;

	public EntityAttackAreaCheck() {
	}
	
	public virtual void Start() {
		Vector3 scale = transform.lossyScale;
		// With scale X 2 and Z 3, a radius of 1.5 becomes 4.5 and radiusDouble becomes 9.
		radius *= scale.x <= scale.z ? scale.z : scale.x;
		radiusDouble = radius * 2f;
	}
	
	public virtual float GetRadius() {
		
		return radius;
	}
	
	public virtual float GetRadiusDouble() {
		
		return radiusDouble;
	}
	
	public virtual void Main() {
		
	}
}
