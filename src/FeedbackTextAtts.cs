/*
 * Per-group settings read once by FeedbackTextGroup.Start: pool size (default 16) and shadow
 * offset.
 */
using System;
using UnityEngine;

[Serializable]
public class FeedbackTextAtts : MonoBehaviour {
	// Necessary Refferences
	public Vector3 shadowsRenderOffset;
	public int bufferSize;
	
	public FeedbackTextAtts() {
		this.shadowsRenderOffset =  new Vector3(0.0375f, -0.0375f, 0.0375f);
		this.bufferSize = 16;
	}
	
	public virtual void Start () {
	}
}
