/*
 * A sliding inventory panel that opens and closes by easing center.x between 0 and 1, and forwards
 * item operations to a static PlayerInventory. initialize stores the instance for getInstance and
 * disables the parent until show enables it. The static helpers need playerInventory to be set
 * first, which happens in setPlayerInventory, in show, or on the first update.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class UInventory : USprite 
{
	public USpellSheet uSpellSheet;

	[NonSerialized] private static PlayerInventory playerInventory;
	public float animateSpeed=12f;
	public UBag bag;
	public UUssableContainer helmet;
	public UUssableContainer armor;
	public UUssableContainer weapon;
	public UUssableContainer boots;
	public UUssableContainer amulet;
	public UUssableContainer ring1;
	public UUssableContainer ring2;
	public USprite previewSprite;

	[NonSerialized] public static bool showInventory=false;
	[NonSerialized] private static bool skipRefresh = true;
	[NonSerialized] private static object self;
	private bool refreshInventory = true;

	public override bool isActive() {
		return showInventory;
	}

	public override void hide() {
		showInventory = false;
	}

	private int skipFirstRender = 3;
	public override void render(UnityEngine.Color parentColor)
	{
		// The post-decrement skips the first four calls: the counter is checked at 3, 2, 1 and 0.
		if(skipFirstRender-- >= 0)
			return;

		base.render(parentColor);
	}

	public override void initialize()
	{
		base.initialize();
		bag.setEventHandler(this);
		self = this;
		this.parent.enabled = false;
		center.x = 0;
		previewSprite.sprite.texture = PlayerPreview.getRenderTexture();
	}
	
	public override void Update()
	{
		if(showInventory && center.x<1f)
		{
			// With speed 12 and a deltaTime of 0.02, opening from 0 steps by 1.02 * 0.24 = 0.2448.
			// Steps shrink near 1, and the +0.02 keeps them from reaching zero before the clamp.
			center.x+=(1f-center.x+0.02f) * animateSpeed * Time.deltaTime;
			if(center.x>1f)
				center.x = 1f;
		}
		else if(!showInventory && center.x>0)
		{
			// 1-(1-center.x) is center.x, so closing steps shrink as the panel nears 0.
			center.x-=(1f-(1f-center.x)+0.02f) * animateSpeed * Time.deltaTime;
			if(center.x<0)
				center.x = 0;
		}

		if(guiRefresher.getInstance().isRightSideAvailable(this)) {
			float width = rectum.width/Screen.width;
			// A 300-pixel panel on a 1200-pixel screen, fully open, clips 0.25 * 1 / 2 = 0.125.
			guiRefresher.clipRightCamSide(width*center.x/2f);
		}

		if(center.x<=0)
			this.parent.enabled = false;
	}

	public override void update(UnityEngine.Vector3 tPosition, UnityEngine.Vector3 tScale)
	{
		base.update(tPosition, tScale);

		if(RuntimeServices.EqualityOperator(playerInventory,null))
		{
			playerInventory = PlayerInventory.getInventory();
			playerInventory.refreshUInventory();
		}
	}

	public override void OnKeyAction(UGUIObject uobj) {
		OnClick(uobj);
	}

	public override void OnClick (UGUIObject uobj) {
		if(uobj.name.Equals("btnInventory") || uobj.name.Equals("btnClose")) {
			showInventory = !showInventory;
			if(showInventory)
				show();
			else {
				hide();
				// Closing the inventory from a button also closes any shop.
				EntityManager.getManager().CloseShop();
			}
		}
	}

	public override void show () {
		showInventory = true;
		this.parent.enabled = true;
		guiRefresher.getInstance().hideRight(this);
		UTipManager.showTip(0);

		if(playerInventory==null)
			playerInventory = PlayerInventory.getInventory();
		playerInventory.refreshUInventory();
	}


	public static UInventory getInstance() {
		return self as UInventory;
	}

	public static void setPlayerInventory(PlayerInventory inventory) {
		playerInventory = inventory;
	}
	
	
	//interact with the inventory
	public static bool Equip(Equipment item) {
		return playerInventory.Equip(item);
	}
	
	public static void Unequip(Equipment item) {
		playerInventory.Unequip(item);
	}
	
	public static void removeItem(Item item, RemoveItemFrom from)	{
		playerInventory.removeItem(item, from);
	}
	
	public static void addItem(Item item, UUssableContainer container)
	{
		int index = -1;

		// Turns the container into its slot index in the bag. A container that is not in the bag
		// is ignored.
		for(var i=0; i<UInventory.getInstance().bag.slots.Length; i++)
			if(RuntimeServices.EqualityOperator(UInventory.getInstance().bag.slots[i],container))
			{
				index = i;
				break;
			}

		if(index<0)
			return;

		playerInventory.addItem(item, index);
	}
	
}
