/*
 * Shows the quest system's quest logs as selectable titles with progress counts and a description,
 * and slides the panel in and out from the left. The selected quest is stored as a label's text
 * color: show, updateButtonsState, update and OnClick all find it by comparing with
 * selectedTitleColor, and selectedQuestId mirrors it for other code. update runs each frame: it
 * animates center.x, rebuilds the list when the quest system reports changes, and sets the town
 * and quest portal buttons. OnClick toggles the panel, changes the selection and spawns portals.
 */
using System;
using UnityEngine;

[Serializable]
public class UQuestLog : USprite {
	public USprite mapMenu;
	/// <summary>
	/// Static index of the selected label, read through the class; -1 when the show loop last met
	/// an empty label.
	/// </summary>
	[NonSerialized] public static int selectedQuestId = 0;
	public UShop shop;
	
	public UButton btnShow;
	public float animateSpeed = 12;
	public bool showQuestLog = false;
	public UButton btnTownPortal;
	public UButton btnQuestPortal;
	public UQuestLogLabel[] questLabels;
	public Color selectedTitleColor;
	public Color unselectedTitleColor;
	public ULabel questDescriptionLabel;
	private QuestLogData[] questData;
	/// <summary>
	/// Set by the first show call and returned by getInstance; null until a quest log has been
	/// shown.
	/// </summary>
	[NonSerialized] static UQuestLog self;
	
	private PlayerController playerController;

	public override void show() {
		if(self==null)
			self = this;

		UTipManager.showTip(UTipManager_Showable.QuestLogTutorial);

		questData = QuestSystem.getQuestLogs();
		bool questSelected = false;
		for(int i=0;i<questLabels.Length;i++) {
			if(questData != null && questData.Length>i && questData[i] != null) {
				questLabels[i].textLabel.setText(questData[i].name);
				// Kill progress wins over item progress, so a quest that needs both shows only
				// kills, e.g. " (3/10)" appended by the label.
				if(questData[i].killsNeed > 0) {
					questLabels[i].addProgressionText(questData[i].killsCount, questData[i].killsNeed);
				}
				else if(questData[i].itemsNeed > 0) {
					questLabels[i].addProgressionText(questData[i].itemsCount, questData[i].itemsNeed);
				}

				// Colors persist between calls, so a title clicked earlier stays selected across
				// refreshes.
				if(questLabels[i].textLabel.color == selectedTitleColor) {
					questSelected = true;
					selectedQuestId = i;
					questDescriptionLabel.setText(questData[i].desc);
				}
			}
			else {
				questLabels[i].textLabel.setText("  ");
				// Later labels can overwrite the id. With the first quest selected and the third
				// label empty, it ends at -1 until updateButtonsState sets it again.
				selectedQuestId = -1;
			}
		}
		// When no selection is remembered, the first quest is highlighted by default.
		if(!questSelected && questData != null && questData.Length>0 && questData[0] != null) {
			questLabels[0].textLabel.color = selectedTitleColor;
			questDescriptionLabel.setText(questData[0].desc);
			selectedQuestId = 0;
		}
		
		updateButtonsState();

		guiRefresher.getInstance().hideLeft(this);
	
		CompanionsRefresher.showingPortraits = false;
	}

	public virtual void updateButtonsState (  )
	{
		if(QuestSystem.isTown()) {
			//We deactivate portal to town in town
			if(btnTownPortal != null && btnTownPortal.getState() != UState.DISABLED) btnTownPortal.setState(UState.DISABLED);
			
			//We activate the quest portal if the selected quest has a portal
			if(btnQuestPortal != null){
				bool questPortalSelected = false;
				for(int i=0;i<questLabels.Length;i++) {
					if(questLabels[i].textLabel.color == selectedTitleColor && questData != null && questData.Length>i && questData[i] != null && questData[i].id!=0) {
						selectedQuestId=i;
						// In town the quest portal turns on only when the selected quest names a
						// portal with world and level both above zero; quests with id 0 are
						// skipped.
						if(questData[i].portal.world>0 && questData[i].portal.level>0) {
							if(btnQuestPortal.getState() == UState.DISABLED)
								btnQuestPortal.setState(UState.IDLE);
							questPortalSelected=true;
						}
					}
				}
				// Only an IDLE button is disabled, so other states are left as they are.
				if(!questPortalSelected && btnQuestPortal.getState()==UState.IDLE)
					btnQuestPortal.setState(UState.DISABLED);
			}
		}
		else {
			//We activate portal to town in everywhere else
			if(btnTownPortal != null && btnTownPortal.getState() == UState.DISABLED) btnTownPortal.setState(UState.IDLE);
			if(btnQuestPortal != null){
				for(int i=0;i<questLabels.Length;i++) {
					if(questLabels[i].textLabel.color == selectedTitleColor && questData != null && questData.Length>i && questData[i] != null && questData[i].id!=0) {
						selectedQuestId=i;
						// Outside town the wanted state is IDLE when the selected quest's portal
						// has world and level of at least zero and either differs from the current
						// mapType or mapID; otherwise it is DISABLED. The state is changed only
						// when it currently equals the opposite value.
						if(btnQuestPortal.getState()==(questData[i].portal.world>=0 && questData[i].portal.level>=0 && (questData[i].portal.world!=QuestSystem.mapType || questData[i].portal.level != QuestSystem.mapID)?UState.DISABLED:UState.IDLE))
							btnQuestPortal.setState(questData[i].portal.world>=0 && questData[i].portal.level>=0 && (questData[i].portal.world!=QuestSystem.mapType || questData[i].portal.level != QuestSystem.mapID)?UState.IDLE:UState.DISABLED);
					}
				}
			}
		}
	}
	
