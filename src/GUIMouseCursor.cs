/*
 * Lists the cursor kinds from Normal = 0 to Clock = 3.
 */
using System;

[Serializable]
public enum GUIMouseCursor
{
    Normal,
    NormalClick,
    Attack,
	Clock
}
