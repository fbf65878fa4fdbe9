/*
 * Holds the labels and plus/minus buttons of one attribute row, picking each child by name as it
 * is added. Names containing "Txt" become labels, going to dmgTxt if they also contain "Dmg" and
 * to attTxt otherwise; names with "Minus" or "Plus" become the buttons.
 */
using UnityEngine;

[System.Serializable]
public class UAttribute : UGUIObject {
	public ULabel attTxt;
	public ULabel dmgTxt;
	public UButton btnMinus;
	public UButton btnPlus;
	
	public UAttribute () {
	}
	
	public override void addChild (UGUIObject child) {
		base.addChild(child);
		
		if(child.getName().Contains("Txt")){
			if(child.getName().Contains("Dmg")){
				dmgTxt = (ULabel)child;
			}else{
				attTxt = (ULabel)child;
			}
		}else if(child.getName().Contains("Minus")){
			btnMinus = (UButton)child;
		}else if(child.getName().Contains("Plus")){
			btnPlus = (UButton)child;
		}
	}
}
