// The game's GUI tree (the UGUI root with the HUD, sheets, shop, quest log, map, settings and quickbar).
// Built under the Core prefab: nothing runs until the game instantiates Core. Coordinates are the
// GUI's virtual 600-high screen (SettingsManager sets the window to 900x600, so one unit a pixel).
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Builds the in-game GUI under parent and returns its UGUI root object.</summary>
	public static GameObject GameGui(GameObject parent)
	{
		// Every widget built below hangs under this UGUI object, which is also what the method
		// returns.
		GameObject rootGo = Child(parent, "UGUI");
		UGUI root = Add<UGUI>(rootGo);
		// The four 32x32 cursor textures are stored on the root in this order; each Tex call makes
		// a new texture named after its first argument.
		root.cursors = new Texture[] { Tex("CursorNormal", 32, 32), Tex("CursorNormalClick", 32, 32), Tex("CursorAttack", 32, 32), Tex("CursorClock", 32, 32) };

		// The refresher handles the HUD's buttons; it sits on the last child so the widgets start first.
		GameObject refresherGo = Child(rootGo, "HUDRefresher");
		// Many buttons below use the refresher as their handler (weapon swaps, fullscreen, quest
		// OK, exit and sign-in), and most HUD widgets are stored in its fields.
		guiRefresher hud = Add<guiRefresher>(refresherGo);
		// Both fullscreen textures are kept on the refresher, but only the off one is put on the
		// button, as its idle state.
		hud.fullScreenButtonOn = Tex("FullScreenOn", 44, 30);
		hud.fullScreenButtonOff = Tex("FullScreenOff", 44, 30);

		// Bottom bar: bars, gold, weapon buttons, panel buttons and the quickbar.
		UBox bottom = W<UBox>(root, "BottomGui", 0, 500);
		bottom.background = Tex("BottomGui", 900, 100);
		// The bar is anchored to the root at x 0.5, y 1 and gets the same (0.5, 1) centre; its y
		// of 500 plus its 100-unit height reaches the 600-high screen's edge.
		AnchorTo(bottom, root, 0.5f, 1f);
		bottom.center = new Vector2(0.5f, 1f);
		hud.bottomGui = bottom;
		// Each bar and its tip share one rect: 900x4 for experience, 150x14 for health and mana,
		// with mana 20 units below health.
		hud.experience = Spr<USprite>(bottom, "ExperienceBar", 0, 0, 900, 4);
		hud.experienceTip = Spr<USprite>(bottom, "ExperienceTip", 0, 0, 900, 4);
		hud.health = Spr<USprite>(bottom, "HealthBar", 10, 10, 150, 14);
		hud.healthWarningGlow = Spr<USprite>(bottom, "HealthGlow", 10, 10, 150, 14);
		hud.healthTip = Spr<USprite>(bottom, "HealthTip", 10, 10, 150, 14);
		hud.mana = Spr<USprite>(bottom, "ManaBar", 10, 30, 150, 14);
		hud.manaWarningGlow = Spr<USprite>(bottom, "ManaGlow", 10, 30, 150, 14);
		hud.manaTip = Spr<USprite>(bottom, "ManaTip", 10, 30, 150, 14);
		hud.gold = Lbl(bottom, "Gold", 10, 52, 150, "0");
		hud.weaponSwapButtons = new UButton[3];
		// The three swap buttons are named "1" to "3" at x 170, 204 and 238, 34 apart; their empty
		// tooltip has no "[", so Btn gives them no key.
		for (int i = 0; i < 3; i++)
			hud.weaponSwapButtons[i] = Btn<UButton>(bottom, "" + (i + 1), 170 + i * 34, 10, 30, 30, hud, "");

		// Panels, each in its own window container (the panel disables its container when hidden).
		UCharacterSheet charSheet = Panel<UCharacterSheet>(root, "CharacterSheet", false);
		UQuestLog questLog = Panel<UQuestLog>(root, "QuestLog", false);
		UShop shop = Panel<UShop>(root, "Shop", false);
		// The flag picks the side: character sheet, quest log and shop are anchored to the root's
		// left edge, while inventory, spell sheet and settings are anchored to its right edge.
		UInventory inventory = Panel<UInventory>(root, "Inventory", true);
		USpellSheet spellSheet = Panel<USpellSheet>(root, "SpellSheet", true);
		SettingsManager settings = Panel<SettingsManager>(root, "Settings", true);
		// The chained assignment sets centre x to 1 on the three left-side panels only; the
		// right-side panels keep whatever centre Spr leaves.
		charSheet.center.x = questLog.center.x = shop.center.x = 1;
		hud.characterSheet = charSheet;
		hud.questLog = questLog;
		hud.shop = shop;
		hud.inventory = inventory;
		hud.characterSkillSheet = spellSheet;
		hud.settingsScreen = settings;
		// The character sheet and the quest log both point at this one shop.
		charSheet.shop = questLog.shop = shop;
		inventory.uSpellSheet = spellSheet;

		// Btn turns the bracketed letter into the key: "Character [C]" gives "c", so these six
		// buttons answer c, s, i, q, m and p; "Fullscreen" has no bracket, so it gets no key.
		UButton btnCharacterSheet = Btn<UButton>(bottom, "btnCharacterSheet", 280, 10, 44, 30, charSheet, "Character [C]");
		UButton btnSkillSheet = Btn<UButton>(bottom, "btnSkillSheet", 330, 10, 44, 30, spellSheet, "Powers [S]");
		UButton btnInventory = Btn<UButton>(bottom, "btnInventory", 380, 10, 44, 30, inventory, "Inventory [I]");
		UButton btnQuestLog = Btn<UButton>(bottom, "btnQuestLog", 430, 10, 44, 30, questLog, "Quest Log [Q]");
		// This button's handler is the quest log, not the map, and the button is not stored.
		Btn<UButton>(bottom, "btnMAP", 480, 10, 44, 30, questLog, "Map [M]");
		Btn<UButton>(bottom, "PauseButton", 530, 10, 44, 30, settings, "Settings [P]");
		// Btn set all four states to one placeholder; only idle is swapped here, so hover, down
		// and disabled keep that placeholder.
		Btn<UButton>(bottom, "btnFullScreen", 580, 10, 44, 30, hud, "Fullscreen").idle.texture = hud.fullScreenButtonOff;
		charSheet.btnShow = btnCharacterSheet;
		questLog.btnShow = btnQuestLog;

		// Quickbar: slot1 and slot2 are the mouse buttons, slot3..slot12 the keys 1..9 and 0.
		Texture2D slotTex = Tex("QuickbarSlot", 40, 40);
		// The links are kept so the quickbar pop-up further down can be given the two mouse slots.
		UUssableLink[] links = new UUssableLink[12];
		for (int i = 0; i < 12; i++)
		{
			// The slots sit 44 apart starting at x 280, so slot12 (i 11) is at x 764, all on the
			// row at y 52 below the panel buttons.
			UUssableLink link = W<UUssableLink>(bottom, "slot" + (i + 1), 280 + i * 44, 52);
			link.emptyAnimation = new UAnimatedTexture();
			link.emptyAnimation.texture = slotTex;
			link.background.texture = slotTex;
			// Only the two mouse slots accept the main action, and they take spells alone; the key
			// slots also take potions and scrolls.
			link.acceptsMainAction = i < 2;
			link.acceptedTypes = i < 2 ? new UssableTypes[] { UssableTypes.SPELL } : new UssableTypes[] { UssableTypes.POTION, UssableTypes.SCROLL, UssableTypes.SPELL };
			link.rejectedTypes = new UssableTypes[0];
			// A key slot gets (i - 1) % 10: i 2 gives "1", i 10 gives "9" and i 11 gives 10 % 10 =
			// "0"; a mouse slot gets an empty key.
			link.listenToKey = i < 2 ? "" : "" + (i - 1) % 10;
			links[i] = link;
		}

		// The builders run after the panels exist and are cross-linked, so each one fills a panel
		// whose references are already set.
		BuildCharacterSheet(charSheet);
		BuildQuestLog(questLog);
		BuildShop(shop);
		BuildInventory(inventory);
		BuildSpellSheet(spellSheet);
		BuildSettings(settings);

		// World map, opened by btnMAP (the quest log's handler) and closed by its buttons.
		UMap map = Spr<UMap>(root, "Map", 200, 90, 500, 360);
		// Spr placed the map at z 0; this lifts it to z 5 and keeps its x and y.
		map.transform.localPosition = new Vector3(200, 90, 5);
		map.enabled = false;
		// The map is its own map menu, and the quest log stores the same object.
		map.mapMenu = map;
		questLog.mapMenu = map;
		// The seven place buttons form rows at y 60, 160 and 260, spaced 150 apart in x; the last
		// row holds only the middle button.
		map.btnOaks = Btn<UButton>(map, "btnOaks", 40, 60, 120, 30, map, "");
		map.btnCrypt = Btn<UButton>(map, "btnCrypt", 190, 60, 120, 30, map, "");
		map.btnPits = Btn<UButton>(map, "btnPits", 340, 60, 120, 30, map, "");
		map.btnIce = Btn<UButton>(map, "btnIce", 40, 160, 120, 30, map, "");
		map.btnSwamp = Btn<UButton>(map, "btnSwamp", 190, 160, 120, 30, map, "");
		map.btnScoville = Btn<UButton>(map, "btnScoville", 340, 160, 120, 30, map, "");
		map.btnNewport = Btn<UButton>(map, "btnNewport", 190, 260, 120, 30, map, "");
		Btn<UButton>(map, "btnClose", 470, 6, 24, 24, map, "");

		// The "+" buttons shown while points wait to be spent; they open the sheets.
		USignPlusButton plusChar = Btn<USignPlusButton>(root, "btnShow", 0, 0, 24, 24, charSheet, "");
		// Panel put each sheet under its own window object, so the sheet's parent is that window,
		// which the plus button receives as its container.
		plusChar.sheetContainer = charSheet.transform.parent.GetComponent<UGUIObject>();
		// The character sheet's plus is anchored at x 1 of that sheet; the spell sheet's plus is
		// anchored at x 0 and given centre x 1. Both sit at a y fraction of 0.1.
		AnchorTo(plusChar, charSheet, 1f, 0.1f);
		USignPlusButton plusSkill = Btn<USignPlusButton>(root, "btnShowSkillSheet", 0, 0, 24, 24, spellSheet, "");
		plusSkill.sheetContainer = spellSheet.transform.parent.GetComponent<UGUIObject>();
		AnchorTo(plusSkill, spellSheet, 0f, 0.1f);
		plusSkill.center.x = 1;
		hud.btnShowCharSheet = plusChar;
		hud.btnShowSkillSheet = plusSkill;

		// Minimap (outside town) with the level name and the selected quest's progress.
		USprite minimapContainer = Spr<USprite>(root, "MinimapContainer", 0, 0, 160, 200);
		// The container is anchored to the root at x 1, y 0, and its centre x is set to 1.
		AnchorTo(minimapContainer, root, 1f, 0f);
		minimapContainer.center.x = 1;
		hud.minimapContainer = minimapContainer;
		MiniMap minimap = W<MiniMap>(minimapContainer, "MiniMap", 5, 5);
		// The minimap camera renders into this 1024x1024 texture with a 16-bit depth buffer, and
		// the minimap shows the result through its animated sprite.
		RenderTexture minimapTexture = new RenderTexture(1024, 1024, 16);
		minimapTexture.name = "MiniMapTexture";
		minimap.animatedSprite = new UAnimatedTexture();
		minimap.animatedSprite.texture = minimapTexture;
		minimap.companionTexRef = Tex("MinimapMark", 6, 6);
		minimap.visibleArea = 50;
		minimap.clrCompanions = new Color(0.2f, 0.6f, 1f);
		minimap.clrEnemies = new Color(1f, 0.2f, 0.2f);
		minimap.clrContainers = new Color(1f, 0.9f, 0.2f);
		minimap.clrQuestItem = new Color(0.2f, 1f, 0.2f);
		GameObject minimapCamGo = Child(minimap.gameObject, "MinimapCamera");
		// A 90-degree turn about x points the camera straight down, and the orthographic
		// projection draws the ground without perspective.
		minimapCamGo.transform.localRotation = Quaternion.Euler(90, 0, 0);
		Camera minimapCam = Add<Camera>(minimapCamGo);
		minimapCam.orthographic = true;
		minimapCam.targetTexture = minimapTexture;
		// Unity does not render a disabled camera on its own; it draws into the texture only when
		// its Render is called.
		minimapCam.enabled = false;
		minimap.minimapCamera = minimapCam;
		// x 80 is half the container's 160 width, so the upper-centre name with its 160 line width
		// sits over the container's middle.
		ULevelLabel levelName = W<ULevelLabel>(minimapContainer, "LevelName", 80, 158);
		levelName.lineWidth = 160;
		levelName.text = "";
		levelName.alignment = TextAnchor.UpperCenter;
		levelName.mapTypeName = new string[] { "Village", "Crypt", "Pits", "Ice", "Swamp", "Scoville", "Newport" };
		// Starting at x 20 leaves room for the 16-wide quest icon at x 0 on the same y of 178.
		ULevelQuestLabel questProgress = W<ULevelQuestLabel>(minimapContainer, "QuestProgress", 20, 178);
		questProgress.lineWidth = 140;
		questProgress.text = "";
		questProgress.minimap = minimapContainer.gameObject;
		UQuestIcon questIcon = Spr<UQuestIcon>(minimapContainer, "QuestIcon", 0, 178, 16, 16);
		questIcon.questLabel = questProgress;

		// The hovered enemy's bar and name.
		UEnemyStatus enemyStatus = W<UEnemyStatus>(root, "EnemyStatus", 450, 10);
		// The y fraction 10/600 equals 10 units on the 600-high screen, which matches the widget's
		// own y of 10, and x 0.5 puts it at the root's horizontal middle.
		AnchorTo(enemyStatus, root, 0.5f, 10f / 600f);
		enemyStatus.health = Spr<USprite>(enemyStatus, "EnemyHealth", -100, 0, 200, 12);
		// The bar spans x -100 to 100 and the name spans -150 to 150 around the status origin; Lbl
		// moves the centred name's x to -150 + 300 / 2 = 0.
		enemyStatus.title = Lbl(enemyStatus, "EnemyName", -150, 14, 300, "", TextAnchor.UpperCenter);
		hud.enemyHealthBar = enemyStatus.health;
		hud.enemyNameLabel = enemyStatus.title;

		// Companion portraits: a potion on click, aggressive/passive buttons.
		CompanionsRefresher companions = W<CompanionsRefresher>(root, "Companions", 10, 60);
		// The three portraits are stacked 80 apart, at y 0, 80 and 160, each 70 high, and each
		// starts disabled.
		companions.companionUIs = new CompanionUI[3];
		for (int i = 0; i < 3; i++)
		{
			CompanionUI ui = Spr<CompanionUI>(companions, "Companion" + (i + 1), 0, i * 80, 100, 70);
			ui.enabled = false;
			ui.portrait = W<USprite>(ui, "Portrait", 5, 5);
			// These three buttons use their portrait's CompanionUI as handler and are not stored;
			// the potion button lies on top of the portrait at the same (5, 5).
			Btn<UButton>(ui, "GivePotion", 5, 5, 50, 50, ui, "");
			ui.healthBar = Spr<USprite>(ui, "CompanionHealth", 5, 58, 60, 6);
			Btn<UButton>(ui, "Aggressive", 70, 5, 26, 22, ui, "");
			Btn<UButton>(ui, "Passive", 70, 30, 26, 22, ui, "");
			companions.companionUIs[i] = ui;
		}

		// Quest texts and tutorial images queued by the quests.
		USprite questBox = Spr<USprite>(root, "QuestTextBox", 250, 320, 400, 140);
		// This lifts the quest box to z 6 from the 0 that Spr gives; the tutorial box gets the
		// same depth.
		questBox.transform.localPosition = new Vector3(250, 320, 6);
		hud.questContainer = questBox;
		hud.questText = Lbl(questBox, "QuestText", 10, 10, 380, "");
		Btn<UButton>(questBox, "btnOkQuest", 160, 105, 80, 25, hud, "");
		UGUIObject tutorialBox = W<UGUIObject>(root, "TutorialBox", 250, 60);
		tutorialBox.transform.localPosition = new Vector3(250, 60, 6);
		hud.tutorialContainer = tutorialBox;
		hud.tutorialSprite = W<USprite>(tutorialBox, "TutorialImage", 0, 0);
		UButton okTutorial = Btn<UButton>(tutorialBox, "btnOkTutorial", 0, 0, 80, 25, hud, "");
		// The OK button is anchored to the tutorial image at x 0.5, y 1 with centre x 0.5, and its
		// own (0, 0) position adds no offset.
		AnchorTo(okTutorial, hud.tutorialSprite, 0.5f, 1f);
		okTutorial.center.x = 0.5f;

		// Tutorial tips (their OK button comes first by name so a click finds the shown one).
		UTipManager tipManager = W<UTipManager>(root, "TipManager", 270, 330);
		// The tip manager sits at z 7, one step above the quest and tutorial boxes.
		tipManager.transform.localPosition = new Vector3(270, 330, 7);
		string[] tipTexts = {
			"This is your inventory. Drag items to equip them, drop or sell them; right click uses them.",
			"Spend power points here to learn new powers or raise the ones you know.",
			"Spend attribute points with the + buttons to raise strength, ranged, magic and defense.",
			"Your quests are listed here. Select one to read it and open a portal to it.",
			"Drag items between the shop and your bag to buy and sell. Hold shift to trade one unit.",
			"This is your main weapon. It grows in power as you level up.",
			"Welcome! Click on the ground to walk and on enemies to attack them." };
		// The tips keep the order of tipTexts, so a tip's index is its place in that list, and the
		// array length follows the list (seven here).
		tipManager.tips = new cTip[tipTexts.Length];
		for (int i = 0; i < tipTexts.Length; i++) { tipManager.tips[i] = new cTip(); tipManager.tips[i].text = tipTexts[i]; }
		tipManager.box = W<UBox>(tipManager, "TipBox", 0, 0);
		tipManager.box.background = Tex("TipBox", 360, 110);
		tipManager.label = Lbl(tipManager, "TipLabel", 10, 10, 340, "");
		// The 80-wide OK button at x 140 is centred in the 360-wide box: 140 + 40 = 180.
		tipManager.button = Btn<UButton>(tipManager, "btnOkTip", 140, 78, 80, 25, tipManager, "");

		// The refresher's own tip (death notice), shown by showTip.
		hud.tip = Dialog(root, "Tip", 270, 200, 360, 130, 7);
		// Dialog hides the box and puts it at z 7; neither this label nor the OK button is stored,
		// and the button's handler is the refresher.
		Lbl(hud.tip, "TipText", 10, 10, 340, "");
		Btn<UButton>(hud.tip, "btnOkTip", 140, 95, 80, 25, hud, "");

		// The exit and sign-in dialogs sit one step higher, at z 8.
		hud.exitGameContainer = Dialog(root, "ExitConfirm", 300, 240, 300, 120, 8);
		Lbl(hud.exitGameContainer, "ExitText", 10, 10, 280, "Exit to the character selection?", TextAnchor.UpperCenter);
		Btn<UButton>(hud.exitGameContainer, "btnExitYes", 40, 80, 80, 28, hud, "");
		Btn<UButton>(hud.exitGameContainer, "btnExitNo", 180, 80, 80, 28, hud, "");

		hud.signGameContainer = Dialog(root, "SignIn", 270, 230, 360, 140, 8);
		Lbl(hud.signGameContainer, "SignInText", 10, 10, 340, "Sign in to keep your progress.", TextAnchor.UpperCenter);
		Btn<UButton>(hud.signGameContainer, "btnSIGNUP", 40, 100, 120, 28, hud, "");
		Btn<UButton>(hud.signGameContainer, "btnSIGNUP_NO", 200, 100, 120, 28, hud, "");

		// At y 455 the notice sits just above the bottom bar's y of 500; it gets the inventory
		// button to refer to.
		UNoticeInventoryFull notice = Grid<UNoticeInventoryFull>(root, "NoticeInventoryFull", 330, 455);
		notice.inventoryButton = btnInventory;
		notice.label = Lbl(notice, "NoticeText", 0, 0, 200, "Your bag is full.");
		// The label is anchored to the notice grid itself, the same way the quest dialog's label
		// is anchored to its tooltip.
		notice.label.anchor.anchoredTo = notice;
		notice.label.fixArabic = true;

		// Pop-up grid choosing what a quickbar slot holds.
		QuickbarSelect quickbarSelect = Grid<QuickbarSelect>(root, "QuickbarSelect", 0, 0);
		// The pop-up is placed at z 9, above every dialog.
		quickbarSelect.transform.localPosition = new Vector3(0, 0, 9);
		quickbarSelect.backTexture = Tex("QuickbarSelectBack", 40, 40);
		quickbarSelect.attackIcon = Tex("AttackIcon", 40, 40);
		quickbarSelect.action1Link = links[0];
		quickbarSelect.action2Link = links[1];

		// Item tags (LeftAlt) and the hovered portal's tag.
		UItemsTagger tagger = Grid<UItemsTagger>(root, "ItemsTagger", 0, 0);
		// GUIStyle is Unity's immediate-mode style class; the tagger's style is set to upper-left
		// alignment, and the portal tag's style keeps its defaults.
		tagger.guiStyle = new GUIStyle();
		tagger.guiStyle.alignment = TextAnchor.UpperLeft;
		UPortalTag portalTag = Grid<UPortalTag>(root, "PortalTag", 0, 0);
		portalTag.guiStyle = new GUIStyle();

		// Tooltips: the root's and the two compare boxes.
		root.toolTipObject = Grid<UToolTip>(root, "ToolTip", 0, 0);
		// Each of the three tooltips gets nine shared 10x10 pieces through Grid.
		root.compareToolTipObject = Grid<UToolTip>(root, "CompareToolTip", 0, 0);
		root.compareToolTipObject2 = Grid<UToolTip>(root, "CompareToolTip2", 0, 0);
		// The chained assignment puts all three tooltips at z 20, the highest depth set in this
		// builder.
		root.toolTipObject.transform.localPosition = root.compareToolTipObject.transform.localPosition = root.compareToolTipObject2.transform.localPosition = new Vector3(0, 0, 20);
		hud.compareToolTip = root.compareToolTipObject;

		// Non-widget GUI: the boss card and the achievement popups.
		Add<BossPresentation>(Child(rootGo, "BossPresentation"));
		// The boss card and the achievement manager are plain components on their own children,
		// with no fields set here.
		Add<AchievementPopupManager>(Child(rootGo, "AchievementPopupManager"));

		// Moved behind the other children (through the prefab, so it stays inert).
		refresherGo.transform.parent = parent.transform;
		// A transform given a new parent in Unity goes to the end of that parent's children, so
		// moving out to parent and back makes HUDRefresher the last child of rootGo.
		refresherGo.transform.parent = rootGo.transform;
		// The UGUI object is returned, not parent.
		return rootGo;
	}

	/// <summary>The quest dialog box QuestSystem instantiates (its questDialogPrefab): a tooltip with its label.</summary>
	public static GameObject QuestDialogPrefab()
	{
		GameObject go = Prefab("QuestDialog");
		// The tooltip is its own nine-grid, and its label is a child anchored to it; both use the
		// same 400 line width.
		UToolTip dialog = Add<UToolTip>(go);
		SetGrid(dialog);
		dialog.lineWidth = 400;
		dialog.label = Add<ULabel>(Child(go, "QuestDialogText"));
		dialog.label.text = "";
		dialog.label.lineWidth = 400;
		dialog.label.anchor.anchoredTo = dialog;
		dialog.label.fixArabic = true;
		return go;
	}

	static void BuildCharacterSheet(UCharacterSheet sheet)
	{
		// On its own object: a click sent to the sheet's object would reach it too.
		CharacterSheetRefresher r = Add<CharacterSheetRefresher>(Child(sheet.gameObject, "CharacterSheetRefresher"));
		// Every panel builder puts its close button at x 270 of the 300-wide panel and uses the
		// panel as its handler.
		Btn<UButton>(sheet, "btnClose", 270, 6, 24, 24, sheet, "");
		// These labels are children of the sheet, but they are stored on the refresher r, which
		// fills them.
		r.nameTxt = Lbl(sheet, "CharName", 20, 20, 200, "");
		r.level = Lbl(sheet, "Level", 230, 20, 50, "1");
		r.hp = Lbl(sheet, "HP", 20, 50, 200, "");
		r.mp = Lbl(sheet, "MP", 20, 70, 200, "");
		r.exp = Lbl(sheet, "Exp", 20, 90, 200, "");
		r.experience = Spr<USprite>(sheet, "CharExperience", 20, 110, 200, 6);
		// names and titles are parallel arrays: index i gives both the object-name prefix and the
		// shown title.
		string[] names = { "str", "ran", "mag", "def" }, titles = { "Strength", "Range", "Magic", "Defense" };
		UAttribute[] atts = new UAttribute[4];
		for (int i = 0; i < 4; i++)
		{
			// The four attribute rows are 40 apart, at y 130, 170, 210 and 250; each row's pieces
			// are positioned inside the row object.
			UAttribute a = W<UAttribute>(sheet, names[i], 20, 130 + i * 40);
			Lbl(a, names[i] + "Name", 0, 0, 70, titles[i]);
			a.attTxt = Lbl(a, names[i] + "Txt", 75, 0, 40, "");
			a.dmgTxt = Lbl(a, names[i] + "DmgTxt", 120, 0, 60, "");
			// The minus and plus buttons use the refresher as their handler, not the attribute or
			// the sheet.
			a.btnMinus = Btn<UButton>(a, names[i] + "Minus", 190, 0, 20, 20, r, "");
			a.btnPlus = Btn<UButton>(a, names[i] + "Plus", 220, 0, 20, 20, r, "");
			atts[i] = a;
		}
		// The assignments follow the order of names: str, ran, mag, def.
		r.str = atts[0];
		r.ran = atts[1];
		r.mag = atts[2];
		r.def = atts[3];
		// Each glow sits 5 units left of and above its count label.
		r.attPointsGlow = Spr<USprite>(sheet, "AttPointsGlow", 15, 295, 40, 20);
		r.attPoints = Lbl(sheet, "AttPoints", 20, 300, 40, "0");
		r.spellPointsGlow = Spr<USprite>(sheet, "SpellPointsGlow", 15, 325, 40, 20);
		r.spellPoints = Lbl(sheet, "SpellPoints", 20, 330, 40, "0");
		UResistances res = W<UResistances>(sheet, "Resistances", 20, 370);
		res.poison = Lbl(res, "PoisonTxt", 0, 0, 50, "0");
		res.fire = Lbl(res, "FireTxt", 60, 0, 50, "0");
		res.ice = Lbl(res, "IceTxt", 120, 0, 50, "0");
		res.lightning = Lbl(res, "LightningTxt", 180, 0, 50, "0");
		r.res = res;
	}

	static void BuildQuestLog(UQuestLog log)
	{
		Btn<UButton>(log, "btnClose", 270, 6, 24, 24, log, "");
		log.selectedTitleColor = new Color(1f, 0.8f, 0.2f, 1f);
		log.unselectedTitleColor = new Color(0.8f, 0.8f, 0.8f, 1f);
		// The three quest lines are 40 apart at y 40, 80 and 120; each uses the log as its handler
		// and starts in the unselected colour.
		log.questLabels = new UQuestLogLabel[3];
		for (int i = 0; i < 3; i++)
		{
			UQuestLogLabel q = W<UQuestLogLabel>(log, "Quest" + (i + 1), 20, 40 + i * 40);
			q.eventHandler = log;
			q.textLabel = Lbl(q, "Quest" + (i + 1) + "Text", 0, 0, 224, "  ");
			q.textLabel.color = log.unselectedTitleColor;
			log.questLabels[i] = q;
		}
		log.questDescriptionLabel = Lbl(log, "QuestDescription", 20, 170, 260, "");
		log.btnTownPortal = Btn<UButton>(log, "btnTownPortal", 20, 380, 120, 30, log, "");
		log.btnQuestPortal = Btn<UButton>(log, "btnQuestPortal", 160, 380, 120, 30, log, "");
	}

	static void BuildShop(UShop shop)
	{
		Btn<UButton>(shop, "btnClose", 270, 6, 24, 24, shop, "");
		Texture2D slotTex = Tex("ShopSlot", 40, 40), fullTex = Tex("ShopSlotFull", 40, 40);
		// tabsOf[m] lists merchant m's tabs: three for the first merchant and two for the second,
		// five tabs in all.
		string[][] tabsOf = { new[] { "Weapons", "Armor", "Bling" }, new[] { "Misc", "Scrolls" } };
		string[] merchantNames = { "MerchantArmor", "MerchantMagic" };
		shop.merchants = new UGUIObject[2];
		var tabs = new System.Collections.Generic.List<UTab>();
		for (int m = 0; m < 2; m++)
		{
			UGUIObject merchant = W<UGUIObject>(shop, merchantNames[m], 0, 0);
			shop.merchants[m] = merchant;
			for (int t = 0; t < tabsOf[m].Length; t++)
			{
				// Tabs are 70 apart from x 20, and only each merchant's first tab is the default;
				// the tab's caption, such as "Weapons", is passed as its tooltip, which has no
				// bracket and so no key.
				UTab tab = Btn<UTab>(merchant, "Tab" + tabsOf[m][t], 20 + t * 70, 40, 64, 24, shop, tabsOf[m][t]);
				tab.defaultTab = t == 0;
				tab.slots = new UUssableContainer[20];
				// Slots go 5 to a row by s % 5 and s / 5, 44 apart: s 7 lands at (20 + 2*44, 80 +
				// 1*44) = (108, 124), and 20 slots fill four rows.
				for (int s = 0; s < 20; s++)
				{
					// The slots are children of the merchant, not of the tab, and each tab of a
					// merchant reuses the same positions; the tab's name in the slot name keeps
					// them distinct, as in "ScrollsSlot20". No accepted types are passed, so the
					// array is empty.
					UUssableContainer slot = Slot<UUssableContainer>(merchant, tabsOf[m][t] + "Slot" + (s + 1), 20 + s % 5 * 44, 80 + s / 5 * 44, slotTex, fullTex, OwnerType.SHOP, false);
					slot.tooltipAlign = ToolTipAlign.DownLeft;
					tab.slots[s] = slot;
				}
				tabs.Add(tab);
			}
		}
		// The merchants' tabs are flattened in order: the three first-merchant tabs, then the two
		// second-merchant tabs.
		shop.tabs = tabs.ToArray();
	}

	static void BuildInventory(UInventory inv)
	{
		Btn<UButton>(inv, "btnClose", 270, 6, 24, 24, inv, "");
		inv.previewSprite = W<USprite>(inv, "Preview", 20, 40);
		inv.previewSprite.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
		Texture2D slotTex = Tex("EquipSlot", 40, 40), fullTex = Tex("EquipSlotFull", 40, 40);
		// Each equipment slot accepts a single type and is marked as player equipment; the two
		// ring slots share the RING type.
		inv.helmet = Slot<UUssableContainer>(inv, "Helmet", 140, 40, slotTex, fullTex, OwnerType.PLAYER, true, UssableTypes.HELMET);
		inv.amulet = Slot<UUssableContainer>(inv, "Amulet", 190, 40, slotTex, fullTex, OwnerType.PLAYER, true, UssableTypes.AMMULET);
		inv.armor = Slot<UUssableContainer>(inv, "Armor", 140, 90, slotTex, fullTex, OwnerType.PLAYER, true, UssableTypes.ARMOR);
		inv.weapon = Slot<UUssableContainer>(inv, "Weapon", 190, 90, slotTex, fullTex, OwnerType.PLAYER, true, UssableTypes.WEAPON);
		inv.ring1 = Slot<UUssableContainer>(inv, "Ring1", 140, 140, slotTex, fullTex, OwnerType.PLAYER, true, UssableTypes.RING);
		inv.ring2 = Slot<UUssableContainer>(inv, "Ring2", 190, 140, slotTex, fullTex, OwnerType.PLAYER, true, UssableTypes.RING);
		inv.boots = Slot<UUssableContainer>(inv, "Boots", 140, 190, slotTex, fullTex, OwnerType.PLAYER, true, UssableTypes.BOOTS);
		// Equipment tooltips open down-right, while the shop slots use down-left.
		foreach (UUssableContainer c in new[] { inv.helmet, inv.amulet, inv.armor, inv.weapon, inv.ring1, inv.ring2, inv.boots })
			c.tooltipAlign = ToolTipAlign.DownRight;
		// The bag makes its slots slot_X_Y at start, 6 x 3 (the player's bagSlots hold 18).
		UBag bag = W<UBag>(inv, "Bag", 20, 260);
		bag.slotTexture = Tex("BagSlot", 40, 40);
		bag.slotWithContentTexture = Tex("BagSlotFull", 40, 40);
		bag.columns = 6;
		bag.rows = 3;
		bag.horizontalPadding = 4;
		bag.verticalPadding = 4;
		inv.bag = bag;
	}

	static void BuildSpellSheet(USpellSheet sheet)
	{
		Btn<UButton>(sheet, "btnClose", 270, 6, 24, 24, sheet, "");
		sheet.spellButtons = new USpell[12];
		for (int i = 0; i < 12; i++)
		{
			// Four buttons per row: i 5 goes to (30 + 1*62, 60 + 1*70) = (92, 130), and twelve
			// spells make three rows.
			USpell s = Btn<USpell>(sheet, "Spell" + (i + 1), 30 + i % 4 * 62, 60 + i / 4 * 70, 48, 48, sheet, "");
			s.intendedSize = new Vector2(48, 48);
			sheet.spellButtons[i] = s;
		}
	}

	static void BuildSettings(SettingsManager settings)
	{
		// These are six names in the order of Unity's default quality levels.
		settings.qualityTexts = new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		settings.fullScreenTexts = new string[] { "Fullscreen", "Windowed" };
		Btn<UButton>(settings, "btnClose", 270, 6, 24, 24, settings, "");
		// The main controls share this container, but the help menu and its pages are children of
		// the settings panel, outside it.
		UGUIObject all = W<UGUIObject>(settings, "SettingsContent", 0, 0);
		settings.containerofall = all;
		Lbl(all, "QualityText", 20, 40, 90, "Quality");
		settings.qualityLabel = Lbl(all, "QualityLabel", 115, 40, 100, "");
		settings.qualityButton = Btn<UButton>(all, "QualityButton", 220, 36, 60, 24, settings, "");
		Lbl(all, "FullScreenText", 20, 80, 90, "Screen");
		settings.fullScreenLabel = Lbl(all, "FullScreenLabel", 115, 80, 100, "");
		settings.fullScreenButton = Btn<UButton>(all, "FullScreenButton", 220, 76, 60, 24, settings, "");
		Lbl(all, "ResolutionText", 20, 120, 90, "Resolution");
		settings.resolutionLabel = Lbl(all, "ResolutionLabel", 115, 120, 100, "");
		settings.resolutionButton = Btn<UButton>(all, "ResolutionButton", 220, 116, 60, 24, settings, "");
		Lbl(all, "MusicText", 20, 160, 90, "Music");
		// Both sliders pass 0 steps, so neither snaps to steps.
		settings.musicSlider = Slider(all, "MusicSlider", 120, 160, 0, settings);
		Lbl(all, "SoundText", 20, 200, 90, "Sound");
		settings.soundSlider = Slider(all, "SoundSlider", 120, 200, 0, settings);
		Btn<UButton>(all, "ApplyButton", 20, 250, 80, 30, settings, "");
		Btn<UButton>(all, "helpButton", 110, 250, 80, 30, settings, "");
		Btn<UButton>(all, "ExitButton", 200, 250, 80, 30, settings, "");
		// Help pages: a menu and three pages, each page closed by its own button.
		settings.helpMenu = Spr<USprite>(settings, "HelpMenu", 0, 0, 300, 440);
		// The four menu buttons and each page's close button all use the settings manager as their
		// handler.
		Btn<UButton>(settings.helpMenu, "btnBackstory", 20, 40, 120, 30, settings, "");
		Btn<UButton>(settings.helpMenu, "btnControls", 20, 80, 120, 30, settings, "");
		Btn<UButton>(settings.helpMenu, "btnMovie", 20, 120, 120, 30, settings, "");
		Btn<UButton>(settings.helpMenu, "btnBack", 20, 160, 120, 30, settings, "");
		string[] pages = { "backstory", "controls", "movie" };
		USprite[] pageSprites = new USprite[3];
		for (int i = 0; i < 3; i++)
		{
			// The object name capitalises the page's first letter, so "backstory" gives
			// "HelpBackstory", while the page's close button keeps the lowercase page name.
			pageSprites[i] = Spr<USprite>(settings, "Help" + char.ToUpper(pages[i][0]) + pages[i].Substring(1), 0, 0, 300, 440);
			Btn<UButton>(pageSprites[i], pages[i], 20, 400, 80, 24, settings, "");
		}
		settings.helpBackstory = pageSprites[0];
		settings.helpControls = pageSprites[1];
		settings.helpMovie = pageSprites[2];
	}

	/// <summary>A slider: a 110-wide track with its handle, which moves 0..100 along it (in steps, 0 for none).</summary>
	static USlidder Slider(Component parent, string name, float x, float y, int steps, MonoBehaviour handler)
	{
		USprite track = Spr<USprite>(parent, name + "Track", x, y, 110, 20);
		// The 10-wide handle plus its 100 units of travel fill the 110-wide track; the default
		// empty tooltip gives it no key.
		USlidder s = Btn<USlidder>(track, name, 0, 0, 10, 20, handler);
		s.limit = new Vector2(100, 0);
		s.steps = steps;
		return s;
	}

	/// <summary>A panel in its own window container: left panels hide to the left, right ones to the right.</summary>
	static T Panel<T>(UGUI root, string name, bool right) where T : USprite
	{
		// The window is an empty object at the root's origin; the panel inside it sits at y 30 and
		// is anchored at a matching 30/600 y fraction.
		UGUIObject window = W<UGUIObject>(root, name + "Window", 0, 0);
		T panel = Spr<T>(window, name, 0, 30, 300, 440);
		AnchorTo(panel, root, right ? 1f : 0f, 30f / 600f);
		return panel;
	}

	static T Slot<T>(UGUIObject parent, string name, float x, float y, Texture2D empty, Texture2D full, OwnerType owner, bool equipment, params UssableTypes[] accepted) where T : UUssableContainer
	{
		// Each slot gets an empty-state and a filled-state texture and scales its content; with no
		// types passed, accepted becomes an empty array.
		T s = W<T>(parent, name, x, y);
		s.background.texture = empty;
		s.backgroundWithContent.texture = full;
		s.ownerType = owner;
		s.isEquipment = equipment;
		s.acceptedTypes = accepted;
		s.rejectedTypes = new UssableTypes[0];
		s.scaleContent = true;
		return s;
	}

	static T W<T>(GameObject parent, string name, float x, float y) where T : Component
	{
		GameObject go = Child(parent, name);
		// Every widget starts at z 0; the callers that need depth overwrite localPosition
		// afterwards.
		go.transform.localPosition = new Vector3(x, y, 0);
		return Add<T>(go);
	}
	/// <summary>
	/// This overload forwards a component's GameObject, so callers can pass either one.
	/// </summary>
	static T W<T>(Component parent, string name, float x, float y) where T : Component { return W<T>(parent.gameObject, name, x, y); }

	static T Spr<T>(Component parent, string name, float x, float y, float w, float h, MonoBehaviour handler = null) where T : USprite
	{
		T s = W<T>(parent, name, x, y);
		// Each sprite gets its own w by h texture named after the widget; without a handler,
		// eventHandler stays null.
		s.sprite.texture = Tex(name, w, h);
		s.eventHandler = handler;
		return s;
	}

	/// <summary>A hidden dialog box at (x, y), over the HUD at depth z.</summary>
	static USprite Dialog(Component root, string name, float x, float y, int w, int h, float z)
	{
		USprite box = Spr<USprite>(root, name, x, y, w, h);
		// Spr placed the box at z 0; this keeps x and y and sets the requested depth.
		box.transform.localPosition = new Vector3(x, y, z);
		box.enabled = false;
		return box;
	}

	static T Btn<T>(Component parent, string name, float x, float y, float w, float h, MonoBehaviour handler, string toolTip = "") where T : UButton
	{
		T b = W<T>(parent, name, x, y);
		Texture2D t = Tex(name, w, h);
		// All four button states share one texture, so a caller that needs a distinct state
		// texture, such as the fullscreen button, replaces it afterwards.
		b.idle.texture = b.hover.texture = b.down.texture = b.disabled.texture = t;
		b.eventHandler = handler;
		b.toolTip = toolTip;
		// A "[K]" in the tooltip names the key that presses the button.
		int k = toolTip.IndexOf('[');
		// The one character after the first "[" is lowercased, so "Powers [S]" listens to "s".
		if (k >= 0) b.listenToKey = toolTip.Substring(k + 1, 1).ToLower();
		return b;
	}

	static ULabel Lbl(Component parent, string name, float x, float y, float width, string text, TextAnchor align = TextAnchor.UpperLeft)
	{
		// A centred or right-aligned line is laid out around its x, so x moves to the middle or the end.
		ULabel l = W<ULabel>(parent, name, x + width * ((int)align % 3) / 2, y);
		l.lineWidth = width;
		l.text = text;
		l.alignment = align;
		return l;
	}

	/// <summary>A nine-grid widget (tooltips, tags, the quickbar pop-up) with blank 10x10 pieces.</summary>
	static T Grid<T>(Component parent, string name, float x, float y) where T : U9Grid
	{
		T g = W<T>(parent, name, x, y);
		SetGrid(g);
		return g;
	}

	static void SetGrid(U9Grid g)
	{
		// Component.name is the GameObject's name, so the ToolTip grid gets one "ToolTipPiece"
		// texture that all nine pieces share.
		Texture2D t = Tex(g.name + "Piece", 10, 10);
		g.topLeft = g.topCenter = g.topRight = g.midLeft = g.midCenter = g.midRight = g.bottomLeft = g.bottomCenter = g.bottomRight = t;
	}

	static void AnchorTo(UGUIObject w, UGUIObject to, float x, float y)
	{
		// The anchor values are fractions of the target: 0 to 1 across its width and height.
		w.anchor.anchoredTo = to;
		w.anchor.anchorX = x;
		w.anchor.anchorY = y;
	}

	static Texture2D Tex(string name, float w, float h)
	{
		// The cast drops any fraction, and Math.Max keeps each side at least 1, so a zero or
		// negative size still makes a 1x1 texture.
		return new Texture2D(Math.Max(1, (int)w), Math.Max(1, (int)h)) { name = name };
	}
}
