/*
 * A quickbar link slot that holds a reference to a Ussable (a spell, an item or the attack
 * reference) rather than the object itself. On its first update, a slot named "slotN" goes into
 * the shared static links array at N-1 and loads its binding from the player's quickbar slots.
 * Activating the slot casts the spell or uses the item. "slot1" and "slot2" instead set the
 * player's current actions and feed fake mouse clicks to EntityManager. Dropping an inventory item
 * on a slot binds a reference to it. updateLink matches items to bag contents by title to show
 * availability and a total count.
 */
using UnityEngine;

[System.Serializable]
public class UUssableLink : UUssableContainer {
	public bool acceptsMainAction = false;
	public UAnimatedTexture emptyAnimation;
	public bool locked;
	[System.NonSerialized]
	private static UUssableLink[] links    = new UUssableLink[12]; // enlaces con el qu7ickbar [6] y con los botones izquierdo [2] /derecho[2];
	private bool linkReady;
	public UAnimatedTexture linkImage = new UAnimatedTexture();
	public Vector3 linkScale;
	public bool linkAvailable;
	private bool  mouseNotUp;
	
	private Ussable ussableReference;
	private bool showQuantityLabel;
	public RichTextLine label;
	
	private int position;
	private int spellID;
	/// <summary>
	/// Registration and the first binding wait for the first update instead of initialize.
	/// </summary>
	private bool startOnUpdate = true;
	
	[System.NonSerialized]
	public static int CONTADOR;
	
	public virtual int getPosition() { return position; }
	public virtual bool isAttack()  { return ussableReference == QuickbarSelect.attackReference; } 
	public virtual Ussable getReference() { return ussableReference; } 
	public virtual int getSpellID() { return spellID; } 
	public virtual UAnimatedTexture getLinkImage() { return linkImage; } 
	public override void refreshToolTip() {
		if (ussableReference != null)  {
			// The attack reference shows the tooltip of the currently equipped weapon.
			if  (ussableReference == QuickbarSelect.attackReference) toolTip =    PlayerInventory.getInventory().GetCurrentWeapon().getToolTipText();
			else  toolTip = ussableReference.getToolTipText(); 
		}
		else toolTip = "Right click to place a Power or Potion for quick use";
	}
	/// <summary>
	/// Returns the spell's index in the inventory's spells, or -1 after logging when it is not
	/// there.
	/// </summary>
	public virtual int getSpellIDOnInventory(Spell spell)  {
		
			int i = 0;
			for (i = 0; i < PlayerInventory.getInventory().spells.Length; i++) if (PlayerInventory.getInventory().spells[i] == spell) return i;
				
				Debug.Log("ERROR: Spell reference didn't match any spell on player inventory");
			return -1;
	
	}

	public override void initialize() { base.initialize(); }
	
	public static UnityScript.Lang.Array getLinks() { return links; }
	
	
	public override void dispatch(string method, object obj) {
		
		// OnKeyAction messages are swallowed. Other events go to the event handler, or up to the
		// parent when it dispatches child events.
		if (method == "OnKeyAction") { return;} 
		if (eventHandler) eventHandler.SendMessage(method, obj, SendMessageOptions.DontRequireReceiver);
		else if (parent.dispatchChildEvents) parent.dispatch(method,obj);
		
	}
	
	public override void  OnKeyAction()    {	OnAction(false); }
	public virtual void  OnClick()	{		OnAction(true);		}
	
	public virtual void OnAction(bool mouseClick)		
	{
		
			 PlayerController playerController; 

			// The attack slots act through the fake clicks set in update, so they return here
			// without touching linkReady.
			bool attackAction = getName() == "slot1"  || getName() == "slot2";
			if  (attackAction) return;
			
			// S STANDSARD SPELLS
				if ( this.ussableReference is Spell) {
				playerController = PlayerController.getPlayer().GetComponent<PlayerController>();
				
				// Spells are cast whenever a player controller exists, whatever the state of
				// linkReady or linkAvailable.
				if(playerController != null)
				playerController.CastToolbarSpell(ussableReference as Spell, mouseClick);
			}  
			else
				if ( ussableReference != null  && linkReady  && linkAvailable) { 
					// A key press always uses the item; a mouse click uses it only if it allows
					// use from the quickbar.
					bool requirements = ! mouseClick  || ussableReference.ussableFromQuickbar();
					if (requirements) ussableReference.use(); 
				}
			
			// OnDrop clears linkReady, so the first activation after binding an item only re-arms
			// the slot and the second one uses the item.
			linkReady = true;
	 }
	
	
	public virtual void OnRightClick() {
	// A locked slot never opens the quickbar options.
	if (locked) return;
	QuickbarSelect.getInstance().showOptions(this);
	}

