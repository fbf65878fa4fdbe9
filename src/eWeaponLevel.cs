/*
 * Lists weapon tiers from Shody = 0 to Awesome = 3. COUNT equals 4.
 */
using System;

[Serializable]
public enum eWeaponLevel
{
	Shody,
	Normal,
	Cool,
	Awesome,
	COUNT
}
