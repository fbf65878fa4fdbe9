/*
 * Runs the character select, character creation and credits screens, keeping a list of preview
 * character objects and the index of the one shown. Selecting, creating or destroying a preview
 * goes through selectCharacter, which only records the choice and raises loadingNewCharacter;
 * Update finishes the setup on a later frame, once the PlayerController is reachable. Update also
 * polls persistence, asset download and list size each frame to enable or disable buttons. OnClick
 * sends every button press by its object name, and Play or btnCreate hands the chosen character
 * and its quest data to the next scene load.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ToonGUI : UEventHandler
{
    /// <summary>
    /// When true, Update enables Play and Create once the drop database is loaded, without waiting
    /// for the asset download to reach 1.
    /// </summary>
    public bool dontWaitForAssetManagerToFinish = true;

    [NonSerialized]
    public static bool HELPISON;

    /// <summary>
    /// Start reads this flag and clears it, and if it was set it runs a hard load for non-guest
    /// players.
    /// </summary>
    [NonSerialized]
    public static bool EstaRecargandoLaEscena;

    /// <summary>
    /// When set, starting a game hands the quest system an empty save array instead of the
    /// character's own quest data.
    /// </summary>
    [NonSerialized]
    public static bool dontSetQuestData;

    /// <summary>
    /// Holds the preview character GameObjects; currentSelected indexes into it, and the rest of
    /// the class casts each element back to GameObject.
    /// </summary>
    public UnityScript.Lang.Array characters = new UnityScript.Lang.Array();

    public int currentSelected = 0;

    public PlayerController currentSelectedPC;

    public ULabel nameLabel;

    public ULabel newNameLabel;

    public ULabel titleText;

    public ULabel charText;

    public UButton playButton;

    public UButton createButton;

    public UButton deleteButton;

    public UButton newToonButton;

    public UGUIObject deleteCharacterContainer;

    public UButtonOption[] classOptions;

    public USprite helpMenu;

    public USprite helpBackstory;

    public USprite helpControls;

    public USprite helpMovie;

    public USprite helpAchievement;

    /// <summary>
    /// Cleared in Start so that the first Update hides every help sprite once.
    /// </summary>
    public bool helpScreenInit;

    public UGUIObject containerofall;

    public USprite wellcomePopup;

    public UButton btnLogin;

    public UButton btnBack;

    public ULabel USER_NAME;

    public GameObject selectANameTip;

    public USlidder hairSlidder;

    public USlidder skinSlidder;

    public USlidder heightSlidder;

    public ULabel classInfo;

    public UCharDesc charDesc;

    public ULabel hpTxt;

    public ULabel mpTxt;

    public ULabel strTxt;

    public ULabel ranTxt;

    public ULabel magTxt;

    public ULabel defTxt;

    public Transform playerSpawnPosition;

    public GameObject playerPrefabKnightMale;

    public GameObject playerPrefabRogueMale;

    public GameObject playerPrefabMageMale;

    public GameObject playerPrefabBarbarianMale;

    public GameObject playerPrefabKnightFemale;

    public GameObject playerPrefabRogueFemale;

    public GameObject playerPrefabMageFemale;

    public GameObject playerPrefabBarbarianFemale;

    public SettingsManager guiSettings;

    /// <summary>
    /// 0 picks the male prefab in createCharacter; any other value picks the female one.
    /// </summary>
    private int sex = 0;

    public UBox fakeLoginBox;

    public ULabel fakeLoginLabel;

    public ULabelScrolling creditsLeftColumn;

    public ULabelScrolling creditsLeftColumnShadow;

    public ULabelScrolling creditsRightColumn;

    public ULabelScrolling creditsRightColumnShadow;

    public ULabelScrolling creditsBottom;

    public ULabelScrolling creditsBottomShadow;

    public UGUIObject toonSelectUGUI;

    public UGUIObject toonCreationUGUI;

    public UGUIObject creditsScreenUGUI;

    /// <summary>
    /// Raised by selectCharacter; Update then binds the player, activates the preview and applies
    /// default equipment, clearing it only once a PlayerController is found.
    /// </summary>
    private bool loadingNewCharacter;

    /// <summary>
    /// Placeholder in the new-name label; btnCreate is refused while the label still holds this
    /// text.
    /// </summary>
    private string defaultName = "Name";

    [NonSerialized]
    private static ToonGUI self;

    /// <summary>
    /// Set by the delete confirmation and acted on in the next Update, which keeps deletion out of
    /// the click handler.
    /// </summary>
    private bool deleteCharFlag;

    public static ToonGUI getInstance()
    {
        return self;
    }

    /// <summary>
    /// The reload flag is cleared before the hard load, so a later Start in the same session skips
    /// the load unless the flag is set again.
    /// </summary>
    public virtual void Start()
    {
        helpScreenInit = false;
        if (EstaRecargandoLaEscena)
        {
            EstaRecargandoLaEscena = false;
            if (!Persistenciator.IsGuestPlayer())
            {
                Persistenciator.getInstance().hardLoad();
            }
        }
        deleteCharFlag = false;
        // Only the selected preview stays active; every other preview in the list is deactivated
        // along with its children.
        for (int i = 0; i < characters.length; i++)
        {
            GameObject toon = (GameObject)characters[i];
            toon.SetActiveRecursively(i == currentSelected);
        }
        // Both buttons start disabled, and Update turns them back on once characters exist and
        // data is ready.
        createButton.setState(UState.DISABLED);
        playButton.setState(UState.DISABLED);
        if (!UnityEngine.Application.isEditor)
        {
            fakeLoginBox.enabled = false;
            fakeLoginLabel.enabled = false;
        }
        // With saved characters, the first one is shown. With none, a male Rogue preview is built,
        // the creation screen opens and Back is disabled, since there is no selection screen to
        // return to.
        if (characters.length != 0)
        {
            selectCharacter(0);
            return;
        }
        sex = 0;
        createCharacter(PlayerClasses.ROGUE, sex);
        setActiveScreen(ToonGuiID.TOONCREATION);
        btnBack.setState(UState.DISABLED);
        wellcomePopup.gameObject.active = true;
    }

    public virtual void Update()
    {
        // Runs once after Start and hides every help panel, whatever state the scene left them in.
        if (!helpScreenInit)
        {
            helpScreenInit = true;
            helpMenu.gameObject.active = false;
            helpAchievement.gameObject.active = false;
            helpBackstory.gameObject.active = false;
            helpControls.gameObject.active = false;
            helpMovie.gameObject.active = false;
        }
        // Runs once, on the first frame, to register the instance. When barbarians are off, the
        // fourth class option is destroyed and its slot set to null; selectCharacter skips null
        // slots.
        if (self == null)
        {
            if (!ProjectManager.Get().barbarianEnabled)
            {
                classOptions[3].destroy();
                classOptions[3] = null;
            }
            self = this;
            helpMenu.gameObject.active = false;
            HELPISON = false;
            containerofall.gameObject.active = true;
        }
        // Persisted data is deleted through a coroutine on Persistenciator. The local preview is
        // destroyed at once, and the selection then moves to the previous slot.
        if (deleteCharFlag)
        {
            deleteCharFlag = false;
            Persistenciator.getInstance().StartCoroutine_Auto(Persistenciator.getInstance().deletePlayerData((GameObject)characters[currentSelected]));
            destroyCharacter((GameObject)characters[currentSelected]);
        }
        // With an empty list, a default Rogue preview is created and the creation screen shown.
        // The push refills the list, so this runs only once per emptying.
        if (characters.length == 0)
        {
            if (deleteButton.getState() != UState.DISABLED)
            {
                deleteButton.setState(UState.DISABLED);
            }
            sex = 0;
            newNameLabel.setText(defaultName);
            createCharacter(PlayerClasses.ROGUE, sex);
            setActiveScreen(ToonGuiID.TOONCREATION);
        }
        else if (deleteButton.getState() == UState.DISABLED)
        {
            deleteButton.setState(UState.IDLE);
        }
        if (UnityEngine.Input.GetKeyDown("escape") && creditsScreenUGUI.gameObject.active)
        {
            setActiveScreen(ToonGuiID.TOONSELECTION);
        }
        // If the PlayerController is not yet there, the whole rest of this frame is skipped and
        // the step is retried next frame with the flag still set.
        if (loadingNewCharacter)
        {
            currentSelectedPC = (PlayerController)((GameObject)characters[currentSelected]).GetComponent(typeof(PlayerController));
            if (currentSelectedPC == null)
            {
                return;
            }
            PlayerController.setPlayer((GameObject)characters[currentSelected]);
            ((GameObject)characters[currentSelected]).gameObject.SetActiveRecursively(true);
            loadingNewCharacter = false;
            CharacterEquiper characterEquiper = (CharacterEquiper)((GameObject)characters[currentSelected]).GetComponentInChildren(typeof(CharacterEquiper));
            if ((bool)characterEquiper)
            {
                characterEquiper.setDefault();
                currentSelectedPC.refreshCustomization();
            }
        }
        // Keeps Play and Create disabled while the list is empty and re-enables them when it
        // fills. The asset check further down can override this in the same frame.
        if (playButton.getState() == UState.IDLE && characters.length == 0)
        {
            playButton.setState(UState.DISABLED);
            createButton.setState(UState.DISABLED);
        }
        else if (playButton.getState() == UState.DISABLED && characters.length > 0)
        {
            playButton.setState(UState.IDLE);
            createButton.setState(UState.IDLE);
        }
        // The login button follows Persistenciator.gotData, so logging in is only possible once
        // data has arrived.
        if (btnLogin.getState() == UState.DISABLED && Persistenciator.getInstance().gotData)
        {
            btnLogin.setState(UState.IDLE);
        }
        else if (btnLogin.getState() == UState.IDLE && !Persistenciator.getInstance().gotData)
        {
            btnLogin.setState(UState.DISABLED);
        }
        // Everything below reads currentSelectedPC, so it is skipped when there are no characters.
        if (characters.length == 0)
        {
            return;
        }
        nameLabel.setText(currentSelectedPC.characterName);
        string message = currentSelectedPC.titleName + " lvl." + currentSelectedPC.components.level;
        titleText.setText(message);
        // Class description and final stats are refreshed every frame while the creation screen is
        // enabled, so a class or sex change shows at once.
        if (toonCreationUGUI.enabled)
        {
            classInfo.setText(currentSelectedPC.classDescription);
            CharStats charStats = currentSelectedPC.components.GetFinalStats();
            hpTxt.setText(string.Empty + charStats.main.health);
            mpTxt.setText(string.Empty + charStats.main.mana);
            strTxt.setText(string.Empty + charStats.attributes.strength);
            ranTxt.setText(string.Empty + charStats.attributes.ranged);
            magTxt.setText(string.Empty + charStats.attributes.magic);
            defTxt.setText(string.Empty + charStats.attributes.defense);
        }
        // Play and Create need the drop database loaded, plus a finished asset download unless
        // dontWaitForAssetManagerToFinish is set; otherwise they are forced back to disabled.
        if (DropSystemScript.isDBLoaded() && (WebAssetsManager.Get().GetAssetsDownLoadProgress() >= 1f || dontWaitForAssetManagerToFinish))
        {
            if (playButton.getState() == UState.DISABLED)
            {
                playButton.setState(UState.IDLE);
            }
            if (createButton.getState() == UState.DISABLED)
            {
                createButton.setState(UState.IDLE);
            }
        }
        else
        {
            if (playButton.getState() == UState.IDLE)
            {
                playButton.setState(UState.DISABLED);
            }
            if (createButton.getState() == UState.IDLE)
            {
                createButton.setState(UState.DISABLED);
            }
        }
        // A new character can be started only while fewer than five exist. For example, with 5 in
        // the list newToonButton is disabled.
        if (characters.length < 5)
        {
            if (newToonButton.getState() == UState.DISABLED)
            {
                newToonButton.setState(UState.IDLE);
            }
        }
        else if (newToonButton.getState() != UState.DISABLED)
        {
            newToonButton.setState(UState.DISABLED);
        }
        // Hides the name tip once the typed name differs from the placeholder and has at least two
        // characters, the same rule btnCreate enforces.
        if (newNameLabel != null && newNameLabel.getText() != null && selectANameTip != null && newNameLabel.getText() != defaultName && newNameLabel.getText().Length > 1 && selectANameTip.GetComponent(typeof(USprite)) != null && ((USprite)selectANameTip.GetComponent(typeof(USprite))).enabled)
        {
            ((USprite)selectANameTip.GetComponent(typeof(USprite))).enabled = false;
        }
    }

    /// <summary>
    /// Does nothing when no PlayerSpawnPos instance exists. The new character is parented to the
    /// spawn point and placed at its origin.
    /// </summary>
    public virtual void addCharacter(GameObject newCharacter)
    {
        if (PlayerSpawnPos.getInstance() == null)
        {
            return;
        }
        newCharacter.transform.parent = PlayerSpawnPos.getInstance().transform;
        newCharacter.transform.localPosition = Vector3.zero;
        // The creation preview is captured before selectCharacter(0) changes currentSelected,
        // because afterwards the index would point at the first character instead.
        GameObject preview = toonSelectUGUI.gameObject.active ? null : (GameObject)characters[currentSelected];
        characters.Push(newCharacter);
        selectCharacter(0);
        btnBack.setState(UState.IDLE);
        // Coming from the creation screen, the throwaway preview is destroyed, the selection
        // screen shown and any welcome popup closed.
        if (!toonSelectUGUI.gameObject.active)
        {
            destroyCharacter(preview);
            setActiveScreen(ToonGuiID.TOONSELECTION);
            if (wellcomePopup.gameObject.active)
            {
                wellcomePopup.gameObject.active = false;
            }
        }
        resetNewToon();
    }

    /// <summary>
    /// The prefab is picked by class and sex, instantiated under playerSpawnPosition, appended, and
    /// selected as the last slot. The sliders are then set to the new preview's look values so they
    /// match it.
    /// </summary>
    public virtual void createCharacter(PlayerClasses playerClass, int sex)
    {
        GameObject character = null;
        GameObject prefab = null;
        if (playerClass == PlayerClasses.KNIGHT)
        {
            prefab = ((sex != 0) ? playerPrefabKnightFemale : playerPrefabKnightMale);
        }
        else if (playerClass == PlayerClasses.ROGUE)
        {
            prefab = ((sex != 0) ? playerPrefabRogueFemale : playerPrefabRogueMale);
        }
        else if (playerClass == PlayerClasses.MAGE)
        {
            prefab = ((sex != 0) ? playerPrefabMageFemale : playerPrefabMageMale);
        }
        else if (playerClass == PlayerClasses.BARBARIAN)
        {
            prefab = ((sex != 0) ? playerPrefabBarbarianFemale : playerPrefabBarbarianMale);
        }
        character = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        character.transform.parent = playerSpawnPosition;
        character.transform.localPosition = Vector3.zero;
        characters.Push(character);
        selectCharacter(characters.length - 1);
        hairSlidder.setStep(currentSelectedPC.selectedHair);
        skinSlidder.setStep(currentSelectedPC.selectedSkin);
        heightSlidder.setStep(currentSelectedPC.selectedHeight);
        resetNewToon();
    }

    /// <summary>
    /// After removal the selection steps back one slot, and selectCharacter wraps it. For example,
    /// with three characters and slot 0 removed, two remain and -1 wraps to 1. If the list becomes
    /// empty, selectCharacter returns early and currentSelected keeps its old value.
    /// </summary>
    public virtual void destroyCharacter(GameObject characterInstance)
    {
        characters.Remove(characterInstance);
        UnityEngine.Object.Destroy(characterInstance);
        selectCharacter(currentSelected - 1);
    }

    /// <summary>
    /// Returns at once on an empty list. Otherwise the old preview is deactivated only if its index
    /// is still inside the list, since a removal may have shortened it.
    /// </summary>
    public virtual void selectCharacter(int slot)
    {
        if (characters.length == 0)
        {
            return;
        }
        if (currentSelected < characters.length)
        {
            ((GameObject)characters[currentSelected]).gameObject.SetActiveRecursively(false);
        }
        // Out-of-range slots wrap. With three characters, -1 becomes 2 and 3 becomes 0.
        if (slot < 0)
        {
            slot = characters.length - 1;
        }
        else if (slot >= characters.length)
        {
            slot = 0;
        }
        currentSelected = slot;
        currentSelectedPC = (PlayerController)((GameObject)characters[currentSelected]).GetComponent(typeof(PlayerController));
        loadingNewCharacter = true;
        // Spell and achievement panels are filled only when the controller has components and an
        // inventory.
        if ((bool)currentSelectedPC && currentSelectedPC.components != null && currentSelectedPC.components.inventory != null)
        {
            charDesc.setSpells(currentSelectedPC.components.inventory);
            charDesc.setAchievements();
        }
        // The class button whose object name matches the selected character's class is selected.
        // Null slots, such as a removed barbarian option, are skipped.
        for (int i = 0; i < classOptions.Length; i++)
        {
            if (!(classOptions[i] == null) && (classOptions[i].name == "btnKnight" && currentSelectedPC.classType == PlayerClasses.KNIGHT || (classOptions[i].name == "btnRogue" && currentSelectedPC.classType == PlayerClasses.ROGUE || (classOptions[i].name == "btnMage" && currentSelectedPC.classType == PlayerClasses.MAGE || (classOptions[i].name == "btnBarbarian" && currentSelectedPC.classType == PlayerClasses.BARBARIAN)))))
            {
                classOptions[i].select();
            }
        }
    }

    /// <summary>
    /// Syncs only the height slider, and only when both it and a selected controller exist.
    /// </summary>
    public virtual void resetNewToon()
    {
        if ((bool)heightSlidder && (bool)currentSelectedPC)
        {
            heightSlidder.setStep(currentSelectedPC.selectedHeight);
        }
    }

    /// <summary>
    /// Routes a slider change by object name to the matching look value on the selected controller,
    /// then reapplies the look. Any other name leaves the values unchanged but still refreshes.
    /// </summary>
    public override void OnChange(UGUIObject uobj)
    {
        if (!currentSelectedPC)
        {
            return;
        }
        USlidder uSlidder = (USlidder)uobj;
        if (uobj.getName() == "heightSlidder")
        {
            currentSelectedPC.selectedHeight = uSlidder.getStep();
        }
        else if (uobj.getName() == "hairStyleSlidder")
        {
            currentSelectedPC.selectedHair = uSlidder.getStep();
        }
        else if (uobj.getName() == "skinToneSlidder")
        {
            currentSelectedPC.selectedSkin = uSlidder.getStep();
        }
        currentSelectedPC.refreshCustomization();
    }

    /// <summary>
    /// When the credits scroll ends, the selection screen comes back, just as Escape or
    /// btnCreditsBack does.
    /// </summary>
    public virtual void OnScrollEnd(UGUIObject obj)
    {
        setActiveScreen(ToonGuiID.TOONSELECTION);
    }

    /// <summary>
    /// Copies the achievement's texture into the "image" child sprite of the achievement panel. It
    /// stops quietly if there is no texture, no such child or no USprite on it.
    /// </summary>
    public virtual void SelectAchievement(UGUIObject obj)
    {
        Texture2D achievementImage = charDesc.GetAchievementImage(obj);
        if (achievementImage == null)
        {
            return;
        }
        Transform transform = helpAchievement.transform.FindChild("image");
        if (transform != null)
        {
            USprite uSprite = (USprite)transform.GetComponent(typeof(USprite));
            if (uSprite != null)
            {
                uSprite.sprite.texture = achievementImage;
            }
        }
    }

    /// <summary>
    /// Each name is tested in its own if, so only one branch matches a given name. Play and
    /// btnCreate fall through to the scene start at the end.
    /// </summary>
    public override void OnClick(UGUIObject obj)
    {
        int classIndex = default(int);
        PlayerClasses playerClasses = default(PlayerClasses);
        if (obj.getName() == "btnOkTip")
        {
            ((USprite)selectANameTip.GetComponent(typeof(USprite))).enabled = false;
        }
        if (obj.getName() == "btnDeleteNo")
        {
            deleteCharacterContainer.enabled = false;
        }
        else if (obj.getName() == "btnDeleteYes")
        {
            deleteCharacterContainer.enabled = false;
            deleteCharFlag = true;
        }
        if (obj.getName() == "btnWellcomeOk")
        {
            wellcomePopup.gameObject.active = false;
        }
        if (obj.getName() == "OptionsBtn")
        {
            guiSettings.Show();
        }
        // The typed user name is stored before the hard load, which is the step that uses it.
        if (obj.getName() == "btnLogin")
        {
            Persistenciator.setUSER_NAME(USER_NAME.getText());
            Persistenciator.getInstance().hardLoad();
        }
        // Every credit column and its shadow restart from the top whenever the credits open.
        if (obj.getName() == "AboutBtn")
        {
            setActiveScreen(ToonGuiID.CREDITSSCREEN);
            creditsLeftColumn.reset();
            creditsLeftColumnShadow.reset();
            creditsRightColumn.reset();
            creditsRightColumnShadow.reset();
            creditsBottom.reset();
            creditsBottomShadow.reset();
        }
        // The three slider steps are packed into one number to spot an unchanged roll. For
        // example, hair 2, height 3 and skin 1 give 231. If the new roll equals the old, the
        // handler runs again to re-roll before the controller is updated.
        if (obj.getName() == "btnRandomize")
        {
            int lookBefore = hairSlidder.getStep() * 100 + heightSlidder.getStep() * 10 + skinSlidder.getStep();
            hairSlidder.setStep((int)((float)hairSlidder.steps * UnityEngine.Random.value));
            skinSlidder.setStep((int)((float)skinSlidder.steps * UnityEngine.Random.value));
            heightSlidder.setStep((int)((float)heightSlidder.steps * UnityEngine.Random.value));
            int lookAfter = hairSlidder.getStep() * 100 + heightSlidder.getStep() * 10 + skinSlidder.getStep();
            if (lookAfter == lookBefore)
            {
                OnClick(obj);
            }
            currentSelectedPC.selectedHeight = heightSlidder.getStep();
            currentSelectedPC.selectedHair = hairSlidder.getStep();
            currentSelectedPC.selectedSkin = skinSlidder.getStep();
            currentSelectedPC.refreshCustomization();
        }
        // Changing sex rebuilds the preview with the current class; the choice goes through
        // destroyCharacter and createCharacter rather than changing it in place.
        if (obj.getName() == "girl" && sex != 1)
        {
            sex = 1;
            if ((bool)currentSelectedPC)
            {
                playerClasses = currentSelectedPC.classType;
            }
            destroyCharacter((GameObject)characters[currentSelected]);
            createCharacter(playerClasses, sex);
        }
        if (obj.getName() == "boy" && sex != 0)
        {
            sex = 0;
            if ((bool)currentSelectedPC)
            {
                playerClasses = currentSelectedPC.classType;
            }
            destroyCharacter((GameObject)characters[currentSelected]);
            createCharacter(playerClasses, sex);
        }
        // Leaving creation discards the preview character before the selection screen is shown.
        if (obj.getName() == "btnBack")
        {
            destroyCharacter((GameObject)characters[currentSelected]);
            setActiveScreen(ToonGuiID.TOONSELECTION);
        }
        if (obj.getName() == "btnCreditsBack")
        {
            setActiveScreen(ToonGuiID.TOONSELECTION);
        }
        // The class index wraps over four values. For example, 0 minus 1 gives -1, which becomes
        // 3.
        if (obj.getName() == "btnCreateLeft")
        {
            classIndex = (int)currentSelectedPC.classType;
            classIndex--;
            if (classIndex < 0)
            {
                classIndex = 3;
            }
            playerClasses = (PlayerClasses)classIndex;
            destroyCharacter((GameObject)characters[currentSelected]);
            createCharacter(playerClasses, sex);
        }
        // Stepping right wraps the same way. For example, 3 plus 1 gives 4, which becomes 0.
        if (obj.getName() == "btnCreateRight")
        {
            classIndex = (int)currentSelectedPC.classType;
            classIndex++;
            if (classIndex >= 4)
            {
                classIndex = 0;
            }
            playerClasses = (PlayerClasses)classIndex;
            destroyCharacter((GameObject)characters[currentSelected]);
            createCharacter(playerClasses, sex);
        }
        if (obj.getName() == "btnKnight")
        {
            playerClasses = PlayerClasses.KNIGHT;
            destroyCharacter((GameObject)characters[currentSelected]);
            createCharacter(PlayerClasses.KNIGHT, sex);
        }
        if (obj.getName() == "btnRogue")
        {
            playerClasses = PlayerClasses.ROGUE;
            destroyCharacter((GameObject)characters[currentSelected]);
            createCharacter(PlayerClasses.ROGUE, sex);
        }
        if (obj.getName() == "btnMage")
        {
            playerClasses = PlayerClasses.MAGE;
            destroyCharacter((GameObject)characters[currentSelected]);
            createCharacter(PlayerClasses.MAGE, sex);
        }
        if (obj.getName() == "btnBarbarian")
        {
            playerClasses = PlayerClasses.BARBARIAN;
            destroyCharacter((GameObject)characters[currentSelected]);
            createCharacter(PlayerClasses.BARBARIAN, sex);
        }
        // HELPISON is a public static and mirrors whether help covers the main container.
        if (obj.getName() == "helpBtn")
        {
            helpMenu.gameObject.active = true;
            HELPISON = true;
            containerofall.gameObject.active = false;
        }
        if (obj.getName() == "btnBackHelp" || obj.getName() == "btnBackAchieve")
        {
            helpAchievement.gameObject.active = false;
            helpMenu.gameObject.active = false;
            HELPISON = false;
            containerofall.gameObject.active = true;
        }
        if (obj.getName() == "btnBackstory")
        {
            helpBackstory.gameObject.active = true;
            helpMenu.gameObject.active = false;
        }
        if (obj.getName() == "btnControls")
        {
            helpControls.gameObject.active = true;
            helpMenu.gameObject.active = false;
        }
        if (obj.getName() == "btnMovie")
        {
            helpMovie.gameObject.active = true;
            helpMenu.gameObject.active = false;
        }
        // The back buttons inside the help pages close every page and return to the help menu.
        if (obj.getName() == "backstory" || obj.getName() == "controls" || obj.getName() == "movie")
        {
            helpAchievement.gameObject.active = false;
            helpBackstory.gameObject.active = false;
            helpControls.gameObject.active = false;
            helpMovie.gameObject.active = false;
            helpMenu.gameObject.active = true;
        }
        // Any object whose name starts with "Achievement" opens the achievement panel, hides the
        // rest of the GUI and loads that achievement's image.
        if (obj.getName().StartsWith("Achievement"))
        {
            helpMenu.gameObject.active = false;
            HELPISON = true;
            containerofall.gameObject.active = false;
            helpAchievement.gameObject.active = true;
            SelectAchievement(obj);
        }
        // A fresh creation starts as a male Rogue with the placeholder name.
        if (obj.getName() == "btnNewToon")
        {
            sex = 0;
            newNameLabel.setText(defaultName);
            createCharacter(PlayerClasses.ROGUE, sex);
            setActiveScreen(ToonGuiID.TOONCREATION);
        }
        if (obj.getName() == "btnDelete")
        {
            deleteCharacterContainer.enabled = true;
        }
        if (obj.getName() == "charLeft")
        {
            selectCharacter(currentSelected - 1);
        }
        if (obj.getName() == "charRight")
        {
            selectCharacter(currentSelected + 1);
        }
        // Only Play and btnCreate go on to start the game; every other click ends here.
        if (!(obj.getName() == "Play") && !(obj.getName() == "btnCreate"))
        {
            return;
        }
        GameObject character = (GameObject)characters[currentSelected];
        if (obj.getName() == "btnCreate")
        {
            // A name equal to the placeholder or shorter than two characters shows the tip and
            // stops the launch.
            if (newNameLabel.getText() == defaultName || newNameLabel.getText().Length < 2)
            {
                ((USprite)selectANameTip.GetComponent(typeof(USprite))).enabled = true;
                return;
            }
        }
        // The chosen character is detached from the spawn point before the scene starts.
        character.transform.parent = null;
        PlayerController playerController = (PlayerController)character.GetComponent(typeof(PlayerController));
        if (obj.getName() == "btnCreate")
        {
            playerController.characterName = newNameLabel.getText();
        }
        if (dontSetQuestData)
        {
            QuestSystem.setSaveQuestData(new SaveQuestData[0]);
        }
        else
        {
            QuestSystem.setSaveQuestData(playerController.questDatas);
        }
        // These static flags are raised or cleared before the next scene loads.
        MapType.needResetQS = true;
        MiniMap.ReadyForThis = false;
        // New characters load the scene for map 0, level 0. Saved ones have their spawn set from
        // the saved X and Z and load their saved map; the level index is savedLevel minus 1 unless
        // the map is 0, where it is 0.
        if (obj.getName() == "btnCreate")
        {
            WebAssetsManager.Get().DownloadAndStartNextScene(QuestSystem.getSceneName(0, 0), 0);
        }
        else
        {
            QuestSystem.getQuestSystem().setPlayerSpawn(255, playerController.savedX, playerController.savedZ, -1);
            WebAssetsManager.Get().DownloadAndStartNextScene(QuestSystem.getSceneName(playerController.savedMap, playerController.savedLevel), (playerController.savedMap != 0) ? (playerController.savedLevel - 1) : 0);
        }
        guiRefresher.needForceRefreshInventory = true;
    }

    /// <summary>
    /// All three screens are deactivated first, so at most one is active afterwards; an unlisted id
    /// leaves all three hidden.
    /// </summary>
    public virtual void setActiveScreen(ToonGuiID screenId)
    {
        toonSelectUGUI.gameObject.SetActiveRecursively(state: false);
        toonCreationUGUI.gameObject.SetActiveRecursively(state: false);
        creditsScreenUGUI.gameObject.SetActiveRecursively(state: false);
        switch (screenId)
        {
            case ToonGuiID.TOONSELECTION:
                toonSelectUGUI.gameObject.SetActiveRecursively(state: true);
                break;
            case ToonGuiID.TOONCREATION:
                toonCreationUGUI.gameObject.SetActiveRecursively(state: true);
                break;
            case ToonGuiID.CREDITSSCREEN:
                creditsScreenUGUI.gameObject.SetActiveRecursively(state: true);
                break;
        }
    }
}
