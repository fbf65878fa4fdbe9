/*
 * A radio-style toggle. A click paints every toggle in others with colorIdle and this one with
 * colorActive. With isDefault set, intialize applies that click at start.
 */
using UnityEngine;

[System.Serializable]
public class UToggle : UButton {
	public UToggle[] others;
	public Color colorIdle;
	public Color colorActive;
	public bool isDefault;
	
	public UToggle() {
		colorIdle = new Color(.8f, .8f, .8f);
		colorActive = new Color(1, 1, 1);
	}

	public virtual void intialize() {
		base.initialize();
		if(isDefault) OnClick(this);
	}
	
	public virtual void OnClick(UGUIObject ugui) {
		for (int i = 0; i < others.Length; i++) others[i].color = colorIdle;
		color   = colorActive;
	}
}
