using UnityEngine;

/// <summary>
/// A page of shop slots with its own tab button. Clicking the tab, or show(), shows its slots and
/// hides the slots of the other tabs under the same parent; the default tab is the one shown first.
/// </summary>
[System.Serializable]
public class UTab : UButton {
	public bool defaultTab;
	public UUssableContainer[] slots;
	
	private bool shown;
	
	public UTab () {
	}
	
	public override void initialize () {
		base.initialize();
		if(slots == null)
			slots = new UUssableContainer[0];
		setShown(defaultTab);
	}
	
	/// <summary>
	/// A click on the tab shows it before the event goes on to the handler.
	/// </summary>
	public override void dispatch (string method, object obj) {
		if(method == "OnClick")
			show();
		base.dispatch(method, obj);
	}
	
	public virtual void show () {
		if(parent != null)
			for(int i=0; i<parent.childs.Count; i++) {
				UTab tab = parent.childs[i] as UTab;
				if(tab != null && tab != this)
					tab.setShown(false);
			}
		setShown(true);
	}
	
	public virtual bool isActive () {
		return shown;
	}
	
	/// <summary>
	/// Puts the item in the first empty slot; with every slot full it is not added.
	/// </summary>
	public virtual void addItem (Item item) {
		for(int i=0; i<slots.Length; i++) {
			if(slots[i] && slots[i].getContent() == null) {
				UUssable uItem = (UUssable)slots[i].createObject(item.title, typeof(UUssable));
				uItem.setItemReference(item);
				slots[i].adquire(uItem);
				return;
			}
		}
	}
	
	public virtual void removeItem (int index) {
		if(slots[index])
			slots[index].destroyContent();
	}
	
	private void setShown (bool state) {
		shown = state;
		for(int i=0; i<slots.Length; i++)
			if(slots[i])
				slots[i].gameObject.active = state;
	}
}
