/*
 * Small serializable data holders for the GUI: a width and height pair, an anchor target with two
 * offsets, and four side values for a tooltip's extra area.
 */
using UnityEngine;

[System.Serializable]
public class Size
{
	public float width;
	public float height;
}

[System.Serializable]
public class Anchor
{
	public UGUIObject anchoredTo;
	public float anchorX;
	public float anchorY;
	
}

[System.Serializable]
public class ToolTipExtraArea
{
	public float left;
	public float right;
	public float up;
	public float down;
	
	public ToolTipExtraArea(float l, float r, float u, float d)
	{
		left = l;
		right = r;
		up = u;
		down = d;
	}
}
