/*
 * Holds a main color, a specular color and a shinnines value, defaulting to opaque white and 0.5.
 */
using System;
using UnityEngine;
[Serializable]
public class CustomColor
{
	public Color mainColor;
	public Color specColor;
	public float shinnines;
	public CustomColor()
	{
		this.mainColor = new Color(1, 1, 1, 1);
		this.specColor = new Color(1, 1, 1, 1);
		this.shinnines = 0.5f;
	}
}
