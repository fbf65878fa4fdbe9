using UnityEngine;

/// <summary>
/// A texture drawn tinted by color, whole or, when animation.animated is set, one frame at a time.
/// Its size is the frame size when animated, else the texture's, and zero without a texture.
/// </summary>
[System.Serializable]
public class UAnimatedTexture {
	public Texture texture;
	public Color color = new Color(1,1,1,1);
	public UAnimation animation = new UAnimation();
	
	/// <summary>
	/// Part of the frame to draw, in frame pixels; an empty clip draws the whole frame.
	/// </summary>
	private Rect clip = new Rect(0,0,0,0);
	private int frame;
	private float frameTime;
	private Rect drawRect;
	
	public UAnimatedTexture () {
	}
	
	/// <summary>
	/// A new texture starts again from the first frame.
	/// </summary>
	public virtual void setTexture (Texture newTexture) {
		if(texture == newTexture)
			return;
		texture = newTexture;
		frame = 0;
		frameTime = 0;
	}
	
	public virtual Rect getClip () {
		return clip;
	}
	
	public virtual void setClip (Rect newClip) {
		clip = newClip;
	}
	
	public virtual float getWidth () {
		if(animation != null && animation.animated)
			return animation.frameWidth;
		return (texture == null? 0 : texture.width);
	}
	
	public virtual float getHeight () {
		if(animation != null && animation.animated)
			return animation.frameHeight;
		return (texture == null? 0 : texture.height);
	}
	
	/// <summary>
	/// Steps the frame by the time passed; with 10 frames per second a 0.25 s frame advances 2
	/// frames and keeps the 0.05 s left over. The last frame is followed by the first.
	/// </summary>
	public virtual void update () {
		if(animation == null || !animation.animated || animation.frameCount <= 1 || animation.framesPerSecond <= 0)
			return;
		
		float frameLength = 1f / animation.framesPerSecond;
		frameTime += Time.deltaTime;
		while(frameTime >= frameLength) {
			frameTime -= frameLength;
			frame = (frame + 1) % animation.frameCount;
		}
	}
	
	/// <summary>
	/// Draws at the rect's corner with the frame's size times scale, in GUI.color times color.
	/// </summary>
	public virtual void render (Rect rect, Vector3 scale) {
		if(texture == null)
			return;
		
		float texWidth = texture.width;
		float texHeight = texture.height;
		Rect source = new Rect(0, 0, texWidth, texHeight);
		bool whole = true;
		
		if(animation != null && animation.animated) {
			int columns = animation.frameWidth > 0 ? Mathf.Max(1, (int)((texWidth - animation.frameOffset.x) / animation.frameWidth)) : 1;
			source.x = animation.frameOffset.x + (frame % columns) * animation.frameWidth;
			source.y = animation.frameOffset.y + (frame / columns) * animation.frameHeight;
			source.width = animation.frameWidth;
			source.height = animation.frameHeight;
			whole = false;
		}
		
		drawRect.x = rect.x;
		drawRect.y = rect.y;
		if(clip.width > 0 && clip.height > 0) {
			drawRect.x += clip.x * scale.x;
			drawRect.y += clip.y * scale.y;
			source.x += clip.x;
			source.y += clip.y;
			source.width = Mathf.Min(clip.width, source.width - clip.x);
			source.height = Mathf.Min(clip.height, source.height - clip.y);
			whole = false;
		}
		drawRect.width = source.width * scale.x;
		drawRect.height = source.height * scale.y;
		if(drawRect.width <= 0 || drawRect.height <= 0 || texWidth <= 0 || texHeight <= 0)
			return;
		
		Color guiColor = GUI.color;
		GUI.color = guiColor * color;
		
		if(whole)
			GUI.DrawTexture(drawRect, texture);
		else
			// Texture coordinates count from the bottom, source pixels from the top.
			GUI.DrawTextureWithTexCoords(drawRect, texture, new Rect(source.x / texWidth, 1 - (source.y + source.height) / texHeight, source.width / texWidth, source.height / texHeight));
		
		GUI.color = guiColor;
	}
}
