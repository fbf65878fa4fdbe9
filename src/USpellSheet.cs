using UnityEngine;

/// <summary>
/// Sliding spell sheet on the right side: center.x runs from 0 (off screen) to 1 (shown), and the
/// parent is disabled once it reaches 0. A click on a spell spends one spell point to learn it or
/// raise its level.
/// </summary>
[System.Serializable]
public class USpellSheet : USprite {
	public float animateSpeed = 12;
	public bool showSkillSheet;
	/// <summary>
	/// Filled in the order of the inventory's spellIndexesSort.
	/// </summary>
	public USpell[] spellButtons;
	
	[System.NonSerialized]
	static USpellSheet self;
	
	public USpellSheet () {
	}
	
	public static USpellSheet getInstance () {
		return self;
	}
	
	public override void initialize () {
		base.initialize();
		self = this;
		center.x = 0;
		if(spellButtons == null)
			spellButtons = new USpell[0];
		for(int i=0; i<spellButtons.Length; i++)
			if(spellButtons[i])
				spellButtons[i].setEventHandler(this);
	}
	
	public override bool isActive () {
		return showSkillSheet;
	}
	
	public override void show () {
		showSkillSheet = true;
		this.parent.enabled = true;
		guiRefresher.getInstance().hideRight(this);
		UTipManager.showTip((int)eTips.SKILL_SHEET);
		refreshSpells();
	}
	
	public override void hide () {
		showSkillSheet = false;
	}
	
	/// <summary>
	/// Slides like the inventory: eases toward the target with a 0.02 bias so each end is reached.
	/// </summary>
	public override void Update () {
		if(self == null)
			self = this;
		if(showSkillSheet && center.x < 1f) {
			center.x += (1f - center.x + 0.02f) * animateSpeed * Time.deltaTime;
			if(center.x > 1f)
				center.x = 1f;
		}
		else if(!showSkillSheet && center.x > 0) {
			center.x -= (1f - (1f - center.x) + 0.02f) * animateSpeed * Time.deltaTime;
			if(center.x < 0)
				center.x = 0;
		}
		
		if(guiRefresher.getInstance() && guiRefresher.getInstance().isRightSideAvailable(this))
			guiRefresher.clipRightCamSide(rectum.width / Screen.width * center.x / 2f);
		
		if(center.x <= 0)
			this.parent.enabled = false;
	}
	
	public override void OnKeyAction (UGUIObject uobj) {
		OnClick(uobj);
	}
	
	public override void OnClick (UGUIObject uobj) {
		if(uobj is USpell) {
			raiseSpell((USpell)uobj);
			return;
		}
		if(uobj.name == "btnSkillSheet" || uobj.name == "btnShowSkillSheet" || uobj.name == "btnClose") {
			showSkillSheet = !showSkillSheet;
			if(showSkillSheet)
				show();
			else
				hide();
		}
	}
	
	/// <summary>
	/// Spends one point on the spell when the player has one, meets the spell's level restriction
	/// and the spell is below its level cap; a spell at level 0 becomes learned.
	/// </summary>
	public virtual void raiseSpell (USpell uSpell) {
		Spell spell = uSpell.reference;
		if(spell == null || !PlayerController.getPlayer())
			return;
		Player player = ((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).components;
		PlayerInventory inventory = PlayerInventory.getInventory();
		
		if(player.spellsPointsToAssign <= 0 || !spell.IsAvailableToLearn(player.level))
			return;
		if(spell.HasBeenLearned() && Spell.SpellIsInLevelRange(spell.GetLevel()))
			return;
		
		for(int i=0; i<inventory.spells.Length; i++)
			if(inventory.spells[i] == spell) {
				inventory.IncreaseSpellLevel(i);
				player.AddSpellsPointsToAssign(-1);
				break;
			}
		
		refreshSpells();
		UUssableLink.updateLinks();
		UGUI.root.forceRefreshToolTip();
	}
	
	/// <summary>
	/// Learned spells show their image, the others their alternate one; spells above the player's
	/// level are disabled.
	/// </summary>
	public virtual void refreshSpells () {
		PlayerInventory inventory = PlayerInventory.getInventory();
		if(inventory == null || !PlayerController.getPlayer())
			return;
		Player player = ((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).components;
		
		for(int i=0; i<spellButtons.Length && i<inventory.spellIndexesSort.Length; i++) {
			USpell uSpell = spellButtons[i];
			if(!uSpell)
				continue;
			uSpell.reference = inventory.spells[inventory.spellIndexesSort[i]];
			uSpell.isCharDesc = false;
			uSpell.idle.texture = uSpell.reference.HasBeenLearned() ? uSpell.reference.guiImage : uSpell.reference.guiImageAlt;
			uSpell.disabled.texture = uSpell.reference.guiImageAlt;
			uSpell.setState(uSpell.reference.IsAvailableToLearn(player.level) ? UState.IDLE : UState.DISABLED);
			uSpell.refreshToolTip();
		}
	}
}
