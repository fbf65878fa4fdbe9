/*
 * Manages the entity's CharacterController. It records the controller's settings at Start, can
 * destroy it, and can later add a new one with those settings restored. It also reports the
 * controller's radius, height, center and step offset scaled by the object's world scale. While
 * gravity is on, each physics step moves the controller down by EntityManager.gravity. Start
 * always turns gravity off, whatever the inspector value.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EntityCollisionAreaCheck : MonoBehaviour
{
	public bool gravityOn = true;
	
	private EntityMain entityMain;
	private CharacterController controller;
	
	private float backupRadius;
	private float backupHeight;
	private Vector3 backupCenter;
	private float backupSlopeLimit;
	private float backupStepOffset;
	
	public virtual void Start() {
		entityMain = this.GetComponent<EntityMain>();
		controller = transform.GetComponent<CharacterController>();
		
		if (controller != null) {
			// The height is raised to at least the diameter, then 0.25 is added. For example,
			// radius 0.5 and height 0.8 give 1.25.
			float minHeight = controller.radius*2;
			if (controller.height < minHeight)
				controller.height = minHeight;
			
			// Discounts the step offset
			controller.height = controller.height + 0.25f;
			
			// Backup of the controller?
			backupRadius = controller.radius;
			// These backups are taken after the height change and are what TurnOnController
			// restores.
			backupHeight = controller.height;
			backupCenter = controller.center;
			backupSlopeLimit = controller.slopeLimit;
			backupStepOffset = controller.stepOffset;
		}
		
		// Turn off the gravity component until the first frame
		TurnOffGravity();
	}
	
	public virtual float GetRadius() {
		
		// The radius scales by the larger of world X and Z. Without a controller, each getter
		// returns zero.
		return controller != null ? 
						(transform.lossyScale.x <= transform.lossyScale.z 
						? controller.radius * transform.lossyScale.z : controller.radius * transform.lossyScale.x) 
						: 0;
	}
	
	public virtual float GetRadiusDouble() {
		
		return this.GetRadius() * 2f;
	}
	
	public virtual float GetHeight() {
		
		return controller != null ? controller.height * transform.lossyScale.y : 0;
	}
	
	public virtual Vector3 GetCenter() {
		
		return controller != null ? new Vector3(controller.center.x * transform.lossyScale.x, controller.center.y * transform.lossyScale.y, controller.center.z * transform.lossyScale.z) : Vector3.zero;
	}
	
	public virtual float GetStepOffset() {
		
		return controller != null ? controller.stepOffset * transform.lossyScale.y : 0;
	}
	
	public virtual void TurnOffController() {

		if (controller == null)
			return;

		// Clearing the field makes the getters return zero and stops FixedUpdate from moving the
		// controller.
		GameObject.Destroy(controller);
		
		controller = null;
	}
	
	public virtual void TurnOnController() {

		if (controller != null)
			return;
		
		// If Start found no controller, the backups still hold their default zero values.
		this.gameObject.AddComponent(typeof(CharacterController));
		controller = transform.GetComponent<CharacterController>();
			
		controller.radius = backupRadius;
		controller.height = backupHeight;
		controller.center = backupCenter;
		controller.slopeLimit = backupSlopeLimit;
		controller.stepOffset = backupStepOffset;
		
		controller.detectCollisions = true;
	}

	public virtual CharacterController GetController() {
		
		return controller;
	}
	
	public virtual void FixedUpdate() {
		
		// The controller moves the same distance each physics step, with no time factor.
		if (gravityOn && controller != null)
			controller.Move(Vector3.up * -EntityManager.gravity);
	}
	
	public virtual void TurnOffGravity() {
	
		gravityOn = false;
	}
		
	public virtual void TurnOnGravity() {
		
		gravityOn = true;
	}
	
	public virtual bool IsGrounded() {
		
		return controller != null ? controller.isGrounded : false;
	}
	
	public virtual void Activate() {
		
		this.gameObject.active = true;
	}
	
	public virtual void Main() {
		
	}
	
}