	public override void hide() {
		showQuestLog = false;

		CompanionsRefresher.showingPortraits = true;
	}
	public override bool isActive() { return showQuestLog; }


	public override void update(Vector3 tPosition, Vector3 tScale)
	{
		// center.x runs from 0 (shown) to 1 (hidden). Each frame it moves by the remaining
		// distance plus 0.02, times animateSpeed and frame time, so it eases to a stop. E.g.
		// hiding from 0.5 with speed 12 at 0.016 s moves it by 0.52*0.192, about 0.1.
		if(!showQuestLog && center.x<1) {
			center.x = center.x + ((1-center.x)+.02f)*animateSpeed*Time.deltaTime;
			if(center.x>1)
				center.x=1;
		}
		else if(showQuestLog && center.x>0) {
			// 1-(1-x) is x, so showing moves by x+0.02 scaled the same way and is clamped at 0.
			center.x = center.x - ((1-(1-center.x))+.02f)*animateSpeed*Time.deltaTime;
			if(center.x<0)
				center.x=0;
		}

		if(guiRefresher.getInstance().isLeftSideAvailable(this)) {
			float camHorizontalFix = rectum.width / Screen.width;
			// Clips the camera's left side by half the visible panel width as a fraction of screen
			// width.
			guiRefresher.clipLeftCamSide(camHorizontalFix * (1-center.x) /2f);
		}
		
		// Once fully slid out, the parent is disabled; OnClick re-enables it on opening.
		if (center.x>=1)
			parent.enabled = false;
		
		if(rectum.height<=1)
			rectum.height=getHeight();
		
		//NOTE: This is just a TEMP hack to remove the need of clicking the quest label after the quest has completed
		if(isActive()) {
			// Needs at least three labels. When none is selected, the first is forced and the list
			// rebuilt.
			if(questLabels[0].textLabel.color == unselectedTitleColor && questLabels[1].textLabel.color == unselectedTitleColor && questLabels[2].textLabel.color == unselectedTitleColor) {
				questLabels[0].textLabel.color = selectedTitleColor;
				selectedQuestId=0;
				show();
			}
		
			// Rebuilds, then acknowledges the change so the rebuild happens once per change.
			if(QuestSystem.questLogsHasChanged()) {	
				show();
				QuestSystem.questLogsUpdated();
			}
		}
		updateButtonsState();
	
		base.update(tPosition, tScale);
	}
	
	public override void OnKeyAction(UGUIObject uobj) { OnClick(uobj); }
	
	public override void OnClick(UGUIObject uobj) {
		if(uobj.name == "btnQuestLog" || uobj.name == "btnClose" || uobj.getName() == "btnShow") {
			// btnShow only opens; it returns while the log is already open.
			if(uobj.getName() == "btnShow" && showQuestLog) return;

			showQuestLog = !showQuestLog;
			if(showQuestLog) {
				guiRefresher.getInstance().hideLeft(this);
				this.parent.enabled = true;
				show();
			}
			else hide();

		}
		// btnQuestLog and btnQuestPortal also contain "Quest", so they enter this block; only the
		// three quest names match the switch. Each case checks that a log exists first, so
		// clicking an empty label does nothing.
		if(uobj.name.Contains("Quest")) {
			switch(uobj.name) {
				case "Quest1":
					if(questData != null && questData.Length>0 && questData[0] != null) {
							questDescriptionLabel.text = questData[0].desc;
							questLabels[0].textLabel.color = selectedTitleColor;
							questLabels[1].textLabel.color = unselectedTitleColor;
							questLabels[2].textLabel.color = unselectedTitleColor;
							selectedQuestId=0;
					}
				break;
				case "Quest2":
					if(questData != null && questData.Length>1 && questData[1] != null) {
						questDescriptionLabel.text = questData[1].desc;
						questLabels[0].textLabel.color = unselectedTitleColor;
						questLabels[1].textLabel.color = selectedTitleColor;
						questLabels[2].textLabel.color = unselectedTitleColor;
						selectedQuestId=1;
					}
				break;
				case "Quest3":
					if(questData != null && questData.Length>2 && questData[2] != null) {
						questDescriptionLabel.text = questData[2].desc;
						questLabels[0].textLabel.color = unselectedTitleColor;
						questLabels[1].textLabel.color = unselectedTitleColor;
						questLabels[2].textLabel.color = selectedTitleColor;
						selectedQuestId=2;
					}
				break;
			}
			
			// Spawns the portal for each highlighted quest with a nonzero id.
			if(uobj.name == "btnQuestPortal") {
				for(int i=0;i<questLabels.Length;i++) {
					if(questLabels[i].textLabel.color == selectedTitleColor && questData != null && questData.Length>i && questData[i] != null && questData[i].id!=0) {
						QuestSystem.spawnPortal(questData[i].id);
					}
				}
			}
		}
		else if(uobj.name == "btnTownPortal") {
			// Passes true for any selection except the first quest, including -1.
			QuestSystem.spawnTownPortal(selectedQuestId!=0);
		}
		if(uobj.name=="btnMAP")
			mapMenu.enabled=true;

	}
	
	public static UQuestLog getInstance() { return self; }
	
}
