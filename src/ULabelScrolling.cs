/*
 * Scrolling credits label: its text comes from CreditsText, offset.y moves by scrollSpeed per
 * second up or down, and OnScrollEnd is dispatched once the label is past posYEnd or Return is
 * pressed.
 */
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class ULabelScrolling : ULabel {
	
	public float scrollSpeed;
	public ScrollDirection scrollDirection;
	public float posYEnd = -1800;
	public CreditsPart creditsPart = CreditsPart.LeftColumn;
	public bool checkingOffset;
	public float originalOffY;
	
	public override void initialize ()
	{
		base.initialize();
		
		this.setText(CreditsText.GetText(this.creditsPart));
	}
	
	public virtual void reset ()
	{
		this.offset.y = this.originalOffY;
	}
	
	public override void update (Vector3 tPosition, Vector3 tScale)
	{
		switch(this.scrollDirection)
		{
		case ScrollDirection.UP:
			this.offset.y -= this.scrollSpeed * Time.deltaTime;
			break;
		
		case ScrollDirection.DOWN:
			this.offset.y += this.scrollSpeed * Time.deltaTime;
			break;
		}
		
		// && binds before ||, so Return dispatches even when checkingOffset is off; once past the
		// end, the event is sent again each frame until something resets or disables the label.
		if (this.checkingOffset && 
			((this.scrollDirection == ScrollDirection.UP && this.offset.y <= this.posYEnd) ||
			 (this.scrollDirection == ScrollDirection.DOWN && this.offset.y >= this.posYEnd)) ||
			Input.GetKeyDown(KeyCode.Return))
			
			dispatch("OnScrollEnd", this);
		
		
		base.update (tPosition, tScale);
	}
	
	public override void render(Color parentColor)
	{
		base.render(parentColor);
	}
	
	
}
