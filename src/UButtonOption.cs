/*
 * Radio-style button. When clicked, or when select is called, it clears selected on every sibling
 * and marks itself selected. While selected, each update tints the siblings' idle images grey and
 * its own idle image white.
 */
using UnityEngine;

[System.Serializable]
public class UButtonOption : UButton {
	public UButtonOption[] siblingOptions;
	public bool selected;
	
	public UButtonOption () {
	}
	
	public override void initialize () {
		base.initialize();
	}
	
	public virtual void select () {
		for(int i = 0; i < siblingOptions.Length; i++)
			siblingOptions[i].selected = false;
		selected = true;
	}

	public override void update (Vector3 tPosition, Vector3 tScale) {
		int previousState = getState();
		base.update(tPosition, tScale);
		// The sibling clear runs only on the frame the state first becomes CLICKED, not on every
		// frame it stays pressed.
		if(previousState != UState.CLICKED)
		if(getState() == UState.CLICKED){
			for(int i = 0; i < siblingOptions.Length; i++)
				siblingOptions[i].selected = false;
			selected = true;
		}
		
		if(selected){
			for(int i = 0; i < siblingOptions.Length; i++)
				siblingOptions[i].idle.color = new Color(0.5f, 0.5f, 0.5f, 1);
			idle.color = new  Color(1, 1, 1, 1);
		}
	}
}
