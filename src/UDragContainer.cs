/*
 * Drop slots for draggable buttons. Each container registers in a static list on initialize, and
 * Drop picks the first active, enabled one whose rect holds the dragged item's center. DropProcess
 * dispatches OnDrop so handlers can call rejectDrop through the shared static flags. If nobody
 * rejects, the item either goes to UShop commerce when owner types differ across a shop, or is
 * taken by adquire. update tracks hover and click like a button and messages eventHandler, and
 * render draws the filled or empty background.
 */
using UnityEngine;

[System.Serializable]
public class UDragContainer : UKeyListener {
	public bool sendKeyToContent = true;
	public UAnimatedTexture background;
	public UAnimatedTexture backgroundWithContent;
	/// <summary>
	/// These flags are static, so one rejection state is shared by all containers for the drop in
	/// progress.
	/// </summary>
	static bool dropRejected;
	static bool dragRejected;
	static bool quietReject;
	private int state = UState.IDLE;
	public UDraggableButton content;
	public bool instantSwap;
	public bool scaleContent;
	public bool mantainAspectRatio;
	public float contentMaxScale = 1;
	public Vector3 intendedSize;
	
	private static UnityScript.Lang.Array containers = new UnityScript.Lang.Array();
	
	public UDragContainer () {
		background = new UAnimatedTexture();
		backgroundWithContent = new UAnimatedTexture();
	}
	
	public static bool isRejectedQuietly(){
		return quietReject;
	}
	
	public static bool isDragRejected(){
		return dragRejected;	
	}
	
	public static void rejectDrag(){
		dragRejected = true;	
	}
	
	public static void unRejectDrag(){
		dragRejected = false;	
	}
	
	public static bool isDropRejected(){
		return dropRejected;
	}
	
	public static void rejectDrop(bool isQuiet){
		dropRejected = true;
		quietReject = isQuiet;
	}
	
	public static void rejectDrop(){
		rejectDrop(false);
	}
	
	public static void unRejectDrop(){
		dropRejected = false;	
	}

	public override void initialize () {
		containers.push(this);
		
		// Content is linked back to this container only if one is assigned.
		if(content) content.container = this;
		base.initialize();
	}
	
	public override void destroy () {
		if(content) content.destroy();
		base.destroy();
	}
	
	public virtual Item getContent () {
		UUssable carry =  (UUssable) content;
		// Null when there is no content or it carries no itemReference; the content must be a
		// UUssable for this cast.
		return (carry && carry.itemReference != null) ? carry.itemReference : null;
	}

	public virtual void destroyContent () {
		if(content) {
			content.destroy();
			content = null;
		}
	}
	
	public virtual void KeyAction () {
		if(sendKeyToContent && content) content.OnKeyAction();
		else base.OnKeyAction();
	}
	
	public virtual void adquire(UDraggableButton item) {
		// Taking an item clears both reject flags, detaches it from its old container's content
		// and anchors it here before adding it as a child.
		quietReject = false;
		dropRejected = false;
		if(item.container) item.container.content = null;
		content = item;
		item.container = this;
		item.anchor.anchoredTo = this;
		
		addChild(item);
	}

	public static UDragContainer Drop(UDraggableButton item)
	{
		UDragContainer cont = null;
		UDragContainer autoDropTarget = null;
		for(int i=0; i < containers.length; i++){
			cont = containers[i] as UDragContainer;
			if(!cont || !cont.gameObject.active || !cont.enabled) continue;
			// The hit test uses the item's center point: an item at x 100 with width 40 tests x
			// 120. The loop stops at the first match, so among overlapping containers the earliest
			// registered wins.
			if(cont.rectum.Contains( new Vector2(item.rectum.x+item.rectum.width/2, item.rectum.y+item.rectum.height/2) )){
				autoDropTarget = cont;
				break;
			}
		}
		if (autoDropTarget){
			// The flags are cleared before OnDrop is dispatched, so a rejection from an earlier
			// drop does not carry over.
			quietReject = false;
			dropRejected = false;
			DropProcess(item,autoDropTarget);
		}
		return autoDropTarget;
	}

