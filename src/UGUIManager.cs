/*
 * Keeps a single manager: the first Awake claims the instance and allocates maxGuiToRegister
 * slots, and later copies disable themselves. registerChild fills the first empty slot and does
 * nothing when all slots are full; unregisterChild clears the first matching slot.
 */
using System;
using UnityEngine;

[Serializable]
public class UGUIManager : MonoBehaviour {
	[NonSerialized]
	private static UGUIManager instance;

	public UGUIObject[] updateList;
	private object numGuiRegistered;
	public int maxGuiToRegister = 50;

	public static UGUIManager Get () {
		return instance;
	}

	// Function Awake
	public virtual void Awake () {
		if ( instance == null) {
			instance = this;
			updateList = new UGUIObject[maxGuiToRegister];
			numGuiRegistered = 0;
		}else{
			enabled = false;
		}
	}

	// Function registerChild
	public virtual void registerChild ( UGUIObject guio ) {
		for (int j = 0; j < maxGuiToRegister; j++) {
			if (updateList[j] == null) {
				updateList[j] = guio;
				break;
			}
		}
	}

	// Function unregisterChild
	public virtual void unregisterChild ( UGUIObject guio ) {
		for (int j = 0; j < maxGuiToRegister; j++) {
			if (updateList[j] == guio) {
				updateList[j] = null;
				break;
			}
		}
	}

	// Function Update
	public virtual void Update () {
		// Reclaims the instance if it has been cleared.
		if( instance == null ) instance = this;
	}

}//class
