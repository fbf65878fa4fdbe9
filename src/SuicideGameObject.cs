/*
 * Deactivates its own GameObject as soon as Start runs.
 */
using UnityEngine;

[System.Serializable]
public class SuicideGameObject : MonoBehaviour {
	public virtual void Start () {
		this.gameObject.active = false;
	}
}