	public static void DropProcess(UDraggableButton item,UDragContainer droppedContainer)
	{
		// Handlers run during this dispatch and may call rejectDrop, which the check below reads.
		droppedContainer.dispatch("OnDrop", item); //should dispatch in first instance.
		if(dropRejected){
			item.dispatch("OnDropReject", item);
		}else{
			var itemContainer = item.container as UUssableContainer;
			var droppedOn = droppedContainer as UUssableContainer;
			var dragged_Item = item as UUssable;
			// Commerce is tried only when the item is shop-owned or the target is a shop slot, and
			// the item's owner type differs from the target's. UShop then handles the move for the
			// item's full quantity, and adquire is not called here.
			if (item.isOwnedByShop() || droppedOn.ownerType == OwnerType.SHOP)
				if (item.getReference().ownerType != droppedOn.ownerType)
			{
				UShop.getInstance().tryToCommerce(dragged_Item,itemContainer, droppedOn,dragged_Item.itemReference.quantity );
				return;
			}
			droppedContainer.adquire(item);
		}	
	}
	
	public override float getWidth () {
		// With no background the size is zero, even if intendedSize is set.
		return (background == null ? 0 : (intendedSize.x == 0 ? background.getWidth(): intendedSize.x));
	}
	
	public override float getHeight () {
		return (background == null ? 0 : (intendedSize.y==0 ? background.getHeight() : intendedSize.y)); 
	}
	
	public override void update (Vector3 tPosition, Vector3 tScale) {
		if(background != null)
			background.update();
		
		base.update(tPosition, tScale);
		
		if(rectum.Contains(mouse)){
			//if idle send it to hover state.
			if(state == UState.HOVER){
				//if clicked was preivously pressed			
				if( UGUIObject.mouseLDown ) {
					state = UState.CLICKED;
				}
				else if( UGUIObject.mouseRDown ){
					state = UState.RIGHT_CLICKED;	
				}
			}else 
			if(state == UState.IDLE && !mouseBusy){
				state = UState.HOVER;
				if(eventHandler)eventHandler.SendMessage("OnHover", this, SendMessageOptions.DontRequireReceiver);
			}			                   
			
			// As in a button, OnClick goes out when the left button is released after a press over
			// the container; SendMessage does not require a receiver.
			if(state == UState.CLICKED && !UGUIObject.mouseLDown){
				state = UState.IDLE;	
				if(eventHandler)eventHandler.SendMessage("OnClick", this, SendMessageOptions.DontRequireReceiver);
			}
			if(state == UState.RIGHT_CLICKED && !UGUIObject.mouseRDown){
				state = UState.IDLE;	
				if(eventHandler)eventHandler.SendMessage("OnRightClick", this, SendMessageOptions.DontRequireReceiver);
			}
		}else{
			state = UState.IDLE;
		}
	}
	
	public override void render (Color parentColor) {
		float scaleX = drawScale.x;
		float scaleY = drawScale.y;
		if(intendedSize.x != 0) scaleX = drawScale.x*(intendedSize.x/background.getWidth());
		if(intendedSize.y != 0) scaleY = drawScale.y*(intendedSize.y/background.getHeight());
		// The filled background shows only when content is present and not being dragged, so a
		// slot whose item is being dragged looks empty. Scaling by intendedSize above needs
		// background to be non-null.
		if(content && backgroundWithContent != null && backgroundWithContent.texture && !content.isDragged()){
			backgroundWithContent.update();
			backgroundWithContent.render(rectum, new Vector3(scaleX, scaleY, 0));
		}else{
			if(background != null)
				background.render(rectum, new Vector3(scaleX, scaleY, 0));
		}
		base.render(parentColor);
	}

}
