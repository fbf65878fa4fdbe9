/*
 * Base component for GUI event listeners: each event is an empty virtual method that a subclass
 * may override, and a UGUIObject reference can be stored and read back.
 */
using UnityEngine;

[System.Serializable]
public class UEventHandler : MonoBehaviour
{

	private UGUIObject reference;
	
	 public virtual void OnHover (UGUIObject uobj) {}
     public virtual void OnClick (UGUIObject uobj) {}
     public virtual void OnRightClick (UGUIObject uobj) {}
     public virtual void OnSteal (UDragContainer uobj) {}
     public virtual void OnDragStart (UDragContainer uobj) {}
     public virtual void OnDragEnd (UDragContainer uobj) {}
     /// <summary>
     /// OnDrop is the only handler that receives the dragged button instead of a container or a
     /// general object.
     /// </summary>
     public virtual void OnDrop (UDraggableButton uobj) {}
     public virtual void OnDropReject (UDragContainer uobj) {}
     public virtual void OnKicked (UDragContainer uobj) {}
     public virtual void OnKill (UGUIObject uobj) {}
     public virtual void OnActionKey (UButton uobj) {}
     public virtual void OnChange (UGUIObject uobj) {}
     
     public virtual void setReference (UGUIObject @ref) {
     	reference = @ref;
     }
     public virtual UGUIObject getReference () {
     	return reference;
     }
}
