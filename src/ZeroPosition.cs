using System;
using UnityEngine;

[Serializable]
public class ZeroPosition : MonoBehaviour {
	// Update is called once per frame
	public virtual void Update () {
		// Reset every frame, so any offset relative to the parent lasts at most until the next
		// Update.
		transform.localPosition = Vector3.zero;
	}
}
