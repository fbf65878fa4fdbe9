/*
 * Lets a button be picked up with the left mouse button, carried under the cursor and dropped onto
 * a UDragContainer. When an idle button first becomes CLICKED, drag() detaches it from its
 * container's anchor, moves it under UGUI.root and claims mouseBusy; each update then moves it by
 * the mouse change. The next left press after a release ends the drag: UDragContainer.Drop picks
 * the target, and the button either lands there, goes to a free player inventory slot, is passed
 * to droppedOnVoid, or returns to its container. While it rests in a container, update fits its
 * scale to the container only while drawing.
 */
using UnityEngine;

[System.Serializable]
public class UDraggableButton : UButton
{
	/// <summary>
	/// When true, update still lays out and draws the button but returns before any drag or drop
	/// handling.
	/// </summary>
	public bool locked = false;
	private bool dragged = false;
	private Vector2 initialPos;
	private Vector2 dragDelta;
	public UDragContainer container;
	private float currentZ;
	/// <summary>
	/// Set once the left button is seen up, so the press that started a drag cannot also end it.
	/// </summary>
	private bool mouseReleased;
	/// <summary>
	/// The scale applied during the last update, kept because the transform's own scale is put back
	/// right after drawing.
	/// </summary>
	private Vector3 usedScale;
	
	public virtual Vector3 getUsedScale()
	{
		return usedScale;
	}
	
	/// <summary>
	/// Links both ways with the container before base initialization: the container records this as
	/// its content and the anchor follows the container.
	/// </summary>
	public override void initialize()
	{
		if (container)
		{
			container.content = this;
			anchor.anchoredTo = container;
		}
		base.initialize();
	}
	
	public virtual Item getReference()
	{
		return null;
	}
	
	public override void destroy()
	{
		if(container)
		{
			container.content = null;
		}
		base.destroy();
	}
	
	public virtual bool isDragged()
	{
		return dragged;
	
	}
	
	public virtual bool isOwnedByShop()
	{
		return false;
	}
	
	public virtual bool isOwnedByPlayer()
	{
		return false;
	
	}
	
	
	public virtual void droppedOnVoid() {	
	}
		
	/// <summary>
	/// OnSteal goes out from the container and OnDragStart from this button, and only when a
	/// container is set.
	/// </summary>
	public virtual void drag() {
		
		if(container) {
			container.dispatch("OnSteal", this);
		}
		
		if (container) {
			dispatch("OnDragStart", container);
		}
		
		mouseReleased = false;
	
		initialPos = new Vector2(mouse.x, mouse.y);	
		dragged = true;
		mouseBusy = this;
		
		
		UGUI.root.addChild(this);
		
		
		// Converts the on-screen centre into parent units so the button stays in place once the
		// anchor is cleared; with rectum.x 100, width 40, center.x 0.5 and drawScale.x 2 the new x
		// is (100 + 20) / 2 = 60.
		if (anchor.anchoredTo) {
	
			
			float newX = (rectum.x + center.x * rectum.width) / parent.drawScale.x;
			Vector3 positionX = transform.position;
			positionX.x = newX;
			transform.position = positionX;
			
			float newY = (rectum.y + center.y * rectum.height) / parent.drawScale.y;
			Vector3 positionY = transform.position;
			positionY.y = newY;
			transform.position = positionY;
			
		}
		
		anchor.anchoredTo = null;
	
	}
	
