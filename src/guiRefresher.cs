/*
 * Drives the in-game HUD each frame, refreshing the health, mana and experience bars, gold and
 * tooltips from the player's stats, blinking the low-health and mana warnings, and showing queued
 * quest texts and tutorial images. Side panels form a left group (character sheet, quest log,
 * shop) and a right group (inventory, skill sheet, settings), and the camera is clipped to the
 * screen area they leave free. OnClick routes every button by its name. Start must run first,
 * because it fills the static instance references.
 */
using UnityEngine;
using System;

[Serializable]
public class guiRefresher : MonoBehaviour
{
	public GameObject player;
	public USprite health;
	public USprite mana;
	public USprite experience;
	public USprite healthTip;
	public USprite manaTip;
	public USprite healthWarningGlow;
	public USprite manaWarningGlow;
	public USprite experienceTip;
	public ULabel gold;
	public UArea inventoryArea;
	public UInventory inventory;
	public UCharacterSheet characterSheet;
	public USpellSheet characterSkillSheet;
	public UQuestLog questLog;
	public UShop shop;

	public USprite tip;

	public UBox bottomGui;
	public UGUIObject questContainer;
	public ULabel questText;
	
	public UGUIObject tutorialContainer;
	public USprite tutorialSprite;
	/// <summary>
	/// FIFO queues: showQuestText and showTutorial push onto the end, and Update shows only the
	/// head entry until an OK button advances it.
	/// </summary>
	static UnityScript.Lang.Array textsToShow = new UnityScript.Lang.Array();
	static UnityScript.Lang.Array tutorialToShow = new UnityScript.Lang.Array();
	
	public USprite minimapContainer;

	public UButton btnShowSkillSheet;
	public UButton btnShowCharSheet;

	public SettingsManager settingsScreen;

	public UButton[] weaponSwapButtons;

	public UGUIObject exitGameContainer;
	public UGUIObject signGameContainer;

	public Texture fullScreenButtonOn;
	public Texture fullScreenButtonOff;

	PlayerController controller;
	Player character;

	/// <summary>
	/// Advance trigger for both queues: the OK buttons set it to 999999, above the 999899 threshold
	/// that Update checks, and Update resets it to 0 when it drops a head entry.
	/// </summary>
	static float currentTime = 0;
	public float charsPerSecond = 30;
	public float baseTextDelay = 1.5f;

	static guiRefresher selfReference = null;
	static object self;

	public UToolTip compareToolTip;

	static public guiRefresher getInstance()
	{
		return ((guiRefresher)self);
	}
	
	//Control de camara, para que no enganche los lugares ocultos detras de la rueda de la habilidades
	static Camera cam;
	/// <summary>
	/// Zoom and offset come from the CameraController component on the player camera, looked up lazily in Update.
	/// </summary>
	static CameraController camScript;
	/// <summary>
	/// Screen fractions set by clipRightCamSide and clipLeftCamSide; Update doubles each against
	/// Screen.width to size camPlayableArea and uses their difference to slide the camera sideways.
	/// </summary>
	static float camRightClip;
	static float camLeftClip;
	static public Rect camPlayableArea;
	public float camSlideFactor = 1.17f;

	//Control de zoom, cuando se abre el menu de inventario
	bool forcedZoom = false;
	float lastZoomPercent;

	public Armor[] hcArmors;
	public Weapon[] hcWeapons;

	public USprite enemyHealthBar;
	public ULabel enemyNameLabel;

	public SoundLibrary apparitionSound = SoundLibrary.SheetMove;

	/// <summary>
	/// The tag is kept on the tip sprite so the btnOkTip branch of OnClick can act on it, as it
	/// does for the death tag.
	/// </summary>
	public virtual void showTip(string s, string tag)
	{
		((ULabel)(tip.GetComponentInChildren(typeof(ULabel)))).text = s;
		tip.stag = tag;
		tip.enabled = true;
	}

	//Sonidos ocultar y mostrar
	public virtual void hideLeft(UGUIObject uobj)
	{
		// Hides every active left panel except uobj, so at most uobj stays open on that side; the
		// sound plays even when nothing is hidden.
		if(apparitionSound != SoundLibrary.None)
			AudioManager.Get().playSound(apparitionSound);
		if ((uobj != characterSheet)&&characterSheet.isActive())
			characterSheet.hide();
		if ((uobj != questLog) && questLog.isActive())
			questLog.hide();
		if ((uobj != shop) && shop.isActive())
			shop.hide();  
	}
	//Sonidos ocultar y mostrar
	public virtual void hideRight(UGUIObject uobj)
	{
		if(apparitionSound != SoundLibrary.None)
			AudioManager.Get().playSound(apparitionSound);
		if (inventory && uobj != inventory && inventory.isActive())
			inventory.hide();
		if (characterSkillSheet && uobj != characterSkillSheet && characterSkillSheet.isActive())
			characterSkillSheet.hide();
		if(settingsScreen && uobj != settingsScreen && settingsScreen.isActive())
			settingsScreen.hide();
	}

