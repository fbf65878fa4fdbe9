using UnityEngine;

/// <summary>
/// Widget drawn from one texture and sized by it; bars fill it from the left through
/// sprite.percentage. Base of the panels, which override the hooks declared here.
/// </summary>
[System.Serializable]
public class USprite : UGUIObject {
	public UClippedTexture sprite = new UClippedTexture();
	
	public USprite () {
	}
	
	public virtual void setTexture (Texture texture) {
		sprite.texture = texture;
	}
	
	/// <summary>
	/// Size is the sprite texture's own size, and zero when it has none.
	/// </summary>
	public override float getWidth () {
		return (sprite == null || sprite.texture == null? 0 : sprite.texture.width);
	}
	
	public override float getHeight () {
		return (sprite == null || sprite.texture == null? 0 : sprite.texture.height);
	}
	
	public override void update (Vector3 tPosition, Vector3 tScale) {
		base.update(tPosition, tScale);
		if(sprite != null)
			sprite.update();
	}
	
	public override void render (Color parentColor) {
		if(sprite != null)
			sprite.render(rectum, drawScale);
		
		base.render(parentColor);
	}
	
	// Hooks of the panels built on USprite; each does nothing here.
	public virtual void Update () {
	}
	
	public virtual void show () {
	}
	
	public virtual void hide () {
	}
	
	public virtual bool isActive () {
		return enabled && gameObject.active;
	}
	
	public virtual void OnClick (UGUIObject uobj) {
	}
	
	public virtual void OnKeyAction (UGUIObject uobj) {
	}
}
