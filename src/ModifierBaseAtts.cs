using UnityEngine;

/// <summary>
/// Points, chance and duration added to an existing Modifier through IncreaseBaseAtts.
/// </summary>
[System.Serializable]
public class ModifierBaseAtts {
	public int points;
	public int chances;
	public float duration;
	
	public ModifierBaseAtts()
	{
	}

}