	public virtual bool isLeftSideAvailable(UGUIObject uobj)
	{
		// A left slot is free only if uobj's center is not right of any assigned left panel's
		// center.
		if(characterSheet && uobj.center.x > characterSheet.center.x)
			return false;
		if(questLog && uobj.center.x > questLog.center.x)
			return false;
		if(shop && uobj.center.x > shop.center.x)
			return false;
		return true;
	}
	
	public virtual bool isRightSideAvailable(UGUIObject uobj)
	{
		if (inventory && uobj.center.x < inventory.center.x)
			return false;
		if(characterSkillSheet && uobj.center.x < characterSkillSheet.center.x)
			return false;
		if(settingsScreen && uobj.center.x < settingsScreen.center.x)
			return false;
		return true;
	}
	
	static public void clipRightCamSide(float val)
	{
		camRightClip = val;
	}
	
	static public void clipLeftCamSide(float val)
	{
		camLeftClip = val;
	}
	
	public float manaWarningShowTime = 2;
	float manaWarningCurrentTime = 0;
	
	static public void showManaWarning(bool show)
	{
		// A new warning starts only when none is running, so repeated calls never extend a running
		// blink and show false does not cut one short; before Start sets selfReference this does
		// nothing.
		if(selfReference && selfReference.manaWarningCurrentTime <= 0)
			selfReference.manaWarningCurrentTime = (show ? 
			                                        		selfReference.manaWarningShowTime : 
			                                        		0);
	}

	public virtual void Start()
	{
		selfReference = this;
        self = this;
		DontDestroyOnLoad(gameObject);
		player = PlayerController.getPlayer();
		controller = (PlayerController)(player.GetComponent(typeof(PlayerController)));
		character = controller.components;

		character.inventory.setWeapon(PlayerInventory.SPECIAL_WEAPON);

		UUssableLink.updateLinks();

		weaponSwapButtons[0].idle.color = new Color(1, 1, 1);
		weaponSwapButtons[1].idle.color = new Color(1, 1, 1);

		weaponSwapButtons[2].idle.color = new Color(.5f, .5f, .5f);

	}

	public static guiRefresher getGuiRefresher()
	{
		return selfReference;
	}

	/// <summary>
	/// Saves the player, then gathers the player, the GUI root and the Core object under
	/// LocalAssets and hands that root to CompanionManager. It also resets the quest scene indices
	/// to -1 and stops music and ambient sound before loading the character select scene.
	/// </summary>
	public static void ExitToToonSelect()
	{
		ToonGUI.EstaRecargandoLaEscena = true;
		Persistenciator.getInstance ().savePlayer ();
		
		GameObject localAssets = GameObject.Find ("LocalAssets");
		GameObject core = GameObject.Find ("Core");
		
		PlayerController.getPlayer ().transform.parent = localAssets.transform;
		
		UGUI.root.gameObject.transform.parent = localAssets.transform;
		core.transform.parent = localAssets.transform;
		
		CompanionManager.perpareToDestroy(localAssets.transform);
		QuestSystem.lastAskedScene_World = -1;
		QuestSystem.lastAskedScene_Level = -1;
		
		AudioManager.Get().StopMusic();
		AudioManager.Get().StopAmbient();
		
		MiniMap.ReadyForThis = false;
		
		WebAssetsManager.Get().DownloadAndStartNextScene("VillageToonSelect", 0);
	}

	public static bool needForceRefreshInventory = false;

