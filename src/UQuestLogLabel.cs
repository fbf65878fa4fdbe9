/*
 * A quest title button sized by its text label. addProgressionText appends a count such as "
 * (3/10)" when the needed amount is above zero.
 */
using System;
using UnityEngine;

[Serializable]
public class UQuestLogLabel : UButton {
	public ULabel textLabel;
	public string progressionText;
	public float collisionWidth=224;
	public float collisionHeight=36;
	
	public override void initialize (  )
	{
		base.initialize (  );
	}
	
	public override float getWidth()
	{
		return textLabel.getWidth();
	}
	public override float getHeight()
	{
		return textLabel.getHeight();
	}

	public override void update(Vector3 tPosition, Vector3 tScale)
	{		
		base.update(tPosition,tScale);
	}
	public override void render(Color parentColor)
	{		
		base.render(parentColor);
	}
	
	public virtual void addProgressionText(int kills, int need)
	{
		if(need>0) {
			progressionText = " ("+kills+"/"+need+")";
			// Appends to the current text, so callers set the title first; UQuestLog does so on
			// every show, which keeps the suffix from repeating.
			textLabel.setText(textLabel.getText()+progressionText);
		}
	}

}
