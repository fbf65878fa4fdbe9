using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UQuestIcon : USprite {
	
	
	public ULabel questLabel;
	
	public override void render (Color parentColor)
	{
		// Hidden while the label's text is blank or whitespace, such as the single space
		// ULevelQuestLabel returns, or not set yet (the label is drawn before its first update).
		if(!string.IsNullOrWhiteSpace(questLabel.getText()))
			base.render(parentColor);
	}
}
