/*
 * Pins a ULabel above a followed object by projecting a point 1.8 units above it through the
 * player's camera into GUI root coordinates each LateUpdate.
 */
using UnityEngine;

[System.Serializable]
public class ULabel3D : ULabel {
	
	public GameObject objectToFollow;
	private Camera cam;
	public override void LateUpdate()
	{
		if(!cam)
		{
			GameObject playaObject = PlayerController.getPlayer();
			
			if(playaObject)
				cam = ((PlayerController)playaObject.GetComponent(typeof(PlayerController))).GetCamera();
			
			if(!cam)
				return;			
		}
		
		if(!objectToFollow)
			return;
		
		Vector3 tmp = objectToFollow.transform.position;
		
		tmp.y += 1.8f;
		
		Vector3 pos = cam.WorldToViewportPoint(tmp);
		
		pos.x *= UGUI.root.getWidth();
		// Viewport y grows upward and GUI y downward: viewport (0.5, 0.25) on an 800 by 600 root
		// gives (400, 450).
		pos.y = (1.0f - pos.y);
		pos.y *= UGUI.root.getHeight();
		
		pos.z = -100;
		
		transform.position = pos;
	}
}
