using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UQuestIcon : USprite {
	
	
	public ULabel questLabel;
	
	public override void render (Color parentColor)
	{
		// Hidden while the label's text is blank or whitespace, such as the single space
		// ULevelQuestLabel returns.
		if(questLabel.getText().Trim().Length > 0)
			base.render(parentColor);
	}
}
