using UnityEngine;

/// <summary>
/// Tip indexes for UTipManager.showTip, in the order of eTips.
/// </summary>
public class UTipManager_Showable {
	public const int QuestLogTutorial = (int)eTips.QUEST_SHEET;
	public const int Shop = (int)eTips.MERCHANT;
}
