/*
 * World-map menu that keeps one travel button per region in step with the player's unlocked
 * portals and sends the player there on click. update finds the PlayerController lazily and then
 * sets each button's state every frame from its portal flag. OnClick, and OnKeyAction through it,
 * spawn a portal unless the player is already on that map, then close the menu.
 */
using UnityEngine;

[System.Serializable]
public class UMap : USprite {
	
	public USprite mapMenu;
	public UButton btnOaks;
	public UButton btnCrypt;
	public UButton btnPits;
	public UButton btnIce;
	public UButton btnNewport;
	public UButton btnSwamp;
	public UButton btnScoville;
	
	private PlayerController playerController;
	
	public override void update (Vector3 tPosition, Vector3 tScale)
	{
		// No player may exist yet, so getPlayer's result is checked before use.
		if(this.playerController == null)
		{
			var player = PlayerController.getPlayer();
			if(player != null)
				this.playerController = (PlayerController)player.GetComponent(typeof(PlayerController));
		}
		
		// Oaks is always enabled; every other button follows its portal flag. States change only
		// across the DISABLED boundary, so any other state a button is in stays as it is.
		if(this.playerController)
		{// CALCULAR ACA ESTADOS
						
			//OAKS
			if(this.btnOaks.getState() == UState.DISABLED)
				this.btnOaks.setState(UState.IDLE);
			
			//CRYPT
			if(playerController.portalCrypt){

				if(this.btnCrypt.getState() == UState.DISABLED)
					this.btnCrypt.setState(UState.IDLE);
			
			}else{
				
				if(this.btnCrypt.getState() != UState.DISABLED)
					this.btnCrypt.setState(UState.DISABLED);
			}
			
			//LAVA
			if(playerController.portalLava){

				if(this.btnPits.getState() == UState.DISABLED)
					this.btnPits.setState(UState.IDLE);
				
			}else{
				
				if(this.btnPits.getState() != UState.DISABLED)
					this.btnPits.setState(UState.DISABLED);
			}
			
			//ICE	
			if(playerController.portalIce){

				if(this.btnIce.getState() == UState.DISABLED)
					this.btnIce.setState(UState.IDLE);
				
			}else{
				
				if(this.btnIce.getState() != UState.DISABLED)
					this.btnIce.setState(UState.DISABLED);
			}
			
			//NEWPORT
			if(playerController.portalNewport){

				if(this.btnNewport.getState() == UState.DISABLED)
					this.btnNewport.setState(UState.IDLE);
				
			}else{
				
				if(this.btnNewport.getState() != UState.DISABLED)
					this.btnNewport.setState(UState.DISABLED);
			}
			
			//SWAMP
			if(playerController.portalSwamp){

				if(this.btnSwamp.getState() == UState.DISABLED)
					this.btnSwamp.setState(UState.IDLE);
				
			}else{
				
				if(this.btnSwamp.getState() != UState.DISABLED)
					this.btnSwamp.setState(UState.DISABLED);
			}
			
			//SCOVILLE
			if(playerController.portalScoville){

				if(this.btnScoville.getState() == UState.DISABLED)
					this.btnScoville.setState(UState.IDLE);
				
			}else{
				if(this.btnScoville.getState() != UState.DISABLED)
					this.btnScoville.setState(UState.DISABLED);			
			}
			
		}
		
		base.update (tPosition, tScale);
	}
	
	/// <summary>
	/// Keyboard activation is handled exactly like a click.
	/// </summary>
	public override void OnKeyAction(UGUIObject uobj)
	{
		OnClick(uobj);
	}
	
	
	/// <summary>
	/// Buttons are matched by GameObject name; every branch closes mapMenu, and all but btnClose
	/// spawn a portal only when QuestSystem.mapType differs from that region's id.
	/// </summary>
	public override void OnClick(UGUIObject uobj)
	{
		if(uobj.name == "btnClose")
			this.mapMenu.enabled = false;
		else if(uobj.name == "btnOaks") {					
			// Oaks is map 0 and Newport map 6, both reached through spawnTownPortal (false for
			// Oaks, true for Newport); the other regions pass ids 1 to 5 to spawnPortalSPECIFIC.
			if(QuestSystem.mapType != 0)
				QuestSystem.spawnTownPortal(false);
			
			this.mapMenu.enabled = false;
		}
		
		// A second if chain starts here; the names all differ, so at most one branch of the two
		// chains runs.
		if(uobj.name == "btnCrypt"){
			
			if(QuestSystem.mapType != 1)
				QuestSystem.spawnPortalSPECIFIC(1);
			
			this.mapMenu.enabled = false;
		}		
		else if(uobj.name == "btnPits"){
						
			if(QuestSystem.mapType != 2)
				QuestSystem.spawnPortalSPECIFIC(2);

			this.mapMenu.enabled = false;	
		}		
		else if(uobj.name == "btnIce"){
									
			if(QuestSystem.mapType != 3)
				QuestSystem.spawnPortalSPECIFIC(3);
				
			this.mapMenu.enabled = false;	
		}		
		else if(uobj.name == "btnNewport"){
						
			if(QuestSystem.mapType != 6)
				QuestSystem.spawnTownPortal(true);
			
			this.mapMenu.enabled = false;
		}		
		else if(uobj.name == "btnSwamp"){
						
			if(QuestSystem.mapType != 4)
				QuestSystem.spawnPortalSPECIFIC(4);
				
			this.mapMenu.enabled = false;
		}		
		else if(uobj.name == "btnScoville"){
						
			if(QuestSystem.mapType != 5)
				QuestSystem.spawnPortalSPECIFIC(5);
				
			this.mapMenu.enabled = false;
		}
	}
	
	
}