	int count = 20;
	public virtual void Update()
	{
		if(needForceRefreshInventory)
		{
			PlayerInventory.getInventory().refreshUInventory();
			needForceRefreshInventory = false;
		}

		if(exitGameFlag)
		{
			// exitInvoked keeps the exit sequence to one call, even though exitGameFlag stays set
			// on later frames.
			if(!exitInvoked)
			{
				exitInvoked = true;
				ExitToToonSelect();
			}
		}
		else
		{
			if(!UGUI.root.enabled)
				UGUI.root.enabled = true;
			
			if(player == null)
			{
				player = PlayerController.getPlayer();
				controller = (PlayerController)player.GetComponent(typeof(PlayerController));
				character = controller.components;
			}
			
			// Zoom is forced to 0 while a left panel and a right panel are open together; the
			// forcedZoom test saves the player's zoom only on the first such frame, so it is
			// restored later instead of the forced 0.
			if((characterSheet.isActive() || (UShop.getInstance() && UShop.getInstance().isActive()))
			   && (characterSkillSheet.isActive() || inventory.isActive()))
			{
				if(!forcedZoom)
					lastZoomPercent = CameraController.getPercentage();
				CameraController.setPercentage(0);
				forcedZoom = true;
			}
			else
			{
				if(forcedZoom)
				{
					forcedZoom = false;
					CameraController.setPercentage(lastZoomPercent);
				}
			}

			// The camera and its controller are looked up lazily, so clipping starts on the frame
			// after they are found.
			if(!cam)
			{
				GameObject go = PlayerController.getPlayer();
				if(go)
				{
					cam = ((PlayerController)(go.GetComponent(typeof(PlayerController)))).GetCamera();
					if(cam)
						camScript = (CameraController)(cam.GetComponent(typeof(CameraController)));
				}
			}
			else
			{
				// Example: a left clip of 0.2, a right clip of 0.1 and a factor of 1.17 give
				// 0.117; with the player 10 units further along z than the camera, camOffX becomes
				// 1.17.
				float wideResturiction = (camLeftClip - camRightClip) * camSlideFactor;
				float clipCompensation = (
				                          ((controller.gameObject.transform.position.z) - (cam.gameObject.transform.position.z)) 
				                          * wideResturiction);
				
				camScript.camOffX = clipCompensation;
				
				// On a 1000 px wide screen with a left clip of 0.1 and a right clip of 0.15, the
				// area starts at x 200 and is 1000 - 300 - 200 = 500 px wide; its height excludes
				// the bottom bar.
				camPlayableArea.x = camLeftClip * 2 * Screen.width;
				camPlayableArea.width = Screen.width - camRightClip * 2 * Screen.width - camLeftClip * 2 * Screen.width;
				
				camPlayableArea.y = 0;
				camPlayableArea.height = Screen.height - bottomGui.rectum.height;
			}
			
			bool newValue = !QuestSystem.isTown();
			if(newValue != minimapContainer.enabled)
				minimapContainer.enabled = newValue;
			
			health.sprite.percentage = (character.GetFinalStats().main.health * 100f) / character.GetFinalStats().main.healthMax;
			mana.sprite.percentage = (character.GetFinalStats().main.mana * 100f) / character.GetFinalStats().main.manaMax;
			
			// Below a quarter of max health, the glow follows bit 512 of the elapsed milliseconds:
			// at 1.6 s (1600 has that bit) it shows, and at 1.1 s (1100 lacks it) it hides.
			if(character.GetFinalStats().main.health < .25f * character.GetFinalStats().main.healthMax)
				healthWarningGlow.enabled = (Mathf.FloorToInt(Time.time * 1000) & 512) > 256;
			else
				healthWarningGlow.enabled = false;
			// The mana glow blinks four times faster, keyed to the remaining warning time, and
			// clears once less than one frame's time is left.
			if(manaWarningCurrentTime > Time.deltaTime)
			{
				manaWarningGlow.enabled = (Mathf.FloorToInt(manaWarningCurrentTime * 1000) & 128) > 64;
				manaWarningCurrentTime -= Time.deltaTime;
			}
			else
			{
				manaWarningCurrentTime = 0;
				manaWarningGlow.enabled = false;
			}
			
			experience.sprite.percentage = controller.GetExperiencePercent();

			gold.setText(("" + character.gold));
			
			healthTip.toolTip = "" + Mathf.Ceil(character.GetFinalStats().main.health) + " / " + Mathf.Ceil(character.GetFinalStats().main.healthMax);
			manaTip.toolTip = "" + Mathf.Ceil(character.GetFinalStats().main.mana) + " / " + Mathf.Ceil(character.GetFinalStats().main.manaMax);
			// Past the last entry of xpNeededPerLevel there is no next threshold, so the tooltip
			// is emptied.
			if(character.level < controller.xpNeededPerLevel.Length)
				experienceTip.toolTip = "" + character.GetExperience() + " / " + controller.xpNeededPerLevel[character.level];
			else
				experienceTip.toolTip = "";

			btnShowCharSheet.enabled = character.attributesPointsToAssign > 0;
			btnShowSkillSheet.enabled = character.spellsPointsToAssign > 0;
			
			// The quest check runs before the tutorial check, so when both queues hold entries one
			// OK press drops only the quest head; each container hides once its queue is empty.
			if(textsToShow.length > 0)
			{
				questContainer.gameObject.active = true;
				questText.setText((string)(textsToShow[0]));
				if(currentTime > 999899)
				{
					currentTime = 0;
					textsToShow.RemoveAt(0);
				}
			}
			if(textsToShow.length == 0)
			{				
				questContainer.gameObject.active = false;
			}
			
			if(tutorialToShow.length > 0)
			{
				tutorialContainer.gameObject.active = true;
				tutorialSprite.setTexture((Texture)(tutorialToShow[0]));
				if(currentTime > 999899)
				{
					currentTime = 0;
					tutorialToShow.RemoveAt(0);
				}
			}
			if(tutorialToShow.length == 0)
			{
				tutorialContainer.gameObject.active = false;
			}
			// The w key toggles the weapon, then routes the matching swap button through OnClick
			// so its name-based branch runs as if it had been clicked.
			if(Input.GetKeyDown("w"))
			{
				PlayerInventory.getInventory().toggleWeapon();
				OnClick(weaponSwapButtons[PlayerInventory.getInventory().GetCurrentWeaponID()]);
			}
		}
	}

