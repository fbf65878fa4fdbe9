/*
 * Shows one-time tips from the tips array in a shared box with a label and an OK button. A static
 * self, set by the constructor and by initialize, lets the static getInstance and showTip reach
 * the live manager. initialize hides every child and restores each tip's shown flag from
 * PlayerController.tips. showTip fills the label and turns the widgets on. A click on "btnOkTip",
 * or Escape or Return during update, turns them off again.
 */
using UnityEngine;

[System.Serializable]

public class UTipManager : UGUIObject {
	public cTip[] tips;
	public ULabel label;
	public UBox box;
	public UButton button;
	
	[System.NonSerialized]
	private static UGUIObject self;
	
	
	private string tipText;
	
	public UTipManager() { self = this; }
	
	public override void initialize() {
	
		// Deactivates every direct child, so the box, label and button stay hidden until showTip
		// turns them on.
		foreach (Transform t in this.gameObject.transform) t.gameObject.active = false;
		
		// initialize
		base.initialize();
		if (!self) self = this;
		
		// check if tip has already been shown 
		cTip[] list = getInstance().tips;
		
		// Flags are copied by index, and any tip past the end of the saved array gets false; with
		// 5 tips and 3 saved flags, tips 3 and 4 start unshown. A null saved array marks every tip
		// unshown.
		for (int i = 0; i < list.Length; i++) list[i].shown = (PlayerController.tips != null && i < PlayerController.tips.Length) ? PlayerController.tips[i] : false;
		
	}
	
	
	public static UTipManager getInstance() { return (UTipManager)self; }
	
	public static void showTip(int tipIndex) {
	
		UTipManager manager = getInstance();
		
		// A tip whose shown flag is already set is ignored, so each tip appears at most once until
		// initialize reloads the flags.
		if (!manager.tips[tipIndex].shown) {	
		 manager.tipText =  manager.tips[tipIndex].text;
		manager.label.setText(manager.tips[tipIndex].text);
		 manager.box.gameObject.active = true;		
		 manager.label.gameObject.active = true;
		 manager.button.gameObject.active  = true;
		 manager.tips[tipIndex].shown = true;
		}
		
	
	}
	
	
	public virtual void OnClick(UGUIObject uobj) {
	
		if (uobj.name == "btnOkTip") { 
		label.gameObject.active = false;
		box.gameObject.active = false;
		button.gameObject.active = false;
		}
	
	
	}
	
	public override void update(Vector3 tPosition, Vector3 tScale) {
	bool closeTooltip = true;
	 
	 if (  Input.GetKeyDown("escape") || Input.GetKeyDown("return")) {
	 label.gameObject.active = false;
	box.gameObject.active = false;
	button.gameObject.active = false;
	 }
	 // closeTooltip is always true, so this runs while the label is visible: the label is blanked
	 // and then set back to the stored tipText on every update.
	 if (label.gameObject.active == closeTooltip) { label.setText(" "); label.setText(tipText);}
	
		base.update(tPosition, tScale);
	}
	
	
}
