/*
 * Scrolls a GameObject's main texture offset over time; its owner must call update once per frame.
 */
using System;
using UnityEngine;
[Serializable]
public class UVAnimator
{
	public GameObject reference;
	public bool animate;
	public float incX, incY;
	private float offX, offY;
	public UVAnimator(GameObject @ref)
	{
		this.animate = true;
		this.incX = 0.1f;
		this.incY = 0.2f;
		this.reference = @ref;
		// Starting from the material's existing offset keeps the texture's initial placement.
		this.offX = this.reference.renderer.material.mainTextureOffset.x;
		this.offY = this.reference.renderer.material.mainTextureOffset.y;
	}

	public virtual void update()
	{
		// The offset grows by inc per second; for example, incY 0.2 moves y by 1.0 every five
		// seconds.
		this.offX += this.incX * Time.deltaTime;
		this.offY += this.incY * Time.deltaTime;
		this.reference.renderer.material.mainTextureOffset = new Vector2(this.offX, this.offY);
		
	}
}
