/*
 * Tracks every companion, enemy, neutral, item and container in the current scene, together with
 * the player, and routes effects, collision and range queries, mouse picking, sounds and on-screen
 * feedback through that registry. Setup runs as a staged counter from 0 to 5, driven by Start and
 * then by Update each frame, and Update does nothing else until the audio manager and the player
 * both exist. Once set up, each frame switches entities on and off by visibility, retires dead
 * enemies that are out of view, paces companion stat increases and picks the mouse cursor. An
 * effect reaches entities through ReceiveEffect, which filters candidates with
 * CheckAndGetEffectOnEntity, ranks them with AddAndGetEntitiesToAffect and applies the modifiers
 * with ApplyEffectToEntity, which in turn calls KillEnemyResult on kills. A static pointer
 * assigned in the constructor lets other scripts reach the instance through getManager.
 */
using System;
using System.Collections;

using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// The RequireComponent attribute makes Unity add an EntityMain to the same GameObject whenever
/// this component is added, so the manager object always carries one.
/// </summary>
[Serializable]
[RequireComponent(typeof(EntityMain))]
public class EntityManager : MonoBehaviour
{
    /// <summary>
    /// Its CollidingObjectsManager component receives every DropCollidingObject call. It must be
    /// assigned in the inspector, because nothing in this class fills it in.
    /// </summary>
    public GameObject collidingObjectsManager;

    /// <summary>
    /// Its LocalicedEffectManager component builds the effects requested through
    /// DropLocalicedEffect. Like the other manager references, it is read only through GetComponent
    /// at call time.
    /// </summary>
    public GameObject localicedEffectsManager;

    /// <summary>
    /// Its FeedbackManager component draws the floating texts, including the damage and healing
    /// numbers that ApplyEffectToEntity produces.
    /// </summary>
    public GameObject feedbackManager;

    /// <summary>
    /// Its GlobalEffectManager component plays the level-up visual and the damage visual that
    /// ApplyEffectToEntity triggers when an entity loses health.
    /// </summary>
    public GameObject globalEffectManager;

    /// <summary>
    /// Its AuraManager component creates and destroys auras, and its aurasPrefabs array is what
    /// GetAurasTypes returns.
    /// </summary>
    public GameObject auraManager;

    /// <summary>
    /// Initialize stage 1 overwrites this with the GameObject of AudioManager.Get(), so any
    /// inspector value is replaced before setup can finish. Every PlaySound and Fade method goes
    /// through it.
    /// </summary>
    public GameObject audioManager;

    public int maxEnemiesAttacking = 10;

    /// <summary>
    /// Seconds Update waits between two companion stat increases. With the default 1.5 and three
    /// companions, the increases land about 1.5, 3.0 and 4.5 seconds after
    /// StartIncreasingAllCompanionsAtts, because the timer restarts at zero after each one.
    /// </summary>
    public float timeToLevelUpNextCompanion = 1.5f;

    /// <summary>
    /// Optional. When it is set, Initialize stage 4 moves the player to its position, and the
    /// player is then lifted by posYHardcodedOffWhenAppear.
    /// </summary>
    public GameObject startLocation;

    /// <summary>
    /// When true, Update shows or hides enemies by visibility and destroys dead enemies that are
    /// out of view. Items and containers are toggled whether or not this is set.
    /// </summary>
    public bool automaticDisabler = true;

    public GameObject itemHealthPotion;

    /// <summary>
    /// Filled from PlayerController.getPlayer() only while it is null, so the same player object is
    /// kept across level loads.
    /// </summary>
    private GameObject player;

    /// <summary>
    /// Companion GameObjects. This list and the four below stay null until the matching Add method
    /// creates them. Initialize only clears a list that already exists, so every query checks for
    /// null first.
    /// </summary>
    private UnityScript.Lang.Array companions;

    private UnityScript.Lang.Array enemies;

    private UnityScript.Lang.Array neutrals;

    private UnityScript.Lang.Array items;

    private UnityScript.Lang.Array containers;

    /// <summary>
    /// The most recently constructed instance. getManager returns it.
    /// </summary>
    [NonSerialized]
    private static EntityManager manager;

    [NonSerialized]
    public static float gravity = 0.25f;

    /// <summary>
    /// Height added to the player's Y just before gravity is turned on at the end of setup. For
    /// example, a start location at y 0 leaves the player at y 1.125.
    /// </summary>
    [NonSerialized]
    public static float posYHardcodedOffWhenAppear = 1.125f;

    /// <summary>
    /// The last entity picked by CheckEntitiesMouseCollision. Update reads it to show cursor 2 over
    /// an enemy or a breakable container.
    /// </summary>
    private GameObject selectedEntity;

    private int enemiesAttackingCurrent;

    /// <summary>
    /// Level, health and main-attribute increments stored by StartIncreasingAllCompanionsAtts and
    /// handed to each companion's IncreaseCompanionAtts in turn.
    /// </summary>
    private int companionsNextIncrementLevel;

    private int companionsNextIncrementHealth;

    private int companionsNextIncrementMainAtt;

    /// <summary>
    /// True while the staged companion increase runs. IncrementCurrentCompanionAtts clears it after
    /// the last companion.
    /// </summary>
    private bool incrementingCompanionsAtts;

    /// <summary>
    /// Position in companions of the next companion to receive the increase.
    /// </summary>
    private int incrementingCompanionsAttsCurrentIndex;

    /// <summary>
    /// Seconds accumulated since the last increase, compared against timeToLevelUpNextCompanion.
    /// </summary>
    private float incrementingCompanionsAttsTime;

    /// <summary>
    /// Camera found among the player's children in stage 4. Until it is set, getHoverEnemy returns
    /// null.
    /// </summary>
    private Camera cam;

    /// <summary>
    /// Recomputed in every initialized Update as the enemy count minus the dead enemies (only dead
    /// ones are subtracted when automaticDisabler is true), or 255 when there is no enemy list.
    /// KillEnemyResult reads the value left by the latest Update.
    /// </summary>
    private int enemiesRemaining;

    /// <summary>
    /// Passed to AddAdditionalStatsPackage so that packages from the same ApplyEffectToEntity call
    /// share one id. It goes up once per call that reaches the end of ApplyEffectToEntity and is
    /// reset to 0 in stage 0.
    /// </summary>
    private int entityEffectAppliedID;

    /// <summary>
    /// Setup stage from 0 to 5. Values below 5 mean Update keeps calling Initialize instead of
    /// running the frame logic.
    /// </summary>
    private int hasBeenInitialized;

    /// <summary>
    /// When this converts to true through RuntimeServices.ToBool, real left-button input is ignored
    /// by the MouseClick methods. fakeLClick still counts.
    /// </summary>
    [NonSerialized]
    public static object mouseLButtonDenied;

    /// <summary>
    /// Same role as mouseLButtonDenied, for the right button.
    /// </summary>
    [NonSerialized]
    public static object mouseRButtonDenied;

    /// <summary>
    /// Lets code simulate a left click. The MouseClick methods treat it as both pressed and just
    /// pressed, and LateUpdate clears it, so it lasts only for the frame in which it was set.
    /// </summary>
    [NonSerialized]
    public static bool fakeLClick;

    [NonSerialized]
    public static bool fakeRClick;

    [NonSerialized]
    public static bool fakeShift;

    /// <summary>
    /// The static pointer is assigned at construction, before Start runs, so getManager can hand
    /// out an instance whose setup has not begun.
    /// </summary>
    public EntityManager()
    {
        manager = this;
        hasBeenInitialized = 0;
    }

    /// <summary>
    /// LateUpdate runs after every Update in the frame, so a fake input set during Update is seen
    /// by that frame's readers and then dropped.
    /// </summary>
    public virtual void LateUpdate()
    {
        fakeLClick = false;
        fakeRClick = false;
        fakeShift = false;
    }

    /// <summary>
    /// Setup counts as complete only once stage 4 has passed, which needs the audio manager, the
    /// player and PlayerController.isTiroStart.
    /// </summary>
    public virtual bool isInitialized()
    {
        return hasBeenInitialized >= 5;
    }

    public static EntityManager getManager()
    {
        return manager;
    }

    /// <summary>
    /// Start begins setup only if a level load has not already completed it. Update keeps retrying
    /// the stages that are left.
    /// </summary>
    public virtual void Start()
    {
        if (hasBeenInitialized < 5)
        {
            Initialize();
        }
    }

    /// <summary>
    /// After a new level loads, every child of this object is destroyed, the rotation is reset and
    /// setup restarts from stage 0. Unity defers Destroy to the end of the frame, so iterating the
    /// transform while destroying its children is valid.
    /// </summary>
    public void OnLevelWasLoaded()
    {
        foreach (Transform dyingChild in transform)
        {
            Destroy(dyingChild.gameObject);
        }
        transform.eulerAngles = Vector3.zero;
        hasBeenInitialized = 0;
        Initialize();
    }

    /// <summary>
    /// Called when the fade after a level load ends. It hides the player's loading map if a
    /// PlayerController is present.
    /// </summary>
    public void OnLevelWasLoadedFadeFinished()
    {
        Debug.Log("OnLevelWasLoadedFadeFinished");
        if (player != null)
        {
            PlayerController pcPlayer = (PlayerController)player.GetComponent(typeof(PlayerController));
            if (pcPlayer != null)
            {
                pcPlayer.TurnOffLoadingMap();
            }
        }
    }

    /// <summary>
    /// Ends the level for the player controller and turns the player's gravity off. A missing
    /// player makes it do nothing.
    /// </summary>
    public void OnLevelFinish()
    {
        if (player != null)
        {
            PlayerController pcPlayer = (PlayerController)player.GetComponent(typeof(PlayerController));
            if (pcPlayer != null)
            {
                pcPlayer.LevelFinishes();
            }
            ((EntityMain)player.GetComponent(typeof(EntityMain))).TurnOffGravity();
        }
    }

    /// <summary>
    /// Stages advance only when their conditions hold, and several can pass in one call. For
    /// example, if the audio manager exists but no player does, the first call goes from 0 to 4 and
    /// stops. Later calls from Update retry stage 4 until a player exists and isTiroStart is true.
    /// </summary>
    public virtual void Initialize()
    {
        // Stage 0 resets the registries. Lists that exist are cleared rather than replaced, so the
        // Add methods keep pushing into the same arrays.
        if (hasBeenInitialized == 0)
        {
            // Companions are rebuilt from CompanionManager. Only companions without a parent
            // transform are registered again, but every companion's CompanionMain is enabled.
            if (!RuntimeServices.EqualityOperator(companions, null))
            {
                companions.Clear();
                CompanionManager.ResetTheMissignCompnanionsThatNeverHaveBeenInitializedToTheArrayForEverAndEverAgainIfThePlayerNeedsToZalvonorDotCom();
                // The count is read once. getCompanions() is called again for each index, so the
                // loop relies on that list keeping its size during the loop.
                int ncount = CompanionManager.getCompanions().length;
                for (int i = 0; i < ncount; i++)
                {
                    CompanionMain companion = ((CompanionMain)CompanionManager.getCompanions()[i]);
                    if (companion.transform.parent == null)
                    {
                        companions.Push(companion.gameObject);
                    }
                    ((CompanionMain)companion.GetComponent(typeof(CompanionMain))).enabled = true;
                }
            }
            if (!RuntimeServices.EqualityOperator(enemies, null))
            {
                enemies.Clear();
            }
            if (!RuntimeServices.EqualityOperator(neutrals, null))
            {
                neutrals.Clear();
            }
            if (!RuntimeServices.EqualityOperator(items, null))
            {
                items.Clear();
            }
            if (!RuntimeServices.EqualityOperator(containers, null))
            {
                containers.Clear();
            }
            // Effect ids and the selection start over for the new scene.
            entityEffectAppliedID = 0;
            selectedEntity = null;
            hasBeenInitialized = 1;
        }
        // Stage 1 waits until an AudioManager exists and takes its GameObject as the sound target.
        if ((hasBeenInitialized == 1) && AudioManager.Get() != null)
        {
            audioManager = AudioManager.Get().gameObject;
            hasBeenInitialized = 2;
        }
        // Stages 2 and 3 pass straight through, so one call moves from 1 to 4 when the audio
        // manager is present.
        if (hasBeenInitialized == 2)
        {
            hasBeenInitialized = 3;
        }
        if (hasBeenInitialized == 3)
        {
            hasBeenInitialized = 4;
        }
        // Stage 4 waits for a player. Until isTiroStart is true, the respawn handling below runs
        // again on every call while the stage stays at 4.
        if ((hasBeenInitialized == 4) && PlayerController.getPlayer() != null)
        {
            if (player == null)
            {
                player = PlayerController.getPlayer();
            }
            PlayerController pcPlayer = (PlayerController)player.GetComponent(typeof(PlayerController));
            // A player flagged for respawn gets full life and the idle state, and the flag is
            // cleared so this happens only once.
            if (pcPlayer.needToRespawn)
            {
                pcPlayer.components.ReplenishLife();
                pcPlayer.SetState(PlayerController.PLAYER_STATE_IDLE);
                pcPlayer.needToRespawn = false;
            }
            if (player != null && PlayerController.isTiroStart())  
            {
                ((EntityMain)player.GetComponent(typeof(EntityMain))).SetManager(this);
                if (WebAssetsManager.Get() != null )
                {
                    // The player camera is enabled in every downloaded scene except the one named
                    // "VillageToonSelect". It is left unchanged when there is no WebAssetsManager.
                    if (WebAssetsManager.Get().GetSceneName() != "VillageToonSelect")
                        ((PlayerController)player.GetComponent(typeof(PlayerController))).GetCamera().enabled =
                            true;
                }
                if ((bool)startLocation)
                {
                    // Implicit bool conversion of a UnityEngine.Object is false for a destroyed
                    // object as well as for null.
                    player.transform.position = new Vector3(startLocation.transform.position.x,
                        startLocation.transform.position.y, startLocation.transform.position.z);
                }  
                // getHoverEnemy needs this camera to build its ray.
                cam = (Camera)player.GetComponentInChildren(typeof(Camera));
 
                // The stage is marked done before the lift below, so the next Update runs the full
                // frame logic.
                hasBeenInitialized = 5;
                if (player != null)
                {
                    // The player is raised by posYHardcodedOffWhenAppear before gravity is turned
                    // on, so it drops onto the ground instead of starting inside it.
                    float ntargetY = player.transform.position.y + posYHardcodedOffWhenAppear;
                    Vector3 vpos =
                        player.transform.position; 
                    vpos.y = ntargetY;
                    player.transform.position = vpos;
                    ((EntityMain)player.GetComponent(typeof(EntityMain))).TurnOnGravity();
                }
            }
        }
    }

