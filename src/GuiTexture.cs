/*
 * A texture paired with an integer id, as serializable data.
 */
using System;
using UnityEngine;

[Serializable]
public class GuiTexture
{
    public int id;
    public Texture2D texture;
}
