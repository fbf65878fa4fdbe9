/*
 * Instantiates the level prefab picked by the static index that SetNextLevel stores before this
 * component starts, and parents it under this object; an index outside the levels array is logged
 * as an error instead.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class DungeonSelector : MonoBehaviour 
{
	public GameObject[] levels;
	static int nextLevel;
	
	static public void SetNextLevel(int _nextLevel)
	{
		nextLevel = _nextLevel;
	}
	
	// Use this for initialization
	public virtual void Start () 
	{
		if (nextLevel < 0 || (nextLevel >= this.levels.Length) || RuntimeServices.EqualityOperator(levels[nextLevel], 0))
		{
			Debug.LogError("Trying to reach an unknown level: " + nextLevel + "\n" + "levels.length: " + levels.Length);
		}
		else
		{
			GameObject lvl = (GameObject)(Instantiate(levels[nextLevel]));
			lvl.transform.parent = transform;
		}
	}
}
