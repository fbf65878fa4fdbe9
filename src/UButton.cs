/*
 * UState holds the button state codes as distinct bit values, and UButton is a mouse-driven button
 * built on them. Each update moves the state from idle to hover when the mouse enters, to clicked
 * or right-clicked while a button is held over it, and back to idle on release. OnHover, OnClick
 * or OnRightClick are dispatched on those transitions, and leaving the button resets it to idle.
 * The state picks the current UAnimatedTexture, with a fallback built from the idle texture when
 * that one is empty, and render draws it.
 */
using UnityEngine;

[System.Serializable]
public class UState{
	public static int IDLE = 1;
	public static int HOVER = 2;
	public static int CLICKED = 4;
	public static int RIGHT_CLICKED = 8;
	public static int DISABLED = 16;
}

[System.Serializable]
public class UButton : UKeyListener {
	public UAnimatedTexture idle;
	public UAnimatedTexture hover;
	public UAnimatedTexture hoverLight;
	
	public UAnimatedTexture down;
	public UAnimatedTexture disabled;
	
	public Vector2 intendedSize;
	
	protected int state;
	
	private UAnimatedTexture current;
	private UAnimatedTexture dummyCurrent;
	
	public SoundLibrary onClickSound = SoundLibrary.ButtonClick;
	
	public UButton () {
		idle = new UAnimatedTexture();
		hover = new UAnimatedTexture();
		hoverLight = new UAnimatedTexture();
		down = new UAnimatedTexture();
		disabled = new UAnimatedTexture();
	
		state = UState.IDLE;
		current = idle;
	}
	
	public override void initialize () {
		base.initialize();
		dummyCurrent = new UAnimatedTexture();
	}

	public virtual void setState (int nState) {
		// Setting IDLE is ignored while hovering, so outside code cannot knock a hovered button
		// back to idle; DISABLED or any other state still applies.
		if(nState == UState.IDLE && state == UState.HOVER) return;
		state = nState;
	}
	
	public virtual int getState () {
		return state;
	}
	
	public override float getWidth () {
		// An intendedSize of zero on an axis means the current texture's size is used for it.
		return intendedSize.x == 0? (current == null ? 0 : current.getWidth()) : intendedSize.x;
	}
	
	public override float getHeight () {
		return intendedSize.y == 0? (current == null ? 0 : current.getHeight()) : intendedSize.y; 
	}
	
	public override void update (Vector3 tPosition, Vector3 tScale) {
		base.update(tPosition, tScale);
		// A disabled button skips all mouse handling, including the reset to idle, so it keeps its
		// disabled look.
		if(state != UState.DISABLED)
		if(mouseOver){
			//if idle send it to hover state.
			if(state == UState.HOVER){
				//if clicked was preivously pressed	
				if( UGUIObject.mouseLDown ) {
					state = UState.CLICKED;	
				}
				else if( UGUIObject.mouseRDown ){
					state = UState.RIGHT_CLICKED;	
				}	
			}else 
			if(state == UState.IDLE){
				state = UState.HOVER;
				dispatch("OnHover", this);
			}			                   
			
			// A click fires on release. CLICKED is only set while the left button is held; this
			// step returns to IDLE and plays the click sound unless it is SoundLibrary.None, then
			// dispatches OnClick.
			if(state == UState.CLICKED && !UGUIObject.mouseLDown){
				state = UState.IDLE;	
				if (onClickSound != SoundLibrary.None) AudioManager.Get().playSound(onClickSound);
				dispatch("OnClick", this);
			}
			if(state == UState.RIGHT_CLICKED && !UGUIObject.mouseRDown){
				state = UState.IDLE;	
				dispatch("OnRightClick", this);
			}
		}else{
			state = UState.IDLE;	
		}
		
		if(state == UState.IDLE){
			current = idle;
		}else if(state == UState.HOVER){
			current = hover;	
		}else if(state == UState.CLICKED || state == UState.RIGHT_CLICKED){
			current = down;	
		}else if( state == UState.DISABLED ){
			current = disabled;
		}
		
		// dummyCurrent is created in initialize, so update needs initialize to have run first.
		if(current.texture == null){
			dummyCurrent.animation = idle.animation;
			dummyCurrent.texture = TextManager.Get().Image(idle.texture);
			dummyCurrent.color = current.color;
			current = dummyCurrent;
		}
		
		if(hoverLight != null) hoverLight.update();
		
		current.update();
	}
	
	public override void render (Color parentColor) {
		if(current != null)
		if(intendedSize.x != 0 || intendedSize.y != 0)
		{
			float scaleX = drawScale.x;
			float scaleY = drawScale.y;
			// For example, intendedSize.x 64 on a 32 wide texture doubles the horizontal draw
			// scale; hoverLight is not drawn in this branch.
			if(intendedSize.x != 0) scaleX = drawScale.x*(intendedSize.x/current.getWidth());
			if(intendedSize.y != 0) scaleY = drawScale.y*(intendedSize.y/current.getHeight());
			
			current.render(rectum, new Vector3(scaleX, scaleY, 1));
		}
		else{
			//draw ...
			if(hoverLight.texture != null)
				hoverLight.render(rectum, drawScale);
			
			current.render(rectum, drawScale);			
		}
		base.render(parentColor);
	}
}
