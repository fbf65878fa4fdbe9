/*
 * Makes the inventory button pulse for two seconds when show is called, reaching the single
 * instance through a static reference.
 */
using UnityEngine;

[System.Serializable]
public class UNoticeInventoryFull : UToolTip {
	
	[System.NonSerialized]
	private static UNoticeInventoryFull self;

	public UButton inventoryButton;
	private Color originalColor;
	
	private float blinkTimer;
	private float lastTick;
	
	public override void initialize ()
	{
		base.initialize ();
		this.lastTick = Time.timeSinceLevelLoad;
		this.originalColor = this.inventoryButton.idle.color;
		this.enabled = false;
		// show goes through self, so initialize must have run before any call.
		self = this;
	}
	
	public override void update (Vector3 tPosition, Vector3 tScale)
	{
		// Frame time is measured with timeSinceLevelLoad; show resets lastTick so time spent
		// hidden is not counted.
		this.blinkTimer += Time.timeSinceLevelLoad - this.lastTick;
		this.lastTick = Time.timeSinceLevelLoad;
		
		if(this.blinkTimer >= 2)
		{
			this.blinkTimer = 0;
			this.inventoryButton.idle.color = this.originalColor;
			this.enabled = false;
		}
		
		// Brightness is 0.33 + |cos(2πt)|·0.66: 0.99 at each whole and half second and 0.33 at
		// 0.25 s, so four pulses in two seconds.
		float colorAlpha = 0.33f + Mathf.Abs(Mathf.Cos(this.blinkTimer * 360.0f / 180.0f * Mathf.PI)) * 0.66f;
		this.inventoryButton.idle.color = new Color(colorAlpha, colorAlpha, colorAlpha);
		
		base.update (tPosition, tScale);
	}
	
	public static void show()
	{
		self.lastTick = Time.timeSinceLevelLoad;
		
		self.blinkTimer = 0.0f;
				
		self.enabled = true;
		self.gameObject.active = true;
	}
}
