/*
 * Draws a nine-slice frame from nine separate textures. Corners keep a fixed size, while the
 * center column and row stretch to fill gridWidth by gridHeight. initialize takes the corner size
 * from topLeft. getWidth and getHeight compare the requested size with two corners and set the
 * flags that decide whether the stretched center pieces are drawn. render then walks one reused
 * rectangle across the top, middle and bottom rows, reading those flags, so getWidth and getHeight
 * must run before render for a changed grid size to take effect.
 */
using UnityEngine;

[System.Serializable]
public class U9Grid : UGUIObject {
	public Texture topLeft;
	public Texture topCenter;
	public Texture topRight;
	public Texture midLeft;
	public Texture midCenter;
	public Texture midRight;
	public Texture bottomLeft;
	public Texture bottomCenter;
	public Texture bottomRight;
	public float gridWidth;
	public float gridHeight;
	
	/// <summary>
	/// Corner size taken from topLeft in initialize; every corner piece is drawn at this size,
	/// whatever its own texture measures.
	/// </summary>
	protected float cornerWidth;
	protected float cornerHeight;
	/// <summary>
	/// Extra shift added on top of rectum's position when drawing, set through setGridOffset.
	/// </summary>
	Vector2 gridOffset;
	
	
	/// <summary>
	/// Scratch rectangle reused for each of the pieces during render.
	/// </summary>
	Rect finalRect;
	
	bool flagDrawCenterHorizontal = true;
	bool flagDrawCenterVertical = true;
	public U9Grid () {
	}

	public virtual void setGridOffset(float offx, float offy) {
		gridOffset.x = offx;
		gridOffset.y = offy;
	}

	public virtual void setGridOffset(Vector2 off) {
		gridOffset = off;
	}
	
	public override void initialize () {
		// topLeft must be assigned before initialize runs, since its size becomes the size of all
		// four corners.
		cornerWidth = topLeft.width;
		cornerHeight = topLeft.height;
		
		base.initialize();
	}
	
	public override float getWidth () {
		float width; //drawing width.
		//taking into consideration corners.
		if(gridWidth > cornerWidth*2){
			flagDrawCenterHorizontal = true;	
			width = gridWidth;
		}
		else{
			//draw from corners only
			flagDrawCenterHorizontal = false;
			// With gridWidth at or below two corner widths, only the corners are drawn. For
			// example, corners 16 wide and gridWidth 20 give 32.
			width = cornerWidth*2;
		}
		return width;
	}
	
	public override float getHeight () {
		float height;
		// Same rule as getWidth, vertically. With corners 16 high, gridHeight 40 gives 40 and an 8
		// high middle row. gridHeight 30 gives 32 and no middle row.
		if(gridHeight > cornerHeight*2){
			flagDrawCenterVertical = true;	
			height = gridHeight;
		}
		else{
			flagDrawCenterVertical = false;
			height = cornerHeight*2;
		}	
		return height;
	}
	
	public override void update (Vector3 tPosition, Vector3 tScale) {
		base.update(tPosition, tScale);
	}
	
	public override void render (Color parentColor) {
		finalRect.x = rectum.x;
		finalRect.y = rectum.y;
		finalRect.width = rectum.width;
		finalRect.height = rectum.height;
		
		finalRect.x += gridOffset.x;
		finalRect.y += gridOffset.y;
		
		// Pieces are sized in unscaled units times drawScale; the top row starts at rectum plus
		// gridOffset.
		finalRect.height = cornerHeight*drawScale.y;
		finalRect.width = cornerWidth*drawScale.x;
		GUI.DrawTexture(finalRect, topLeft);
		
		if(flagDrawCenterHorizontal){
			// x advances by the previous piece's width before the next is drawn, so the pieces
			// abut with no gap.
			finalRect.x += finalRect.width;
			finalRect.width = (gridWidth - cornerWidth*2)*drawScale.x;
			GUI.DrawTexture(finalRect, topCenter);
		}
		
		// When the center is skipped, x still advances by the left corner's width, putting the
		// right corner flush against it.
		finalRect.x += finalRect.width;
		finalRect.width = cornerWidth*drawScale.x;
		GUI.DrawTexture(finalRect, topRight);
		
		if(flagDrawCenterVertical){
			finalRect.y += finalRect.height;
			finalRect.height = (gridHeight-cornerHeight*2) * drawScale.y;	
			// Each new row resets x to the left edge, while y advances by the previous row's
			// height.
			finalRect.x = (rectum.x+gridOffset.x);
			finalRect.width = cornerWidth*drawScale.x;
			GUI.DrawTexture(finalRect, midLeft);	
			if(flagDrawCenterHorizontal){
				finalRect.x += finalRect.width;
				finalRect.width = (gridWidth - cornerWidth*2)*drawScale.x;	
				GUI.DrawTexture(finalRect, midCenter);	
			}
			finalRect.x += finalRect.width;
			finalRect.width = cornerWidth*drawScale.x;
			GUI.DrawTexture(finalRect, midRight);
		}
		
		// Without a middle row, y moves down only by the top corner height, so the bottom row sits
		// directly under the top row.
		finalRect.y += finalRect.height;
		finalRect.height = cornerHeight*drawScale.y;	
		finalRect.x = (rectum.x+gridOffset.x);
		finalRect.width = cornerWidth*drawScale.x;
		GUI.DrawTexture(finalRect, bottomLeft);
		
		if(flagDrawCenterHorizontal){
			finalRect.x += finalRect.width;
			finalRect.width = (gridWidth - cornerWidth*2)*drawScale.x;
			GUI.DrawTexture(finalRect, bottomCenter);
		}
		
		finalRect.x += finalRect.width;
		finalRect.width = cornerWidth*drawScale.x;
		GUI.DrawTexture(finalRect, bottomRight);
		base.render(parentColor);
	}
	
}
