using UnityEngine;

/// <summary>
/// Frame layout of a UAnimatedTexture. When animated, one frameWidth by frameHeight window of
/// the texture is drawn, starting at frameOffset (pixels from the texture's top left); frames
/// follow left to right, then row by row, at framesPerSecond.
/// </summary>
[System.Serializable]
public class UAnimation {
	public bool animated;
	public int frameWidth;
	public int frameHeight;
	public Vector2 frameOffset = new Vector2(0,0);
	public int frameCount = 1;
	public float framesPerSecond;
	
	public UAnimation () {
	}
}
