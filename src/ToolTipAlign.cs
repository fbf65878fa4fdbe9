/*
 * Lists tooltip alignments from Fixed = 0 to DownLeft = 3.
 */
using System;

[Serializable]
public enum ToolTipAlign
{
	Fixed,
	UpRight,
	DownRight,
	DownLeft
}
