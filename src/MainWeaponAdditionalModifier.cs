/*
 * Serializable pairing of an atLevel value with a Modifier.
 */
using UnityEngine;

[System.Serializable]
public class MainWeaponAdditionalModifier {
	
	public int atLevel;
	public Modifier modifier;
	
	public MainWeaponAdditionalModifier()
	{
	}

}
