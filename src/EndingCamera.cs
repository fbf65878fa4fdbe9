/*
 * Turns three public flags, set from outside this class, into one-shot calls on the EndingManager.
 * Each call fires on the first frame its flag is true, and a private flag stops it from firing
 * again even if the public flag is cleared and set again.
 */
using System;
using UnityEngine;

[Serializable]
public class EndingCamera : MonoBehaviour {
	public EndingManager endingManager;
	public bool startCredits;
	public bool removeOldResources;
	public bool fadeOff;
	
	private bool creditsHasBeenActivated;
	private bool oldResourcesHasBeenRemoved;
	private bool fadeOffHasBeenActivated;
	
	public virtual void Start() {}
	
	public virtual void Update() {
		if (this.removeOldResources && !this.oldResourcesHasBeenRemoved) {
			this.endingManager.RemoveOldProps();
			this.oldResourcesHasBeenRemoved = true;
		}
		if (this.startCredits && !this.creditsHasBeenActivated) {
			this.endingManager.StartCredits();
			this.creditsHasBeenActivated = true;
		}
		if (this.fadeOff && !this.fadeOffHasBeenActivated) {
			this.endingManager.FadeOff();
			this.fadeOffHasBeenActivated = true;
		}
	}
}