    /// <summary>
    /// Until setup completes, a frame only retries Initialize. After that, the steps below run in
    /// this order every frame.
    /// </summary>
    public virtual void Update()
    {
        if (!isInitialized())
        {
            Initialize();
            return;
        }
        int i = 0;
        // Each companion takes on the player's current gravity value every frame.
        if (companions != null && player)
        {
            for (i = 0; i < companions.length; i++)
            {
                ((EntityMain)((GameObject)companions[i]).GetComponent(typeof(EntityMain))).SetGravity(((EntityMain)player.GetComponent(typeof(EntityMain))).GetGravity());
            }
        }
        // Starts from the full enemy count. The loop below subtracts the dead enemies when
        // automaticDisabler is true.
        if (!RuntimeServices.EqualityOperator(enemies, null))
        {
            enemiesRemaining = enemies.length;
        }
        else
        {
            enemiesRemaining = 255;
        }
        // The loop runs from the end of the list down, so RemoveAt on the current index does not
        // shift entries that have not been visited yet.
        if (automaticDisabler && !RuntimeServices.EqualityOperator(enemies, null))
        {
            GameObject entity = null;
            EntityMain entityMain = null;
            i = enemies.length;
            while ((i-- > 0))
            {
                entity = enemies[i] as GameObject;
                entityMain = (EntityMain)entity.GetComponent(typeof(EntityMain));
                if (!entityMain.IsAlive())
                {
                    // Dead enemies are subtracted whether or not they are visible.
                    enemiesRemaining--;
                }
                // A visible enemy gets gravity and is reactivated together with its children if it
                // had been switched off.
                if (EntityIsVisible(entity))
                {
                    entityMain.TurnOnGravity();
                    if (!entity.active)
                    {
                        entity.SetActiveRecursively(true);
                    }
                }
                else
                {
                    // An enemy out of view loses gravity. A living one is put into its waiting
                    // state and switched off once, with ActivateRenderArea called after the
                    // switch.
                    entityMain.TurnOffGravity();
                    if (entityMain.IsAlive())
                    {
                        if (!entityMain.EnemyIsWaiting())
                        {
                            entityMain.EnemyWait();
                        }
                        if (entity.active)
                        {
                            entity.SetActiveRecursively(false);
                            entityMain.ActivateRenderArea();
                        }
                    }
                    else
                    {
                        // A dead enemy out of view leaves the registry and is destroyed. A dead
                        // enemy still in view stays registered until it leaves view.
                        enemies.RemoveAt(i);
                        Destroy(entity);
                    }
                }
            }
        }
        // Containers and items are shown or hidden the same way, without any gravity change or
        // removal.
        UpdateNoLifeEntitiesVisibility(containers);
        UpdateNoLifeEntitiesVisibility(items);
        // Drives the staged companion increase: one companion is handled each time the timer
        // reaches timeToLevelUpNextCompanion.
        if (incrementingCompanionsAtts)
        {
            incrementingCompanionsAttsTime += Time.deltaTime;
            if (!(incrementingCompanionsAttsTime < timeToLevelUpNextCompanion))
            {
                IncrementCurrentCompanionAtts();
            }
        }
        if (!RuntimeServices.EqualityOperator(typeof(UGUI), null) && UGUI.root != null)
        {
            // Cursor 2 over a selected enemy or breakable container, cursor 1 while either mouse
            // button is held, otherwise cursor 0.
            if (selectedEntity != null && (((EntityMain)selectedEntity.GetComponent(typeof(EntityMain))).IsAnEnemy() || ContainerIsBreackable(selectedEntity)))
            {
                UGUI.root.SetCursor(2);
            }
            else if (Input.GetKey(KeyCode.Mouse0) || Input.GetKey(KeyCode.Mouse1))
            {
                UGUI.root.SetCursor(1);
            }
            else
            {
                UGUI.root.SetCursor(0);
            }
        }
        ((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).gameReport.UpdateTimeInGame();
        AchievementController.GetInstance().TriggerCouchPotatoe();
    }

    /// <summary>
    /// Shows or hides each registered entity in the list by its EntityMain visibility, with
    /// ActivateRenderArea called after switching it off. A null list is skipped, and the list is
    /// walked from the end down.
    /// </summary>
    public virtual void UpdateNoLifeEntitiesVisibility(UnityScript.Lang.Array entities)
    {
        GameObject entity = null;
        if (!RuntimeServices.EqualityOperator(entities, null))
        {
            int i = entities.length;
            while ((i-- > 0))
            {
                entity = entities[i] as GameObject;
                if (EntityIsVisible(entity))
                {
                    if (!entity.active)
                    {
                        entity.SetActiveRecursively(true);
                    }
                }
                else if (entity.active)
                {
                    entity.SetActiveRecursively(false);
                    ((EntityMain)entity.GetComponent(typeof(EntityMain))).ActivateRenderArea();
                }
            }
        }
    }

    /// <summary>
    /// Creates the list on first use and links the companion to the player stored at call time and
    /// to this manager. There is no duplicate check, so adding the same object twice registers it
    /// twice.
    /// </summary>
    public virtual void AddCompanion(GameObject companion)
    {
        if (RuntimeServices.EqualityOperator(companions, null))
        {
            companions = new UnityScript.Lang.Array();
        }
        ((CompanionMain)companion.GetComponent(typeof(CompanionMain))).SetPlayerReference(player);
        ((EntityMain)companion.GetComponent(typeof(EntityMain))).SetManager(this);
        companions.Push(companion);
    }

    /// <summary>
    /// Creates the enemy list on first use, links the enemy's EntityMain to this manager and
    /// appends it. Duplicates are not filtered.
    /// </summary>
    public virtual void AddEnemy(GameObject enemy)
    {
        if (RuntimeServices.EqualityOperator(enemies, null))
        {
            enemies = new UnityScript.Lang.Array();
        }
        ((EntityMain)enemy.GetComponent(typeof(EntityMain))).SetManager(this);
        enemies.Push(enemy);
    }

    /// <summary>
    /// Same registration rule for neutrals.
    /// </summary>
    public virtual void AddNeutral(GameObject neutral)
    {
        if (RuntimeServices.EqualityOperator(neutrals, null))
        {
            neutrals = new UnityScript.Lang.Array();
        }
        ((EntityMain)neutral.GetComponent(typeof(EntityMain))).SetManager(this);
        neutrals.Push(neutral);
    }

    /// <summary>
    /// Same registration rule for items.
    /// </summary>
    public virtual void AddItem(GameObject item)
    {
        if (RuntimeServices.EqualityOperator(items, null))
        {
            items = new UnityScript.Lang.Array();
        }
        ((EntityMain)item.GetComponent(typeof(EntityMain))).SetManager(this);
        items.Push(item);
    }

    /// <summary>
    /// Same registration rule for containers.
    /// </summary>
    public virtual void AddContainer(GameObject container)
    {
        if (RuntimeServices.EqualityOperator(containers, null))
        {
            containers = new UnityScript.Lang.Array();
        }
        ((EntityMain)container.GetComponent(typeof(EntityMain))).SetManager(this);
        containers.Push(container);
    }

    /// <summary>
    /// Finds the entity's GameObject by reference and destroys it. The lists are searched in the
    /// order companions, neutrals, items, enemies, containers, and the search stops at the first
    /// match, so only one entry is removed even if the object is registered more than once.
    /// </summary>
    public virtual void destroyEntity(EntityMain entity)
    {
        if (entity == null)
        {
            return;
        }
        int i = 0;
        bool found = false;
        if (companions != null)
        {
            i = companions.length;
            while (!found && (i-- > 0))
            {
                GameObject entity_temp = companions[i] as GameObject;
                if (entity_temp == entity.gameObject)
                {
                    companions.RemoveAt(i);
                    Destroy(entity_temp);
                    found = true;
                }
            }
        }
        if (neutrals != null)
        {
            i = neutrals.length;
            while (!found && (i-- > 0))
            {
                GameObject entity_temp = neutrals[i] as GameObject;
                if (entity_temp == entity.gameObject)
                {
                    neutrals.RemoveAt(i);
                    // When the removed neutral has a NeutralPortalBehaviour, the used flag on its
                    // aparitionAreaRef is cleared before the object is destroyed.
                    NeutralPortalBehaviour portal =
                        (NeutralPortalBehaviour)entity.GetComponent(typeof(NeutralPortalBehaviour));
                    if (portal)
                    {
                        portal.aparitionAreaRef.used = false;
                    }
                    Destroy(entity_temp);
                    found = true;
                }
            }
        }
        if (items != null)
        {
            i = items.length;
            while (!found && (i-- > 0))
            {
                GameObject entity_temp = items[i] as GameObject;
                if (entity_temp == entity.gameObject)
                {
                    items.RemoveAt(i);
                    Destroy(entity_temp);
                    found = true;
                }
            }
        }
        if (enemies != null)
        {
            i = enemies.length;
            while (!found && (i-- > 0))
            {
                GameObject entity_temp = enemies[i] as GameObject;
                if (entity_temp == entity.gameObject)
                {
                    enemies.RemoveAt(i);
                    Destroy(entity_temp);
                    found = true;
                }
            }
        }
        if (containers != null)
        {
            i = containers.length;
            while (!found && (i-- > 0))
            {
                GameObject entity_temp = containers[i] as GameObject;
                if (entity_temp == entity.gameObject)
                {
                    containers.RemoveAt(i);
                    Destroy(entity_temp);
                    found = true;
                }
            }
        }
    }

    /// <summary>
    /// Adds one candidate to the target list and returns the list to use next. An unapproved
    /// candidate returns the list unchanged. A capped list keeps its size and is ordered by
    /// ascending distance. An uncapped list, with a cap of 0, grows by one slot for each approved
    /// candidate and stays in arrival order.
    /// </summary>
    public virtual EntityToApplyEffect[] AddAndGetEntitiesToAffect(int maxAffectedEntitiesAccepted, EntityToApplyEffect [] currentAffectedEntities, EntityToApplyEffect newAffectedEntity)
    {
        if (!newAffectedEntity.approved)
        {
            return currentAffectedEntities;
        }
        // ReceiveEffect allocates exactly maxAffectedEntitiesAccepted slots, so any positive cap
        // takes this branch. Example with cap 2: [A(3), null] plus B(5) gives [A, B]. Adding C(1)
        // then gives [C, A], and B falls off the end.
        if (maxAffectedEntitiesAccepted > 0 && maxAffectedEntitiesAccepted <= currentAffectedEntities.Length)
        {
            for (int i = 0; i < currentAffectedEntities.Length; i++)
            {
                // Null slots count as farther than any candidate. A candidate at the same distance
                // as an existing entry goes after it.
                if (!RuntimeServices.EqualityOperator(currentAffectedEntities[i], null) && newAffectedEntity.distance >= currentAffectedEntities[i].distance)
                {
                    continue;
                }
                // Shifts the entries from i onward down one slot, dropping the last. Because the
                // target slot is already filled, SetOrCreate hands back the same reference rather
                // than a copy.
                for (int j = (currentAffectedEntities.Length - 1); j > i; j--)
                {
                    currentAffectedEntities[j] = EntityToApplyEffect.SetOrCreate(currentAffectedEntities[j - 1], currentAffectedEntities[j]);
                }
                // The new candidate is stored as a fresh copy, so later changes to the record
                // passed in do not touch the list.
                currentAffectedEntities[i] = EntityToApplyEffect.SetOrCreate(newAffectedEntity);
                break;
            }
            return currentAffectedEntities;
        }
        // Uncapped mode copies every existing entry into a new array one slot longer, then appends
        // the candidate. Each approved target therefore costs a full copy of the list.
        EntityToApplyEffect[] newCurrentAffectedEntities = new EntityToApplyEffect[(currentAffectedEntities.Length + 1)];
        int currentAffectedIndex = 0;
        for (; currentAffectedIndex < currentAffectedEntities.Length; currentAffectedIndex++)
        {
            newCurrentAffectedEntities[currentAffectedIndex] = EntityToApplyEffect.SetOrCreate(currentAffectedEntities[currentAffectedIndex], newCurrentAffectedEntities[currentAffectedIndex]);
        }
        newCurrentAffectedEntities[currentAffectedIndex] = EntityToApplyEffect.SetOrCreate(newAffectedEntity);
        return newCurrentAffectedEntities;
    }

    /// <summary>
    /// Applies an effect with no weapon attached, so damage is reported to the game report without
    /// a weapon.
    /// </summary>
    public virtual void ReceiveEffect(Effect effect)
    {
        this.ReceiveEffect(effect, (Weapon)null);
    }

    /// <summary>
    /// Collects the targets of an effect first and applies it afterwards, so one target's death
    /// cannot change which other targets are hit.
    /// </summary>
    public virtual void ReceiveEffect(Effect effect, Weapon weapon)
    {
        if (effect.entsQuant == Effect.ENTS_QUANTITY_NONE)
        {
            return;
        }
        // The value ENTS_QUANTITY_ALL becomes a cap of 0, meaning no limit. Any other value is the
        // cap. For example, entsQuant 3 keeps the three nearest approved targets.
        int maxAffectedEntitiesAccepted = ((effect.entsQuant != Effect.ENTS_QUANTITY_ALL) ? effect.entsQuant : 0);
        EntityToApplyEffect[] positiveEntitiesAffected = new EntityToApplyEffect[maxAffectedEntitiesAccepted];
        // Candidates are considered in the order player, companions, enemies, containers.
        // Containers are always considered, whatever the effect's target flags say.
        if (effect.TargetPlayer())
        {
            positiveEntitiesAffected = AddAndGetEntitiesToAffect(maxAffectedEntitiesAccepted, positiveEntitiesAffected, CheckAndGetEffectOnEntity(effect, player, EntityToApplyEffectType.Player));
        }
        if (effect.TargetCompanions() && !RuntimeServices.EqualityOperator(companions, null))
        {
            object companion;
            IEnumerator companionIterator = UnityRuntimeServices.GetEnumerator(companions);
            while (companionIterator.MoveNext())
            {
                companion = companionIterator.Current;
                positiveEntitiesAffected = AddAndGetEntitiesToAffect(maxAffectedEntitiesAccepted, positiveEntitiesAffected, CheckAndGetEffectOnEntity(effect, (GameObject)RuntimeServices.Coerce(companion, typeof(GameObject)), EntityToApplyEffectType.Companion));
                UnityRuntimeServices.Update(companionIterator, companion);
            }
        }
        object enemy;
        IEnumerator enemyIterator;
        if (effect.TargetEnemies() && !RuntimeServices.EqualityOperator(enemies, null))
        {
            // All the per-enemy work happens in the iterator clause of the for header: read
            // Current, evaluate the enemy, add it to the list. The loop body is empty.
            for (enemyIterator = UnityRuntimeServices.GetEnumerator(enemies); enemyIterator.MoveNext(); enemy = enemyIterator.Current, positiveEntitiesAffected = AddAndGetEntitiesToAffect(maxAffectedEntitiesAccepted, positiveEntitiesAffected, CheckAndGetEffectOnEntity(effect, (GameObject)RuntimeServices.Coerce(enemy, typeof(GameObject)), EntityToApplyEffectType.Enemy)), UnityRuntimeServices.Update(enemyIterator, enemy))
            {

            }
        }
        object container;
        IEnumerator containerIterator;
        if (!RuntimeServices.EqualityOperator(containers, null))
        {
            for (containerIterator = UnityRuntimeServices.GetEnumerator(containers); containerIterator.MoveNext(); container = containerIterator.Current, positiveEntitiesAffected = AddAndGetEntitiesToAffect(maxAffectedEntitiesAccepted, positiveEntitiesAffected, CheckAndGetEffectOnEntity(effect, (GameObject)RuntimeServices.Coerce(container, typeof(GameObject)), EntityToApplyEffectType.Container)), UnityRuntimeServices.Update(containerIterator, container))
            {

            }
        }
        // A capped array is never empty here. An uncapped one is empty when nothing was approved.
        // Null slots in a capped array are skipped below.
        if (positiveEntitiesAffected.Length <= 0)
        {
            return;
        }
        int numOfPositivelyAffectedEnemies = 0;
        EntityToApplyEffect[] array = positiveEntitiesAffected;
        int index = 0;
        for (int count = array.Length; index < count; index++)
        {
            EntityToApplyEffect entityAffected = array[index];
            if (RuntimeServices.EqualityOperator(entityAffected, null))
            {
                continue;
            }
            // Containers get only the break check and the wake-up call. They receive no modifiers.
            if (entityAffected.entityType == EntityToApplyEffectType.Container)
            {
                ApplyEffectToBreackableContainer(effect, entityAffected.entity);
                ApplyCommonEffectsOnCompanionAndContainer(entityAffected.entity);
                continue;
            }
            // Whether the target was alive is read before the effect is applied, so only kills
            // caused by this effect are counted.
            bool wasAlive = ((EntityMain)entityAffected.entity.GetComponent(typeof(EntityMain))).IsAlive();
            ApplyEffectToEntity(effect, weapon, entityAffected.entity, entityAffected.distance, entityAffected.rangeQuad);
            switch (entityAffected.entityType)
            {
                case EntityToApplyEffectType.Companion:
                    ApplyCommonEffectsOnCompanionAndContainer(entityAffected.entity);
                    break;
                case EntityToApplyEffectType.Enemy:
                    ApplyCommonEffectOnEnemy(entityAffected.entity);
                    if (wasAlive && ((EntityMain)entityAffected.entity.GetComponent(typeof(EntityMain))).IsDead())
                    {
                        // The count grows with each enemy this effect kills, and the achievement
                        // is told the running total. Three kills give calls with 1, 2 and 3.
                        numOfPositivelyAffectedEnemies++;
                        AchievementController.GetInstance().TriggerAndThenThereWereNone(numOfPositivelyAffectedEnemies);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Returns a record marked approved only if every gate passes in order: a chance roll, a
    /// breakability or checkability test, the arc test, then the range test. A rejected record
    /// still carries the entity and type but has approved set to false.
    /// </summary>
    public virtual EntityToApplyEffect CheckAndGetEffectOnEntity(Effect effect, GameObject entity, EntityToApplyEffectType entityType)
    {
        EntityToApplyEffect entityInformation = new EntityToApplyEffect
        (
            entity, entityType,
            0,
            0,
            false
        );
        // Each candidate rolls the effect's chance on its own, so with entsQuantChances below 100
        // some targets in range can be skipped at random.
        if (!SymeriaUtils.PercentChancesAcert(effect.entsQuantChances))
        {
            return entityInformation;
        }
        // Containers only need to be breakable. Every other type must pass CharacterIsCheckable,
        // which requires it to be active, visible and alive.
        if (((EntityMain)entity.GetComponent(typeof(EntityMain))).entityType == EntityTypes.TYPE_CONTAINER)
        {
            if (!this.ContainerIsBreackable(entity))
            {
                return entityInformation;
            }
        }
        else
        {
            if (!this.CharacterIsCheckable(entity))
            {
                return entityInformation;
            }
            if (((EntityMain)entity.GetComponent(typeof(EntityMain))).entityType == EntityTypes.TYPE_COMPANION && (((EntityMain)entity.GetComponent(typeof(EntityMain)))) == null)
            {
                return entityInformation;
            }
        }
        // An arc of 0 or less, or of 360 or more, skips the angle test, so the effect reaches all
        // directions.
        if (effect.arcSize > 0 && effect.arcSize < 360 && !CheckAngleArc(entity, effect.GetCurrentPosX(), effect.GetCurrentPosZ(), effect.GetCurrentAngle(), effect.arcSize))
        {
            return entityInformation;
        }
        // An on-screen effect leaves distance and rangeQuad at zero, and that also turns off the
        // cone falloff in ApplyEffectToEntity.
        if (effect.areaRange != Effect.AREA_RANGE_ALL_ON_SCREEN)
        {
            entityInformation.distance = SymeriaUtils.GetDist3D(entity.transform.position, effect.GetCurrentPos());
            // The entity's own collision radius extends the reach, so large entities are hit at
            // their edge. rangeQuad is whatever SymeriaUtils.GetRangeQuad returns for that sum,
            // and distance is compared against it by CheckRange.
            entityInformation.rangeQuad = SymeriaUtils.GetRangeQuad(effect.areaRange + ((EntityMain)entity.GetComponent(typeof(EntityMain))).GetCollisionAreaRadius());
            if (!SymeriaUtils.CheckRange(entityInformation.distance, entityInformation.rangeQuad))
            {
                return entityInformation;
            }
        }
        else
        {
            entityInformation.distance = 0f;
            entityInformation.rangeQuad = 0f;
        }
        entityInformation.approved = true;
        return entityInformation;
    }

    /// <summary>
    /// The container opens at the first modifier that passes its chance roll, falls within the
    /// damage types and has positive points. Non-damage modifiers never open a container.
    /// </summary>
    public virtual void ApplyEffectToBreackableContainer(Effect effect, GameObject entity)
    {
        if (((EntityMain)entity.GetComponent(typeof(EntityMain))).entityType != EntityTypes.TYPE_CONTAINER || !this.ContainerIsBreackable(entity))
        {
            return;
        }
        Modifier currentModifier;
        Modifier[] modifiers = effect.modifiers;
        int index = 0;
        for (int count = modifiers.Length; index < count; index++)
        {
            currentModifier = modifiers[index];
            if (!SymeriaUtils.PercentChancesAcert(currentModifier.chances))
            {
                continue;
            }
            if ((int)currentModifier.modifierType < Modifier.TYPE_REF_DAMAGE_FIRST || (int)currentModifier.modifierType > Modifier.TYPE_REF_DAMAGE_LAST)
            {
                continue;
            }
            if (currentModifier.points <= 0)
            {
                continue;
            }
            ((EntityMain)entity.GetComponent(typeof(EntityMain))).OpenContainer();
            break;
        }
    }

    /// <summary>
    /// Works in two passes. The first walks the modifiers: it adds damage and healing into health
    /// and mana totals, collects shock modifiers and applies attribute changes at once. The second
    /// applies the health total with its feedback, then, only if the target survived, the mana
    /// total and at most one shock.
    /// </summary>
    public virtual void ApplyEffectToEntity(Effect effect, object weapon, GameObject entity, float entDist, float rangeQuad)
    {
        Modifier[] modifiers = effect.modifiers;
        EntityMain entityMain = (EntityMain)entity.GetComponent(typeof(EntityMain));
        Character character = entityMain.GetCharacter();
        bool isEnemy = (character is Enemy);
        bool isPlayer = (character is Player);
        int futureDiffHp = 0;
        int futureDiffMp = 0;
        int dmgAxu = 0;
        int dmgFeedback = 0;
        // Critical is rolled once for the whole call. Only DAMAGE_BASE modifiers read it.
        bool isCriticalDamage = SymeriaUtils.PercentChancesAcert(effect.GetCriticalChances());
        bool isAlreadyCritical = false;
        Modifier[] shockList = null;
        CharStats statsAux = null;
        Modifier currentModifier;
        int index = 0;
        Modifier[] array = modifiers;
        for (int count = array.Length; index < count; index++)
        {
            currentModifier = array[index];
            if (!SymeriaUtils.PercentChancesAcert(currentModifier.chances))
            {
                continue;
            }
            int modifierPoints = currentModifier.points;
            float modifierDuration = currentModifier.duration;
            // Cone effects lose strength in proportion to distance. For example, 40 points at
            // distance 2.5 with rangeQuad 10 gives 40 - 40 * 2.5 / 10 = 30, and the int cast
            // truncates any fraction. A timed duration shrinks by the same factor, while
            // DURATION_ALWAYS is left as it is.
            if (effect.areaUseCone && entDist > 0 && rangeQuad > 0)
            {
                modifierPoints = (int)(modifierPoints - modifierPoints * entDist / rangeQuad);
                if (modifierDuration != Modifier.DURATION_ALWAYS)
                {
                    modifierDuration -= modifierDuration * entDist / rangeQuad;
                }
            }
            if ((int)currentModifier.modifierType >= Modifier.TYPE_REF_DAMAGE_FIRST && (int)currentModifier.modifierType <= Modifier.TYPE_REF_DAMAGE_LAST)
            {
                switch (currentModifier.modifierType)
                {
                    case ModifierType.DAMAGE_BASE:
                        if (isCriticalDamage && !isAlreadyCritical)
                        {
                            isAlreadyCritical = true;
                        }
                        // A critical hit uses the full points plus the effect's additional base
                        // damage, with no random spread. A normal hit puts that sum through
                        // RangeHalf.GetRandomVal. Defense is randomized in both cases, and
                        // GetDamageResult floors the result at 0.
                        dmgAxu = ((!isAlreadyCritical) ? GetDamageResult((int)RangeHalf.GetRandomVal((int)(modifierPoints + effect.GetAdditionalBaseDamage())), (int)RangeHalf.GetRandomVal(character.GetTrueFinalDefenseBase())) : GetDamageResult((int)(modifierPoints + effect.GetAdditionalBaseDamage()), (int)RangeHalf.GetRandomVal(character.GetTrueFinalDefenseBase())));
                        break;
                    case ModifierType.DAMAGE_FIRE:
                        // Elemental damage randomizes both the modifier points and the matching
                        // resistance, then floors at 0 like base damage.
                        dmgAxu = GetDamageResultFromMax(modifierPoints, character.GetFinalStats().resistances.fire);
                        break;
                    case ModifierType.DAMAGE_ICE:
                        dmgAxu = GetDamageResultFromMax(modifierPoints, character.GetFinalStats().resistances.ice);
                        break;
                    case ModifierType.DAMAGE_LIGHTNING:
                        dmgAxu = GetDamageResultFromMax(modifierPoints, character.GetFinalStats().resistances.lightning);
                        break;
                    case ModifierType.DAMAGE_ACID:
                        dmgAxu = GetDamageResultFromMax(modifierPoints, character.GetFinalStats().resistances.acid);
                        break;
                    default:
                        dmgAxu = 0;
                        break;
                }
                // Damage lowers the pending health change and is also added to the total reported
                // to the game report.
                futureDiffHp -= dmgAxu;
                dmgFeedback += dmgAxu;
            }
            else
            {
                if ((int)currentModifier.modifierType >= Modifier.TYPE_REF_TEMPORARY_SHOCK_FIRST && (int)currentModifier.modifierType <= Modifier.TYPE_REF_TEMPORARY_SHOCK_LAST)
                {
                    if (RuntimeServices.EqualityOperator(shockList, null))
                    {
                        // Shock modifiers collect into an array that grows by one slot each time,
                        // so every shock that passed its roll is a candidate for the single pick
                        // later.
                        shockList = new Modifier[1];
                    }
                    else
                    {
                        Modifier[] auxModifierList = new Modifier[shockList.Length];
                        int copyIndex = 0;
                        for (; copyIndex < auxModifierList.Length; copyIndex++)
                        {
                            auxModifierList[copyIndex] = shockList[copyIndex];
                        }
                        shockList = new Modifier[(auxModifierList.Length + 1)];
                        copyIndex = 0;
                        while (copyIndex < (shockList.Length - 1))
                        {
                            shockList[copyIndex] = auxModifierList[copyIndex];
                            copyIndex++;
                        }
                    }
                    shockList[(shockList.Length - 1)] = currentModifier;
                }
                else
                {
                    if ((int)currentModifier.modifierType >= Modifier.TYPE_REF_TEMPORARY_ATTRIBUTE_FIRST && (int)currentModifier.modifierType <= Modifier.TYPE_REF_TEMPORARY_ATTRIBUTE_LAST)
                    {
                        // Attribute changes apply at once. DURATION_ALWAYS raises base stats
                        // permanently, a positive duration adds a timed package tagged with
                        // entityEffectAppliedID, and a duration of 0 or less does nothing.
                        statsAux = new CharStats();
                        statsAux.SetValsFromModifier(character, currentModifier);
                        if (modifierDuration == Modifier.DURATION_ALWAYS)
                        {
                            character.IncreaseBaseStats(statsAux);
                        }
                        else if (modifierDuration > 0)
                        {

                            character.AddAdditionalStatsPackage(entity, statsAux, modifierDuration, currentModifier.auraType, entityEffectAppliedID);
                        }
                    }
                    else if((int)currentModifier.modifierType >= Modifier.TYPE_REF_HPMPINCR_FIRST && (int)currentModifier.modifierType <= Modifier.TYPE_REF_HPMPINCR_LAST)
                    {
                        // Health and mana increases add to the pending totals, so healing and
                        // damage in one effect cancel out before anything is applied.
                        switch(currentModifier.modifierType)
                        {
                            case ModifierType.HEALTH_INCREASE:
                                futureDiffHp += modifierPoints;
                                break;
                            case ModifierType.MANA_INCREASE:
                                futureDiffMp += modifierPoints;
                                break;
                        }
                    }
                }
            }
        }
        GameObject statsOwner = effect.GetOwner();
        // Damage is logged to the game report only when the target is an enemy, the effect's owner
        // is the player character and some damage was dealt.
        if (isEnemy && statsOwner != null)
        {
            EntityMain entityOwnerMain = (EntityMain)statsOwner.GetComponent(typeof(EntityMain));
            if (entityOwnerMain.GetCharacter() is Player && dmgFeedback != 0)
            {
                ((PlayerController) PlayerController.getPlayer().GetComponent(typeof(PlayerController))).gameReport
                        .DoDamage(entityOwnerMain.entitySubSubType,dmgFeedback,(Weapon) weapon);
            }
        }
        // Only the net health change is applied. For example, a heal of 10 with a hit of 25
        // applies -15 and shows 15 as damage.
        if (futureDiffHp != 0)
        {
            bool applyDamage = true;
            // Invulnerability blocks only a net loss, so net healing still lands on an
            // invulnerable target.
            if (futureDiffHp < 0 && entityMain.IsInvulnerable())
            {
                applyDamage = false;
            }
            if (applyDamage)
            {
                // AddOrSustractHP reports whether the character survived. A lethal hit on an enemy
                // hands out experience, drops and kill credit through KillEnemyResult.
                bool stillAlive = character.AddOrSustractHP((float)futureDiffHp);
                if (!stillAlive && isEnemy)
                {
                    KillEnemyResult(statsOwner, entity, character as Enemy);
                }
                string feedbackText = null;
                float colorR = default(float);
                float colorG = default(float);
                float colorB = default(float);
                // Healing shows in green. Damage shows orange for enemies and red for everyone
                // else, and a player being hit sets QuestSystem.firstHit.
                if (futureDiffHp > 0)
                {
                    feedbackText = string.Empty + futureDiffHp;
                    colorR = 0;
                    colorG = 1f;
                    colorB = 0;
                }
                else if (futureDiffHp < 0)
                {
                    this.DropDamageVisual(isEnemy, entity, effect);
                    if (isAlreadyCritical)
                    {
                        this.ShakeCamera();
                        // feedbackText starts as null, which C# concatenation treats as an empty
                        // string, so a critical hit shows the translated "Critical!" line above
                        // the number.
                        feedbackText = feedbackText + TextManager.Get().Text("Critical!") + "\n";
                    }
                    feedbackText = feedbackText + string.Empty + -futureDiffHp;
                    if (isEnemy)
                    {
                        if (stillAlive)
                        {
                            entityMain.AnimatorReceiveImpact();
                        }
                        colorR = 1f;
                        colorG = 0.75f;
                        colorB = 0;
                    }
                    else
                    {
                        if (isPlayer)
                        {
                            QuestSystem.firstHit = true;
                        }
                        colorR = 1f;
                        colorG = 0;
                        colorB = 0;
                    }
                }
                // The floating number is skipped when either the effect's owner or the target is a
                // companion, and when the effect has no owner.
                if (effect.GetOwner() != null && ((EntityMain)effect.GetOwner().GetComponent(typeof(EntityMain))).entityType != EntityTypes.TYPE_COMPANION && entityMain.entityType != EntityTypes.TYPE_COMPANION)
                {
                    this.DropFeedbackText(feedbackText, FeedbackTextType.GAME_RESULT, entityMain.GetCharacterReference(CharacterRefference.FEEDBACK_START_LOCATION).position, 1f, 1.5f, 1, colorR, colorG, colorB);
                }
            }
        }
        // A dead target gets no mana change and no shock, and this call does not advance
        // entityEffectAppliedID.
        if (character.IsDead())
        {
            return;
        }
        if (futureDiffMp != 0)
        {
            character.AddOrSustractMP((float)futureDiffMp);
        }
        // A shock is applied only if the target has none active. One collected shock is picked
        // uniformly, since Random.Range with int bounds excludes the maximum.
        if (!RuntimeServices.EqualityOperator(shockList, null))
        {
            ShockOn currentShock = character.GetCurrentShock();
            if (currentShock == ShockOn.NONE)
            {
                Modifier selectedShock = shockList[UnityEngine.Random.Range(0, shockList.Length)];
                statsAux = new CharStats();
                statsAux.SetValsFromModifier(character, selectedShock);
                if (selectedShock.duration == Modifier.DURATION_ALWAYS)
                {
                    character.IncreaseBaseStats(statsAux);
                }
                else if (selectedShock.duration > 0)
                {
                    character.AddAdditionalStatsPackage(entity, statsAux, selectedShock.duration, selectedShock.auraType, entityEffectAppliedID);
                }
                // Movement is stopped for any new shock except a speed change. A knockback turns
                // the target toward the effect's position, using Atan2 of the x and z offsets, and
                // starts GotoAngle along that angle.
                if (currentShock != character.GetCurrentShock())
                {
                    if (character.GetCurrentShock() != ShockOn.SPEED_CHANGE)
                    {
                        entityMain.StopGotoIfMoving();
                    }
                    currentShock = character.GetCurrentShock();
                    if (currentShock == ShockOn.KNOCKBACK)
                    {
                        float currentAngle = Mathf.Atan2(effect.GetCurrentPos().x - entity.transform.position.x, effect.GetCurrentPos().z - entity.transform.position.z);
                        entityMain.Turn(currentAngle * 180f / Mathf.PI, true);
                        entityMain.GotoAngle(currentAngle);
                    }
                }
            }
        }
        // Moves on to the next id, so the next call's timed packages are tagged separately.
        entityEffectAppliedID++;
    }

    /// <summary>
    /// Randomizes both inputs through RangeHalf.GetRandomVal before subtracting, as the elemental
    /// damage cases need.
    /// </summary>
    public virtual int GetDamageResultFromMax(int damageMax, int resistanceMax)
    {
        return GetDamageResult((int)RangeHalf.GetRandomVal(damageMax), (int)RangeHalf.GetRandomVal(resistanceMax));
    }

    /// <summary>
    /// Resistance above damage gives 0 instead of a negative number, so damage can never heal. For
    /// example, 12 - 15 gives 0.
    /// </summary>
    public virtual int GetDamageResult(int damage, int resistance)
    {
        int dmgFinal = damage - resistance;
        return (dmgFinal > 0) ? dmgFinal : 0;
    }

    /// <summary>
    /// Lowers a target count by one. 3 becomes 2, while 1, 0 or a negative value becomes
    /// ENTS_QUANTITY_NONE, and ENTS_QUANTITY_ALL stays unchanged.
    /// </summary>
    public virtual int EffectDecreaseAffectedEntitiesQuantity(int quantity)
    {
        if (quantity != Effect.ENTS_QUANTITY_ALL)
        {
            if (quantity > 1)
            {
                quantity--;
            }
            else
            {
                quantity = Effect.ENTS_QUANTITY_NONE;
            }
        }
        return quantity;
    }

    /// <summary>
    /// Companions and containers hit by an effect are woken unconditionally.
    /// </summary>
    public virtual void ApplyCommonEffectsOnCompanionAndContainer(GameObject entity)
    {
        ((EntityMain)entity.GetComponent(typeof(EntityMain))).WakeUpFromTrigger();
    }

    public virtual void ApplyCommonEffectOnEnemy(GameObject entity)
    {
        this.WakeUpEnemyFromTrigger(entity);
    }

    /// <summary>
    /// An enemy is woken only while its trigger area is on, and waking one also marks the first
    /// combat in QuestSystem.
    /// </summary>
    public virtual void WakeUpEnemyFromTrigger(GameObject enemy)
    {
        if (((EntityMain)enemy.GetComponent(typeof(EntityMain))).TriggerAreaIsOn())
        {
            QuestSystem.firstCombat = true;
            ((EntityMain)enemy.GetComponent(typeof(EntityMain))).WakeUpFromTrigger();
        }
    }

    public virtual void KillEnemyResult(GameObject killer, GameObject enemyGameObject, Enemy enemy)
    {
        // enemiesRemaining comes from the latest Update, when this enemy was still alive, so a
        // value of 1 or less means it was the last living one counted then.
        if (enemiesRemaining <= 1)
        {
            AchievementController.GetInstance().TriggerSilentDungeon();
        }
        EntityMain enemyMain = (EntityMain)enemyGameObject.GetComponent(typeof(EntityMain));
        if (enemyMain.entitySubType == EntityTypes.ENEMY_SUBTYPE_SERPENT && enemyMain.entitySubSubType == EntityTypes.ENEMY_SERPENT_SUBSUBTYPE_SERPENT)
        {
            AchievementController.GetInstance().TriggerFallOfTheElders(true, false);
        }
        if (enemyMain.entitySubType == EntityTypes.ENEMY_SUBTYPE_DRAGON && enemyMain.entitySubSubType == EntityTypes.ENEMY_DRAGON_SUBSUBTYPE_CUBAN)
        {
            AchievementController.GetInstance().TriggerFallOfTheElders(false, true);
        }
        if (enemyMain.entitySubType == EntityTypes.ENEMY_SUBTYPE_TROLL && enemyMain.entitySubSubType == EntityTypes.ENEMY_TROLL_SUBSUBTYPE_SWAMP)
        {
            AchievementController.GetInstance().TriggerTheBiggerTheyAre();
        }
        if (enemyMain.entitySubType == EntityTypes.ENEMY_SUBTYPE_GOBLIN)
        {
            AchievementController.GetInstance().TriggerGoblinVanquisher();
        }
        if (enemyMain.IsABoss())
        {
            AchievementController.GetInstance().TriggerBossman();
        }
        // Experience always goes to the player. A kill credited to a companion gives half,
        // truncated, so 15 becomes 7.
        int expToBeGived = enemy.experienceGived;
        if (killer != null && ((EntityMain)killer.GetComponent(typeof(EntityMain))).entityType == EntityTypes.TYPE_COMPANION)
        {
            expToBeGived = (int)(expToBeGived * 0.5f);
        }
        ((EntityMain)player.GetComponent(typeof(EntityMain))).AddExperience(expToBeGived);
        // Drops are rolled from the enemy's drop and gold groups for the player's sub-sub-type and
        // main attribute type.
        enemyMain.DropItems(DropSystemScript.getDropSystem().getItems(enemyMain.dropGroups, enemyMain.goldGroups, ((EntityMain)PlayerController.getPlayer().GetComponent(typeof(EntityMain))).entitySubSubType, ((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).components.mainAttributesType), true, 360);
        if (enemyMain && QuestSystem.getQuestSystem())
        {
            QuestSystem.getQuestSystem().countKill(enemyMain.entityType, enemyMain.entitySubType, enemyMain.entitySubSubType);
        }
        // Reports the death to Generator under the enemy's generation id and records the defeat in
        // the game report.
        Generator.entityDies(enemyMain.generationID);
	    ((PlayerController) PlayerController.getPlayer().GetComponent(typeof(PlayerController))).gameReport.DefeatEnemy(enemyMain);
    }

    /// <summary>
    /// Only entity2's collision radius is added to range. entity1 is treated as a point at its x
    /// and z.
    /// </summary>
    public virtual bool EntityCollidesWithEntity2D(GameObject entity1, GameObject entity2, float range)
    {
        return SymeriaUtils.CheckRange2D(entity1.transform.position.x, entity1.transform.position.z, entity2.transform.position.x, entity2.transform.position.z, ((EntityCollisionAreaCheck)entity2.GetComponent(typeof(EntityCollisionAreaCheck))).GetRadius() + range);
    }

    /// <summary>
    /// Returns the first hit in the order player, companions, enemies, neutrals, containers. Items
    /// are never checked here, and checkingMovements matters only for neutrals.
    /// </summary>
    public virtual GameObject CollidesWithEntity2D(bool checkingMovements, GameObject entity, float posX, float posZ, float range)
    {
        GameObject returnValue = null;
        returnValue = this.CollidesWithPlayer2D(checkingMovements, entity, posX, posZ, range);
        if (returnValue != null)
        {  
            return returnValue;
        }
        returnValue = this.CollidesWithCompanions2D(checkingMovements, entity, posX, posZ, range);
        if (returnValue != null)
        {  
            return returnValue;
        }
        returnValue = this.CollidesWithEnemies2D(checkingMovements, entity, posX, posZ, range);
        if (returnValue != null)
        {  
            return returnValue;
        }
        returnValue = this.CollidesWithNeutrals2D(checkingMovements, entity, posX, posZ, range);
        if (returnValue != null)
        {  
            return returnValue;
        }
        returnValue = this.CollidesWithContainers2D(checkingMovements, entity, posX, posZ, range);
        if (returnValue != null)
        {  
            return returnValue;
        }  
        return returnValue;
    }

    public virtual GameObject CollidesWithPlayer2D(bool checkingMovements, GameObject entity, float posX, float posZ, float range)
    {
        // Returns the player when it is not the entity asking, is active, visible and alive, and
        // lies within range plus the player's collision radius.
        return !((GameObject)entity != this.player && this.CharacterIsCheckable(this.player) && SymeriaUtils.CheckRange2D(this.player.transform.position.x, this.player.transform.position.z, posX, posZ, range + ((EntityCollisionAreaCheck)this.player.GetComponent(typeof(EntityCollisionAreaCheck))).GetRadius())) ? null : this.player;
    }

    /// <summary>
    /// Returns the first companion in list order, other than the asker, that is active, visible and
    /// alive and lies within range plus its own radius. It is not necessarily the nearest.
    /// </summary>
    public virtual GameObject CollidesWithCompanions2D(bool checkingMovements, GameObject entity, float posX, float posZ, float range)
    {
        if (!RuntimeServices.EqualityOperator(companions, null))
        {
            object companion;
            IEnumerator iterator = UnityRuntimeServices.GetEnumerator(companions);
            while (iterator.MoveNext())
            {
                companion = iterator.Current;
                if (RuntimeServices.EqualityOperator(entity, companion))
                {
                    continue;
                }
                if (!this.CharacterIsCheckable((GameObject)RuntimeServices.Coerce(companion, typeof(GameObject))))
                {
                    continue;
                }
                if (!SymeriaUtils.CheckRange2D(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(companion, "transform"), "position"), "x")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(companion, "transform"), "position"), "z")), posX, posZ, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", range, RuntimeServices.Invoke(RuntimeServices.Invoke(companion, "GetComponent", new object[]
                {
                    typeof(EntityCollisionAreaCheck)
                }), "GetRadius", new object[0])))))
                {
                    continue;
                }
                return (GameObject)RuntimeServices.Coerce(companion, typeof(GameObject));
            }
        }
        return null;
    }

    /// <summary>
    /// Same rule as for companions, applied to the enemy list.
    /// </summary>
    public virtual GameObject CollidesWithEnemies2D(bool checkingMovements, GameObject entity, float posX, float posZ, float range)
    {
        if (!RuntimeServices.EqualityOperator(enemies, null))
        {
            object enemy;
            IEnumerator iterator = UnityRuntimeServices.GetEnumerator(enemies);
            while (iterator.MoveNext())
            {
                enemy = iterator.Current;
                if (RuntimeServices.EqualityOperator(entity, enemy))
                {
                    continue;
                }
                if (!this.CharacterIsCheckable((GameObject)RuntimeServices.Coerce(enemy, typeof(GameObject))))
                {
                    continue;
                }
                if (!SymeriaUtils.CheckRange2D(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemy, "transform"), "position"), "x")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemy, "transform"), "position"), "z")), posX, posZ, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", range, RuntimeServices.Invoke(RuntimeServices.Invoke(enemy, "GetComponent", new object[]
                {
                    typeof(EntityCollisionAreaCheck)
                }), "GetRadius", new object[0])))))
                {
                    continue;
                }
                return (GameObject)RuntimeServices.Coerce(enemy, typeof(GameObject));
            }
        }
        return null;
    }

    /// <summary>
    /// Neutrals only need to be visible, not alive. While a movement is being checked, portal
    /// neutrals are skipped so entities can walk into them.
    /// </summary>
    public virtual GameObject CollidesWithNeutrals2D(bool checkingMovements, GameObject entity, float posX, float posZ, float range)
    {
        if (!RuntimeServices.EqualityOperator(neutrals, null))
        {
            object neutral;
            IEnumerator iterator = UnityRuntimeServices.GetEnumerator(neutrals);
            while (iterator.MoveNext())
            {
                neutral = iterator.Current;
                if (RuntimeServices.EqualityOperator(entity, neutral))
                {
                    continue;
                }
                if (checkingMovements && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.Invoke(neutral, "GetComponent", new object[]
                {
                    typeof(EntityMain)
                }), "entityType"), EntityTypes.TYPE_NEUTRAL) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.Invoke(neutral, "GetComponent", new object[]
                {
                    typeof(EntityMain)
                }), "entitySubType"), EntityTypes.NEUTRAL_SUBTYPE_PORTAL))
                {
                    continue;
                }
                if (!this.EntityIsVisible((GameObject)RuntimeServices.Coerce(neutral, typeof(GameObject))))
                {
                    continue;
                }
                if (!SymeriaUtils.CheckRange2D(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(neutral, "transform"), "position"), "x")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(neutral, "transform"), "position"), "z")), posX, posZ, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", range, RuntimeServices.Invoke(RuntimeServices.Invoke(neutral, "GetComponent", new object[]
                {
                    typeof(EntityCollisionAreaCheck)
                }), "GetRadius", new object[0])))))
                {
                    continue;
                }
                return (GameObject)RuntimeServices.Coerce(neutral, typeof(GameObject));
            }
        }
        return null;
    }

    /// <summary>
    /// Items only need to be visible. The first match in list order is returned.
    /// </summary>
    public virtual GameObject CollidesWithItems2D(bool checkingMovements, GameObject entity, float posX, float posZ, float range)
    {
        if (!RuntimeServices.EqualityOperator(items, null))
        {
            object item;
            IEnumerator iterator = UnityRuntimeServices.GetEnumerator(items);
            while (iterator.MoveNext())
            {
                item = iterator.Current;
                if (RuntimeServices.EqualityOperator(entity, item))
                {
                    continue;
                }
                if (!this.EntityIsVisible((GameObject)RuntimeServices.Coerce(item, typeof(GameObject))))
                {
                    continue;
                }
                if (!SymeriaUtils.CheckRange2D(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(item, "transform"), "position"), "x")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(item, "transform"), "position"), "z")), posX, posZ, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", range, RuntimeServices.Invoke(RuntimeServices.Invoke(item, "GetComponent", new object[]
                {
                    typeof(EntityCollisionAreaCheck)
                }), "GetRadius", new object[0])))))
                {
                    continue;
                }
                return (GameObject)RuntimeServices.Coerce(item, typeof(GameObject));
            }
        }
        return null;
    }

    /// <summary>
    /// Containers only need to be visible. The first match in list order is returned.
    /// </summary>
    public virtual GameObject CollidesWithContainers2D(bool checkingMovements, GameObject entity, float posX, float posZ, float range)
    {
        if (!RuntimeServices.EqualityOperator(containers, null))
        {
            object container;
            IEnumerator iterator = UnityRuntimeServices.GetEnumerator(containers);
            while (iterator.MoveNext())
            {
                container = iterator.Current;
                if (RuntimeServices.EqualityOperator(entity, container))
                {
                    continue;
                }
                if (!this.EntityIsVisible((GameObject)RuntimeServices.Coerce(container, typeof(GameObject))))
                {
                    continue;
                }
                if (!SymeriaUtils.CheckRange2D(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(container, "transform"), "position"), "x")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(container, "transform"), "position"), "z")), posX, posZ, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", range, RuntimeServices.Invoke(RuntimeServices.Invoke(container, "GetComponent", new object[]
                {
                    typeof(EntityCollisionAreaCheck)
                }), "GetRadius", new object[0])))))
                {
                    continue;
                }
                return (GameObject)RuntimeServices.Coerce(container, typeof(GameObject));
            }
        }
        return null;
    }

    /// <summary>
    /// 3D version of EntityCollidesWithEntity2D. Again only entity2's radius extends the range.
    /// </summary>
    public virtual bool EntityCollidesWithEntity3D(GameObject entity1, GameObject entity2, float range)
    {
        return SymeriaUtils.CheckRange3D(entity1.transform.position, entity2.transform.position, ((EntityCollisionAreaCheck)entity2.GetComponent(typeof(EntityCollisionAreaCheck))).GetRadius() + range);
    }

    /// <summary>
    /// Same priority order as CollidesWithEntity2D, with distances measured in 3D.
    /// </summary>
    public virtual GameObject CollidesWithEntity3D(bool checkingMovements, GameObject entity, Vector3 position, float range)
    {
        GameObject returnValue = null;
        returnValue = this.CollidesWithPlayer3D(checkingMovements, entity, position, range);
        if (returnValue != null)
        {  
            return returnValue;
        }
        returnValue = this.CollidesWithCompanions3D(checkingMovements, entity, position, range);
        if (returnValue != null)
        {  
            return returnValue;
        }
        returnValue = this.CollidesWithEnemies3D(checkingMovements, entity, position, range);
        if (returnValue != null)
        {  
            return returnValue;
        }
        returnValue = this.CollidesWithNeutrals3D(checkingMovements, entity, position, range);
        if (returnValue != null)
        {  
            return returnValue;
        }
        returnValue = this.CollidesWithContainers3D(checkingMovements, entity, position, range);
        if (returnValue != null)
        {  
            return returnValue;
        }  
        return returnValue;
    }

    public virtual GameObject CollidesWithPlayer3D(bool checkingMovements, GameObject entity, Vector3 position, float range)
    {
        return !((GameObject)entity != this.player && this.CharacterIsCheckable(this.player) && SymeriaUtils.CheckRange3D(this.player.transform.position, position, range + ((EntityCollisionAreaCheck)this.player.GetComponent(typeof(EntityCollisionAreaCheck))).GetRadius())) ? null : this.player;
    }

    public virtual GameObject CollidesWithCompanions3D(bool checkingMovements, GameObject entity, Vector3 position, float range)
    {
        if (!RuntimeServices.EqualityOperator(companions, null))
        {
            object companion;
            IEnumerator iterator = UnityRuntimeServices.GetEnumerator(companions);
            while (iterator.MoveNext())
            {
                companion = iterator.Current;
                if (RuntimeServices.EqualityOperator(entity, companion))
                {
                    continue;
                }
                if (!this.CharacterIsCheckable((GameObject)RuntimeServices.Coerce(companion, typeof(GameObject))))
                {
                    continue;
                }
                if (!SymeriaUtils.CheckRange3D((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(companion, "transform"), "position"), position, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", range, RuntimeServices.Invoke(RuntimeServices.Invoke(companion, "GetComponent", new object[]
                {
                    typeof(EntityCollisionAreaCheck)
                }), "GetRadius", new object[0])))))
                {
                    continue;
                }
                return (GameObject)RuntimeServices.Coerce(companion, typeof(GameObject));
            }
        }
        return null;
    }

    public virtual GameObject CollidesWithEnemies3D(bool checkingMovements, GameObject entity, Vector3 position, float range)
    {
        if (!RuntimeServices.EqualityOperator(enemies, null))
        {
            object enemy;
            IEnumerator iterator = UnityRuntimeServices.GetEnumerator(enemies);
            while (iterator.MoveNext())
            {
                enemy = iterator.Current;
                if (RuntimeServices.EqualityOperator(entity, enemy))
                {
                    continue;
                }
                if (!this.CharacterIsCheckable((GameObject)RuntimeServices.Coerce(enemy, typeof(GameObject))))
                {
                    continue;
                }
                if (!SymeriaUtils.CheckRange3D((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemy, "transform"), "position"), position, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", range, RuntimeServices.Invoke(RuntimeServices.Invoke(enemy, "GetComponent", new object[]
                {
                    typeof(EntityCollisionAreaCheck)
                }), "GetRadius", new object[0])))))
                {
                    continue;
                }
                return (GameObject)RuntimeServices.Coerce(enemy, typeof(GameObject));
            }
        }
        return null;
    }

    public virtual GameObject CollidesWithNeutrals3D(bool checkingMovements, GameObject entity, Vector3 position, float range)
    {
        if (!RuntimeServices.EqualityOperator(neutrals, null))
        {
            object neutral;
            IEnumerator iterator = UnityRuntimeServices.GetEnumerator(neutrals);
            while (iterator.MoveNext())
            {
                neutral = iterator.Current;
                if (RuntimeServices.EqualityOperator(entity, neutral))
                {
                    continue;
                }
                if (checkingMovements && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.Invoke(neutral, "GetComponent", new object[]
                {
                    typeof(EntityMain)
                }), "entityType"), EntityTypes.TYPE_NEUTRAL) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.Invoke(neutral, "GetComponent", new object[]
                {
                    typeof(EntityMain)
                }), "entitySubType"), EntityTypes.NEUTRAL_SUBTYPE_PORTAL))
                {
                    continue;
                }
                if (!this.EntityIsVisible((GameObject)RuntimeServices.Coerce(neutral, typeof(GameObject))))
                {
                    continue;
                }
                if (!SymeriaUtils.CheckRange3D((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(neutral, "transform"), "position"), position, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", range, RuntimeServices.Invoke(RuntimeServices.Invoke(neutral, "GetComponent", new object[]
                {
                    typeof(EntityCollisionAreaCheck)
                }), "GetRadius", new object[0])))))
                {
                    continue;
                }
                return (GameObject)RuntimeServices.Coerce(neutral, typeof(GameObject));
            }
        }
        return null;
    }

    /// <summary>
    /// Unlike CollidesWithItems2D, an item is returned only if its ItemBehaviour reports it as
    /// pickupable.
    /// </summary>
    public virtual GameObject CollidesWithItems3D(bool checkingMovements, GameObject entity, Vector3 position, float range)
    {
        if (!RuntimeServices.EqualityOperator(items, null))
        {
            object item;
            IEnumerator iterator = UnityRuntimeServices.GetEnumerator(items);
            while (iterator.MoveNext())
            {
                item = iterator.Current;
                if (RuntimeServices.EqualityOperator(entity, item))
                {
                    continue;
                }
                if (!RuntimeServices.ToBool(RuntimeServices.Invoke(RuntimeServices.Invoke(item, "GetComponent", new object[]
                {
                    typeof(ItemBehaviour)
                }), "IsPickupable", new object[0])))
                {
                    continue;
                }
                if (!this.EntityIsVisible((GameObject)RuntimeServices.Coerce(item, typeof(GameObject))))
                {
                    continue;
                }
                if (!SymeriaUtils.CheckRange3D((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(item, "transform"), "position"), position, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", range, RuntimeServices.Invoke(RuntimeServices.Invoke(item, "GetComponent", new object[]
                {
                    typeof(EntityCollisionAreaCheck)
                }), "GetRadius", new object[0])))))
                {
                    continue;
                }
                return (GameObject)RuntimeServices.Coerce(item, typeof(GameObject));
            }
        }
        return null;
    }

    public virtual GameObject CollidesWithContainers3D(bool checkingMovements, GameObject entity, Vector3 position, float range)
    {
        if (!RuntimeServices.EqualityOperator(containers, null))
        {
            object container;
            IEnumerator iterator = UnityRuntimeServices.GetEnumerator(containers);
            while (iterator.MoveNext())
            {
                container = iterator.Current;
                if (RuntimeServices.EqualityOperator(entity, container))
                {
                    continue;
                }
                if (!this.EntityIsVisible((GameObject)RuntimeServices.Coerce(container, typeof(GameObject))))
                {
                    continue;
                }
                if (!SymeriaUtils.CheckRange3D((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(container, "transform"), "position"), position, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", range, RuntimeServices.Invoke(RuntimeServices.Invoke(container, "GetComponent", new object[]
                {
                    typeof(EntityCollisionAreaCheck)
                }), "GetRadius", new object[0])))))
                {
                    continue;
                }
                return (GameObject)RuntimeServices.Coerce(container, typeof(GameObject));
            }
        }
        return null;
    }

    /// <summary>
    /// Wakes every active enemy with its trigger area on that lies within range of pos, except the
    /// forced entity and any enemy whose sub-type and sub-sub-type both match an entry in
    /// enemiesToAvoid. A null avoid list exempts nobody.
    /// </summary>
    public virtual void WakeUpEnemiesInArea(Vector3 pos, float range, GameObject focedEntityToAvoid, EntityTriggerSubType [] enemiesToAvoid)
    {
        if (RuntimeServices.EqualityOperator(enemies, null)){
            return;
        }

        bool foundEnemyToAvoid = false;
        object enemy;
        IEnumerator iterator = UnityRuntimeServices.GetEnumerator(enemies);
        while (iterator.MoveNext())
        {
            enemy = iterator.Current;
            if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(enemy, "active")))
            {
                continue;
            }
            if (RuntimeServices.ToBool(RuntimeServices.Invoke(RuntimeServices.Invoke(enemy, "GetComponent", new object[]
            {
                typeof(EntityMain)
            }), "TriggerAreaIsOff", new object[0])))
            {
                continue;
            }
            if (!SymeriaUtils.CheckRange3D((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemy, "transform"), "position"), pos, range))
            {
                continue;
            }
            if (RuntimeServices.EqualityOperator(enemy, focedEntityToAvoid))
            {
                continue;
            }
            if (!RuntimeServices.EqualityOperator(enemiesToAvoid, null))
            {  
                foundEnemyToAvoid = false;
                int i = 0;
                EntityTriggerSubType [] tier = enemiesToAvoid;
                for (int count = tier.Length; i < count; i++)
                {
                    if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.Invoke(enemy, "GetComponent", new object[]
                    {
                        typeof(EntityMain)
                    }), "entitySubType"), ((EntityTriggerSubType)tier[i]).subType))
                    {
                        continue;
                    }
                    if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.Invoke(enemy, "GetComponent", new object[]
                    {
                        typeof(EntityMain)
                    }), "entitySubSubType"), ((EntityTriggerSubType)tier[i]).subSubType))
                    {
                        continue;
                    }
                    foundEnemyToAvoid = true;
                    break;
                }
                if (foundEnemyToAvoid)
                {
                    continue;
                }
            }
            this.WakeUpEnemyFromTrigger((GameObject)RuntimeServices.Coerce(enemy, typeof(GameObject)));
            UnityRuntimeServices.Update(iterator, enemy);
        }
    }

    /// <summary>
    /// Tests the player's x and z against range without adding a collision radius, and fails while
    /// the player is inactive, hidden or dead.
    /// </summary>
    public virtual bool PlayerIsInRange2D(float posX, float posZ, float range)
    {
        return CharacterIsCheckable(player) && SymeriaUtils.CheckRange2D(player.transform.position.x, player.transform.position.z, posX, posZ, range);
    }

    public virtual bool PlayerIsInRange3D(Vector3 pos, float range)
    {
        return CharacterIsCheckable(player) && SymeriaUtils.CheckRange3D(player.transform.position, pos, range);
    }

    /// <summary>
    /// Counts only companions that are active, visible, alive and working with the player. The
    /// first in range makes it return true.
    /// </summary>
    public virtual bool ACompanionIsInRange2D(float posX, float posZ, float range)
    {
        object companion;
        if (RuntimeServices.EqualityOperator(companions, null))
        {
            return false;
        }
        IEnumerator iterator = UnityRuntimeServices.GetEnumerator(companions);
        while (iterator.MoveNext())
        {
            companion = iterator.Current;
            if (!this.CharacterIsCheckable((GameObject)RuntimeServices.Coerce(companion, typeof(GameObject))))
            {
                continue;
            }
            if (!RuntimeServices.ToBool(RuntimeServices.Invoke(RuntimeServices.Invoke(companion, "GetComponent", new object[]
            {
                typeof(EntityMain)
            }), "CompanionIsWorkingWithPlayer", new object[0])))
            {
                continue;
            }
            if (SymeriaUtils.CheckRange2D(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(companion, "transform"), "position"), "x")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(companion, "transform"), "position"), "z")), posX, posZ, range))
            {
                return true;
            }
        }
        return false;
    }

    public virtual bool ACompanionIsInRange3D(Vector3 pos, float range)
    {
        object companion;
        if (RuntimeServices.EqualityOperator(companions, null))
        {
            return false;
        }
        IEnumerator iterator = UnityRuntimeServices.GetEnumerator(companions);
        while (iterator.MoveNext())
        {
            companion = iterator.Current;
            if (!this.CharacterIsCheckable((GameObject)RuntimeServices.Coerce(companion, typeof(GameObject))))
            {
                continue;
            }
            if (!RuntimeServices.ToBool(RuntimeServices.Invoke(RuntimeServices.Invoke(companion, "GetComponent", new object[]
            {
                typeof(EntityMain)
            }), "CompanionIsWorkingWithPlayer", new object[0])))
            {
                continue;
            }
            if (SymeriaUtils.CheckRange3D((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(companion, "transform"), "position"), pos, range))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true at the first active, visible, living enemy within the plain 2D range.
    /// </summary>
    public virtual bool AnEnemyIsInRange2D(float posX, float posZ, float range)
    {
        object enemy;
        if (RuntimeServices.EqualityOperator(enemies, null))
        {
            return false;
        }
        IEnumerator iterator = UnityRuntimeServices.GetEnumerator(enemies);
        while (iterator.MoveNext())
        {
            enemy = iterator.Current;
            if (!this.CharacterIsCheckable((GameObject)RuntimeServices.Coerce(enemy, typeof(GameObject))))
            {
                continue;
            }
            if (SymeriaUtils.CheckRange2D(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemy, "transform"), "position"), "x")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemy, "transform"), "position"), "z")), posX, posZ, range))
            {
                return true;
            }
        }
        return false;
    }

    public virtual bool AnEnemyIsInRange3D(Vector3 pos, float range)
    {
        object enemy;
        if (RuntimeServices.EqualityOperator(enemies, null))
        {
            return false;
        }
        IEnumerator iterator = UnityRuntimeServices.GetEnumerator(enemies);
        while (iterator.MoveNext())
        {
            enemy = iterator.Current;
            if (!this.CharacterIsCheckable((GameObject)RuntimeServices.Coerce(enemy, typeof(GameObject))))
            {
                continue;
            }
            if (SymeriaUtils.CheckRange3D((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemy, "transform"), "position"), pos, range))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Starts the staged increase from the first companion. An empty or missing list leaves any
    /// increase already running untouched. healthInc arrives as an object and is unboxed to int.
    /// </summary>
    public virtual void StartIncreasingAllCompanionsAtts(int levelInc, object healthInc, int mainAttInc)
    {
        if (RuntimeServices.EqualityOperator(companions, null))
        {
            return;
        }
        if (companions.length <= 0)
        {
            return;
        }
        companionsNextIncrementLevel = levelInc;
        companionsNextIncrementHealth = RuntimeServices.UnboxInt32(healthInc);
        companionsNextIncrementMainAtt = mainAttInc;
        incrementingCompanionsAtts = true;
        incrementingCompanionsAttsCurrentIndex = 0;
        incrementingCompanionsAttsTime = 0f;
    }

    /// <summary>
    /// Applies the stored increments to the companion at the current index and moves on. After the
    /// last one the sequence stops, otherwise the timer restarts for the next.
    /// </summary>
    public virtual void IncrementCurrentCompanionAtts()
    {
        UnityRuntimeServices.Invoke(
            RuntimeServices.Invoke(companions[incrementingCompanionsAttsCurrentIndex], "GetComponent",
                new object[1]
                {
                    typeof(EntityMain)
                }), "IncreaseCompanionAtts",
            new object[3]
            {
                companionsNextIncrementLevel,
                companionsNextIncrementHealth,
                companionsNextIncrementMainAtt
            }, typeof(UnityEngine.MonoBehaviour));
        incrementingCompanionsAttsCurrentIndex++;
        if (incrementingCompanionsAttsCurrentIndex >= companions.length)
        {
            incrementingCompanionsAtts = false;
        }
        else
        {
            incrementingCompanionsAttsTime = 0f;
        }
    }

    /// <summary>
    /// Pushes overlapping companions away from entity. The clearance is entity radius times 1.25
    /// plus the companion's radius, passed through GetRangeQuad and compared with GetDist2D. A
    /// companion inside it moves backward along the angle toward entity by the overlap.
    /// </summary>
    public virtual void PushCompanions(GameObject entity, float force)
    {
        if (RuntimeServices.EqualityOperator(companions, null))
        {
            return;
        }
        if (companions.length <= 0)
        {
            return;
        }
        float radiusEntity = ((EntityMain)entity.GetComponent(typeof(EntityMain))).GetCollisionAreaRadius();
        float radiusCompanionApprox = radiusEntity * 0.25f;
        float radiusMax = radiusEntity + radiusCompanionApprox;
        float xAxu = entity.transform.position.x;
        float zAxu = entity.transform.position.z;
        object companion;
        IEnumerator iterator = UnityRuntimeServices.GetEnumerator(companions);
        while (iterator.MoveNext())
        {
            companion = iterator.Current;
            if (!this.CharacterIsCheckable((GameObject)RuntimeServices.Coerce(companion, typeof(GameObject))))
            {
                continue;
            }
            float xCompanion = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(companion, "transform"), "position"), "x"));
            UnityRuntimeServices.Update(iterator, companion);
            float zCompanion = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(companion, "transform"), "position"), "z"));
            UnityRuntimeServices.Update(iterator, companion);
            EntityMain companionEntityMain = (EntityMain)RuntimeServices.Coerce(UnityRuntimeServices.Invoke(companion, "GetComponent",
                new object[1]
                {
                    typeof(EntityMain)
                }, typeof(UnityEngine.MonoBehaviour)), typeof(EntityMain));
            UnityRuntimeServices.Update(iterator, companion);
            float distToServer = SymeriaUtils.GetDist2D(xAxu, zAxu, xCompanion, zCompanion);
            float radiusToServer = SymeriaUtils.GetRangeQuad(radiusMax + companionEntityMain.GetCollisionAreaRadius());
            if (!(distToServer < radiusToServer))
            {
                continue;
            }
            companionEntityMain.AdvanceInAngle(Mathf.Atan2(xAxu - xCompanion, zAxu - zCompanion), 0f - (radiusToServer - distToServer));
        }
    }

    public virtual bool EntityIsVisible(GameObject entity)
    {
        return ((EntityMain)entity.GetComponent(typeof(EntityMain))).IsVisible();
    }

    public virtual bool EntityIsAlive(Character character)
    {
        return character.IsAlive();
    }

    /// <summary>
    /// Active, visible and alive together. Most collision and range queries depend on this check.
    /// </summary>
    public virtual bool CharacterIsCheckable(GameObject entity)
    {
        return entity.active && EntityIsVisible(entity) && EntityIsAlive(((EntityMain)entity.GetComponent(typeof(EntityMain))).GetCharacter());
    }

    public virtual bool ContainerIsCheckable(GameObject entity)
    {
        return EntityIsVisible(entity) && ((EntityMain)entity.GetComponent(typeof(EntityMain))).IsMouseCheckable();
    }

    public virtual bool ContainerIsBreackable(GameObject entity)
    {
        return ((EntityMain)entity.GetComponent(typeof(EntityMain))).ContainerIsBreackable();
    }

    /// <summary>
    /// Unlike CharacterIsCheckable, this does not test active, which the callers check themselves,
    /// and it rejects characters in knockback so they cannot be picked mid-push.
    /// </summary>
    public virtual bool CharacterIsMouseCheckable(GameObject entity)
    {
        if (!EntityIsVisible(entity))
        {
            return false;
        }
        if (!EntityIsAlive(((EntityMain)entity.GetComponent(typeof(EntityMain))).GetCharacter()))
        {
            return false;
        }
        if (((EntityMain)entity.GetComponent(typeof(EntityMain))).GetCharacter().GetCurrentShock() == ShockOn.KNOCKBACK)
        {
            return false;
        }
        return true;
    }

    public virtual bool CompanionIsMouseCheckAble(GameObject entity)
    {
        return EntityIsVisible(entity) && ((EntityMain)entity.GetComponent(typeof(EntityMain))).IsMouseCheckable();
    }

    public virtual bool NeutralIsMouseCheckAble(GameObject entity)
    {
        return EntityIsVisible(entity) && ((EntityMain)entity.GetComponent(typeof(EntityMain))).IsMouseCheckable();
    }

    public virtual bool ItemlIsMouseCheckAble(GameObject entity)
    {
        return EntityIsVisible(entity) && ((EntityMain)entity.GetComponent(typeof(EntityMain))).IsMouseCheckable();
    }

    public virtual bool ContainerIsMouseCheckAble(GameObject entity)
    {
        return EntityIsVisible(entity) && ((EntityMain)entity.GetComponent(typeof(EntityMain))).IsMouseCheckable();
    }

    /// <summary>
    /// Angles are in degrees, with 0 along +z and 90 along +x, and normalized to the range -180 to
    /// 180. For example, facing 170 with a 40 degree arc gives the edges 150 and -170. A target at
    /// -175 passes through the wrap-around case, while one at 0 fails.
    /// </summary>
    public virtual bool CheckAngleArc(GameObject gameObj, float posX, object posZ, float angle, float angleArc)
    {
        float angAux = Mathf.Atan2(gameObj.transform.position.x - posX, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", gameObj.transform.position.z, posZ))) * 180f / Mathf.PI;
        if (angAux <= -180)
        {
            angAux += 360;
        }
        else if (angAux > 180)
        {
            angAux -= 360;
        }
        float angleLeft = angle - angleArc * 0.5f;
        if (angleLeft <= -180)
        {
            angleLeft += 360;
        }
        else if (angleLeft > 180)
        {
            angleLeft -= 360;
        }
        float angleRight = angleLeft + angleArc;
        if (angleRight <= -180)
        {
            angleRight += 360;
        }
        else if (angleRight > 180)
        {
            angleRight -= 360;
        }
        if (angleLeft <= angleRight)
        {
            if (angAux < angleLeft)
            {
                return false;
            }
            if (angAux > angleRight)
            {
                return false;
            }
        }
        else if (angAux > angleRight && angAux < angleLeft)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the first active, mouse-checkable enemy in list order whose mouse sphere the camera
    /// ray hits. It does not pick the closest one.
    /// </summary>
    public virtual GameObject getHoverEnemy()
    {
        if (!cam)
        {
            return null;
        }
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        GameObject enemyHover = null;
        if (!RuntimeServices.EqualityOperator(enemies, null))
        {
            object go;
            IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(enemies);
            while (enumerator.MoveNext())
            {
                go = enumerator.Current;
                enemyHover = (GameObject)go;
                if (!enemyHover.active)
                {
                    continue;
                }
                if (!CharacterIsMouseCheckable(enemyHover))
                {
                    continue;
                }
                var em = (EntityMain)enemyHover.GetComponent(typeof(EntityMain));
                UnityRuntimeServices.Update(enumerator, enemyHover);
                if (!RaySphereIntersect(ray, em.GetMouseCollWorldPos(), em.GetMouseCollAreaRadius()))
                {
                    continue;
                }
                return enemyHover;
            }
        }
        return null;
    }

    /// <summary>
    /// Picks the first ray hit in the order enemies, neutrals, companions, items, containers, turns
    /// on its selection and stores it in selectedEntity. With no hit it returns null and clears
    /// selectedEntity. It does not turn off the previous selection.
    /// </summary>
    public virtual GameObject CheckEntitiesMouseCollision(Ray ray)
    {
        selectedEntity = null;
        if (!RuntimeServices.EqualityOperator(enemies, null))
        {
            object enemy;
            IEnumerator enemyIterator = UnityRuntimeServices.GetEnumerator(enemies);
            while (enemyIterator.MoveNext())
            {
                enemy = enemyIterator.Current;
                if (RuntimeServices.EqualityOperator(enemy, null))
                {
                    continue;
                }
                if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(enemy, "active")))
                {
                    continue;
                }
                if (!this.CharacterIsMouseCheckable((GameObject)RuntimeServices.Coerce(enemy, typeof(GameObject))))
                {
                    continue;
                }
                if (!this.CheckRaySphereIntersect(ray, (GameObject)RuntimeServices.Coerce(enemy, typeof(GameObject))))
                {
                    continue;
                }
                if (!RuntimeServices.EqualityOperator(selectedEntity, enemy))
                {
                    selectedEntity = (GameObject)RuntimeServices.Coerce(enemy, typeof(GameObject));
                    UnityRuntimeServices.Update(enemyIterator, enemy);
                }
                ((EntityMain)selectedEntity.GetComponent(typeof(EntityMain))).TurnOnSelection();
                return this.selectedEntity;
            }
        }
        if (!RuntimeServices.EqualityOperator(neutrals, null))
        {
            object neutral;
            IEnumerator neutralIterator = UnityRuntimeServices.GetEnumerator(neutrals);
            while (neutralIterator.MoveNext())
            {
                neutral = neutralIterator.Current;
                if (RuntimeServices.EqualityOperator(neutral, null))
                {
                    continue;
                }
                if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(neutral, "active")))
                {
                    continue;
                }
                if (!this.NeutralIsMouseCheckAble((GameObject)RuntimeServices.Coerce(neutral, typeof(GameObject))))
                {
                    continue;
                }
                if (!this.CheckRaySphereIntersect(ray, (GameObject)RuntimeServices.Coerce(neutral, typeof(GameObject))))
                {
                    continue;
                }
                if (!RuntimeServices.EqualityOperator(selectedEntity, neutral))
                {
                    selectedEntity = (GameObject)RuntimeServices.Coerce(neutral, typeof(GameObject));
                    UnityRuntimeServices.Update(neutralIterator, neutral);
                }
                ((EntityMain)selectedEntity.GetComponent(typeof(EntityMain))).TurnOnSelection();
                return this.selectedEntity;
            }
        }
        if (!RuntimeServices.EqualityOperator(companions, null))
        {
            object companion;
            IEnumerator companionIterator = UnityRuntimeServices.GetEnumerator(companions);
            while (companionIterator.MoveNext())
            {
                companion = companionIterator.Current;
                if (RuntimeServices.EqualityOperator(companion, null))
                {
                    continue;
                }
                if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(companion, "active")))
                {
                    continue;
                }
                if (!this.CompanionIsMouseCheckAble((GameObject)RuntimeServices.Coerce(companion, typeof(GameObject))))
                {
                    continue;
                }
                if (!this.CheckRaySphereIntersect(ray, (GameObject)RuntimeServices.Coerce(companion, typeof(GameObject))))
                {
                    continue;
                }
                if (!RuntimeServices.EqualityOperator(selectedEntity, companion))
                {
                    selectedEntity = (GameObject)RuntimeServices.Coerce(companion, typeof(GameObject));
                    UnityRuntimeServices.Update(companionIterator, companion);
                }
                ((EntityMain)selectedEntity.GetComponent(typeof(EntityMain))).TurnOnSelection();
                return selectedEntity;
            }
        }
        if (!RuntimeServices.EqualityOperator(items, null))
        {
            object item;
            IEnumerator itemIterator = UnityRuntimeServices.GetEnumerator(items);
            while (itemIterator.MoveNext())
            {
                item = itemIterator.Current;
                if (RuntimeServices.EqualityOperator(item, null))
                {
                    continue;
                }
                if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(item, "active")))
                {
                    continue;
                }
                if (!this.ItemlIsMouseCheckAble((GameObject)RuntimeServices.Coerce(item, typeof(GameObject))))
                {
                    continue;
                }
                if (!this.CheckRaySphereIntersect(ray, (GameObject)RuntimeServices.Coerce(item, typeof(GameObject))))
                {
                    continue;
                }
                if (!RuntimeServices.EqualityOperator(selectedEntity, item))
                {
                    selectedEntity = (GameObject)RuntimeServices.Coerce(item, typeof(GameObject));
                    UnityRuntimeServices.Update(itemIterator, item);
                }
                ((EntityMain)selectedEntity.GetComponent(typeof(EntityMain))).TurnOnSelection();
                return selectedEntity;
            }
        }
        if (!RuntimeServices.EqualityOperator(containers, null))
        {
            object container;
            IEnumerator containerIterator = UnityRuntimeServices.GetEnumerator(containers);
            while (containerIterator.MoveNext())
            {
                container = containerIterator.Current;
                if (RuntimeServices.EqualityOperator(container, null))
                {
                    continue;
                }
                if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(container, "active")))
                {
                    continue;
                }
                if (!this.ContainerIsMouseCheckAble((GameObject)RuntimeServices.Coerce(container, typeof(GameObject))))
                {
                    continue;
                }
                if (!this.CheckRaySphereIntersect(ray, (GameObject)RuntimeServices.Coerce(container, typeof(GameObject))))
                {
                    continue;
                }
                if (!RuntimeServices.EqualityOperator(selectedEntity, container))
                {
                    selectedEntity = (GameObject)RuntimeServices.Coerce(container, typeof(GameObject));
                    UnityRuntimeServices.Update(containerIterator, container);
                }
                ((EntityMain)selectedEntity.GetComponent(typeof(EntityMain))).TurnOnSelection();
                return selectedEntity;
            }
        }
        return selectedEntity;
    }

    /// <summary>
    /// Tests the ray against the mouse sphere that EntityMain reports. An object without EntityMain
    /// never matches.
    /// </summary>
    public virtual bool CheckRaySphereIntersect(Ray ray, GameObject entity)
    {
        EntityMain entityCollisionArea = (EntityMain)entity.GetComponent(typeof(EntityMain));
        return !(entityCollisionArea == null) && RaySphereIntersect(ray, entityCollisionArea.GetMouseCollWorldPos(), ((EntityMain)entityCollisionArea.GetComponent(typeof(EntityMain))).GetMouseCollAreaRadius());
    }

    public virtual float dot(Vector3 a, Vector3 b)
    {
        return a.x * b.x + a.y * b.y + a.z * b.z;
    }

    /// <summary>
    /// Solves |o + t·d - pos|² = r² as a quadratic. The ray is a struct copy, so shifting its
    /// origin does not affect the caller. Both roots come from div/A and C/div. Example: origin
    /// (0,0,-5), direction (0,0,1), radius 1 gives A 1, B -10, C 24, div 4 and roots 4 and 6.
    /// </summary>
    public virtual bool RaySphereIntersect(Ray ray, Vector3 pos, float radius)
    {
        ray.origin = ray.origin - pos;
        float A = dot(ray.direction, ray.direction);
        float B = 2 * dot(ray.direction, ray.origin);
        float C = dot(ray.origin, ray.origin) - radius * radius;
        float D = B * B - 4 * A * C;
        if (D < 0)
        {
            return false;
        }
        float Ds = Mathf.Sqrt(D);
        float div;
        if (B < 0)
        {
            div = (0f - B - Ds) / 2f;
        }
        else
        {
            div = (0f - B + Ds) / 2f;
        }
        float t0 = div / A;
        float t = C / div;
        if (t0 > t)
        {
            float auxT = t0;
            t0 = t;
            t = auxT;
        }
        // Both roots negative means the sphere is entirely behind the ray origin. One negative
        // root means the origin is inside the sphere, and that also counts as a hit.
        if (t < 0)
        {
            return false;
        }
        if (t0 < 0)
        {
            return true;
        }
        return true;
    }

    /// <summary>
    /// Forwards to the colliding-objects manager and passes this manager along, so the created
    /// object can report back to it.
    /// </summary>
    public virtual void DropCollidingObject(GameObject collidingObjectOwner, Effect collidingObjectEffect, Weapon weapon)
    {
        ((CollidingObjectsManager)this.collidingObjectsManager.GetComponent(typeof(CollidingObjectsManager))).DropCollidingObject(collidingObjectOwner, collidingObjectEffect, this, weapon);
    }

    public virtual void DropLocalicedEffect(Effect collidingObjectEffect, Weapon weapon)
    {
        ((LocalicedEffectManager)this.localicedEffectsManager.GetComponent(typeof(LocalicedEffectManager))).CreateLocalicedEffect(collidingObjectEffect, this, weapon);
    }

    /// <summary>
    /// Overload that drops text at a fixed position, without following any object.
    /// </summary>
    public virtual void DropFeedbackText(string text, FeedbackTextType type, Vector3 pos, float fontSize, float showingDuration, float upDistance, float colorRed, float colorGreen, float colorBlue)
    {
        this.DropFeedbackText(text, type, pos, fontSize, showingDuration, upDistance, colorRed, colorGreen, colorBlue, (GameObject)null);
    }

    public virtual void DropFeedbackText(string text, FeedbackTextType type, Vector3 pos, float fontSize, float showingDuration, float upDistance, float colorRed, float colorGreen, float colorBlue, GameObject followed)
    {
        ((FeedbackManager)this.feedbackManager.GetComponent(typeof(FeedbackManager))).DropText(text, type, pos, fontSize, showingDuration, upDistance, colorRed, colorGreen, colorBlue, followed);
    }

    /// <summary>
    /// Level-up visuals play only for a living character. A null entity is ignored.
    /// </summary>
    public virtual void DropLevelUpFeedback(GameObject entity)
    {
        if (entity == null)
        {
            return;
        }
        if (!((EntityMain)entity.GetComponent(typeof(EntityMain))).GetCharacter().IsAlive())
        {
            return;
        }
        ((GlobalEffectManager)this.globalEffectManager.GetComponent(typeof(GlobalEffectManager))).DropLevelUpFeedback(entity);
    }

    public virtual void DropDamageVisual(bool goodType, GameObject entity, Effect effect)
    {
        ((GlobalEffectManager)this.globalEffectManager.GetComponent(typeof(GlobalEffectManager))).DropDamageVisual(goodType, entity, effect);
    }

    public virtual void ShakeCamera()
    {
        ((PlayerController)this.player.GetComponent(typeof(PlayerController))).ShakeCamera();
    }

    /// <summary>
    /// Order matters: the spawn point and the inventory's map change are recorded, the quest system
    /// changes level and is disabled, and companions are switched off, all before the next scene
    /// starts loading.
    /// </summary>
    public virtual void GotoPlace(GotoPlace place)
    {
        UPortalTag.Hide();
        QuestSystem.getQuestSystem().setPlayerSpawn(place.toRoomId, place.toX, place.toZ, place.toTag);
        PlayerInventory.getInventory().ReceiveMessageGotoToMap((eMapType)place.world, place.level);
        // Generator.generated is set true only when the target world is 0 or 6.
        bool training = place.world == 0;
        if (!training)
        {
            training = place.world == 6;
        }
        Generator.generated = training;
        QuestSystem.getQuestSystem().changeLevel();
        ((QuestSystem)QuestSystem.getQuestSystem()).enabled = false;
        CompanionManager.turnOff();
        if(WebAssetsManager.Get() != null)
        {
            WebAssetsManager.Get().DownloadAndStartNextScene(QuestSystem.getSceneName(place.world, place.level), place.level - 1);
        }
        else
        {
            Debug.Log("Cargando el nivel directamente");
	        // Fallback when no WebAssetsManager exists. As the WebAssetsManager does, the current
	        // scene's LocalAssets goes before the scene is loaded additively, and the minimap is
	        // flagged as not ready.
	        GameObject localAssets = GameObject.Find("LocalAssets");
	        if (localAssets) UnityEngine.Object.Destroy(localAssets);
	        Application.LoadLevelAdditive(QuestSystem.getSceneName(place.world, place.level));
	        MiniMap.ReadyForThis = false;
        }
    }

    /// <summary>
    /// Marks the player as talking and stores the entity being talked to in static QuestSystem
    /// state.
    /// </summary>
    public virtual void InteractWithEntity(EntityMain atts)
    {
        QuestSystem.playerTalking = true;
        QuestSystem.playerTalkingTo = atts;
    }

    public virtual eMapType GetCurrentMapaType()
    {
        return (eMapType)QuestSystem.mapType;
    }

    public virtual int GetCurrentMapaID()
    {
        return QuestSystem.mapID;
    }

    /// <summary>
    /// Starts with the player if it is eligible. instantChange lets the first eligible companion
    /// win when the player is not. A strict less-than keeps the earlier candidate on ties, and the
    /// result is null if nobody qualifies.
    /// </summary>
    public virtual GameObject GetClosestGoodGuy(Vector3 pos)
    {
        float closestDist = default(float);
        GameObject closest = null;
        bool instantChange = default(bool);
        float distAux = default(float);
        Vector3 auxPos = default(Vector3);
        if (CharacterIsCheckable(player) && ((EntityMain)player.GetComponent(typeof(EntityMain))).IsAGoodGuyCheckable())
        {
            instantChange = false;
            closestDist = SymeriaUtils.GetDist3D(pos, player.transform.position);
            closest = player;
        }
        else
        {
            instantChange = true;
            closest = null;
        }
        if (!RuntimeServices.EqualityOperator(companions, null))
        {
            for (int i = 0; i < companions.length; i++)
            {
                if (!this.CharacterIsCheckable((GameObject)RuntimeServices.Coerce(companions[i], typeof(GameObject))))
                {
                    continue;
                }
                if (!RuntimeServices.ToBool(RuntimeServices.Invoke(RuntimeServices.Invoke(companions[i], "GetComponent", new object[]
                {
                    typeof(EntityMain)
                }), "IsAGoodGuyCheckable", new object[0])))
                {
                    continue;
                }
                auxPos = (Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(companions[i], "transform"), "position");
                distAux = SymeriaUtils.GetDist3D(pos, auxPos);
                if (!instantChange && distAux >= closestDist)
                {
                    continue;
                }
                if (instantChange)
                {
                    instantChange = false;
                }
                closestDist = distAux;
                closest = (GameObject)RuntimeServices.Coerce(companions[i], typeof(GameObject));
            }
        }
        return closest;
    }

    /// <summary>
    /// Candidates must lie within areaRange of areaPos in 2D. They are ranked by 3D distance from
    /// originalPos plus their collision radius. For example, 5 plus 1 loses to 5.5 plus 0.2, which
    /// scores 5.7.
    /// </summary>
    public virtual GameObject GetClosestEnemyInArea(Vector3 originalPos, Vector3 areaPos, float areaRange)
    {
        if (RuntimeServices.EqualityOperator(enemies, null))
        {
            return null;
        }
        float closestDist = default(float);
        GameObject closest = null;
        bool instantChange = true;
        float distAux = default(float);
        Vector3 auxPos = default(Vector3);
        for (int i = 0; i < enemies.length; i++)
        {
            auxPos = (Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemies[i], "transform"), "position");
            if (!this.CharacterIsCheckable((GameObject)RuntimeServices.Coerce(enemies[i], typeof(GameObject))))
            {
                continue;
            }
            if (!SymeriaUtils.CheckRange2D(areaPos.x, areaPos.z, auxPos.x, auxPos.z, areaRange))
            {
                continue;
            }
            distAux = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", SymeriaUtils.GetDist3D(originalPos, auxPos), RuntimeServices.Invoke(RuntimeServices.Invoke(enemies[i], "GetComponent", new object[]
            {
                typeof(EntityMain)
            }), "GetCollisionAreaRadius", new object[0])));
            if (!instantChange && distAux >= closestDist)
            {
                continue;
            }
            if (instantChange)
            {
                instantChange = false;
            }
            closestDist = distAux;
            closest = (GameObject)RuntimeServices.Coerce(enemies[i], typeof(GameObject));
        }
        return closest;
    }

    /// <summary>
    /// Searches the selected kinds in the order player, companions, enemies, neutrals, items,
    /// containers and returns the first tag match. If none matches, it prints a warning and returns
    /// null.
    /// </summary>
    public virtual GameObject GetEntityFromTag(int entityTag, bool checkPlayer, bool checkCompanions, bool checkEnemies, bool checkNeutrals, bool checkItems, bool checkContainers)
    {
        if (checkPlayer && ((EntityMain)player.GetComponent(typeof(EntityMain))).entityTag == entityTag)
        {
            return player;
        }
        if (checkCompanions)
        {
            object companion;
            IEnumerator companionIterator = UnityRuntimeServices.GetEnumerator(companions);
            while (companionIterator.MoveNext())
            {
                companion = companionIterator.Current;
                if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.Invoke(companion, "GetComponent", new object[]
                {
                    typeof(EntityMain)
                }), "entityTag"), entityTag))
                {
                    return (GameObject)RuntimeServices.Coerce(companion, typeof(GameObject));
                }
            }
        }
        if (checkEnemies)
        {
            object enemy;

            IEnumerator enemyIterator = UnityRuntimeServices.GetEnumerator(enemies);
            while (enemyIterator.MoveNext())
            {
                enemy = enemyIterator.Current;
                if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.Invoke(enemy, "GetComponent", new object[]
                {
                    typeof(EntityMain)
                }), "entityTag"), entityTag))
                {
                    return (GameObject)RuntimeServices.Coerce(enemy, typeof(GameObject));
                }
            }
        }
        if (checkNeutrals)
        {
            object neutral;
            IEnumerator neutralIterator = UnityRuntimeServices.GetEnumerator(neutrals);
            while (neutralIterator.MoveNext())
            {
                neutral = neutralIterator.Current;
                if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.Invoke(neutral, "GetComponent", new object[]
                {
                    typeof(EntityMain)
                }), "entityTag"), entityTag))
                {
                    return (GameObject)RuntimeServices.Coerce(neutral, typeof(GameObject));
                }
            }
        }
        if (checkItems)
        {
            object item;
            IEnumerator itemIterator = UnityRuntimeServices.GetEnumerator(items);
            while (itemIterator.MoveNext())
            {
                item = itemIterator.Current;
                if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.Invoke(item, "GetComponent", new object[]
                {
                    typeof(EntityMain)
                }), "entityTag"), entityTag))
                {
                    return (GameObject)RuntimeServices.Coerce(item, typeof(GameObject));
                }
            }
        }
        if (checkContainers)
        {
            object container;
            IEnumerator containerIterator = UnityRuntimeServices.GetEnumerator(containers);
            while (containerIterator.MoveNext())
            {
                container = containerIterator.Current;
                if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.Invoke(container, "GetComponent", new object[]
                {
                    typeof(EntityMain)
                }), "entityTag"), entityTag))
                {
                    return (GameObject)RuntimeServices.Coerce(container, typeof(GameObject));
                }
            }
        }
        UnityEngine.MonoBehaviour.print(RuntimeServices.op_Addition("WARNING!!! Trying to get an unknown entity from tag ", entityTag));
        return null;
    }

    /// <summary>
    /// Acts only on a registered item. The inventory decides whether the pickup is accepted or
    /// rejected, and the item stays in the list either way.
    /// </summary>
    public virtual void PickupItem(GameObject itemPicked)
    {
        Item item = ((ItemBehaviour)itemPicked.GetComponent(typeof(ItemBehaviour))).item;
        for (int i = 0; i < items.length; i++)
        {
            if (RuntimeServices.EqualityOperator(items[i], itemPicked))
            {
                if (PlayerInventory.getInventory().pickupItem(item))
                {
                    ((EntityMain)itemPicked.GetComponent(typeof(EntityMain))).PickupItemSelf();
                }
                else
                {
                    ((EntityMain)itemPicked.GetComponent(typeof(EntityMain))).PickupItemReject();
                }
                break;
            }
        }
    }

    /// <summary>
    /// Removes and destroys only the first registered occurrence of the item.
    /// </summary>
    public virtual void RemoveItem(GameObject itemToRemove)
    {
        for (int i = 0; i < items.length; i++)
        {
            if (RuntimeServices.EqualityOperator(items[i], itemToRemove))
            {
                items.RemoveAt(i);
                Destroy(itemToRemove);
                break;
            }
        }
    }

    /// <summary>
    /// An opened container is reported to Generator as dead under its generation id.
    /// </summary>
    public virtual void ContainerWasOpend(EntityMain containerEntityMain)
    {
        Generator.entityDies(containerEntityMain.generationID);
    }

    public virtual void PlayerDies()
    {
        guiRefresher.getInstance().showTip(
            "You just got knocked out of combat.\nPress Ok to return to the village.", "death");
    }

    public virtual GameObject CreateAura(AuraType auraType, GameObject owner)
    {
        return ((AuraManager)auraManager.GetComponent(typeof(AuraManager))).CreateAura(auraType, owner);
    }

    public virtual void DestroyAura(GameObject aura)
    {
        ((AuraManager)auraManager.GetComponent(typeof(AuraManager))).DestroyAura(aura);
    }

    public virtual GameObject [] GetAurasTypes()
    {
        return ((AuraManager)auraManager.GetComponent(typeof(AuraManager))).aurasPrefabs;
    }

    public virtual AudioSource PlaySound(SoundLibrary soundIndex)
    {
        return this.PlaySound(soundIndex, 1f);
    }

    /// <summary>
    /// SoundLibrary.None returns null without touching the audio manager. Otherwise the AudioSource
    /// from AudioManager is returned.
    /// </summary>
    public virtual AudioSource PlaySound(SoundLibrary soundIndex, float volume)
    {
        return (soundIndex == SoundLibrary.None) ? null : ((AudioManager)audioManager.GetComponent(typeof(AudioManager))).playSound(soundIndex, volume);
    }

    public virtual AudioSource PlaySoundAtObject(GameObject obj, SoundLibrary soundIndex)
    {
        return this.PlaySoundAtObject(obj, soundIndex, 1f);
    }

    public virtual AudioSource PlaySoundAtObject(GameObject obj, SoundLibrary soundIndex, float volume)
    {
        return (soundIndex == SoundLibrary.None) ? null : ((AudioManager)audioManager.GetComponent(typeof(AudioManager))).playSoundAtObject(obj, soundIndex, volume);
    }

    public virtual AudioSource PlaySoundAtObjectPosition(GameObject obj, SoundLibrary soundIndex)
    {
        return this.PlaySoundAtObjectPosition(obj, soundIndex, 1f);
    }

    public virtual AudioSource PlaySoundAtObjectPosition(GameObject obj, SoundLibrary soundIndex, float volume)
    {
        return (soundIndex == SoundLibrary.None) ? null : ((AudioManager)audioManager.GetComponent(typeof(AudioManager))).playSoundAtObjectPosition(obj, soundIndex, volume);
    }

    public virtual void FadeOffMusic()
    {
        ((AudioManager)audioManager.GetComponent(typeof(AudioManager))).FadeOffMusic();
    }

    public virtual void FadeOffMusic(float fadeDuration)
    {
        ((AudioManager)audioManager.GetComponent(typeof(AudioManager))).FadeOffMusic(fadeDuration);
    }

    public virtual void FadeOnMusic()
    {
        ((AudioManager)audioManager.GetComponent(typeof(AudioManager))).FadeOnMusic();
    }

    public virtual void FadeOnMusic(float fadeDuration)
    {
        ((AudioManager)audioManager.GetComponent(typeof(AudioManager))).FadeOnMusic(fadeDuration);
    }

    public virtual bool MouseClick1Down()
    {
        // A fake click always counts. A real press counts only while mouseLButtonDenied converts
        // to false, and GetKeyDown is true only in the frame the button went down.
        return (EntityManager.fakeLClick || (!RuntimeServices.ToBool(EntityManager.mouseLButtonDenied) && Input.GetKeyDown(KeyCode.Mouse0)));
    }

    public virtual bool MouseClick2Down()
    {
        return (EntityManager.fakeRClick || (!RuntimeServices.ToBool(EntityManager.mouseRButtonDenied) && Input.GetKeyDown(KeyCode.Mouse1)));
    }

    public virtual bool MouseClick1Pressed()
    {
        // Same rule as MouseClick1Down, but true for every frame the button is held.
        return (EntityManager.fakeLClick || (!RuntimeServices.ToBool(EntityManager.mouseLButtonDenied) && Input.GetKey(KeyCode.Mouse0)));
    }

    public virtual bool MouseClick2Pressed()
    {
        return (EntityManager.fakeRClick || (!RuntimeServices.ToBool(EntityManager.mouseRButtonDenied) && Input.GetKey(KeyCode.Mouse1)));
    }

    /// <summary>
    /// These getters return the stored arrays themselves, so changes made by callers change the
    /// registries.
    /// </summary>
    public virtual UnityScript.Lang.Array GetCompanions()
    {
        return companions;
    }

    public virtual UnityScript.Lang.Array GetEnemies()
    {
        return enemies;
    }

    public virtual UnityScript.Lang.Array GetNeutrals()
    {
        return neutrals;
    }

    public virtual UnityScript.Lang.Array GetItems()
    {
        return items;
    }

    public virtual UnityScript.Lang.Array GetContainers()
    {
        return containers;
    }

    /// <summary>
    /// Turns on the selection outline of every container that is visible and mouse-checkable. Null
    /// entries are skipped.
    /// </summary>
    public virtual void turnOnContainersSelection()
    {
        if (containers != null)
        {
            object container;
            EntitySelection containerSelection;
            IEnumerator iterator = UnityRuntimeServices.GetEnumerator(containers);
            while (iterator.MoveNext())
            {
                container = iterator.Current;
                if (!RuntimeServices.EqualityOperator(container, null))
                {
                    if (this.ContainerIsCheckable((GameObject)RuntimeServices.Coerce(container, typeof(GameObject))))
                    {
                        containerSelection = (EntitySelection)RuntimeServices.Coerce(UnityRuntimeServices.Invoke(container, "GetComponent",
                            new object[1]
                            {
                                typeof(EntitySelection)
                            }, typeof(UnityEngine.MonoBehaviour)), typeof(EntitySelection));
                        UnityRuntimeServices.Update(iterator, container);
                        containerSelection.TurnOn();
                    }
                }
            }
        }
    }

    public virtual void turnOffContainersSelection()
    {
        if (containers != null)
        {
            object container;
            EntitySelection containerSelection;
            IEnumerator iterator = UnityRuntimeServices.GetEnumerator(containers);
            while (iterator.MoveNext())
            {
                container = iterator.Current;
                if (!RuntimeServices.EqualityOperator(container, null))
                {
                    if (this.ContainerIsCheckable((GameObject)RuntimeServices.Coerce(container, typeof(GameObject))))
                    {
                        containerSelection = (EntitySelection)RuntimeServices.Coerce(UnityRuntimeServices.Invoke(container, "GetComponent",
                            new object[1]
                            {
                                typeof(EntitySelection)
                            }, typeof(UnityEngine.MonoBehaviour)), typeof(EntitySelection));
                        UnityRuntimeServices.Update(iterator, container);
                        containerSelection.TurnOff();
                    }
                }
            }
        }
    }

    public virtual void CloseInventory()
    {
        if (UInventory.getInstance() != null && UInventory.showInventory)
        {
            UInventory.getInstance().hide();
        }
    }

    public virtual void CloseSkillSheet()
    {
        if (USpellSheet.getInstance() != null && USpellSheet.getInstance().showSkillSheet)
        {
            USpellSheet.getInstance().hide();
        }
    }

    public virtual void CloseShop()
    {
        if (UShop.getInstance() != null && UShop.getInstance().showShop)
        {
            UShop.getInstance().hide();
        }
    }

    public virtual void CloseCharacterSheet()
    {
        if (UCharacterSheet.getInstance() != null && UCharacterSheet.getInstance().showCharacterSheet)
        {
            UCharacterSheet.getInstance().hide();
        }
    }

    public virtual void CloseQuestLog()
    {
        if (UQuestLog.getInstance() != null && UQuestLog.getInstance().showQuestLog)
        {
            UQuestLog.getInstance().hide();
        }
    }

    /// <summary>
    /// Hides each open UI sheet. Sheets that are absent or already closed are left alone.
    /// </summary>
    public virtual void CloseAllSheets()
    {
        CloseInventory();
        CloseSkillSheet();
        CloseShop();
        CloseCharacterSheet();
        CloseQuestLog();
    }

    /// <summary>
    /// When the shop is open, every sheet is closed, not only the shop.
    /// </summary>
    public virtual void CheckAndCloseShopIfOpen()
    {
        if (UShop.getInstance() != null && UShop.getInstance().showShop)
        {
            CloseAllSheets();
        }
    }

    public virtual void Main()
    {
    }

    /// <summary>
    /// One candidate target of an effect: its object, kind, distance from the effect, range
    /// threshold and whether it passed every check.
    /// </summary>
    [Serializable]
    public class EntityToApplyEffect
    {
        public GameObject entity;

        public EntityToApplyEffectType entityType;

        public float distance;

        public float rangeQuad;

        public bool approved;

        public EntityToApplyEffect(EntityToApplyEffect copy)
        {
            SetVariablesFromCopy(copy);
        }

        public EntityToApplyEffect(GameObject newEntity, EntityToApplyEffectType newEntityType, float newDistance, float newRangeQuad, bool newApproved)
        {
            SetVariables(newEntity, newEntityType, newDistance, newRangeQuad, newApproved);
        }

        public virtual void SetVariablesFromCopy(EntityToApplyEffect copy)
        {
            SetVariables(copy.entity, copy.entityType, copy.distance, copy.rangeQuad, copy.approved);
        }

        public virtual void SetVariables(GameObject newEntity, EntityToApplyEffectType newEntityType, float newDistance, float newRangeQuad, bool newApproved)
        {
            entity = newEntity;
            entityType = newEntityType;
            distance = newDistance;
            rangeQuad = newRangeQuad;
            approved = newApproved;
        }

        public static EntityToApplyEffect SetOrCreate(EntityToApplyEffect from)
        {
            return SetOrCreate(from, null);
        }

        /// <summary>
        /// Copies from only when to is null. Otherwise it returns from itself, or null when from is
        /// null, so shifting entries in a filled array reuses the existing references.
        /// </summary>
        public static EntityToApplyEffect SetOrCreate(EntityToApplyEffect from, EntityToApplyEffect to)
        {
            if (from != null && to == null)
            {
                return new EntityToApplyEffect(from);
            }
            return from;
        }
    }

    [Serializable]
    public enum EntityToApplyEffectType
    {
        Unknown,
        Player,
        Companion,
        Enemy,
        Container
    }
}
