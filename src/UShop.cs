/*
 * Runs the armor and magic shop panel: it fills its tabs with random items for the player's class
 * and level, slides in and out from the left, and settles trades made by dragging items between
 * shop and player slots. One instance is kept in static self. initializeTabs, run on the first
 * Update, also finds the armor and magic merchant objects that the static showArmorShop and
 * showMagicShop switch between, so those calls need that Update to have happened first.
 * tryToCommerce moves the item or stack and calls makeGoldTransaction, which charges or pays by
 * value times quantity.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class UShop : USprite {

	/// <summary>
	/// When false, fillTabsWithRandomItems leaves the tabs empty.
	/// </summary>
	public bool currentSceneHasShop = true;
	private Player player;
	private int playerClassType;
	private GameObject seller;
	private GameObject shopper;

	public UTab[] tabs;
	public UGUIObject[] merchants;

	public float animateSpeed = 12;
	public bool showShop = false;

	[NonSerialized] static UGUIObject shopArmor;
	[NonSerialized] static UGUIObject shopMagic;
	[NonSerialized] static UShop self;
	/// <summary>
	/// Instance UIDs of bought shop items, so each item triggers the DoWant achievement once;
	/// created together with self.
	/// </summary>
	[NonSerialized] static Hashtable boughtItemsUID;


	public UShop(){}

	public static UShop getInstance() { return self; }

	/// <summary>
	/// Opens the panel for a seller and a shopper; hide later ends the seller's talk and gives
	/// control back to the shopper. Only the armor merchant is shown, along with each tab flagged
	/// as default.
	/// </summary>
	public static UShop showArmorShop(GameObject _seller, GameObject _shopper) {
		UTipManager.showTip(UTipManager_Showable.Shop);

		self.seller = _seller;
		self.shopper = _shopper;
		self.parent.enabled=true;

		self.showShop = true;
		guiRefresher.getInstance().hideLeft(self);

		shopArmor.gameObject.active=true;
		foreach(UTab uTab in self.tabs) {
			if(uTab.defaultTab)
				uTab.show();
		}
		shopMagic.gameObject.active=false;
		UInventory.getInstance().show();
		self.show();
		return null;
	}
	
	public static UShop showMagicShop(GameObject _seller, GameObject _shopper){
		UTipManager.showTip(UTipManager_Showable.Shop);

		self.seller = _seller;
		self.shopper = _shopper;
		self.parent.enabled=true;

		self.showShop = true;
		guiRefresher.getInstance().hideLeft(self);

		shopMagic.gameObject.active=true;
		foreach(UTab uTab in self.tabs) {
			if(uTab.defaultTab)
				uTab.show();
		}
		shopArmor.gameObject.active=false;
		UInventory.getInstance().show();
		self.show();
		return null;
	}

	public override void initialize() {
		base.initialize();
		// Caches the player's components and class subtype, which are used to pick shop items.
		player = ((PlayerController)(PlayerController.getPlayer().GetComponent(typeof(PlayerController)))).components;
		playerClassType = ((EntityMain) (PlayerController.getPlayer().GetComponent(typeof(EntityMain)))).entitySubSubType;

		// Only the first initialized shop becomes self and creates the bought-items table.
		if(!self) {
			self=this;
			boughtItemsUID = new Hashtable(); 
		}
	}

	public virtual void initializeTabs() {
		fillTabsWithRandomItems();
		// Merchant objects are matched by name; a name containing both words sets both.
		for(int i=0;i<merchants.Length;i++) {
			if(merchants[i].gameObject.name.Contains("Magic"))
				shopMagic = merchants[i];
			if(merchants[i].gameObject.name.Contains("Armor"))
				shopArmor = merchants[i];
		}
	}

	public virtual UTab getActiveTab() {
		foreach(UTab uTab in tabs) {
			// Counts only tabs of the merchant that is enabled and active, so the hidden shop's
			// tabs are ignored.
			if(uTab.isActive() && uTab.parent.enabled && uTab.parent.gameObject.active) {
				return uTab;
			}
		}
		return null;
	}

	public virtual void fillTabsWithRandomItems() {
		// Returns without filling when the scene has no shop or the drop database isn't loaded.
		// Update calls this once, so the tabs then stay empty.
		if(!currentSceneHasShop || !DropSystemScript.isDBLoaded())
			return;
		
		DropSystemScript ds = DropSystemScript.getDropSystem();
		
		for(int i=0;i<tabs.Length;i++) {
			// Fills 45 to 70 percent of the slots. With 20 slots this is floor(9 + r*5) for r in
			// [0,1], so 9 to 14 items.
			int randomItems = (int)Mathf.Floor(tabs[i].slots.Length * 0.45f + UnityEngine.Random.value * (tabs[i].slots.Length*0.25f));
			
			string slotName = tabs[i].gameObject.name;

			// Weapons, armor and bling tabs first narrow the drop list for the filtered generator
			// below. Misc and scroll tabs use the unfiltered generator, and other tabs get no
			// items.
			if(slotName.Contains("Weapons"))
				ds.filterRandomItemList(playerClassType, player.level, UssableTypes.WEAPON);
			else if(slotName.Contains("Armor"))
				ds.filterRandomItemList(playerClassType, player.level, UssableTypes.ARMOR);
			else if(slotName.Contains("Bling"))
				ds.filterRandomItemList(playerClassType, player.level, UssableTypes.AMMULET);
			
			for(int j=0; j<randomItems; j++) {
				Item item=null;
	
				if(slotName.Contains("Weapons"))
					item = ds.generateRandomFilteredItem(playerClassType, player.mainAttributesType, player.level, UssableTypes.WEAPON);
				else if(slotName.Contains("Armor"))
					item = ds.generateRandomFilteredItem(playerClassType, player.mainAttributesType, player.level, UssableTypes.ARMOR);
				else if(slotName.Contains("Bling"))
					item = ds.generateRandomFilteredItem(playerClassType, player.mainAttributesType, player.level, UssableTypes.AMMULET);
				else if (slotName.Contains("Misc"))
					item = ds.generateRandomItem(playerClassType, player.mainAttributesType, player.level, UssableTypes.POTION);
				else if (slotName.Contains("Scroll"))
					item = ds.generateRandomItem(playerClassType, player.mainAttributesType, player.level, UssableTypes.SCROLL);
				
				// A null result leaves that slot count unused rather than stopping the loop.
				if(item != null)
					tabs[i].addItem(item);
			}
		}
	}
	
	public virtual void emptyAllTabs() {
		for(int i=0;i<tabs.Length;i++) {
			// Clears every slot index in every tab.
			for(int j=0; j<tabs[i].slots.Length; j++) {
				tabs[i].removeItem(j);
			}
		}
	}
	
	public virtual bool tryToCommerce(UUssable uSrc, UUssableContainer slotSrc, UUssableContainer slotDest, int quant) {
		if(slotDest == null)
			return false;

		// A purchase needs gold for value times buyCount. A stackable item with an empty or
		// same-title destination buys min(quant, stack); otherwise it buys the whole stack. E.g.
		// value 10, quant 5 and stack 3 need 30 gold. On failure the drag is undone and false is
		// returned.
		if(slotSrc.ownerType == OwnerType.SHOP && slotDest.ownerType == OwnerType.PLAYER) {
			int buyCount = 1;
			if(uSrc.itemReference.stackable)
				buyCount = (slotDest.getContent() == null || uSrc.itemReference.title == slotDest.getContent().title) ? Math.Min(quant, uSrc.itemReference.quantity) : uSrc.itemReference.quantity;
			if(PlayerInventory.getInventory().availableGold() < uSrc.itemReference.value * buyCount) {
				UDragContainer.unRejectDrag();
				return false;
			}
		}
		
		// Stackable items going to an empty slot or a same-title stack are split or merged here. A
		// different-title destination falls through to the whole-stack move below.
		if(uSrc.itemReference.stackable) {
			if(slotDest.getContent() == null || uSrc.itemReference.title == slotDest.getContent().title) {
				// Clamps quant to what the source holds.
				if(quant>uSrc.itemReference.quantity)
					quant = uSrc.itemReference.quantity;
				
				if(slotDest.getContent() == null) {
					// Partial move: a clone holding quant items goes to the destination and the
					// source keeps the rest.
					if(uSrc.itemReference.quantity>quant) {
						UUssable tUUssable = (UUssable)slotSrc.createObject(this.gameObject.name, typeof(UUssable));
						tUUssable.setItemReference(uSrc.itemReference.Clone());
						
						tUUssable.itemReference.quantity = quant;
						uSrc.itemReference.quantity -= quant;

						makeGoldTransaction(uSrc.itemReference.value, quant, uSrc.itemReference.ownerType);
						slotDest.adquire(tUUssable);

						/* DoWant Achievement */
						if(uSrc.itemReference.ownerType == OwnerType.SHOP &&
						   !uSrc.itemReference.stackable && //stackable items does not have instanced UIDs!
						   !boughtItemsUID.Contains(uSrc.itemReference.GetInstanceUID())) {
							boughtItemsUID.Add(uSrc.itemReference.GetInstanceUID(),uSrc.itemReference);
							AchievementController.GetInstance().TriggerDoWant();
						}
					}
					else {
						/* DoWant Achievement */
						if(uSrc.itemReference.ownerType == OwnerType.SHOP &&
						   !uSrc.itemReference.stackable &&//stackable items does not have instanced UIDs!
						   !boughtItemsUID.Contains(uSrc.itemReference.GetInstanceUID())) {
							boughtItemsUID.Add(uSrc.itemReference.GetInstanceUID(),uSrc.itemReference);
							AchievementController.GetInstance().TriggerDoWant();
						}

						// Whole-stack move; gold is settled before the item changes slots.
						makeGoldTransaction(uSrc.itemReference.value, quant, uSrc.itemReference.ownerType);
						slotSrc.OnSteal(uSrc);
						slotDest.adquire(uSrc);
					}
				}
				else { //If there is content on the destination:
					// Merge: the destination stack grows by quant and the source shrinks by the
					// same amount.
					UUssable uD = slotDest.getContent().getUI();
					uD.itemReference.quantity += quant;

					/* DoWant Achievement */
					if(uSrc.itemReference.ownerType == OwnerType.SHOP &&
					   !uSrc.itemReference.stackable &&//stackable items does not have instanced UIDs!
					   !boughtItemsUID.Contains(uSrc.itemReference.GetInstanceUID())) {
						boughtItemsUID.Add(uSrc.itemReference.GetInstanceUID(),uSrc.itemReference);
						AchievementController.GetInstance().TriggerDoWant();
					}
					
					makeGoldTransaction(uSrc.itemReference.value, quant, uSrc.itemReference.ownerType);
					
					//When buying from shops that has the last quantity of items because of its infinite refresh, we want to delete the uitem
					uSrc.itemReference.quantity -= quant;
					// Source stacks remove their entry once no items are left.
					if(uSrc.itemReference.quantity<=0) {
						slotSrc.destroyContent();
					}
				}
				return true;
			}
		}
		
		/* DoWant Achievement */
		if(uSrc.itemReference.ownerType == OwnerType.SHOP &&
		   !uSrc.itemReference.stackable &&//stackable items does not have instanced UIDs!
		   !boughtItemsUID.Contains(uSrc.itemReference.GetInstanceUID())) {
			boughtItemsUID.Add(uSrc.itemReference.GetInstanceUID(),uSrc.itemReference);
			AchievementController.GetInstance().TriggerDoWant();
		}

		// Non-stackable moves trade exactly one item; a stackable item moved here trades its whole stack.
		makeGoldTransaction(uSrc.itemReference.value, uSrc.itemReference.stackable ? uSrc.itemReference.quantity : 1, uSrc.itemReference.ownerType);

		uSrc.itemReference.justBuyed=true;
		// Dropping onto a shop slot clears that slot, then places the item in the first empty slot
		// of the active tab, or in the drop slot when none is free.
		if(slotDest.ownerType==OwnerType.SHOP) {
			slotDest.destroyContent();
		
			//An item dropped on the shop goes to the first free slot of the active tab:
			UUssableContainer freeSlot = findSuitableSlotForItem(uSrc.itemReference);
			if(freeSlot == null)
				freeSlot = slotDest;
		
			slotSrc.OnSteal(uSrc);
			freeSlot.adquire(uSrc);
			
			//Erase pre-grabbing flag
			UGUIObject.mouseLDown=false;
		}
		else {
			slotSrc.OnSteal(uSrc);
			slotDest.adquire(uSrc);
		}
		return true;
	}
	
	public virtual void makeGoldTransaction (int value,int quant, OwnerType currentOwner)
	{
		// Buying from the shop subtracts gold: value 10 and quant 3 give -30. Any other owner
		// counts as a sale paying +30. Both cases are reported to the player's game report.
		int goldChange = value*quant;
		if(currentOwner==OwnerType.SHOP) {
			((PlayerController)(PlayerController.getPlayer().GetComponent(typeof(PlayerController)))).gameReport.BuyItems(quant,value);
			goldChange=-goldChange;
		}else{
			((PlayerController)(PlayerController.getPlayer().GetComponent(typeof(PlayerController)))).gameReport.SellItem(quant);
		}
		PlayerInventory.getInventory().giveGold(goldChange);
	}
	
	public virtual UUssableContainer findSuitableSlotForItem(Item item) {
		UTab selectedPanel = getActiveTab();
		// Returns null when no tab is active, so tryToCommerce falls back to the drop slot.
		if(!selectedPanel) {
			return null;
		}
		for(int i=0;i<selectedPanel.slots.Length;i++) {
			// Unassigned slot entries are skipped.
			if(selectedPanel.slots[i]) {
				if(selectedPanel.slots[i].getContent() == null) {
					return selectedPanel.slots[i];
				}
			}
		}
		return null;
	}

	bool tabsInitialized=false;
	public override void Update ()
	{
		// Tabs are filled and merchants found once, on the first frame.
		if(!tabsInitialized) {
			tabsInitialized=true;
			initializeTabs();
		}
		
		// Same easing slide as the quest log: center.x 0 is shown and 1 hidden, and each step is
		// the remaining distance plus 0.02, times animateSpeed and frame time.
		if(!showShop && center.x<1) {
			center.x = center.x + ((1-center.x)+.02f)*animateSpeed*Time.deltaTime;
			if(center.x>1)
				center.x=1;
		}
		else if(showShop && center.x>0) {
			center.x = center.x - ((1-(1-center.x))+.02f)*animateSpeed*Time.deltaTime;
			if(center.x<0)
				center.x=0;
		}
		
		if(guiRefresher.getInstance().isLeftSideAvailable(this)) {
			float camHorizontalFix = rectum.width / Screen.width;
			guiRefresher.clipLeftCamSide(camHorizontalFix * (1-center.x) /2f);
		}
		
		// Unlike the quest log, this re-enables the parent whenever the panel isn't fully hidden.
		if (center.x>=1)
			parent.enabled = false;
		else parent.enabled = true;

		if(rectum.height<=1)
			rectum.height=getHeight();
	}
	
	public override void OnClick(UGUIObject uobj) {
		if(uobj.name == "btnClose") {
			// Closing the shop also closes the skill sheet and inventory when an entity manager
			// exists.
			if(EntityManager.getManager()!=null){
				EntityManager.getManager().CloseSkillSheet();
				EntityManager.getManager().CloseInventory();
			}
			hide();
		}
	}
	
	/// <summary>
	/// Only stops portraits and hides the left-side panels; showShop is set by the static openers.
	/// </summary>
	public override void show() {
		CompanionsRefresher.showingPortraits = false;
		guiRefresher.getInstance().hideLeft(this);
	}
	
	public override void hide() {
		showShop = false;
		// Seller and shopper are tested as Unity objects, so destroyed ones are skipped.
		if(seller) ((EntityMain)(seller.GetComponent(typeof(EntityMain)))).NPCStopTalking();
		if(shopper) ((PlayerController)(shopper.GetComponent(typeof(PlayerController)))).SetControllerOn(true);
		CompanionsRefresher.showingPortraits = true;
	}
	
	public override bool isActive() {return showShop; }
}
