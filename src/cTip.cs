using UnityEngine;

/// <summary>
/// One tutorial tip of UTipManager: its text and whether it was shown already (kept in the save).
/// </summary>
[System.Serializable]
public class cTip {
	public bool shown;
	public string text;
	
	public cTip () {
	}
}
