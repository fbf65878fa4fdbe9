/*
 * Turns the object each late frame about its vertical axis to face the player's camera, which is
 * looked up once from the player's CameraController child.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SignPrefab : MonoBehaviour
{
	public Transform cameraTransform;
	
	public virtual void Start()
	{
		cameraTransform = null;
	}
	
	public virtual void LateUpdate()
	{
		if (!cameraTransform)
		{
			CameraController cameraComponent = (CameraController)PlayerController.getPlayer().GetComponentInChildren(typeof(CameraController));
			if (cameraComponent)
			{
				cameraTransform = cameraComponent.transform;
			}
		}
		else
		{
			Vector3 toCam = transform.position - cameraTransform.position;
			// Acos gives 0 to π radians, so the yaw stays between 90 and 270 degrees; a camera
			// straight along −x gives 270.
			float th = Mathf.Acos(-toCam.x / Mathf.Sqrt(toCam.x * toCam.x + toCam.z * toCam.z));
			float perp = th * 180f / Mathf.PI + 90;
			Vector3 who = transform.eulerAngles;
			who.y = perp;
			transform.eulerAngles = who;
		}
	}
	
	public virtual void Main()
	{
	}
}
