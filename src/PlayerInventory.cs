/*
 * Keeps the player's weapons, worn equipment, bag, spells and scrolls in sync with two other
 * views: the UI slot containers of the UInventory singleton, and the character's meshes and base
 * stats. Item changes go through pickupItem, quickEquip, Equip, removeItem or setItems. Most of
 * them then call UUssableLink.updateLinks and refreshEquipmentMeshes, which rebuilds base stats
 * from every equipped piece. The weapon array is indexed by currentWeaponID, and the entry at
 * SPECIAL_WEAPON is the locked main weapon. Actions are ints: CURR_ACTION_CURR_WEAPON means the
 * current weapon and a valid index into spells means that spell.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerInventory : System.Object
{
	[NonSerialized]
	public	static	string	MAINWEAPON_TOOLTIP	= "This is your main weapon. It will level up with you throughout the game. You cannot drop it or sell it. Check back as you level to see how it has gained in power!\n\n";
	
	public	Effect	tempEffect;
	/// <summary>
	/// Three positions, because setWeapon wraps modulo 3. An entry can be null or the punch, and
	/// hasWeaponAt and GetCurrentWeapon both treat those as empty.
	/// </summary>
	public	Weapon[]	weapon;
	/// <summary>
	/// Merged into the main weapon's effect by CheckSetAndAddModifiersToMainWeapon when the level
	/// passed in equals an entry's atLevel.
	/// </summary>
	public	MainWeaponAdditionalModifier[]	mainWeaponAdditionalModifiers;
	/// <summary>
	/// Fallback that GetCurrentWeapon returns when the selected weapon entry is empty. hasWeapon
	/// reports false while it is selected.
	/// </summary>
	public	Weapon	punch;
	public	Helmet	helmet;
	public	Armor	armor;
	public	Boots	boots;
	public	Ring	ring1;
	public	Ring	ring2;
	public	Amulet	amulet;
	/// <summary>
	/// Index i matches uinventory.bag.slots[i]. Occupancy tests differ by method: some require a
	/// non-null guiImage, others a non-empty title.
	/// </summary>
	public	Item[]	bagSlots;
	/// <summary>
	/// Read by the constructor as the starting value of action 2.
	/// </summary>
	public	int	spellIDAtStart;
	public	Spell[]	spells;
	public	int[]	spellIndexesSort;
	/// <summary>
	/// Indexed by casting a ScrollType to int, so the array order must follow the enum order. Each
	/// object must carry a ScrollAtts component.
	/// </summary>
	public	GameObject[]	scrolls;
	
	/// <summary>
	/// Twelve links, built lazily by initializeQuickbar.
	/// </summary>
	private	UssableLink[]	quickbarSlots;
	
	/// <summary>
	/// Holds action IDs: -1 selects the current weapon, and 0 or more selects a spell index.
	/// </summary>
	private	int	currentAction1;
	private	int	currentAction2;
	
	[NonSerialized]
	public	static	string	weaponTooltip	= string.Empty;
	
	[NonSerialized]
	public	static	int	SPECIAL_WEAPON	= 2;
	
	[NonSerialized]
	public	static	int	CURR_ACTION_CURR_WEAPON	= -1;
	
	/// <summary>
	/// Index into weapon. setWeapon keeps it in 0..2, but SetCurrentWeaponID stores any value.
	/// </summary>
	private	int	currentWeaponID;
	
	/// <summary>
	/// Fetched lazily from UInventory.getInstance. The same call registers this inventory with
	/// UInventory.
	/// </summary>
	private	UInventory	uinventory;
	
	
	public	PlayerInventory ()
	{
		// Starts with the main weapon selected, action 1 set to the weapon and action 2 set to
		// spellIDAtStart.
		currentWeaponID = SPECIAL_WEAPON;
		
		SetCurrentAction1(CURR_ACTION_CURR_WEAPON);
		SetCurrentAction2(spellIDAtStart);
	}
	
	public	virtual	UssableLink[]	getQuickbarSlots ()
	{
		return	quickbarSlots;
	}
	
	[NonSerialized]
	public	static	bool	initialized;
	
	/// <summary>
	/// Order matters. Spells and scrolls get their owner first, then the main weapon is locked
	/// before meshes and stats are rebuilt, then the quickbar is created. Needs non-null spells and
	/// scrolls and at least three weapon entries.
	/// </summary>
	public	virtual	void	Initialize (GameObject entityOwner)
	{
		foreach ( Spell q in spells )
		{
			q.Initialize(entityOwner);
		}
		
		foreach (GameObject s in scrolls)
		{
			s.GetComponent<ScrollAtts>().Initialize(entityOwner);
		}
		weapon[SPECIAL_WEAPON].locked = true;
		refreshEquipmentMeshes();
		
		initializeQuickbar();
		initialized = true;
	}
	
	public	virtual	void	initializeQuickbar ()
	{
		// Runs only once. Later calls keep any existing slot assignments. Slot 1 references
		// spells[0], so spells must not be empty.
		if ( quickbarSlots == null )
		{
			quickbarSlots = new UssableLink[12];
			
			for (int i = 0; i < quickbarSlots.Length; i++ )
			{
				quickbarSlots[i] = new UssableLink();
			}
			
			quickbarSlots[0].cmd = 0;
			quickbarSlots[1].cmd = 1;
			quickbarSlots[1].ussableReference = spells[0];
		}
	}
	
	public	virtual	void	toggleWeapon ()
	{
		// Cycles through the positions 0, 1, 2 and back. For example, at 2 it calls setWeapon(3),
		// and 3 % 3 selects position 0.
		setWeapon(currentWeaponID+1);
	}
	
	public	virtual	void	setWeapon (int pos)
	{
		// Negative positions clamp to 0 and larger ones wrap; for example, pos 4 becomes 4 % 3 =
		// 1. Position 0 clears the tooltip, and positions 1 and 2 show the main-weapon text.
		if (pos < 0)	pos = 0;
		currentWeaponID = pos % 3;
		weaponTooltip = (currentWeaponID == 0)	? string.Empty	: TextManager.Get().Text(MAINWEAPON_TOOLTIP);
		refreshUIWeapon();
		refreshEquipmentMeshes();
	}
	
	/// <summary>
	/// Two passes: first count the occupied slots, then fill an array of exactly that size. Both
	/// passes must use the same tests, or the fill overruns the array or leaves trailing nulls.
	/// Only the currently selected weapon is included.
	/// </summary>
	public	virtual	Item[]	getItems ()
	{
		Item[]	items	= null;
		
		int	count	= 0;
		if(hasWeapon())		count++;
		if(hasArmor())		count++;
		if(hasHelmet())		count++;
		if(hasBoots())		count++;
		if(hasRing1())		count++;
		if(hasRing2())		count++;
		if(hasAmulet())		count++;
		
		
		for(int i = 0; i < bagSlots.Length; i++)
			if(bagSlots[i] != null && bagSlots[i].guiImage != null)
				count++;
		
		items = new Item[count];
		count = 0;
		
		if(hasWeapon())		items[count++] = GetCurrentWeapon();
		if(hasArmor())		items[count++] = armor;
		if(hasHelmet())		items[count++] = helmet;
		if(hasBoots())		items[count++] = boots;
		if(hasRing1())		items[count++] = ring1;
		if(hasRing2())		items[count++] = ring2;
		if(hasAmulet())		items[count++] = amulet;
		
		for(int i = 0; i < bagSlots.Length; i++)
			if(bagSlots[i] != null && bagSlots[i].guiImage != null)
				items[count++] = bagSlots[i];
		
		return items;
	}
	
	/// <summary>
	/// Finds the first bag item whose title contains "Health Potion" and reads the points of the
	/// first modifier on its Consumable effect. It then uses up one unit. A stack of 3 drops to 2;
	/// a single unit is removed from both the data and the UI. Returns 0 when there is no potion.
	/// </summary>
	public	virtual	float	getHealthPotion ()
	{
		for(int i = 0; i < bagSlots.Length; i++)
			if(bagSlots[i] != null && bagSlots[i].guiImage != null && !string.IsNullOrEmpty(bagSlots[i].title) && bagSlots[i].title.Contains("Health Potion"))
			{
				float	healthGiven	= (bagSlots[i] as Consumable).effect.modifiers[0].points;
				
				if(bagSlots[i].quantity > 1)
				{
					bagSlots[i].quantity--;
				}
				else
				{
					removeItem(bagSlots[i], RemoveItemFrom.EVERYWHERE);
				}
				
				return	healthGiven;
			}
		
		return	0;
	}
	
	/// <summary>
	/// Counts and fills in two passes like getItems, but includes all three weapon positions. Each
	/// entry records its location and index so that setItems can put items back in the same places.
	/// </summary>
	public	virtual	ItemSlot[]	getItemSlots ()
	{
		ItemSlot[]	ret	= null;
		
		int	count	= 0;
		if(hasWeaponAt(0))		count++;
		if(hasWeaponAt(1))		count++;
		if(hasWeaponAt(2))		count++;
		if(hasArmor())		count++;
		if(hasHelmet())		count++;
		if(hasBoots())		count++;
		if(hasRing1())		count++;
		if(hasRing2())		count++;
		if(hasAmulet())		count++;
		
		
		for(int i = 0; i < bagSlots.Length; i++)
			if(bagSlots[i] != null && bagSlots[i].guiImage != null)
				count++;
		
		ret = new ItemSlot[count];
		count = 0;
		
		if(hasWeaponAt(0))	ret[count++] = new ItemSlot(weapon[0],		ItemLocation.WEAPON,	0);
		if(hasWeaponAt(1))	ret[count++] = new ItemSlot(weapon[1],		ItemLocation.WEAPON,	1);
		if(hasWeaponAt(2))	ret[count++] = new ItemSlot(weapon[2],		ItemLocation.WEAPON,	2);
		if(hasArmor())		ret[count++] = new ItemSlot(armor,			ItemLocation.ARMOR,		0);
		if(hasHelmet())		ret[count++] = new ItemSlot(helmet,			ItemLocation.HELMET,	0);
		if(hasBoots())		ret[count++] = new ItemSlot(boots,			ItemLocation.BOOTS,		0);
		if(hasRing1())		ret[count++] = new ItemSlot(ring1,			ItemLocation.RING1,		0);
		if(hasRing2())		ret[count++] = new ItemSlot(ring2,			ItemLocation.RING2,		1);
		if(hasAmulet())		ret[count++] = new ItemSlot(amulet,			ItemLocation.AMULET,	0);
		
		for(int i = 0; i < bagSlots.Length; i++)
			if(bagSlots[i] != null && bagSlots[i].guiImage != null)
				ret[count++] = new ItemSlot(bagSlots[i],		ItemLocation.BAG,		i);
		
		return ret;
	}
	
	/// <summary>
	/// Empties the bag first but leaves equipped fields alone, so a worn slot keeps its item unless
	/// an entry names that location. The position must fit the bag or weapon array. The main weapon
	/// is locked again because the restored entry may be a different object.
	/// </summary>
	public	virtual	void	setItems (ItemSlot[] items)
	{
		int	i;
		
		for(i = 0; i < bagSlots.Length; i++)
			bagSlots[i] = null;
		
		for(i = 0; i < items.Length; i++)
		{
			ItemSlot item = items[i];
			
			if(item.location == ItemLocation.BAG)
				bagSlots[item.position]	=	item.item;
			else if(item.location == ItemLocation.ARMOR)
				armor					=	(Armor)item.item;
			else if(item.location == ItemLocation.HELMET)
				helmet					=	(Helmet)item.item;
			else if(item.location == ItemLocation.BOOTS)
				boots					=	(Boots)item.item;
			else if(item.location == ItemLocation.RING1)
				ring1					=	(Ring)item.item;
			else if(item.location == ItemLocation.RING2)
				ring2					=	(Ring)item.item;
			else if(item.location == ItemLocation.AMULET)
				amulet					=	(Amulet)item.item;
			else if(item.location == ItemLocation.WEAPON)
				weapon[item.position]	=	(Weapon)item.item;
		}
		weapon[SPECIAL_WEAPON].locked = true;
	}
	
	/// <summary>
	/// Clears all weapon entries but not the armor, rings and other worn pieces. Each item then
	/// goes through pickupItem, which uses a free equipment slot or else the bag.
	/// </summary>
	public	virtual	void	setItemsHARD (Item[] items)
	{
		for (int i = 0; i < weapon.Length; i++)
		{
			weapon[i] = null;
		}
		for(int i = 0; i < items.Length; i++)
		{
			pickupItem(items[i]);
		}
	}
	
	/// <summary>
	/// Clears the weapon UI slot and, when a real weapon is selected, creates a UI element for it.
	/// The punch never gets one. Returns quietly when there is no UInventory instance.
	/// </summary>
	public	virtual	void	refreshUIWeapon ()
	{
		if ( uinventory == null )
		{
			uinventory = UInventory.getInstance();
			UInventory.setPlayerInventory(this);
		}
		
		if(uinventory == null)
			return;
		
		uinventory.weapon.destroyContent();
		
		if(hasWeapon())
		{
			UUssable	weaponUI	= (UUssable)uinventory.weapon.createObject(GetCurrentWeapon().title, typeof(UUssable));
			weaponUI.setItemReference(GetCurrentWeapon());
			
			uinventory.weapon.adquire(weaponUI);
		}
	}
	
	/// <summary>
	/// For each worn piece, the new UI element is created before the slot's old content is
	/// destroyed, and then placed into the slot. Bag slots whose item has no title are skipped, so
	/// their old UI content stays as it is.
	/// </summary>
	public	virtual	void	refreshUInventory ()
	{
		if ( uinventory == null )
		{
			uinventory = UInventory.getInstance();
			UInventory.setPlayerInventory(this);
		}
		
		UUssable	uel	= null;
		
		if(hasArmor())		
		{	uel = (UUssable)uinventory.armor.createObject(armor.title, typeof(UUssable));				uel.setItemReference(armor);				uinventory.armor.destroyContent();				uinventory.armor.adquire(uel);			}
		if(hasWeapon())		
		{	uel = (UUssable)uinventory.weapon.createObject(GetCurrentWeapon().title, typeof(UUssable));			uel.setItemReference(GetCurrentWeapon());	uinventory.weapon.destroyContent();				uinventory.weapon.adquire(uel);		}
		if(hasHelmet())		
		{	uel = (UUssable)uinventory.helmet.createObject(helmet.title, typeof(UUssable));				uel.setItemReference(helmet);				uinventory.helmet.destroyContent();				uinventory.helmet.adquire(uel);			}
		if(hasBoots())		
		{	uel = (UUssable)uinventory.boots.createObject(boots.title, typeof(UUssable));					uel.setItemReference(boots);				uinventory.boots.destroyContent();				uinventory.boots.adquire(uel);			}
		if(hasRing1())		
		{	uel = (UUssable)uinventory.ring1.createObject(ring1.title, typeof(UUssable));					uel.setItemReference(ring1);				uinventory.ring1.destroyContent();				uinventory.ring1.adquire(uel);			}
		if(hasRing2())		
		{	uel = (UUssable)uinventory.ring2.createObject(ring2.title, typeof(UUssable));					uel.setItemReference(ring2);				uinventory.ring2.destroyContent();				uinventory.ring2.adquire(uel);			}
		if(hasAmulet())		
		{	uel = (UUssable)uinventory.amulet.createObject(amulet.title, typeof(UUssable));				uel.setItemReference(amulet);				uinventory.amulet.destroyContent();				uinventory.amulet.adquire(uel);			}
		
		for(int i = 0; i < bagSlots.Length; i++)
		{
			if(bagSlots[i] == null)
				continue;
			if(string.IsNullOrEmpty(bagSlots[i].title) || bagSlots[i].title.Length == 0)
				continue;
			uel = (UUssable)uinventory.bag.slots[i].createObject(bagSlots[i].title, typeof(UUssable));		uel.setItemReference(bagSlots[i]);			uinventory.bag.slots[i].destroyContent();		uinventory.bag.slots[i].adquire(uel);	
		}
		
		UUssableLink.updateLinks();
	}
	
	/// <summary>
	/// Searches the selected weapon, then the worn pieces, then the bag, and returns the first
	/// match by itemID. The bag test does not check the title.
	/// </summary>
	public	virtual	Item	getItem (int itemID)
	{
		if ( uinventory == null )
		{
			uinventory = UInventory.getInstance();
			UInventory.setPlayerInventory(this);
		}
		
		if(hasWeapon() && GetCurrentWeapon().itemID == itemID)	return weapon[currentWeaponID];
		if(hasArmor() && armor.itemID == itemID)				return armor;
		if(hasHelmet() && helmet.itemID == itemID)				return helmet;
		if(hasBoots() && boots.itemID == itemID)				return boots;
		if(hasRing1() && ring1.itemID == itemID)				return ring1;
		if(hasRing2() && ring2.itemID == itemID)				return ring2;
		if(hasAmulet() && amulet.itemID == itemID)				return amulet;
		for(int i = 0; i < bagSlots.Length; i++)
			if(bagSlots[i] != null && bagSlots[i].itemID == itemID)
				return bagSlots[i];
		return null;
	}
	
	/// <summary>
	/// A quantity of -1 means "at least one". Quantities are summed across every matching slot. For
	/// example, stacks of 3 and 2 with quantity 4 give a count of 5, which returns true. The log
	/// receives the full count, or 0/1 in the -1 mode.
	/// </summary>
	public	virtual	bool	hasItem (int itemID, int quantity, QuestLogData log)
	{
		if ( uinventory == null )
		{
			uinventory = UInventory.getInstance();
			UInventory.setPlayerInventory(this);
		}
		
		int	count	= 0;
		
		if(hasWeapon() && GetCurrentWeapon().itemID == itemID)	count += weapon[currentWeaponID].quantity;
		if(hasArmor() && armor.itemID == itemID)				count += armor.quantity;
		if(hasBoots() && boots.itemID == itemID)				count += boots.quantity;
		if(hasHelmet() && helmet.itemID == itemID)				count += helmet.quantity;
		if(hasAmulet() && amulet.itemID == itemID)				count += amulet.quantity;
		if(hasRing1() && ring1.itemID == itemID)				count += ring1.quantity;
		if(hasRing2() && ring2.itemID == itemID)				count += ring2.quantity;
		for(int i = 0; i < bagSlots.Length; i++)
			if(bagSlots[i] != null && bagSlots[i].itemID == itemID)
				count += bagSlots[i].quantity;
		
		if(log != null)
		{
			log.itemsCount = quantity != -1	? count	: (count > 0	? 1 : 0);
		}
		
		return ( count > 0 && quantity == -1 ) || ( quantity != -1 && count >= quantity );
	}
	
	public	virtual	bool	hasItem (int itemID, QuestLogData log)
	{
		return	hasItem(itemID, -1, log);
	}
	
	/// <summary>
	/// Overwrites bag slot at without any check and places no UI element. It only updates the
	/// links.
	/// </summary>
	public	virtual	void	addItem (Item item, int at)
	{
		bagSlots[at] = item;
		UUssableLink.updateLinks();
	}
	
	/// <summary>
	/// Acts only on the first match from getItem. For example, a stack of 5 with quantity 2 leaves
	/// 3, while a quantity of 5 or more removes the item. Any leftover quantity is not taken from
	/// other stacks.
	/// </summary>
	public	virtual	void	removeItem (int UId, int quantity)
	{
		Item	item	= getItem(UId);
		if(item != null)
			if(item.quantity <= quantity)
				removeItem(item, RemoveItemFrom.EVERYWHERE);
			else
				item.quantity -= quantity;
	}
	
	/// <summary>
	/// removeFrom is a bit mask. PLAYER clears the data field and UI destroys the slot's content,
	/// and both can be set. The item is matched by identity, and the first matching worn field
	/// wins. The weapon branch checks only the selected weapon. The bag branch checks every slot,
	/// so the same object held in several slots is cleared from all of them.
	/// </summary>
	public	virtual	void	removeItem (Item item, RemoveItemFrom removeFrom)
	{
		if ( uinventory == null )
		{
			uinventory = UInventory.getInstance();
			UInventory.setPlayerInventory(this);
		}
		
		if(item == null)
			return;
		
		if(armor == item)
		{
			if((removeFrom & RemoveItemFrom.PLAYER) != 0)
				armor = null;
			if((removeFrom & RemoveItemFrom.UI) != 0)
				uinventory.armor.destroyContent();
		}
		else if(helmet == item)
		{
			if((removeFrom & RemoveItemFrom.PLAYER) != 0)
				helmet = null;
			if((removeFrom & RemoveItemFrom.UI) != 0)
				uinventory.helmet.destroyContent();
		}
		else if(boots == item)
		{
			// The boots branch also writes each step to the debug log.
			Debug.Log("removeFrom: " + removeFrom);
			if((removeFrom & RemoveItemFrom.PLAYER) != 0)
			{
				boots = null;
				Debug.Log("remove boots");
			}
			if((removeFrom & RemoveItemFrom.UI) != 0)
			{
				uinventory.boots.destroyContent();
				Debug.Log("remove ui boots");
			}
		}
		else if(GetCurrentWeapon() == item)
		{
			if((removeFrom & RemoveItemFrom.PLAYER) != 0)
				weapon[currentWeaponID] = null;
			if((removeFrom & RemoveItemFrom.UI) != 0)
				uinventory.weapon.destroyContent();
		}
		else if(ring1 == item)
		{
			if((removeFrom & RemoveItemFrom.PLAYER) != 0)
				ring1 = null;
			if((removeFrom & RemoveItemFrom.UI) != 0)
				uinventory.ring1.destroyContent();
		}
		else if(ring2 == item)
		{
			if((removeFrom & RemoveItemFrom.PLAYER) != 0)
				ring2 = null;
			if((removeFrom & RemoveItemFrom.UI) != 0)
				uinventory.ring2.content.destroy();
		}
		else if(amulet == item)
		{
			if((removeFrom & RemoveItemFrom.PLAYER) != 0)
				amulet = null;
			if((removeFrom & RemoveItemFrom.UI) != 0)
				uinventory.amulet.destroyContent();
		}
		else
		{
			for(int i = 0; i < bagSlots.Length; i++)
			{
				if((removeFrom & RemoveItemFrom.PLAYER) != 0 && bagSlots[i] == item)
					bagSlots[i] = null;
				if((removeFrom & RemoveItemFrom.UI) != 0 && object.Equals(uinventory.bag.slots[i].getContent(), item))
					uinventory.bag.slots[i].destroyContent();
			}
		}
		
		// Runs after every branch, so the stats always drop the removed piece.
		UUssableLink.updateLinks();
		refreshEquipmentMeshes();
	}
	
	public	virtual	void	setDefaultEquipmentMeshes ()
	{
		// Returns silently unless the whole chain from player to CharacterAnimator, animator and
		// CharacterEquiper exists.
		GameObject	player	= PlayerController.getPlayer();
		if(!player)
			return;
		if(!player.GetComponent<CharacterAnimator>())
			return;
		if(!player.GetComponent<CharacterAnimator>().getAnimator())
			return;
		CharacterEquiper	equiper = player.GetComponent<CharacterAnimator>().getAnimator().GetComponentInChildren<CharacterEquiper>();
		if(!equiper)
			return;
		
		equiper.setDefault();
	}
	
	/// <summary>
	/// Uses the same guard chain as setDefaultEquipmentMeshes. It sets each mesh from the worn
	/// piece, or mesh 0 when the slot is empty. Base stats are rebuilt from scratch, so repeated
	/// calls never stack modifiers.
	/// </summary>
	public	virtual	void	refreshEquipmentMeshes ()
	{
		GameObject	player	= PlayerController.getPlayer();
		if(!player)
			return;
		if(!player.GetComponent<CharacterAnimator>())
			return;
		if(!player.GetComponent<CharacterAnimator>().getAnimator())
			return;
		CharacterEquiper	equiper = player.GetComponent<CharacterAnimator>().getAnimator().GetComponentInChildren<CharacterEquiper>();
		if(!equiper)
			return;
		
		Character	player_comp = player.GetComponent<PlayerController>().components;
		
		// Starts each call from a fresh CharStats, then adds the modifiers of the helmet, armor,
		// boots, rings, amulet and weapon one by one.
		CharStats	newBaseStats = new CharStats();
		
		if(hasHelmet())
		{
			equiper.setFace(helmet.meshID);
			newBaseStats.AddFromModifiers(player_comp, helmet.modifiers);
		}
		else
			equiper.setFace(0);
		
		if(hasArmor())
		{
			equiper.setTorso(armor.meshID);
			newBaseStats.AddFromModifiers(player_comp, armor.modifiers);
		}
		else
			equiper.setTorso(0);
		
		if(hasBoots())
		{
			equiper.setLegs(boots.meshID);
			newBaseStats.AddFromModifiers(player_comp, boots.modifiers);
		}
		else
			equiper.setLegs(0);
		
		if(hasRing1())		newBaseStats.AddFromModifiers(player_comp, ring1.modifiers);
		if(hasRing2())		newBaseStats.AddFromModifiers(player_comp, ring2.modifiers);
		if(hasAmulet())		newBaseStats.AddFromModifiers(player_comp, amulet.modifiers);
		
		WeaponAuras	originalWeaponAuras = player.GetComponent<CharacterAnimator>().getAnimator().GetComponentInChildren<WeaponAuras>();
		// The equiper's clone, when it has one, mirrors every aura change made on the original.
		WeaponAuras	cloneWeaponAuras = !equiper.hasClone()	? null	: equiper.getClone().transform.GetComponentInChildren<WeaponAuras>();
		
		// All auras are switched off first so the previous weapon's aura does not remain. Several
		// damage types can then be on together.
		originalWeaponAuras.TurnOffAllParticleSystems();
		if (cloneWeaponAuras != null)
			cloneWeaponAuras.TurnOffAllParticleSystems();
		
		if(hasWeapon())
		{
			equiper.setWeapon(GetCurrentWeapon().meshID);
			newBaseStats.AddFromModifiers(player_comp, GetCurrentWeapon().modifiers);
			
			if ( GetCurrentWeapon().effect.HasModifier(ModifierType.DAMAGE_FIRE) )
			{
				originalWeaponAuras.TurnOnFireParticleSystems(equiper.getWeapon());
				if (cloneWeaponAuras != null)
					cloneWeaponAuras.TurnOnFireParticleSystems(equiper.getWeaponClone());
			}
			
			if ( GetCurrentWeapon().effect.HasModifier(ModifierType.DAMAGE_ICE) )
			{
				originalWeaponAuras.TurnOnIceParticleSystems(equiper.getWeapon());
				if (cloneWeaponAuras != null)
					cloneWeaponAuras.TurnOnIceParticleSystems(equiper.getWeaponClone());
			}
			
			if ( GetCurrentWeapon().effect.HasModifier(ModifierType.DAMAGE_ACID) )
			{
				originalWeaponAuras.TurnOnAcidParticleSystems(equiper.getWeapon());
				if (cloneWeaponAuras != null)
					cloneWeaponAuras.TurnOnAcidParticleSystems(equiper.getWeaponClone());
			}
			
			if ( GetCurrentWeapon().effect.HasModifier(ModifierType.DAMAGE_LIGHTNING) )
			{
				originalWeaponAuras.TurnOnLightningParticleSystems(equiper.getWeapon());
				if (cloneWeaponAuras != null)
					cloneWeaponAuras.TurnOnLightningParticleSystems(equiper.getWeaponClone());
			}
		}
		else
			equiper.setWeapon(0);
		
		// Replaces the character's base stats with the rebuilt set.
		player_comp.SetBaseStats(newBaseStats);
		
		PlayerController.getPlayer().GetComponent<PlayerController>().refreshCustomization();
	}
	
	/// <summary>
	/// Returns false when no equipment slot fits the item's type and restrictions, or when the slot
	/// holds a locked item such as the main weapon. Otherwise both items leave the player data, the
	/// new UI goes into the slot, and the previous item moves to a bag slot.
	/// </summary>
	public	virtual	bool	quickEquip (Equipment equipment)
	{
		UDraggableButton	equipped	= null;
		UUssableContainer	movedToBag	= null;
		
		UUssableContainer	equipmentSlot = findSuitableEquipmentSlotForItem(equipment);
		
		if(equipmentSlot == null)
			return false;
		
		equipped	= equipmentSlot.content;
		
		if(equipped && equipped.getReference().locked == true)
			return false;
		
		if(equipped != null)
			removeItem(equipped.getReference(), RemoveItemFrom.PLAYER);
		
		removeItem(equipment, RemoveItemFrom.PLAYER);
		
		equipmentSlot.adquire(equipment.getUI());
		
		if(equipped != null)
		{
			movedToBag	= findSuitableBagSlotForItem(equipped.getReference());
			
			// With no bag slot available, the inventory-full notice is shown and false is
			// returned.
			if(movedToBag == null)
			{
				UNoticeInventoryFull.show();
				Debug.LogError("Es posible que el inventory este full, no hay lugar para el item, debería tirarlo.");
				return false;
			}
			else
			{
				movedToBag.adquire(equipped);
				equipmentSlot.adquire(equipment.getUI());
			}
		}
		
		UUssableLink.updateLinks();
		refreshEquipmentMeshes();
		
		return	true;
	}
	
	/// <summary>
	/// Takes the first bag slot that is null or untitled; when there is none, nothing changes.
	/// Otherwise the item is stored there and its UI is moved in. Then whichever worn field or
	/// selected weapon entry held it is cleared.
	/// </summary>
	public	virtual	void	sendEquipmentToBag (Equipment equipment)
	{
		int	dest = -1;
		for(int i = 0; i < bagSlots.Length; i++)
		{
			if(bagSlots[i] == null || bagSlots[i].title == null || bagSlots[i].title.Length == 0)
			{
				dest = i;
				break;
			}
		}
		
		if(dest == -1)
			return;
		
		bagSlots[dest] = equipment;
		uinventory.bag.slots[dest].adquire(equipment.getUI());
		
		if(equipment == armor)		armor	= null;
		else if(equipment == helmet)	helmet	= null;
		else if(equipment == boots)	boots	= null;
		else if(equipment == ring1)	ring1	= null;
		else if(equipment == ring2)	ring2	= null;
		else if(equipment == amulet)	amulet	= null;
		else if(equipment == weapon[currentWeaponID])	weapon[currentWeaponID]	= null;
	}
	
	/// <summary>
	/// Static route to the inventory held by the player's PlayerController components.
	/// </summary>
	public	static	PlayerInventory	getInventory ()
	{
		return	PlayerController.getPlayer().GetComponent<PlayerController>().components.inventory;
	}
	
	/// <summary>
	/// A position counts as holding a weapon only if its entry is non-null, is not the punch, has a
	/// non-empty title and has a meshID other than -1.
	/// </summary>
	public	virtual	bool	hasWeaponAt (int index)
	{
		if(weapon[index] == punch)			return false;
		else if(weapon[index] == null)			return false;
		else if(weapon[index].title == null)		return false;
		else if(weapon[index].title.Length == 0)	return false;
		else if(weapon[index].meshID == -1)			return false;
		else							return true;
	}
	
	/// <summary>
	/// GetCurrentWeapon returns the punch for an empty position, so the punch test is what reports
	/// the empty case.
	/// </summary>
	public	virtual	bool	hasWeapon ()
	{
		if(GetCurrentWeapon() == punch)			return false;
		else if(GetCurrentWeapon() == null)			return false;
		else if(GetCurrentWeapon().title == null)		return false;
		else if(GetCurrentWeapon().title.Length == 0)	return false;
		else if(GetCurrentWeapon().meshID == -1)			return false;
		else							return true;
	}
	/// <summary>
	/// A worn piece with an empty title or meshID -1 counts as not equipped. The same rule applies
	/// to every slot below.
	/// </summary>
	public	virtual	bool	hasArmor ()
	{
		if(armor == null)			return false;
		if(string.IsNullOrEmpty(armor.title))		return false;
		else if(armor.title.Length == 0)	return false;
		else if(armor.meshID == -1)			return false;
		else							return true;
	}
	public	virtual	bool	hasHelmet ()
	{
		if(helmet == null)			return false;
		if(string.IsNullOrEmpty(helmet.title))		return false;
		else if(helmet.title.Length == 0)	return false;
		else if(helmet.meshID == -1)			return false;
		else							return true;
	}
	public	virtual	bool	hasBoots ()
	{
		if(boots == null)			return false;
		if(string.IsNullOrEmpty(boots.title))		return false;
		else if(boots.title.Length == 0)	return false;
		else if(boots.meshID == -1)			return false;
		else							return true;
	}
	public	virtual	bool	hasRing1 ()
	{
		if(ring1 == null)			return false;
		if(string.IsNullOrEmpty(ring1.title))		return false;
		else if(ring1.title.Length == 0)	return false;
		else if(ring1.meshID == -1)			return false;
		else							return true;
	}
	public	virtual	bool	hasRing2 ()
	{
		if(ring2 == null)			return false;
		if(string.IsNullOrEmpty(ring2.title))		return false;
		else if(ring2.title.Length == 0)	return false;
		else if(ring2.meshID == -1)			return false;
		else							return true;
	}
	public	virtual	bool	hasAmulet ()
	{
		if(amulet == null)			return false;
		if(string.IsNullOrEmpty(amulet.title))		return false;
		else if(amulet.title.Length == 0)	return false;
		else if(amulet.meshID == -1)			return false;
		else							return true;
	}
	
	
	/// <summary>
	/// Delegates to PlayerController and always returns true.
	/// </summary>
	public	virtual	bool	giveGold (int quantity)
	{
		PlayerController.getPlayer().GetComponent<PlayerController>().giveGold(quantity);
		return	true;
	}
	
	public	virtual	int	availableGold ()
	{
		return	PlayerController.getPlayer().GetComponent<PlayerController>().components.gold;
	}
	
	/// <summary>
	/// Gold never takes a slot: it is reported and added to the gold counter. Any other item goes
	/// into a free equipment slot or else the bag. It gets a UI element created under UGUI.root,
	/// and the item and its UI reference each other. With no room, the full notice is shown and
	/// false is returned.
	/// </summary>
	public	virtual	bool	pickupItem (Item item)
	{
		if ( uinventory == null )
		{
			uinventory = UInventory.getInstance();
			UInventory.setPlayerInventory(this);
		}
		
		bool	result	= true;
		
		if(item.getType() == UssableTypes.GOLD)
		{
			PlayerController.getPlayer().GetComponent<PlayerController>().gameReport.PickupGold(item.quantity);
			result	= giveGold(item.quantity);
		}
		else
		{
			UUssableContainer	uiSlot	= null;
			
			uiSlot = findSuitableSlotForItem(item);
			
			if(uiSlot == null)
			{
				UNoticeInventoryFull.show();
				return	false;
			}
			else
			{
				result = true;
				
				UUssable	ui	= (UUssable)UGUI.root.createObject(item.title, typeof(UUssable));
				ui.setItemReference(item);
				item.setUIReference(ui);
				
				uiSlot.adquire(ui);
			}
			
			UUssableLink.updateLinks();
			refreshEquipmentMeshes();
		}
		
		return	result;
	}
	/// <summary>
	/// Clears no field. It only rebuilds meshes and stats from the current fields.
	/// </summary>
	public	virtual	void	Unequip (Equipment item)
	{
		refreshEquipmentMeshes();
	}
	/// <summary>
	/// Assigns the item to a field by its type. A ring goes to ring2 only when its UI parent is
	/// named "Ring2"; otherwise it goes to ring1. Types with no branch change nothing but still
	/// return true.
	/// </summary>
	public	virtual	bool	Equip (Equipment item)
	{
		GameObject	player	= PlayerController.getPlayer();
		
		if(item.getType() == UssableTypes.ARMOR)
		{
			armor = (Armor)item;
		}
		else if(item.getType() == UssableTypes.HELMET)
		{
			helmet = (Helmet)item;
		}
		else if(item.getType() == UssableTypes.BOOTS)
		{
			boots = (Boots)item;
		}
		else if(item.getType() == UssableTypes.RING)
		{
			if(item.getUI().parent.getName() == "Ring2")
				ring2 = (Ring)item;
			else
				ring1 = (Ring)item;
		}
		else if(item.getType() == UssableTypes.AMMULET)
		{
			amulet = (Amulet)item;
		}
		else if(item.getType() == UssableTypes.WEAPON)
		{
			// While the main-weapon position is selected, only the weapon already there is
			// accepted, so the locked main weapon cannot be replaced.
			if(currentWeaponID == SPECIAL_WEAPON && GetCurrentWeapon() != item)
				return	false;
			
			weapon[currentWeaponID] = (Weapon)item;
		}
		
		refreshEquipmentMeshes();
		return	true;
	}
	
	/// <summary>
	/// The equipment slot is used only while it is empty. Otherwise the bag search decides, and it
	/// may return null.
	/// </summary>
	public	virtual	UUssableContainer	findSuitableSlotForItem (Item item)
	{
		UUssableContainer	slot	= findSuitableEquipmentSlotForItem(item);
		return (slot && slot.getContent() == null) ? slot : findSuitableBagSlotForItem(item);
	}
	
	/// <summary>
	/// Each slot's IsPlayerRestrictionOK must accept the item. A ring goes to ring1 when ring1 is
	/// empty, and to ring2 otherwise even if ring2 is occupied. Returns null for any other type or
	/// a failed restriction.
	/// </summary>
	public	virtual	UUssableContainer	findSuitableEquipmentSlotForItem (Item item)
	{
		if(item.getType() == UssableTypes.WEAPON && uinventory.weapon.IsPlayerRestrictionOK(item))
			return uinventory.weapon;
		else if(item.getType() == UssableTypes.ARMOR && uinventory.armor.IsPlayerRestrictionOK(item))
			return uinventory.armor;
		else if(item.getType() == UssableTypes.HELMET && uinventory.helmet.IsPlayerRestrictionOK(item))
			return uinventory.helmet;
		else if(item.getType() == UssableTypes.BOOTS && uinventory.boots.IsPlayerRestrictionOK(item))
			return uinventory.boots;
		else if(item.getType() == UssableTypes.RING)
		{
			if(!hasRing1() && uinventory.ring1.IsPlayerRestrictionOK(item))
				return uinventory.ring1;
			else if(uinventory.ring2.IsPlayerRestrictionOK(item))
				return uinventory.ring2;
		}
		else if(item.getType() == UssableTypes.AMMULET && uinventory.amulet.IsPlayerRestrictionOK(item))
			return uinventory.amulet;
		return null;
	}
	
	public	virtual	UUssableContainer	findSuitableBagSlotForItem (Item item)
	{
		int	i = 0;
		// Stackable items first look for an occupied slot with the same title and iconID, so two
		// matching potions share one slot. Otherwise the first untitled or null slot is used, and
		// null means the bag is full.
		for(; i < bagSlots.Length && item.stackable; i++)
			if(bagSlots[i] != null
				&& bagSlots[i].title != null
				&& bagSlots[i].title == item.title
				&& bagSlots[i].iconID == item.iconID)
					return uinventory.bag.slots[i];
		
		for(i = 0; i < bagSlots.Length; i++)
			if(bagSlots[i] == null
				|| bagSlots[i].title == null
				|| bagSlots[i].title.Length == 0)
					return uinventory.bag.slots[i];
		
		return null;
	}
	
	
	
	/// <summary>
	/// Keeps one action of each kind. For example, with action1 = -1 and action2 = 3, passing 5
	/// makes action2 = -1 and action1 = 5, because 5 and 3 are both spells.
	/// </summary>
	public	virtual	void	SetCurrentAction1WithChecking (int newAction)
	{
		if ( ActionsAreTheSameType(newAction, currentAction2) )
		{
			SetCurrentAction2(currentAction1);
		}
		
		SetCurrentAction1(newAction);
	}
	public	virtual	void	SetCurrentAction2WithChecking (int newAction)
	{
		if ( ActionsAreTheSameType(newAction, currentAction1) )
		{
			SetCurrentAction1(currentAction2);
		}
		
		SetCurrentAction2(newAction);
	}
	
	
	/// <summary>
	/// There are only two categories: the weapon sentinel and everything else. Any two IDs other
	/// than -1 count as the same type, even if they are out of range.
	/// </summary>
	public	virtual	bool	ActionsAreTheSameType (int actionA, int actionB)
	{
		if ( actionA == CURR_ACTION_CURR_WEAPON )
		{
			if ( actionB == CURR_ACTION_CURR_WEAPON )
			{
				return	true;
			}
		}
		else
		{
			if ( actionB != CURR_ACTION_CURR_WEAPON )
			{
				return	true;
			}
		}
		
		return	false;
	}
	
	public	virtual	void	SetCurrentAction1 (int action)
	{
		currentAction1	= action;
	}
	
	
	public	virtual	void	SetCurrentAction2 (int action)
	{
		currentAction2	= action;
	}
	
	public	virtual	int	GetCurrentActionID (bool action1)
	{
		return	action1	? currentAction1	: currentAction2;
	}
	
	
	public	virtual	bool	ActionIsASpell (int actionID)
	{
		// True only for valid spell indexes, so -1 and out-of-range IDs are false.
		return	actionID >= 0 && actionID < spells.Length;
	}
	
	public	virtual	bool	ActionIsTheCurrentWeapon (int actionID)
	{
		return	actionID == CURR_ACTION_CURR_WEAPON;
	}
	
	
	/// <summary>
	/// A spell uses its own flag. Any other ID is treated as the weapon, which needs to move close
	/// to the target unless its effect style is COLLIDER or LOCALICED.
	/// </summary>
	public	virtual	bool	ActionToCastCloseToTarget (int actionID)
	{
		if ( ActionIsASpell(actionID) )
		{
			return	spells[actionID].gotoToTargetToCast;
		}
		else
		{
			return	GetCurrentWeapon().effect.style != EffectStyle.COLLIDER
				&&	GetCurrentWeapon().effect.style != EffectStyle.LOCALICED;
		}
	}
	
	/// <summary>
	/// Returns null, and writes a console warning, for an ID that is neither the weapon sentinel
	/// nor a valid spell index.
	/// </summary>
	public	virtual	Effect	GetCurrentAction (int actionID)
	{
		if ( actionID == CURR_ACTION_CURR_WEAPON )
		{
			return	GetCurrentWeapon().effect;
		}
		else if ( ActionIsASpell(actionID) )
		{
			return	spells[actionID].effect;
		}
		
		Console.WriteLine("WARNING! Trying to get a wrong action type (" +actionID+ ")");
		return	null;
	}
	
	/// <summary>
	/// Only spells are checked against mana. Every other ID passes.
	/// </summary>
	public	virtual	bool	EnoughManaToCastAction (int actionID, float mana)
	{
		if ( ActionIsASpell(actionID) )
		{
			return	spells[actionID].EnoughManaToCast(mana);
		}
		else
		{
			return	true;
		}
	}
	
	public	virtual	string	GetSpellAnimation (int spellID)
	{
		// This accessor and the spell accessors below index spells directly, so an out-of-range ID
		// throws.
		return	spells[spellID].anim;
	}
	
	public	virtual	float	GetSpellTimeToDropEffect (int spellID)
	{
		return	spells[spellID].timeToDropEffect;
	}
	
	public	virtual	Effect	GetSpellEffect (int spellID)
	{
		return	spells[spellID].effect;
	}
	
	public	virtual	void	SpellMsgSpellStarts (GameObject entityOwner, int spellID)
	{
		spells[spellID].ReceiveMessageSpellStarts(entityOwner);
	}
	
	public	virtual	void	SpellMsgEffectApplies (GameObject entityOwner, int spellID)
	{
		spells[spellID].ReceiveMessageEffectApplies(entityOwner);
	}
	
	public	virtual	void	SpellMsgAnimEnds (GameObject entityOwner, int spellID)
	{
		spells[spellID].ReceiveMessageAnimEnds(entityOwner);
	}
	
	public	virtual	void	IncreaseSpellLevel (int spellID)
	{
		// After leveling, the whole spells array is passed to the achievement check.
		spells[spellID].IncreaseLevel();
		
		AchievementController.GetInstance().TriggerPowerpuffGamer(spells);
	}
	
	public	virtual	int	GetSpellLevel (int spellID)
	{
		return	spells[spellID].GetLevel();
	}
	
	public	virtual	int	GetSpellManaCost (int spellID)
	{
		// The cast truncates; for example, a cost of 12.7 returns 12.
		return	(int)spells[spellID].manaCost;
	}
	
	public	virtual	bool	SpellHasBeenLearned (int spellID)
	{
		return	spells[spellID].HasBeenLearned();
	}
	
	public	virtual	bool	SpellUsesCharacterAttributes (int spellID)
	{
		return	spells[spellID].useCharacterAttributes;
	}
	
	public	virtual	bool	SpellUsesCurrentWeaponModifiers (int spellID)
	{
		return	spells[spellID].useCurrentWeaponModifiers;
	}
	
	public	virtual	void	ScrollMsgSpellStarts (GameObject entityOwner, ScrollType scrollType)
	{
		// The scroll methods route to the spell carried by the ScrollAtts of the scroll object
		// that matches the ScrollType.
		GetScrollSpell(scrollType).ReceiveMessageSpellStarts(entityOwner);
	}
	
	public	virtual	void	ScrollMsgEffectApplies (GameObject entityOwner, ScrollType scrollType)
	{
		GetScrollSpell(scrollType).ReceiveMessageEffectApplies(entityOwner);
	}
	
	public	virtual	void	ScrollMsgAnimEnds (GameObject entityOwner, ScrollType scrollType)
	{
		GetScrollSpell(scrollType).ReceiveMessageAnimEnds(entityOwner);
	}
	
	public	virtual	bool	ScrollUsesCharacterAttributes (ScrollType scrollType)
	{
		return	GetScrollSpell(scrollType).useCharacterAttributes;
	}
	
	public	virtual	bool	ScrollUsesCurrentWeaponModifiers (ScrollType scrollType)
	{
		return	GetScrollSpell(scrollType).useCurrentWeaponModifiers;
	}
	
	public	virtual	ScrollAtts	GetScroll (ScrollType scrollType)
	{
		return	scrolls[(int)scrollType].GetComponent<ScrollAtts>();
	}
	
	public	virtual	Spell	GetScrollSpell (ScrollType scrollType)
	{
		return	GetScroll(scrollType).spell;
	}
	
	public	virtual	string	GetScrollSpellAnimation (ScrollType scrollType)
	{
		return	GetScrollSpell(scrollType).anim;
	}
	
	public	virtual	float	GetScrollSpellTimeToDropEffect (ScrollType scrollType)
	{
		return	GetScrollSpell(scrollType).timeToDropEffect;
	}
	
	public	virtual	void	SetCurrentWeaponID (int newID)
	{
		// Stores the ID without range checks or UI and mesh refresh, unlike setWeapon.
		currentWeaponID = newID;
	}
	
	
	public	virtual	int	GetCurrentWeaponID ()
	{
		return	currentWeaponID;
	}
	
	
	public	virtual	Weapon	GetCurrentWeapon ()
	{
		// Any of these conditions treats the selected position as empty and falls back to the
		// punch. It returns null, with a log line, only when the punch is also null.
		if ( weapon == null
			|| weapon.Length <= 0
			|| weapon[currentWeaponID] == null
			|| weapon[currentWeaponID] == punch
			|| weapon[currentWeaponID].title == null
			|| weapon[currentWeaponID].title.Length <= 0
			|| weapon[currentWeaponID].title == string.Empty
			|| weapon[currentWeaponID].meshID == -1 )
		{
			if(punch == null)
			{
				Debug.Log("WARNING! Trying to get an empty weapon");
				return	null;
			}
			return	punch;
		}
		
		return	weapon[currentWeaponID];
	}
	
	
	/// <summary>
	/// Devaluates every non-null item: all three weapon entries, every worn piece and every bag
	/// slot, before the map-change handler runs.
	/// </summary>
	public	virtual	void	ReceiveMessageGotoToMap (eMapType mapType, int mapId)
	{
		for (int i = 0; i < weapon.Length; i++)
		{
			if ( weapon[i] != null )
			{
				weapon[i].devaluate();
			}
		}
		if(helmet != null) helmet.devaluate();
		if(armor != null) armor.devaluate();
		if(boots != null) boots.devaluate();
		if(ring1 != null) ring1.devaluate();
		if(ring2 != null) ring2.devaluate();
		if(amulet != null) amulet.devaluate();
		
		for (int i = 0; i < bagSlots.Length; i++)
		{
			if ( bagSlots[i] != null )
			{
				bagSlots[i].devaluate();
			}
		}
		
		ReceiveMessageChangeMap();
	}
	
	private	void	ReceiveMessageChangeMap ()
	{
		switch (QuestSystem.mapType)
		{
		}
	}
	public	virtual	Weapon	GetMainWeapon ()
	{
		// May return null if the main position is empty.
		return weapon[SPECIAL_WEAPON];
	}
	
	/// <summary>
	/// Only an exact level match applies, so a level that skips past atLevel never merges that
	/// entry. Several entries with the same atLevel each merge, with a mesh and stats refresh after
	/// each one.
	/// </summary>
	public	virtual	void	CheckSetAndAddModifiersToMainWeapon (int currentLevel)
	{
		foreach ( MainWeaponAdditionalModifier mswam in mainWeaponAdditionalModifiers )
		{
			if ( currentLevel == mswam.atLevel )
			{
				if ( GetMainWeapon() != null && mswam != null )
				{
					GetMainWeapon().effect.AddModifierWithMerge(mswam.modifier, false);
					refreshEquipmentMeshes();
				}
			}
		}
	}
}
