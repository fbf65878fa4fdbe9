using UnityEngine;

/// <summary>
/// Screen side the unlock popup of an achievement shows on.
/// </summary>
[System.Serializable]
public enum AchievementPopupSide {
	LEFT,
	RIGHT
}
