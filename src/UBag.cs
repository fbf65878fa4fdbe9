/*
 * Builds a columns by rows grid of item slots in initialize. Each slot is a UUssableContainer
 * created with the empty and filled slot textures, stored row-major in slots and chained to its
 * neighbours by anchors.
 */
using UnityEngine;

[System.Serializable]
public class UBag : UGUIObject {
	public Texture2D slotTexture;
	public Texture2D slotWithContentTexture;
	public int columns = 6;
	public int rows = 3;
	public float horizontalPadding;
	public float verticalPadding;
	public Vector2 offsetPadding;
	
	public UUssableContainer[] slots;
	
	public UBag () {
	}
	
	public override void initialize () {
		base.initialize();
		// Slots are stored at x+y*columns; with 6 columns, slot x=2, y=1 sits at index 8.
		slots = new UUssableContainer[columns*rows];
		
		for(int x= 0;x<columns;x++){
			for(int y = 0;y<rows;y++){
				UUssableContainer slot = (UUssableContainer)createObject("slot_"+x+"_"+y, typeof(UUssableContainer));
				slot.tooltipAlign = ToolTipAlign.DownRight;
				slot.background.texture = slotTexture;
				slot.backgroundWithContent.texture = slotWithContentTexture;
				slot.scaleContent = true;
				slots[x+y*columns] = slot;
				// Slot 0 anchors to the bag at offsetPadding. The rest of the first row chains to
				// the right of the previous slot with horizontalPadding, and every lower slot
				// hangs below the slot above it with verticalPadding. Because x is the outer loop,
				// each anchor target already exists when it is referenced.
				if(x>0 ||  y>0){
					
					if(y == 0){
						slot.anchor.anchoredTo = slots[x+y*columns-1];
						slot.anchor.anchorX = 1;
						slot.offset.x = horizontalPadding;
					}else{
						slot.anchor.anchoredTo = slots[x+(y-1)*columns];	
						slot.anchor.anchorY = 1;
						slot.offset.y = verticalPadding;
					}
				}else {
					slot.offset = offsetPadding;
					slot.anchor.anchoredTo = this;
				}
				
				
			}
		}
	}
}
