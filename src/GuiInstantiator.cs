/*
 * Polls each frame until the player controller, the inventory and the map all report initialized.
 * It then spawns one root-level copy of the GUI prefab named gameGUI, and the initialized flag
 * stops a second copy.
 */
using System;
using UnityEngine;

[Serializable]
public class GuiInstantiator : MonoBehaviour {
	public UGUI gui;
	bool initialized = false;

	// Update is called once per frame
	public virtual void Update (){
		PlayerController playerScript = (PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController));
	    if( !initialized && playerScript.initialized && PlayerInventory.initialized && MapType.initiated)
		{
	   		GameObject tmp = (GameObject)Instantiate(gui.gameObject);
			tmp.name = "gameGUI";
			tmp.transform.parent = null;
			initialized = true;
		
		}

	}
}
