/*
 * Invisible rectangular hit zone whose size comes from area. On each update, if it is not disabled
 * and the mouse is over it with a button down, it marks that mouse button as denied in
 * EntityManager.
 */
using UnityEngine;

[System.Serializable]
public class UArea : UGUIObject {
	public Rect area;
	public bool reactsToRightClick;
	protected int state;
	
	public UArea () {
		state = UState.IDLE;
	}
	
	public override void initialize () {

		base.initialize();
	}
	
	public override float getWidth () {
		return area.width;
	}
	
	public override float getHeight () {
		return area.height;
	}
	
	public virtual bool isMouseOver () {
		return rectum.Contains(mouse);
	}
	
	/// <summary>
	/// True only while the left button is down with the mouse inside rectum.
	/// </summary>
	public virtual bool isClicked () {
		bool click = mouseLDown;
		if(click)
			click = isMouseOver();
		return click;
	}
	
	public override void update (Vector3 tPosition, Vector3 tScale) {
		base.update(tPosition, tScale);
				
		bool mouseOver = isMouseOver();
		
		bool processFlagLeft = false;
		bool processFlagRight = false;
		
		if(state != UState.DISABLED){
			if(mouseOver)
			{            
				//on area click
				if( mouseLDown ) 
					processFlagLeft = true;
				if( mouseRDown )
					processFlagRight = true;
			}
		}
		
		// The flags are set only while both the anchored-to object and that object's parent are
		// enabled, so anchor.anchoredTo and its parent must be non-null here.
		if(!anchor.anchoredTo.enabled || !anchor.anchoredTo.parent.enabled) return;
		if(processFlagLeft) EntityManager.mouseLButtonDenied = true;
		if(processFlagRight) EntityManager.mouseRButtonDenied = true;
	}
	
	public override void render (Color parentColor) {
		base.render(parentColor);
	}
}
