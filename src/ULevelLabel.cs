/*
 * Shows the current map's name each frame and lets other code name any map through the table of
 * the most recently constructed instance.
 */
using UnityEngine;

[System.Serializable]
public class ULevelLabel : ULabel {
	
	public string[] mapTypeName;
	
	[System.NonSerialized]
	static ULevelLabel yo;
	
	public ULevelLabel()
	{
		ULevelLabel.yo = this;
	}
	
	public override void update (Vector3 tPosition, Vector3 tScale)
	{
		this.setText(ULevelLabel.getNameForMap(QuestSystem.mapType, QuestSystem.mapID));
		base.update (tPosition, tScale);	
	}
	
	public static string getNameForMap(int world, int level)
	{
		var tmp = string.Empty;
		
		// Returns an empty string when no instance exists or it was destroyed.
		if(ULevelLabel.yo)
		{
			tmp = TextManager.Get().Text(ULevelLabel.yo.mapTypeName[world]);
			
			// Worlds 0 and 6 get only their name; any other gets name, the translated word floor
			// and the level, so world 2 level 3 reads as its name, floor, 3.
			if(world != 0 && world != 6)
			{
				tmp = tmp + " " + TextManager.Get().Text("floor") + " " + level;
			}
		}
		
		return tmp;
	}
}
