/*
 * Each update, while portraits are shown, binds companion slot i to entry i of the companion
 * manager's list. It hides slots that have no entry or whose companion is not working with the
 * player.
 */
using System;

using UnityEngine;

[Serializable]
public class CompanionsRefresher : UGUIObject {
	
	public CompanionUI[] companionUIs;
	
	[System.NonSerialized]
	public static bool showingPortraits = true;

	public override void  initialize (){
		base.initialize();
		
	}
	
	public override void  update (Vector3 tPosition, Vector3 tScale){
		// When portraits are hidden, even the base update is skipped, so the slots keep their last
		// state.
		if (showingPortraits)
		{
			base.update(tPosition, tScale);
			int i;
			UnityScript.Lang.Array list = CompanionManager.getManager().getList();
			if (list == null)
			{
				for (i=0; i<companionUIs.Length; i++)
					companionUIs[i].enabled = false;
				
			} else
			{
				
				for (i=0; i<companionUIs.Length; i++)
				{
					if (list == null || i >= list.length || !(list[i] as CompanionMain).IsWorkingWithPlayer() )
						companionUIs[i].enabled = false;
					else
					{
						companionUIs[i].enabled = true;
						companionUIs[i].setCompanion(list[i] as CompanionMain);
					}
				}
			}
		}	
	}
	
}
