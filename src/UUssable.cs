	/*
	 * A draggable inventory button bound to one Item. setItemReference links the item and this UI
	 * to each other and copies the item's image. A drag with Shift held while the shop is open
	 * calls the shop's tryToCommerce instead of starting a drag. A player item dropped outside any
	 * container becomes a world pickup near the player. render draws an "x<quantity>" label over
	 * stacks.
	 */
	using UnityEngine;

	[System.Serializable]
	public class UUssable : UDraggableButton {

		public Item itemReference;
		
		public	Color textColor;
		public	Vector3 textScale;
	
		
		public 	Rect textLabelRect;
		
		
		[System.NonSerialized]
		private static Font font;
		private GUIStyle guiStyle;
	public UUssable() {
	 textColor = new Color(1,1,1,1);
	 textScale = new Vector3(1,1,1);
	}
	
	
	public override void drag() {
			// A locked item neither drags nor trades.
			if (itemReference.locked) return;
			// With Shift held but the shop inactive, nothing happens: the normal drag runs only
			// without Shift.
			if  (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) { 
	
			UShop shop =  UShop.getInstance();
			if (shop.isActive())  {
			UUssableContainer toContainer = null;
		
			// Shop items go to a player inventory slot and player items go to a shop slot;
			// toContainer stays null for any other owner.
			if (isOwnedByShop()) toContainer = PlayerInventory.getInventory().findSuitableSlotForItem(itemReference);
			if (isOwnedByPlayer()) toContainer =shop.findSuitableSlotForItem(itemReference);
			
			// Trades one unit per call; toContainer stays null when no suitable slot is found.
			shop.tryToCommerce(this, (UUssableContainer)container, toContainer, 1); 
			
			}
			
	
			} else  base.drag();
	
	}

		public override bool isOwnedByShop() { return itemReference.ownerType == OwnerType.SHOP; } 
		public override bool isOwnedByPlayer() { return itemReference.ownerType == OwnerType.PLAYER; } 
	public virtual void setItemReference(Ussable ussable) {		
		itemReference = (Item)ussable;
		// Calls setUIReference only when the item does not already point at this button.
		if (ussable.getUI() != this) ussable.setUIReference(this);
	
		idle.texture = ussable.guiImage;
		
		hover.color = new Color(.7f,.7f,.7f,1);
		
		// Centres both the anchor and the pivot at 0.5 on each axis.
		anchor.anchorX = 0.5f ; anchor.anchorY = 0.5f; center.x = 0.5f; 
		center.y = 0.5f; 
		
	}
	
	
	public override Item getReference() { return itemReference; }
	
	public virtual void OnKill(UUssable ugui) { if (container) (container as UUssableContainer).clearToolTip(); }
	
	public override void droppedOnVoid() {
		
			if (isOwnedByPlayer()) { 
				// Quest items go back to their original container instead of being dropped.
				if (itemReference.getType() == UssableTypes.QUEST_ITEM) { restoreToOriginalContainer(); return; } 
				
				// Spawns a copy of the drop system's base item at the player's position and
				// parents it under the entity manager.
				GameObject go = (GameObject)Instantiate(DropSystemScript.getDropSystem().baseItem.gameObject, PlayerController.getPlayer().transform.position, Quaternion.identity) ;
				 
				// dropMeshID selects both the world mesh here and the drop sound below.
				go.GetComponent<CharacterAnimator>().prefab = DropSystemScript.getDropSystem().objMeshes[itemReference.dropMeshID];
				
				go.transform.parent = EntityManager.getManager().transform ;
				ItemBehaviour ib  = go.GetComponent<ItemBehaviour>();
				
				// si es mas de una unidad, hacer el drag de uno y destruir uno de la pila, instanciar el prefab y usar el item de la instancuiaes

				if (itemReference.quantity > 1) 
				{	ib.item = itemReference.Clone();
					// A stack of 5 drops a clone with quantity 1 and leaves 4 on this button. The
					// drag() call below goes through this class's override, so the rest of the
					// stack is picked up again.
					ib.item.quantity = 1;
					itemReference.quantity = itemReference.quantity -1;
					drag();
				}
				else { ib.item = itemReference; destroy(); PlayerInventory.getInventory().removeItem(itemReference, RemoveItemFrom.EVERYWHERE);}
				
				// The sound is chosen and played after either branch, so both a split stack and a
				// whole item make the drop sound.
				ib.dropSound  = DropSystemScript.getDropSystem().objSounds[itemReference.dropMeshID];
					go.GetComponent<EntityMain>().PlaySoundAtObject(go, ib.dropSound);
				
			} else restoreToOriginalContainer(); 
	}
	
	
	public override void initialize() {
	
	    base.initialize();
		setEventHandler(this);
		// render relies on guiStyle, which is created only here.
		guiStyle  = new GUIStyle();
	
	
	}
	
		
	public virtual void OnActionKey(UGUIObject ugui) {   }
		
	public virtual UssableTypes getType() {    
		// With no item bound, the type is reported as UssableTypes.NULL.
		if(itemReference == null) return UssableTypes.NULL;
		return itemReference.getType();
	
	} 
	
	
	public virtual void OnRightClick(UGUIObject ugui) {  
		
		// Right-click uses only player-owned items that allow use from the quickbar.
		if (itemReference != null && itemReference.ownerType == OwnerType.PLAYER && itemReference.ussableFromQuickbar()) itemReference.use();

	}
		
	public override void update(Vector3 tPosition, Vector3 tScale) {
		
		
		// The tooltip aligns like its container, or Fixed when the button has no container.
		if (container) tooltipAlign = container.tooltipAlign;else tooltipAlign = ToolTipAlign.Fixed;
		base.update(tPosition, tScale);
		
		
	 }
		
	public override void render(Color parentColor) {
		base.render(parentColor);
			
	 	// The quantity label is drawn only for stacks of 2 or more.
	 	if (itemReference == null || !(itemReference.quantity > 1) ) return;
	
		// The label is skipped while this button's draw scale is zero on either axis.
		if (drawScale.x == 0 || drawScale.y == 0) return;
			
		textScale.x = parent.drawScale.x;
		textScale.y = parent.drawScale.y;
		
		// Positions are divided by the parent scale because GUI.matrix is scaled by it below. With
		// rectum.x 100, width 40 and scale 2, x = (100 + 20) / 2 - 20 = 40, giving a 32 px box
		// with the text aligned to its lower right.
		textLabelRect.x =  ( rectum.x + rectum.width * .5f )/textScale.x - 20;
		textLabelRect.y = (rectum.y + rectum.height*.5f)/textScale.y - 16;
		textLabelRect.width = 32*1;
		textLabelRect.height = 32*1;
		
		guiStyle.font = font;
		guiStyle.alignment = TextAnchor.LowerRight;
		guiStyle.normal.textColor = textColor;
		
		// render texto: quantity
		Matrix4x4 mtx = GUI.matrix;
		
		GUI.matrix = Matrix4x4.Scale(textScale);
		GUI.Label(textLabelRect, "x" + itemReference.quantity, guiStyle);
	 
    	// Restores the saved matrix, so later GUI drawing is not scaled.
    	GUI.matrix = mtx;
	}
	
	}
