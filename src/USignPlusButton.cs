/*
 * While the sheet container is hidden, moves the button to the screen root with a mirrored
 * horizontal anchor, e.g. anchorX 0.2 becomes 0.8. It restores the anchor saved at initialize when
 * the sheet is shown.
 */
using System;
using UnityEngine;

[Serializable]
public class USignPlusButton : UButton {
	public UGUIObject sheetContainer;

	UGUIObject originalAnchor;
	float originalAnchorX;
	float originalCenterX;

	public override void initialize ()
	{
		base.initialize ();

		originalAnchor = anchor.anchoredTo;
		originalAnchorX = anchor.anchorX;

		originalCenterX = center.x;
	}

	public override void update (UnityEngine.Vector3 tPosition, UnityEngine.Vector3 tScale)
	{
		if(!sheetContainer.enabled) {
			anchor.anchorX = 1-originalAnchorX;
			anchor.anchoredTo = UGUI.root;
		}
		else {
			anchor.anchoredTo = originalAnchor;
			anchor.anchorX = originalAnchorX;
		}	
		base.update (tPosition, tScale);
	}
}
