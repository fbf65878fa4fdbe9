/*
 * Serializable record that ties an item to the location it sits in and its position there.
 */
using UnityEngine;

[System.Serializable]
public class ItemSlot{
	public Item item;
	public ItemLocation location;
	public int position;
	
	public ItemSlot( Item reference, ItemLocation locatedAt, int atPosition ){
		this.item = reference;
		this.location = locatedAt;
		this.position = atPosition;
	}
}
