/*
 * Slide-in character sheet panel, kept as a static instance. show and hide flip
 * showCharacterSheet. Update eases center.x toward 0 when shown and toward 1 when hidden, clips
 * the left camera side to the visible part of the panel and disables the parent once fully hidden.
 * Clicks on the show, close or character sheet buttons toggle the panel.
 */
using UnityEngine;

[System.Serializable]
public class UCharacterSheet : USprite {
	public UShop shop;
	public UButton btnShow;
	public float animateSpeed = 12;
	public bool showCharacterSheet;

	static UCharacterSheet self;
	
	public UCharacterSheet () {
	}

    int _skipFirstRender = 3;
    public override void show()
    {
		showCharacterSheet = true;
		CompanionsRefresher.showingPortraits = false;
		guiRefresher.getInstance().hideLeft(this);
    }
    public override void hide()
    {
		showCharacterSheet = false;
		CompanionsRefresher.showingPortraits = true;
    }
    public override bool isActive()
    {
        return showCharacterSheet;
    }
    public override void render(Color parentColor) // animations start flagged with normalized time 1.0, so wait a few frames before rendering
    {
        // The counter is tested before it is decremented. Starting from 3, the tests see 3, 2, 1
        // and 0 and fail, so drawing begins on the fifth call.
        if (_skipFirstRender-- < 0)
            base.render(parentColor);
    }

	public override void Update() {
		if(self == null) self = this;
		if(!showCharacterSheet){
		if(center.x < 1){	
			// Step size grows with distance. From center.x 0 at speed 12 and 1/60 s per frame, the
			// first step is 1.02*12/60, about 0.204. The added 0.02 keeps steps above zero near
			// the end, so the value reaches 1 and clamps.
			center.x += (1 - center.x + 0.02f)*animateSpeed*Time.deltaTime;
			if(center.x > 1) center.x = 1;
		}
		} else if(showCharacterSheet){
			if(center.x > 0){	
				// 1-(1-center.x) is center.x, so each step is (center.x+0.02)*speed*dt and shrinks
				// as the panel nears 0, while the 0.02 still lets it reach 0.
				center.x -= (1 - (1-center.x) + 0.02f)*animateSpeed*Time.deltaTime;
				if(center.x<=0) center.x = 0;
			}
		}
		
		if(guiRefresher.getInstance().isLeftSideAvailable(this)){
			float rightWidth = (rectum.width/Screen.width);
			// For example, a 480 wide panel on a 1920 wide screen at center.x 0 clips 480/1920/2 =
			// 0.125.
			guiRefresher.clipLeftCamSide(rightWidth*(1 - center.x)/2);
		}
		
		// Once fully hidden, the parent is disabled; OnClick re-enables it when the sheet is shown
		// again.
		if(center.x >= 1) parent.enabled = false;
		if(rectum.height <= 1) rectum.height = getHeight();
	}

	public override void OnKeyAction (UGUIObject uobj) {
		OnClick(uobj);	
	}
	
	public override void OnClick (UGUIObject uobj) {
		if(uobj.name == "btnCharacterSheet" || uobj.name == "btnClose" || uobj.getName() == "btnShow"){
			showCharacterSheet = !showCharacterSheet;
			if(showCharacterSheet){
				//set clip in left side to the width of winChar...	
				guiRefresher.getInstance().hideLeft(this);
				
				parent.enabled = true;
				
				UTipManager.showTip(2);
				
				show();
			} else {
				hide();
			}	
		}	
	}
	
	public static UCharacterSheet getInstance(){
		return self;	
	}
			
}
