/*
 * A nine-grid tooltip that sizes itself around one ULabel. initialize creates the label if none is
 * assigned, anchors it to the grid and hides the tooltip. setText shows or hides it.
 * refreshGridAndLabel runs on every update and recomputes the label's offset and line width and
 * the grid's size from the label. Rendering is skipped while ToonGUI.HELPISON is set.
 */
using UnityEngine;

[System.Serializable]
public class UToolTip : U9Grid {
	public Font font;
	public TextAnchor alignment;
	public float lineWidth;	
	public ULabel label;
	public Vector2 fixedBorder;
	public bool adjustWidthFromText;
	
	public UToolTip() {
		lineWidth = 300;
		fixedBorder = new Vector2(10,10);
		adjustWidthFromText = true;
	}

	
	public override void initialize() {
		base.initialize();
		if(label == null) { 
			label = (ULabel)createObject("toolTipLabel", typeof(ULabel)); 
			label.anchor.anchoredTo = this; 
			 label.fixArabic = true;
		}
		gameObject.active = false;
		label.enrichedText = true;
		label.pixelPerfect = true;
		
	}
	
	public virtual void setText(string newTooltipText) {
	

		// Text equal to the current label text changes nothing, so the tooltip keeps its
		// visibility.
		if (label.text !=newTooltipText) {
		// An empty string or a non-null mouseBusy hides the tooltip instead of showing it.
		if (!string.IsNullOrEmpty(newTooltipText) && newTooltipText.Length > 0 && mouseBusy == null) {	
	
		    label.lineWidth = lineWidth ;
		
			label.refreshFont();		
			label.setText(newTooltipText);
			refreshGridAndLabel();
			gameObject.active = true;
		} else gameObject.active = false;
		
		}

	}



	public virtual float getTextLength() { return label.getText().Length; }
	/// <summary>
	/// Label width plus the two top corner widths, minus the border on both sides; a 120 px label
	/// with 16 px corners and a 10 px border gives 120 + 32 - 20 = 132.
	/// </summary>
	public override float getWidth() { return label.getWidth() + topLeft.width + topRight.width - fixedBorder.x*2; }
	/// <summary>
	/// The same sum vertically, with a further 4 px taken off.
	/// </summary>
	public override float getHeight() { return  label.getHeight() + topLeft.height + bottomLeft.height - fixedBorder.y*2 - 4   ; }

	public virtual void refreshGridAndLabel() {
		label.offset.x = topLeft.width - fixedBorder.x; 
		label.offset.y = topLeft.height - fixedBorder.y; 
		label.alignment = alignment;
		label.font = font;
	// A narrower text shrinks the line to fit. With lineWidth 300 and text 120 px wide, the label
	// line becomes 120; text wider than 300 wraps at 300.
	if ( adjustWidthFromText &&  lineWidth > label.getTextWidth())	label.lineWidth = label.getTextWidth();
	else  label.lineWidth = lineWidth; 
		gridWidth = getWidth();
		// The grid height never drops below the two left corner heights combined.
		if( (topLeft.height + bottomLeft.height < getHeight()))	gridHeight = getHeight();
		 else gridHeight = topLeft.height + bottomLeft.height;
 
	}
	
	public override void update(Vector3 tPosition, Vector3 tScale) {
		base.update(tPosition, tScale);
		refreshGridAndLabel();
	}
	
	public override void render(Color parentColor) {
		if (ToonGUI.HELPISON)
			return;
		base.render(parentColor);
	}
	
}