	public override void update(Vector3 tPosition, Vector3 tScale) {
	
		if (startOnUpdate) {
			background = emptyAnimation;
			 // "slot3" gives Substring(4) = "3", so position 2.
			 position     = int.Parse( getName().Substring(4))-1;
			links[position] = this;
			UssableLink uLink = PlayerInventory.getInventory().getQuickbarSlots()[position];
			// A quickbar entry with cmd 0 is bound to the attack reference.
			if (uLink.cmd == 0) uLink.ussableReference = QuickbarSelect.attackReference;
			setReference(uLink.ussableReference);
			// Counts slot registrations across all links.
			CONTADOR++;
			startOnUpdate  = false;
		}
		
		
		base.update(tPosition, tScale);
		
		
		// The fake inputs are set once per press; mouseNotUp resets when the button is released or
		// the pointer leaves. fakeShift is set for every slot, while the click flags are set only
		// for slot1 and slot2.
		if (mouseOver   && mouseLDown ) {
			if (!mouseNotUp) {
				mouseNotUp	= true ;	
				if (getName() == "slot1" )  EntityManager.fakeLClick = true;
				if (getName() == "slot2" )  EntityManager.fakeRClick = true;
				EntityManager.fakeShift = true;
			}
		} else mouseNotUp = false; 
		
		
		updateLink();
		emptyAnimation.update();
				
		
	}
	
	public virtual void updateLink()
	{
		
	// An empty string is ignored by setText, so this only hides the quantity label.
	if (ussableReference == null) setText(string.Empty);
		
		else if (ussableReference == QuickbarSelect.attackReference)  linkAvailable = true;
		
		else if (ussableReference is Item) {
			
			Item[] d = PlayerInventory.getInventory().bagSlots;
			int totalitems = 0;
			Item itemoncontainer = null;

			
			int dd = 0;
			// Sums the quantities of every bag item with the same title, and the last match
			// becomes the reference. Stacks of 3 and 2 show "x5".
			for ( dd = 0; dd < d.Length; dd++){
			if (d[dd]  == null || d[dd].title==string.Empty){ continue; }
			// found
			if (d[dd].title == ussableReference.title) {
				itemoncontainer = d[dd];
				totalitems +=  itemoncontainer.quantity;
			}
		}
			
			if(itemoncontainer != null) {
				ussableReference = itemoncontainer;
				linkAvailable =true;
				// A total of exactly 1 shows no count.
				if (totalitems > 1) setText("x"+ totalitems); else setText(string.Empty);
			} else {linkAvailable = false; setText(string.Empty);}
			

			
		}
		
		
	}
	/// <summary>
	/// Refreshes every registered link; empty positions in the array are skipped.
	/// </summary>
	public static void updateLinks() {
	
		for (int i = 0; i < links.Length; i++) {
			if (links[i] != null) links[i].updateLink();
		
		}
	}
	
	/// <summary>
	/// Returns the first registered slot, in position order, that is empty and accepts the type, or
	/// null.
	/// </summary>
	public static UUssableLink findEmptyLinkForItemType(UssableTypes utype) {

		for (int i = 0; i < links.Length; i++) 
			{ if (links[i] != null && links[i].ussableReference == null && links[i].acceptType(utype)) return links[i]; }	  
			
			return null;
	}
	
	
	public override void OnDrop(UGUIObject uobj) {
		if (!(uobj is UUssable)) return;
		bool acceptedType = false;
		UUssable ussableUI = uobj as UUssable; // referencia de la ui del objeto
		UUssableContainer fromContainer = ussableUI.container as UUssableContainer;
		
		// With no accepted types, anything not rejected passes; a first accepted type of ANY
		// passes everything.
		if (acceptedTypes.Length == 0) acceptedType = System.Array.IndexOf(rejectedTypes, ussableUI.getType()) < 0;
		else if (acceptedTypes[0] != UssableTypes.ANY) {
			int i = 0;
			 for (i = 0; i < acceptedTypes.Length; i++) if(ussableUI.getType() == acceptedTypes[i]) { acceptedType = true; break; } 
		    for (i = 0; i < rejectedTypes.Length; i++) if(ussableUI.getType() == rejectedTypes[i]) { acceptedType = false; break; } 
		}
		else acceptedType = true;
		
		// rejectDrop(true) runs for accepted and refused drops alike; the slot only records a
		// reference through setReference.
		UUssableContainer.rejectDrop(true);
		
		// Items coming from a shop container are never bound.
		if (!acceptedType || fromContainer.ownerType == OwnerType.SHOP) return;
	
		QuestSystem.firstQuickbar = true;
		setReference(ussableUI.itemReference);
		// Makes the next activation only re-arm the slot (see OnAction).
		linkReady = false;
			
	}
	
