/*
 * Numbers these members from 1, giving PLAYER 1, UI 2 and EVERYWHERE 3, so the default value 0 has
 * no name.
 */
using System;

[Serializable]
public enum RemoveItemFrom
{
	PLAYER = 1,
	UI,
	EVERYWHERE,
}