	public override void update (Vector3 tPosition, Vector3 tScale)
	{
		bool scalateToContainer = container != null && container.scaleContent && !dragged;
		bool withMaintainedAspectRatio = container != null && container.mantainAspectRatio && !dragged;
		float maxScale = 1;
		
		if (container && !dragged) 
			maxScale = container.contentMaxScale;
		
		
		Vector3 savedLocalScale = transform.localScale;
		
		if (scalateToContainer) 
			transform.localScale = new Vector3(container.rectum.width / tScale.x / getWidth(), container.rectum.height / tScale.y / getHeight(), 1);
		
		Vector3 limitedScale = transform.localScale;
		
		if (limitedScale.x > maxScale) 
			limitedScale.x = maxScale;	
		if (limitedScale.y > maxScale) 
			limitedScale.y = maxScale;
				
		// Shrinks the larger axis to the smaller: a scale of (0.5, 0.8) gives percentX 0.625 and y
		// 0.8 × 0.625, so (0.5, 0.5).
		if (withMaintainedAspectRatio) 
		{
			if (limitedScale.x < limitedScale.y) 
			{
				float percentX = limitedScale.x / limitedScale.y;
				limitedScale.y = limitedScale.y * percentX;
			}
			else 
			{
				float percentY = limitedScale.y / limitedScale.x;
				limitedScale.x = limitedScale.x * percentY;
			}
		}				
		
		transform.localScale = limitedScale;
			
		usedScale = new Vector3(transform.localScale.x, transform.localScale.y, 1);
		// Read before base.update changes state, so a drag starts only on the frame the state
		// first turns CLICKED.
		bool wasClicked = state == UState.CLICKED;
		currentZ = transform.position.z;
		if (dragged)
		{
			Vector3 raisedPosition = transform.position;
			raisedPosition.z = 1000;
			transform.position = raisedPosition;
		}
		base.update(tPosition, tScale);
		// The fitted scale holds only while base.update runs; putting it back makes every frame
		// start from the button's own scale.
		transform.localScale = savedLocalScale;
		Vector3 restoredPosition = transform.position;
		restoredPosition.z = currentZ;
		transform.position = restoredPosition;
		
		if (state == UState.DISABLED) return;
		if (locked) return;
		
		if (!mouseLDown) mouseReleased = true;
		
		
		if (dragged && mouseReleased && mouseLDown) 
		{
			dragged = false;
			
			
			
			mouseBusy = null;
			UDragContainer c = UDragContainer.Drop(this);
			
			
			// On a rejected drop, a player-owned item is sent to an inventory slot if the
			// container holds something else, and the button returns home if the container holds
			// this item.
			if (c && UDragContainer.isDropRejected()) 
			{
			
				if (container.getContent() != getReference()) 
				{
				
						if (getReference() != null && getReference().ownerType == OwnerType.PLAYER)
						{
							UDragContainer.unRejectDrop();
							c = PlayerInventory.getInventory().findSuitableSlotForItem(getReference());
							if (c) UDragContainer.DropProcess(this, c);
							else droppedOnVoid();
						}
				
					
				}
				else
				{
					
					
					
					restoreToOriginalContainer();
				}
				
				
			
			}
			else
			{
			
				// With no target, a release inside the camera's playable area counts as dropped on
				// the void, and one outside it returns the button to its container.
				if (c == null)
				{	
					if (guiRefresher.camPlayableArea.Contains(mouse))
					{
						
						droppedOnVoid();
					}
					else
					{
						
						restoreToOriginalContainer();
					}
				}
				
			}
			
			mouseReleased = false;
			
			
			dispatch("OnDragEnd", c);
			
		}
		else if(!dragged && state == UState.CLICKED && !wasClicked && mouseReleased && !mouseBusy) 
		{
			drag();
		}
		
		
		
		if (dragged) {
			Vector3 draggedPosition = transform.localPosition;
			// The mouse moving from x 100 to 110 with tScale.x 2 adds 5 to local x; initialPos is
			// then reset so only each frame's change is applied.
			draggedPosition.x = draggedPosition.x - (initialPos.x - mouse.x) / tScale.x;
			draggedPosition.y = draggedPosition.y - (initialPos.y - mouse.y) / tScale.y;
			transform.localPosition = draggedPosition;
			
			initialPos = new Vector2(mouse.x, mouse.y);
		}
	}
	
	public virtual void restoreToOriginalContainer()
	{
		if (container) container.adquire(this);
	}
	
	public override void render (Color parentColor)
	{
		base.render(parentColor);
	}
	
}