	public virtual void setReference(Ussable ussable) {
		ussableReference = ussable;
		// slot1 and slot2 set action 1 or 2: the attack reference selects the current weapon, and
		// anything else is cast to Spell and passed as its inventory index.
		if (getName() == "slot1") { 
		
				if (ussableReference == QuickbarSelect.attackReference ) PlayerInventory.getInventory().SetCurrentAction1(PlayerInventory.CURR_ACTION_CURR_WEAPON);
			else PlayerInventory.getInventory().SetCurrentAction1(getSpellIDOnInventory((Spell)ussableReference));
			linkAvailable = true;
		}
		else if(getName() == "slot2")  {
		if (ussableReference == QuickbarSelect.attackReference ) PlayerInventory.getInventory().SetCurrentAction2(PlayerInventory.CURR_ACTION_CURR_WEAPON);
			else PlayerInventory.getInventory().SetCurrentAction2(getSpellIDOnInventory((Spell)ussableReference));
			linkAvailable = true;
		
		}
		 
		else if (ussable is Item) {
			// Items clear spellID to -1. A spell reaches the check below even in slot1 or slot2,
			// because that check is a separate if.
			spellID = -1;
		}
		
		
		// Stores the spell's inventory index, or keeps the old spellID if it is not found, and
		// clears the count text.
		if (ussable is Spell) {
			Spell[] spells = PlayerInventory.getInventory().spells;
			for (int j = 0; j < spells.Length; j++) if (ussable == spells[j]) { spellID = j; break; }
			setText(string.Empty);
			linkAvailable = true;
		}
		// Every link is refreshed because the new binding can change the shared counts.
		updateLinks();
		}
	
	public virtual void OnSwap(UGUIObject uobj) {	OnDrop(uobj);	}
	
	public virtual void setText(string s) {
		// "x5" has length 2 and shows the label; an empty string hides it.
		showQuantityLabel = s.Length > 1;
		// Empty text or text equal to the current label keeps the old RichTextLine object.
		if (string.IsNullOrEmpty(s) == true  || (label != null &&  s == label.getText())) return;
		
		label = new RichTextLine(null, s, TextAnchor.LowerRight, new Color(255,255,255), 30, false ,0);
		
	}
	
	public override void render(Color parentColor) {
		
	base.render(parentColor);
	if (ussableReference != null && ussableReference.guiImage != null){
		
		linkImage.update();
		linkImage.setTexture(ussableReference.guiImage);

		// Fits the icon into 30 px using the smaller ratio: a 60x40 texture gives 0.5 and 0.75, so
		// 0.5, drawing it 30x20.
		float AWidth  = 30f/linkImage.getWidth();
		float HWidth  = 30f/linkImage.getHeight();
		float ratio = AWidth >= HWidth ? HWidth : AWidth;
		
		linkScale = new Vector3(1*drawScale.x  *ratio,  1*drawScale.y    *ratio  , 1);
		
		// The current GUI colour is saved here and restored after the icon is drawn.
		float w = GUI.color.r, x = GUI.color.g, y = GUI.color.b;
		Color immutableColor = new Color(w,x,y,GUI.color.a);
		
		// An unavailable link is drawn at half brightness.
		if (linkAvailable)    GUI.color = new Color(1,1,1,1);
		else GUI.color            = new Color(.5f,.5f,.5f,1);
		
		// Offsets that centre the scaled icon inside the slot rectangle.
		float centerX = (rectum.width-linkImage.texture.width*linkScale.x)/2;
		float centerY = (rectum.height-linkImage.texture.height*linkScale.y)/2;
		
		linkImage.render(new Rect( rectum.x+centerX, rectum.y+centerY, rectum.width - centerX*2, rectum.height - centerY*2), linkScale);
		GUI.color = immutableColor;
		
		if (showQuantityLabel) {
		
			Matrix4x4 mtx = GUI.matrix;
		
			GUI.matrix = Matrix4x4.Scale(new Vector3(drawScale.x, drawScale.y, 1));
			// The label sits 18 scaled pixels below the slot's top. Both coordinates are divided
			// by drawScale because GUI.matrix is scaled by it.
			Vector2 decoralisation  = new Vector2(rectum.x, rectum.y +18*drawScale.y);
				decoralisation.x = decoralisation.x / drawScale.x;
				decoralisation.y = decoralisation.y / drawScale.y;
	
			label.draw(decoralisation);
			GUI.matrix = mtx;
		}
		
	}
	
	}
	
}
