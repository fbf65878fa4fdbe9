using System;
using UnityEngine;

	[System.Serializable]
	public class UUssableContainer : UDragContainer {
		public UssableTypes[] acceptedTypes;
		public UssableTypes[] rejectedTypes;
		public bool isEquipment;
		public OwnerType ownerType;
	
		public UUssableContainer() {}

		public override void initialize() {
			
			 base.initialize();
			 setEventHandler(this);
			if (acceptedTypes == null) acceptedTypes = new UssableTypes[0];
			if (rejectedTypes == null) rejectedTypes = new UssableTypes[0];
			// A container with no accepted or rejected types is treated as accepting ANY, so
			// acceptedTypes[0] is always valid afterwards.
			if (acceptedTypes.Length == 0 && rejectedTypes.Length == 0) {
				acceptedTypes = new UssableTypes[] { UssableTypes.ANY };
					}
			refreshToolTip();
		}
		
		public override void destroyContent() { base.destroyContent(); clearToolTip(); }
		public virtual void OnKicked(UGUIObject uobj) { OnSteal(uobj); }
		
			public override void adquire(UDraggableButton item) {
			
			UUssable ussableItem = item as UUssable;
			Item uContainerReference = ussableItem.itemReference;
		
			if (!ussableItem) Debug.LogError("Este... no esperaba que pasara esto...");
		
			// Stacking happens when the slot already holds a different stackable item with the
			// same type and the same non-empty title. The dragged item takes the combined
			// quantity, for example 3 + 5 = 8, and the old content is destroyed.
			if (uContainerReference.stackable && content) { 
			
				Item anotherContainerReference = getContent();
				
				if ( anotherContainerReference != null  && anotherContainerReference.title.Length != 0 &&  anotherContainerReference.stackable) {
						if (anotherContainerReference.getType() == uContainerReference.getType() && 
							anotherContainerReference.title == uContainerReference.title &&
							anotherContainerReference != uContainerReference) { 
							
								uContainerReference.quantity = uContainerReference.quantity + anotherContainerReference.quantity;
								destroyContent();
								 
						}
				}
				
			}
			// The item takes this container's owner before the base acquire and the inventory
			// bookkeeping.
			item.getReference().ownerType = ownerType;
			base.adquire(item);
			// El item ya esta en su nuevo container, añadir el item al inventario, eliminarlo del antiguo. 
	     
			if (isEquipment  && item.getReference().ownerType == OwnerType.PLAYER) { 
	            // Equipment is equipped first; on failure the drop is rejected and the method
	            // returns. The previous content is unequipped only after equipping succeeds.
	            if (!UInventory.Equip(  ussableItem.itemReference as Equipment )) { UUssableContainer.rejectDrop(true); return; }
	            if (content) UInventory.Unequip(getContent() as Equipment);	
			} else UInventory.addItem(ussableItem.itemReference, this);
			refreshToolTip();
		}
		
		public virtual void OnSteal(UGUIObject uobj) { 
			if (ownerType == OwnerType.PLAYER) UInventory.removeItem((uobj as UUssable).itemReference, RemoveItemFrom.PLAYER);
			clearToolTip();
		}

		
		  public virtual bool IsPlayerRestrictionOK(Item item) {
			 
				// Only equipment slots check level and stat requirements; non-Equipment items
				// always pass.
				if (! isEquipment) return true; // escudos y adornos no tienen restricciones
				Equipment equipment = item as Equipment;
				if(equipment != null) {
					PlayerController playerController = PlayerController.getPlayer().GetComponent<PlayerController>();
				
						// The level check uses the base level, while strength, ranged, magic and
						// defense use the final stats, so gear bonuses count toward them.
						if (equipment.requirementLevel > playerController.components.level) return false;
						if (equipment.requirements.strength > playerController.components.GetFinalStats().attributes.strength) return false;
						if (equipment.requirements.ranged > playerController.components.GetFinalStats().attributes.ranged) return false;
						if (equipment.requirements.magic > playerController.components.GetFinalStats().attributes.magic) return false;
						if (equipment.requirements.defense > playerController.components.GetFinalStats().attributes.defense) return false;
		
					}
				return true;
			}
			
			public virtual bool acceptType(UssableTypes utype) {
		
				bool ok = false;
				
					// Rejected types win over accepted ones: a type found in both lists is
					// refused.
					for (int i = 0; i < acceptedTypes.Length; i++) if(utype == acceptedTypes[i]) { ok = true; break; } 
					for (int i = 0; i < rejectedTypes.Length; i++) if(utype == rejectedTypes[i]) { ok = false; break; } 
					return ok;
			}
			
			 
		
			public virtual void OnDrop(UGUIObject uobj) {
		
					if (!(uobj is UUssable)) { UUssableContainer.rejectDrop(); return; } // no es un objeto ussable, reject
					
					UUssable ussableUI = uobj as UUssable; // referencia de la ui del objeto
					// Buying from the shop needs gold at least equal to one unit's value,
					// otherwise the drop is rejected.
					bool shopToPlayer = (ussableUI.container as UUssableContainer).ownerType == OwnerType.SHOP && ownerType == OwnerType.PLAYER;
					if (shopToPlayer && PlayerInventory.getInventory().availableGold() < ussableUI.itemReference.value) { UUssableContainer.rejectDrop(true); return; }
					 	
					if (!IsPlayerRestrictionOK(ussableUI.itemReference)) { UUssableContainer.rejectDrop(false); return; }
					
					// With no accepted types only the rejected types are checked; otherwise the type check
					// runs only when the first accepted type is not ANY.
					if (acceptedTypes.Length == 0) { if (Array.IndexOf(rejectedTypes, ussableUI.getType()) >= 0) { UUssableContainer.rejectDrop(true); return; } }
					else if (acceptedTypes[0] != UssableTypes.ANY) {  if (!acceptType(ussableUI.getType()))	{	UUssableContainer.rejectDrop(true);	return;	}}  
					

		
					bool stackedItems = false;
					Item uContainerReference = ussableUI.itemReference; 
					// si se estan stackeando dos items habrá que comprobar que sea el mismo item. en ese caso se descarta en el drag.
					Item iContainerReference;
					if (uContainerReference.stackable && content) { 
					
						 iContainerReference = getContent(); 
						if (iContainerReference.getType() == uContainerReference.getType() && iContainerReference.title == uContainerReference.title  && iContainerReference != uContainerReference) stackedItems = true; 
					
					}
		
			if (!stackedItems) {
				   // hay algo un objeto en el slot
				 
				if (content != null && this.content != uobj) {
		
						// A locked item in the target slot blocks swapping.
						if ((this.content as UUssable).itemReference.locked) { UUssableContainer.rejectDrop(true); return; }
						
						// se intercambian los tipos, si no lo estn.
						this.content.container = ussableUI.container; // el ussable ya tiene la ref del contenedor, necesitamos el contrario.
						// establecer el nuevo container del ussable contenido
						if (ussableUI.container) { 
						
						ussableUI.container.content = this.content;
						if (instantSwap) ussableUI.container.addChild(content );
						this.content.anchor.anchoredTo = ussableUI.container;
						
						}
						if (!instantSwap) this.content.drag();
						
						this.content.dispatch("OnKicked", this);
						UDragContainer.unRejectDrop();
		
		
					} else if (ussableUI.container)   ussableUI.container.content = null; // borrar las referencias del contenedor anterior hacia el objeto draggeado
				
					refreshToolTip();
			} 
		}
			
	public override void update(Vector3 tPosition, Vector3 tScale) {
		UUssableContainer refUusableContainer = UGUI.root.getCurrentToolTipOwner() as UUssableContainer;
 				
		// RULE: el tooltip actual es un panel cuyo contenido no es equipment. Este elemento tiene un contenido,  son del mismo tipo  y el tooltip no es este elemento
		if (isEquipment && refUusableContainer && refUusableContainer != this && UGUI.root.toolTipObject != null &&
		 	getContent() != null && refUusableContainer.getContent() != null &&
			!refUusableContainer.isEquipment && refUusableContainer.getContent().getType() == getContent().getType())
			UGUI.root.setToolTipToCompare(this);
		base.update(tPosition, tScale);
		
	} 
	
	public override void refreshToolTip() { 
	
			Item utem = getContent();
			
			if (utem == null) clearToolTip(); 
			else {
			// Tooltip text changes with equipped state, so the flag follows the slot kind before
			// the text is built.
			utem.equipped = isEquipment; 
			toolTip = utem.getToolTipText(); 	}
	
	}
	
	public virtual void clearToolTip() { 
		
		if (acceptedTypes != null && acceptedTypes.Length > 0) {
				UssableTypes _test = acceptedTypes[0];
				
				if (_test == UssableTypes.HELMET) toolTip = "Drag a Helmet here";
				else if (_test == UssableTypes.ARMOR) toolTip = "Drag an Armor here";
				else if (_test == UssableTypes.RING) toolTip = "Drag a Ring here";
				else if (_test == UssableTypes.AMMULET) toolTip = "Drag an Amulet here";
				else if (_test == UssableTypes.BOOTS) toolTip = "Drag a pair of Boots here";
				else if (_test == UssableTypes.WEAPON) toolTip = "Drag a Weapon here";
				else toolTip = "Empty slot";
				
		} else toolTip = "Empty Slot";
					
		// The placeholder hint is passed through TextManager, so every branch above must stay a
		// key that TextManager knows.
		toolTip  = TextManager.Get().Text(toolTip);
	}
		
	}
