using UnityEngine;

/// <summary>
/// A texture drawn filled from the left by percentage, 0 to 100, as bars are. For example 30
/// health of 120 gives 25, so a quarter of the texture's width is drawn.
/// </summary>
[System.Serializable]
public class UClippedTexture {
	public Texture texture;
	public float percentage = 100;
	
	private Rect drawRect;
	
	public UClippedTexture () {
	}
	
	/// <summary>
	/// Keeps percentage within 0 to 100, so a health below zero draws nothing.
	/// </summary>
	public virtual void update () {
		percentage = Mathf.Clamp(percentage, 0, 100);
	}
	
	/// <summary>
	/// Draws at the rect's corner with the texture's size times scale; below 100 only the left
	/// part of the texture is drawn, not the whole texture squeezed.
	/// </summary>
	public virtual void render (Rect rect, Vector3 scale) {
		if(texture == null)
			return;
		float fill = Mathf.Clamp(percentage, 0, 100) / 100f;
		if(fill <= 0)
			return;
		
		drawRect.x = rect.x;
		drawRect.y = rect.y;
		drawRect.width = texture.width * scale.x * fill;
		drawRect.height = texture.height * scale.y;
		
		if(fill >= 1)
			GUI.DrawTexture(drawRect, texture);
		else
			GUI.DrawTextureWithTexCoords(drawRect, texture, new Rect(0, 0, fill, 1));
	}
}
