/*
 * Collects the four resistance labels as children are added, matching names containing Poison,
 * Ice, Lightning or Fire in that order and casting each match to ULabel.
 */
using System;
using UnityEngine;

[Serializable]
public class UResistances : UGUIObject {
	public ULabel poison;
	public ULabel ice;
	public ULabel lightning;
	public ULabel fire;

	public override void addChild(UGUIObject child) {
		base.addChild(child);
		if(child.getName().Contains("Poison"))
			poison = (ULabel)child;
		else if(child.getName().Contains("Ice"))
			ice = (ULabel)child;
		else if(child.getName().Contains("Lightning"))
			lightning = (ULabel)child;
		else if(child.getName().Contains("Fire"))
			fire = (ULabel)child;
	}
}