	public static void showQuestText(string s)
	{
		textsToShow.Push(s);
	}
	
	public static void showTutorial(Texture s)
	{
		tutorialToShow.Push(s);
	}

	bool exitGameFlag = false;
	bool exitInvoked = false;

	public virtual void OnClick(UGUIObject uobj)
	{
		if(uobj.getName() == "btnFullScreen")
		{
			UButton aBut = (UButton)(uobj);
			if(Screen.fullScreen)
				aBut.idle.texture = this.fullScreenButtonOn;
			else
				aBut.idle.texture = this.fullScreenButtonOff;
			SettingsManager.GetInstance().FullScreenToggle();
		}

		if(uobj.getName() == "btnExitNo")
			exitGameContainer.enabled = false;
		else if(uobj.getName() == "btnExitYes")
		{
			exitGameContainer.enabled = false;
			exitGameFlag = true;
			return;
		}

		// Each weapon button selects its slot and tints itself grey while resetting the other two
		// to white.
		if(uobj.getName() == "1")
		{
			PlayerInventory.getInventory().setWeapon(0);

			weaponSwapButtons[0].idle.color = new Color(.5f, .5f, .5f);
			weaponSwapButtons[1].idle.color = new Color(1, 1, 1);
			weaponSwapButtons[2].idle.color = new Color(1, 1, 1);

			return;
		}
		if(uobj.getName() == "2")
		{
			PlayerInventory.getInventory().setWeapon(1);
			
			weaponSwapButtons[1].idle.color = new Color(.5f, .5f, .5f);
			weaponSwapButtons[0].idle.color = new Color(1, 1, 1);
			weaponSwapButtons[2].idle.color = new Color(1, 1, 1);
			return;
		}
		if(uobj.getName() == "3")
		{
			PlayerInventory.getInventory().setWeapon(2);

			weaponSwapButtons[2].idle.color = new Color(.5f, .5f, .5f);
			weaponSwapButtons[1].idle.color = new Color(1, 1, 1);
			weaponSwapButtons[0].idle.color = new Color(1, 1, 1);
			return;
		}

		if(uobj.getName() == "btnOkQuest")
		{
			// Pushes currentTime past Update's 999899 threshold so the next frame drops the queue
			// head.
			currentTime = 999999f;
			return;
		}
		
		if(uobj.getName() == "btnOkTutorial")
		{
			currentTime = 999999f;
			return;
		}
		
		if(uobj.getName() == "btnOkTip")
		{
			tip.enabled = false;
			// A tip tagged death sends the player to a fixed place through the entity manager when
			// it is dismissed.
			if(tip.stag == "death")
			{
				GotoPlace g = new GotoPlace();
				g.world = 0;
				g.level = 0;
				g.toRoomId = 255;
				g.toX = 122.4113f;
				g.toZ = 119.3093f;
				g.toTag = -1;
				if(uobj.getName() == "btnOkTip")
					EntityManager.getManager().GotoPlace(g);
			}
		}
		if(uobj.getName() == "btnOkTipsickboy")
		{
			PlayerController controller = (PlayerController)(PlayerController.getPlayer().GetComponent(typeof(PlayerController)));
			controller.components.ReplenishLife();
			controller.SetState(PlayerController.PLAYER_STATE_IDLE);
			controller.needToRespawn = false;
			tip.enabled = false;
		}

		if(uobj.getName() == "btnSIGNUP")
		{
			// Both sign-up answers close the prompt, give control back to the player and unlock
			// companions; only btnSIGNUP makes the external showLogin call, and only btnSIGNUP_NO
			// records that the player declined.
			getGuiRefresher().signGameContainer.enabled = false;
			((PlayerController)(PlayerController.getPlayer().GetComponent(typeof(PlayerController)))).SetControllerOn (true);
			CompanionManager.lockCompanions(false);
			
			LoginChecker.getInstance().DoExternalCall("UnityRequest","showLogin", "showLogin");
		}
		if(uobj.getName() == "btnSIGNUP_NO")
		{
			QuestSystem.dontwanttosignin = true;
			getGuiRefresher().signGameContainer.enabled = false;
			((PlayerController)(PlayerController.getPlayer().GetComponent(typeof(PlayerController)))).SetControllerOn (true);
			CompanionManager.lockCompanions(false);
		}
	}
}
