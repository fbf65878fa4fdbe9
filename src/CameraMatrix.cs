/*
 * Rebuilds the camera's projection every frame as a perspective matrix times a sideways
 * translation. The size of the shift is offx times the z distance between the camera and the
 * player, so an offx of 0 gives a plain perspective.
 */
using UnityEngine;


[System.Serializable]
public class CameraMatrix : MonoBehaviour {
     private Camera m_camera;
     private GameObject m_player;
     public float offx = 0.0f;

	public virtual void Start () {
		// The player must already be registered with PlayerController before this Start runs.
		m_player = PlayerController.getPlayer();
		m_camera = PlayerController.getPlayer().GetComponent<PlayerController>().GetCamera();
	}
	public virtual void Update () {
		// Example: the camera is 10 units from the player in z and offx is 0.1, so the view is
		// shifted 1 unit along x before projection.
		float camDist = Mathf.Abs(m_camera.transform.position.z - m_player.transform.position.z) * offx;
		Matrix4x4 myPerspectiveMatrix =  Matrix4x4.Perspective (m_camera.fieldOfView, m_camera.aspect, 
											m_camera.nearClipPlane, m_camera.farClipPlane);
		Matrix4x4 myTranslationMatrix = Matrix4x4.TRS(new Vector3(camDist,0.0f,0), Quaternion.identity, new Vector3(1.0f,1.0f,1.0f));
		m_camera.projectionMatrix = myPerspectiveMatrix * myTranslationMatrix;
	}
}
