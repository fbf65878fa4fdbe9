/*
 * Drives the player character as a per-frame state machine with the integer states START, IDLE,
 * MOVE, ATTACK, DIE and DEATH. It turns mouse clicks, the shift modifier and inventory actions
 * into movement, weapon attacks, spell and scroll casts, and interactions with enemies, NPCs,
 * portals, levers, items and containers. Start caches sibling components and child transforms, and
 * Initialize sets the state to START; LateUpdate waits until EntityMain is ready, calls
 * StartInUpdate, and from then on runs regeneration, experience, shocks, input and state changes
 * each frame. SetState plays each state's entry animation, and SendCurrentActionEffect fires the
 * attack or spell effect once its animation passes a timing threshold. TurnOnLoadingMap and
 * TurnOffLoadingMap bracket a map load and set the loadingMap flag that suspends input, while a
 * static player reference lets other code reach this component through getPlayer.
 */
using System;

[System.Serializable]
[UnityEngine.RequireComponent(typeof(EntityKnockback))]
[UnityEngine.RequireComponent(typeof(EntityCompanionsGroupAreaCheck))]
[UnityEngine.RequireComponent(typeof(EntityGetCharacterRefs))]
[UnityEngine.RequireComponent(typeof(EntityMain))]
[UnityEngine.RequireComponent(typeof(EntityTurn))]
[UnityEngine.RequireComponent(typeof(EntityGoto))]
[UnityEngine.RequireComponent(typeof(EntityRenderArea))]
[UnityEngine.RequireComponent(typeof(EntityCollisionAreaCheck))]
[UnityEngine.RequireComponent(typeof(CharacterAnimator))]
[UnityEngine.RequireComponent(typeof(EntityAttackAreaCheck))]
public class PlayerController : UnityEngine.MonoBehaviour
{
	[System.NonSerialized]
	public static bool[] tips;
	public int savedMap;
	public int savedLevel;
	public float savedX;
	public float savedY;
	public float savedZ;
	public UnityEngine.GameObject endingShield;
	public UnityEngine.GameObject endingShield1;
	public UnityEngine.GameObject endingShield2;
	/// <summary>
	/// Sets field defaults at construction; Unity then replaces them with any values serialized on
	/// the object when it loads the component.
	/// </summary>
	public PlayerController()
	{
		this.characterID = -1;
		this.classDescription = string.Empty;
		this.characterName = string.Empty;
		this.controllerOn = true;
		// Seconds used by LateUpdate to space out re-aiming and re-pathing toward a target that is
		// still out of reach.
		this.timeToUpdateTargetPositionTotal = 0.2f;
		// Cooldown set after a shop opens; while it runs, another NPC shop won't open and
		// left-click won't close the open one.
		this.shoppingTimeMax = 0.5f;
		// Passed to Effect.SetCriticalChances for weapon attacks and for spells that use the
		// current weapon's modifiers.
		this.chancesToDoCriticalDamage = 10;
		this.idleAnim = "idle";
		this.idleAnimCasual = string.Empty;
		this.idleShotgunAnim = "idle_shotgun";
		this.moveAnim = "run";
		this.moveShotgunAnim = "run_shotgun";
		this.deathAnim = "death";
		// Each *TimeToDamage value is compared with EntityMain.GetCurrentAnimTime; once the
		// animation passes it, the attack's effect is sent.
		this.hitAnimationsTimeToDamage = 0.55f;
		this.attackAnimRanged = "shoot";
		this.rangedAnimationTimeToDamage = 0.55f;
		this.attackAnimRangedShotgun = "shoot_shotgun";
		this.rangedShotgunAnimationTimeToDamage = 0.55f;
		this.attackAnimWand = "wand";
		this.wandAnimationTimeToDamage = 0.55f;
		// Seconds that health regeneration stays paused after the player loses health; the mana
		// value below does the same after a toolbar spell is paid for.
		this.healthRegenerationTransitionAfterBeingHurt = 1.5f;
		this.manaRegenerationTransitionAfterCast = 1.5f;
		this.savedX = 120f;
		this.savedZ = 120f;
		// Starts true so the first LateUpdate after bootstrap applies the chosen height, hair and
		// skin colors.
		this.needsRefreshCustomization = true;
		// Delay in seconds between TurnOffLoadingMap queuing the greeting sound and LateUpdate
		// playing it.
		this.timeToDropGreetingSound = 1f;
	}
	[System.NonSerialized]
	public static int PLAYER_STATE_START;
	[System.NonSerialized]
	public static int PLAYER_STATE_IDLE = 1;
	[System.NonSerialized]
	public static int PLAYER_STATE_MOVE = 2;
	[System.NonSerialized]
	public static int PLAYER_STATE_ATTACK = 3;
	[System.NonSerialized]
	public static int PLAYER_STATE_DIE = 4;
	[System.NonSerialized]
	public static int PLAYER_STATE_DEATH = 5;
	/// <summary>
	/// Set true at the end of Start and read statically through isTiroStart.
	/// </summary>
	private bool tiroStart;
	public int characterID;
	public PlayerClasses classType;
	public string classDescription;
	public string titleName;
	public string characterName;
	public UnityEngine.Vector3[] possibleHeights;
	public CustomColor[] hairColors;
	public CustomColor[] skinColors;
	public int selectedHeight;
	public int selectedHair;
	public int selectedSkin;
	public bool portalCrypt;
	public bool portalLava;
	public bool portalIce;
	public bool portalSwamp;
	public bool portalScoville;
	public bool portalNewport;
	public bool controllerOn;
	/// <summary>
	/// Experience thresholds indexed by level: reaching xpNeededPerLevel[level] moves the character
	/// to the next level, and a level equal to the array length is the cap.
	/// </summary>
	public int[] xpNeededPerLevel;
	public float timeToUpdateTargetPositionTotal;
	public float shoppingTimeMax;
	public int chancesToDoCriticalDamage;
	public UnityEngine.AudioListener listener;
	public string idleAnim;
	public string idleAnimCasual;
	public RangeFloat timeToDropIdleCasualAnim;
	public string idleShotgunAnim;
	public string moveAnim;
	public string moveShotgunAnim;
	public string deathAnim;
	public string[] attackAnims;
	public float hitAnimationsTimeToDamage;
	public string attackAnimRanged;
	public float rangedAnimationTimeToDamage;
	public string attackAnimRangedShotgun;
	public float rangedShotgunAnimationTimeToDamage;
	public string attackAnimWand;
	public float wandAnimationTimeToDamage;
	public SoundPlayer deathSound;
	public SoundPlayer attackMeleeSounds;
	public SoundPlayer attackRangedSounds;
	public SoundPlayer attackRangedShotgunSounds;
	public SoundPlayer attackStaveSounds;
	public Player components;
	public float healthRegenerationTransitionAfterBeingHurt;
	public float manaRegenerationTransitionAfterCast;
	public SaveQuestData[] questDatas;
	public UnityEngine.GameObject[] teleportDesapparitionPSPrefabs;
	public UnityEngine.GameObject[] teleportApparitionPSPrefabs;
	public bool godMode;
	public bool initialized;
	public bool needToRespawn;
	public UnityEngine.GameObject[] worldParticleSystems;
	public SoundPlayer greetingBackSound;
	public SoundPlayer welcomeBackSound;
	public GameReport gameReport;
	private EntityMain entityMain;
	private CharacterAnimator animator;
	private UnityEngine.Camera cam;
	private CameraController camScript;
	private UnityEngine.Transform character;
	private UnityEngine.ParticleEmitter particlesMove;
	private UnityScript.Lang.Array returnMouseCollision;
	/// <summary>
	/// Current PLAYER_STATE_* value; only SetState writes it.
	/// </summary>
	private int state;
	private float angleLooking;
	/// <summary>
	/// True once the current attack has sent its effect, so each attack animation sends it only
	/// once.
	/// </summary>
	private bool tempHitImpacts;
	/// <summary>
	/// Index into attackAnims; it advances when an attack starts straight from another attack.
	/// </summary>
	private int currentAnimHitIndex;
	/// <summary>
	/// Animation time the current attack must pass before its effect is sent; SetState chooses it
	/// per weapon or spell.
	/// </summary>
	private float currentAnimationsTimeToDoEffect;
	/// <summary>
	/// prevExperience and currExperience hold last frame's and this frame's experience totals,
	/// which UpdateExperience compares to detect a gain.
	/// </summary>
	private int prevExperience;
	private int currExperience;
	/// <summary>
	/// Shock seen on the last frame; a change triggers the handling in LateUpdate.
	/// </summary>
	private ShockOn prevShock;
	private float cameraMoveTime;
	private float cameraMoveTimeStep;
	private UnityEngine.Vector3 cameraLocalPosOriginal;
	/// <summary>
	/// Inventory action chosen by the last click; MakeAction, UseOwnPlaceForEffect and the effect
	/// code read it.
	/// </summary>
	private int nextActionID;
	/// <summary>
	/// Spell being cast, or null for a weapon attack; SetNextActionToMake, CastScroll and
	/// CastToolbarSpell set it.
	/// </summary>
	private Spell currentSpell;
	private bool currentlyAttackingWithToolbarSpell;
	private bool currentlyAttackingWithScroll;
	private ScrollType nextScrollActionID;
	/// <summary>
	/// Entity under the cursor this frame.
	/// </summary>
	private UnityEngine.GameObject mouseCollidedEntity;
	/// <summary>
	/// Point the next effect is aimed at; LookForMouseLocation sets it.
	/// </summary>
	private UnityEngine.Vector3 mouseClickPos;
	/// <summary>
	/// Entity the player walks to and acts on; entering IDLE clears it.
	/// </summary>
	private UnityEngine.GameObject targetEntity;
	/// <summary>
	/// Entity from the last click; SendEffect aims at it when it is attackable.
	/// </summary>
	private UnityEngine.GameObject entityClicked;
	/// <summary>
	/// Target refresh timer; 0 means re-aim and re-path on this frame.
	/// </summary>
	private float timeToUpdateTargetPosition;
	/// <summary>
	/// Level before this frame's experience update; CheckLevelUp and LevelUp compare against it.
	/// </summary>
	private int prevLevel;
	/// <summary>
	/// Keeps Start from running Initialize again once it has already run.
	/// </summary>
	private bool hasBeenInitialized;
	private bool needsRefreshCustomization;
	private float prevHealth;
	private UnityEngine.Vector3 prevPosition;
	private float healthRegenerationTransitionCurrent;
	private float manaRegenerationTransitionCurrent;
	/// <summary>
	/// Remaining shop cooldown in seconds; 0 means no cooldown.
	/// </summary>
	private float shoppingTime;
	/// <summary>
	/// True between TurnOnLoadingMap and TurnOffLoadingMap; LateUpdate ignores input while it is
	/// set.
	/// </summary>
	private bool loadingMap;
	private UnityEngine.Transform[] teleportDesapparitionPS;
	private UnityEngine.Transform[] teleportApparitionPS;
	/// <summary>
	/// Seconds left before the casual idle animation plays.
	/// </summary>
	private float timeToDropIdleCasualAnimCurrent;
	/// <summary>
	/// Set by TurnOffLoadingMap; LateUpdate plays the greeting sound after timeToDropGreetingSound
	/// seconds and then clears it.
	/// </summary>
	private bool dropGreetingSound;
	private float timeToDropGreetingSound;
	private float timeToDropGreetingSoundCurrent;
	[System.NonSerialized]
	private static UnityEngine.GameObject playerReference;
	[System.NonSerialized]
	private static CameraController camReference;
	/// <summary>
	/// Restores the static player reference whenever it is null. The comparison uses Unity's
	/// overloaded ==, so a destroyed former player object also counts as null here.
	/// </summary>
	public virtual void Update()
	{
		if (null == PlayerController.playerReference)
		{
			PlayerController.playerReference = base.gameObject;
		}
	}
	/// <summary>
	/// Called from LateUpdate while the state is START and EntityMain reports initialized. It
	/// initializes the Player components with the current weapon, takes the facing angle from the
	/// character's Y rotation, records health for damage checks, and moves to IDLE so it won't run
	/// again.
	/// </summary>
	public virtual void StartInUpdate()
	{
		this.components.Initialize(base.gameObject, this.components.inventory.GetCurrentWeapon());
		this.angleLooking = this.character.transform.rotation.eulerAngles.y;
		this.prevHealth = this.components.GetFinalLife();
		this.SetState(PlayerController.PLAYER_STATE_IDLE);
	}
	/// <summary>
	/// Hides ending shield 0 before Start runs.
	/// </summary>
	public virtual void Awake()
	{
		this.TurnOffEndingShield(0);
	}
	/// <summary>
	/// Caches components and named children. Transform.Find returns null for a missing child, so
	/// "Camera", "EntityCommonAtts/Character", "MoveParticles" and "SpecificParticleSystems" must
	/// exist under the player for the calls below to work.
	/// </summary>
	public virtual void Start()
	{
		PlayerController.playerReference = base.gameObject;
		this.entityMain = (EntityMain)this.GetComponent(typeof(EntityMain));
		this.animator = (CharacterAnimator)this.GetComponent(typeof(CharacterAnimator));
		this.cam = (UnityEngine.Camera)this.transform.Find("Camera").GetComponent(typeof(UnityEngine.Camera));
		this.camScript = (CameraController)this.cam.gameObject.GetComponent(typeof(CameraController));
		// Camera offset captured before anything else moves the camera.
		this.cameraLocalPosOriginal = this.cam.transform.localPosition;
		UnityEngine.Transform commonAtts = this.transform.Find("EntityCommonAtts");
		this.character = commonAtts.transform.Find("Character");
		this.particlesMove = (UnityEngine.ParticleEmitter)this.character.Find("MoveParticles").GetComponent(typeof(UnityEngine.ParticleEmitter));
		this.deathSound.Initialize();
		this.attackMeleeSounds.Initialize();
		this.attackRangedSounds.Initialize();
		this.attackRangedShotgunSounds.Initialize();
		this.attackStaveSounds.Initialize();
		this.currentSpell = null;
		this.currentlyAttackingWithToolbarSpell = false;
		this.currentlyAttackingWithScroll = false;
		this.shoppingTime = 0f;
		// Replaces the title of weapon slot 2 with its text from TextManager and cleans its type
		// title.
		this.components.inventory.weapon[2].title = TextManager.Get().Text(this.components.inventory.weapon[2].title);
		this.components.inventory.weapon[2].typeTitle = TextManager.Get().CleanItemWord(this.components.inventory.weapon[2].typeTitle);
		UnityEngine.Transform specificParticleSystems = this.transform.Find("SpecificParticleSystems");
		// Makes one instance per disappearance prefab, parented and placed at
		// SpecificParticleSystems/TeleportDesapparition with continuous emission off;
		// TurnOnLoadingMap later fires them in bursts with Emit.
		this.teleportDesapparitionPS = new UnityEngine.Transform[UnityScript.Lang.Extensions.get_length(this.teleportDesapparitionPSPrefabs)];
		int i = 0;
		for (; i < UnityScript.Lang.Extensions.get_length(this.teleportDesapparitionPS); i++)
		{
			UnityEngine.GameObject instance = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.teleportDesapparitionPSPrefabs[i], this.transform.position, this.transform.rotation);
			this.teleportDesapparitionPS[i] = instance.transform;
			this.teleportDesapparitionPS[i].parent = specificParticleSystems.Find("TeleportDesapparition");
			this.teleportDesapparitionPS[i].position = specificParticleSystems.Find("TeleportDesapparition").position;
			((UnityEngine.ParticleEmitter)this.teleportDesapparitionPS[i].GetComponent(typeof(UnityEngine.ParticleEmitter))).emit = false;
		}
		// Same setup for the appearance systems under TeleportApparition, which TurnOffLoadingMap
		// fires.
		this.teleportApparitionPS = new UnityEngine.Transform[UnityScript.Lang.Extensions.get_length(this.teleportApparitionPSPrefabs)];
		i = 0;
		for (; i < UnityScript.Lang.Extensions.get_length(this.teleportApparitionPS); i++)
		{
			UnityEngine.GameObject instance = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.teleportApparitionPSPrefabs[i], this.transform.position, this.transform.rotation);
			this.teleportApparitionPS[i] = instance.transform;
			this.teleportApparitionPS[i].parent = specificParticleSystems.Find("TeleportApparition");
			this.teleportApparitionPS[i].position = specificParticleSystems.Find("TeleportApparition").position;
			((UnityEngine.ParticleEmitter)this.teleportApparitionPS[i].GetComponent(typeof(UnityEngine.ParticleEmitter))).emit = false;
		}
		// World particle systems start off; TurnOffLoadingMap turns on the one for the current
		// world.
		this.DesactivateAllWorldParticleSystems();
		this.greetingBackSound.Initialize();
		this.welcomeBackSound.Initialize();
		// If Initialize has already run (it sets hasBeenInitialized), Start doesn't repeat it.
		if (false == this.hasBeenInitialized)
		{
			this.Initialize();
		}
		this.tiroStart = true;
	}
	/// <summary>
	/// Reads tiroStart from the PlayerController on the static player object, so a player object
	/// must be registered first.
	/// </summary>
	public static bool isTiroStart()
	{
		return ((PlayerController)PlayerController.playerReference.GetComponent(typeof(PlayerController))).tiroStart;
	}
	/// <summary>
	/// After a scene load, resets to START only when a QuestSystem exists, which restarts the
	/// StartInUpdate bootstrap in LateUpdate.
	/// </summary>
	public virtual void OnLevelWasLoaded()
	{
		if (null == QuestSystem.getQuestSystem())
		{
			return;
		}
		this.Initialize();
	}
	/// <summary>
	/// Takes the current experience as both previous and current totals so an existing total isn't
	/// counted as a gain. It also clears shock and targets and sets START, so LateUpdate runs
	/// StartInUpdate again once EntityMain is ready.
	/// </summary>
	public virtual void Initialize()
	{
		this.prevExperience = this.components.GetExperience();
		this.currExperience = this.prevExperience;
		this.prevShock = ShockOn.NONE;
		this.ResetTargets();
		this.SetState(PlayerController.PLAYER_STATE_START);
		if (false == this.hasBeenInitialized)
		{
			this.hasBeenInitialized = true;
		}
		this.initialized = true;
	}
	/// <summary>
	/// Runs the entry work for newState and stores it last, so branches can still compare with the
	/// previous state; ATTACK uses this to chain combos. Entering MOVE turns the move particles on,
	/// and every other state turns them off.
	/// </summary>
	public virtual void SetState(int newState)
	{
		// START has no entry work; LateUpdate handles it.
		if (newState == PlayerController.PLAYER_STATE_START)
		{
		}
		else if (newState == PlayerController.PLAYER_STATE_IDLE)
		{
			this.entityMain.StopGoto();
			this.CheckAndSetIdleAnim();
			// Arms the casual idle countdown only when a distinct casual animation is set.
			if (this.HasIdleCasualAnimation())
			{
				this.StartCasualAnimTimer();
			}
			this.ResetTargetEntity();
		}
		else if (newState == PlayerController.PLAYER_STATE_MOVE)
		{
			this.CheckAndSetMoveAnim();
			// Baseline for the walked distance that LateUpdate reports on each MOVE frame.
			this.prevPosition.x = this.transform.position.x;
			this.prevPosition.y = this.transform.position.y;
			this.prevPosition.z = this.transform.position.z;
		}
		else if (newState == PlayerController.PLAYER_STATE_ATTACK)
		{
			this.entityMain.StopGoto();
			// Clears the sent flag so this attack's effect fires once its animation passes the
			// threshold.
			this.tempHitImpacts = false;
			if (null == this.currentSpell)
			{
				// Combo order: an attack entered from another state starts at attackAnims[0], and
				// one entered from ATTACK (chained or through ResetState) takes the next entry and
				// wraps around. With two animations the sequence is 0, 1, 0, 1.
				if (this.state != PlayerController.PLAYER_STATE_ATTACK)
				{
					this.currentAnimHitIndex = 0;
				}
				else
				{
					this.currentAnimHitIndex++;
					if (this.currentAnimHitIndex >= UnityScript.Lang.Extensions.get_length(this.attackAnims))
					{
						this.currentAnimHitIndex = 0;
					}
				}
				// The condition reduces to: a weapon is held, or the current weapon is the punch.
				if (this.components.inventory.hasWeapon() || false == this.components.inventory.hasWeapon() && this.components.inventory.GetCurrentWeapon() == this.components.inventory.punch)
				{
					Weapon weapon = null;
					if (this.components.inventory.hasWeapon())
					{
						// Counts the weapon use in the game report kept on the static player's
						// controller.
						weapon = this.components.inventory.GetCurrentWeapon();
						((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).gameReport.UseWeapon(weapon);
					}
					else
					{
						weapon = this.components.inventory.punch;
					}
					WeaponType weaponType = weapon.weaponType;
					if (WeaponType.MELEE == weaponType)
					{
						// A barbarian using the PlayerInventory.SPECIAL_WEAPON slot plays
						// "hit_fist" instead of the combo animations.
						if (this.classType == PlayerClasses.BARBARIAN && this.components.inventory.GetCurrentWeaponID() == PlayerInventory.SPECIAL_WEAPON)
						{
							this.PlayAnim("hit_fist");
						}
						else
						{
							this.PlayAnim(this.attackAnims[this.currentAnimHitIndex]);
						}
						this.currentAnimationsTimeToDoEffect = this.hitAnimationsTimeToDamage;
					}
					else if (WeaponType.RANGED == weaponType)
					{
						// Shotgun-type ranged weapons use their own animation and damage timing.
						if (this.HasAShotgun(weapon))
						{
							this.PlayAnim(this.attackAnimRangedShotgun);
							this.currentAnimationsTimeToDoEffect = this.rangedShotgunAnimationTimeToDamage;
						}
						else
						{
							this.PlayAnim(this.attackAnimRanged);
							this.currentAnimationsTimeToDoEffect = this.rangedAnimationTimeToDamage;
						}
					}
					else if (WeaponType.STAVE == weaponType)
					{
						this.PlayAnim(this.attackAnimWand);
						this.currentAnimationsTimeToDoEffect = this.wandAnimationTimeToDamage;
					}
					else 
					{
						this.PlayAnim(this.attackAnims[this.currentAnimHitIndex]);
						this.currentAnimationsTimeToDoEffect = this.hitAnimationsTimeToDamage;
					}
				}
				else
				{
					this.PlayAnim(this.attackAnims[this.currentAnimHitIndex]);
					this.currentAnimationsTimeToDoEffect = this.hitAnimationsTimeToDamage;
				}
			}
			else
			{
				// Spell path: notifies the spell that it starts, then chooses the animation and
				// effect timing.
				this.currentSpell.ReceiveMessageSpellStarts(base.gameObject);
				if (this.currentlyAttackingWithScroll)
				{
					// A scroll whose originalOwnerEntitySubSubType matches this character's
					// subsubtype uses the scroll's own animation and timing; other scrolls fall
					// back to the wand animation.
					if (this.components.inventory.GetScroll(this.nextScrollActionID).originalOwnerEntitySubSubType == this.entityMain.entitySubSubType)
					{
						this.PlayAnim(this.components.inventory.GetScrollSpellAnimation(this.nextScrollActionID));
						this.currentAnimationsTimeToDoEffect = this.components.inventory.GetScrollSpellTimeToDropEffect(this.nextScrollActionID);
					}
					else
					{
						this.PlayAnim(this.attackAnimWand);
						this.currentAnimationsTimeToDoEffect = this.wandAnimationTimeToDamage;
					}
				}
				else
				{
					this.PlayAnim(this.currentSpell.anim);
					this.currentAnimationsTimeToDoEffect = this.currentSpell.timeToDropEffect;
				}
			}
		}
		else if (newState == PlayerController.PLAYER_STATE_DIE)
		{
			// Plays the death animation and sound, stops movement, targeting and animator
			// particles, and reports the knock-out. It also triggers the achievement, hides ending
			// shield 0 and flags needToRespawn; LateUpdate moves on to DEATH when the animation
			// ends.
			this.PlayAnim(this.deathAnim);
			this.entityMain.PlaySoundAtObject(base.gameObject, this.deathSound.SetAndGetNewSound());
			this.entityMain.StopGoto();
			this.ResetTargetEntity();
			this.entityMain.StopEmittingAllAnimatorParticleSystems();
			((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).gameReport.KnockedOut();
			AchievementController.GetInstance().TriggerPWn3d();
			this.TurnOffEndingShield(0);
			this.needToRespawn = true;
		}
		else if (newState == PlayerController.PLAYER_STATE_DEATH)
		{
			// Hands over to EntityMain.PlayerDies; while in DEATH, LateUpdate skips all further
			// handling.
			this.entityMain.PlayerDies();
		}
		if (newState == PlayerController.PLAYER_STATE_MOVE)
		{
			this.particlesMove.emit = true;
		}
		else
		{
			this.particlesMove.emit = false;
		}
		this.state = newState;
	}
	/// <summary>
	/// Re-enters the current state and restarts its animation. From ATTACK this also advances the
	/// combo index and re-arms the effect.
	/// </summary>
	public virtual void ResetState()
	{
		this.SetState(this.state);
	}
	/// <summary>
	/// Asks LateUpdate to reapply height, hair and skin colors and equipment meshes on its next
	/// pass.
	/// </summary>
	public virtual void refreshCustomization()
	{
		this.needsRefreshCustomization = true;
	}
	/// <summary>
	/// Per-frame loop run after all Update calls. In order: START bootstrap, customization, target
	/// highlight, death handling, damage and regeneration, then input only while the controller is
	/// on and no map is loading, then shocks, clicks and the state machine, and last the idle and
	/// move animation upkeep.
	/// </summary>
	public virtual void LateUpdate()
	{
		// The bootstrap waits here, frame after frame, until EntityMain is initialized; nothing
		// else in LateUpdate runs meanwhile.
		if (this.state == PlayerController.PLAYER_STATE_START && this.entityMain.isInitialized())
		{
			this.StartInUpdate();
		}
		else 
		{
			if (null != this.animator.getPreview())
			{
				// The preview object is moved to (0, 999, 0) on every frame.
				this.animator.getPreview().transform.position = new UnityEngine.Vector3(0f, 999f, 0f);
			}
			if (this.needsRefreshCustomization)
			{
				// selectedHeight, selectedHair and selectedSkin index possibleHeights, hairColors
				// and skinColors and must be in range.
				this.animator.getAnimator().localScale = this.possibleHeights[this.selectedHeight];
				if ((bool)this.animator.getPreview())
				{
					this.animator.getPreview().transform.localScale = this.possibleHeights[this.selectedHeight];
				}
				CharacterEquiper equiper = (CharacterEquiper)this.animator.getAnimator().GetComponentInChildren(typeof(CharacterEquiper));
				// With no equiper yet the flag stays set and the rest of this frame is skipped,
				// including death checks and input, so the refresh is retried first thing next
				// frame.
				if (false == (bool)equiper)
				{
					return;
				}
				UnityEngine.Material hair = equiper.getHair();
				if ((bool)hair)
				{
					// The main and clone materials both get the same _Color and _SpecColor.
					hair.SetColor("_Color", this.hairColors[this.selectedHair].mainColor);
					hair.SetColor("_SpecColor", this.hairColors[this.selectedHair].specColor);
				}
				UnityEngine.Material hairClone = equiper.getHairClone();
				if ((bool)hairClone)
				{
					hairClone.SetColor("_Color", this.hairColors[this.selectedHair].mainColor);
					hairClone.SetColor("_SpecColor", this.hairColors[this.selectedHair].specColor);
				}
				UnityEngine.Material[] skins = equiper.getSkins();
				if (null != skins && UnityScript.Lang.Extensions.get_length(skins) > 0)
				{
					int i = 0;
					for (; i < UnityScript.Lang.Extensions.get_length(skins); i++)
					{
						skins[i].SetColor("_Color", this.skinColors[this.selectedSkin].mainColor);
						skins[i].SetColor("_SpecColor", this.skinColors[this.selectedSkin].specColor);
					}
				}
				UnityEngine.Material[] skinsClone = equiper.getSkinsClone();
				if (null != skinsClone && UnityScript.Lang.Extensions.get_length(skinsClone) > 0)
				{
					int j = 0;
					for (; j < UnityScript.Lang.Extensions.get_length(skinsClone); j++)
					{
						skinsClone[j].SetColor("_Color", this.skinColors[this.selectedSkin].mainColor);
						skinsClone[j].SetColor("_SpecColor", this.skinColors[this.selectedSkin].specColor);
					}
				}
				// Equipment meshes are rebuilt before the flag is cleared, so the refresh runs
				// only after every step above has finished.
				this.components.inventory.refreshEquipmentMeshes();
				this.needsRefreshCustomization = false;
			}
			// Highlights the current target on every frame.
			if (this.targetEntity != null)
			{
				EntityMain targetMain = (EntityMain)this.targetEntity.GetComponent(typeof(EntityMain));
				if (null != targetMain)
				{
					targetMain.TurnOnSelection();
				}
			}
			// Without a manager, nothing below runs.
			if (false == (bool)this.entityMain.GetManager())
			{
				return;
			}
			bool dying = false;
			int currentState = this.state;
			// DIE lasts until the death animation stops playing and then becomes DEATH; in either
			// state the rest of the frame is skipped.
			if (currentState == PlayerController.PLAYER_STATE_DIE)
			{
				if (false == this.entityMain.CurrentAnimIsPlaying())
				{
					this.SetState(PlayerController.PLAYER_STATE_DEATH);
				}
				dying = true;
			}
			else if (currentState == PlayerController.PLAYER_STATE_DEATH)
			{
				dying = true;
			}
			if (dying)
			{
				return;
			}
			// The death check comes before the damage check, so a lethal hit goes straight to DIE.
			if (this.components.IsDead())
			{
				this.SetState(PlayerController.PLAYER_STATE_DIE);
				return;
			}
			// Any drop in final life since the last frame restarts the health regeneration pause.
			if (this.prevHealth > this.components.GetFinalLife())
			{
				this.healthRegenerationTransitionCurrent = this.healthRegenerationTransitionAfterBeingHurt;
			}
			this.prevHealth = this.components.GetFinalLife();
			this.UpdateStatsRegeneration();
			// With the controller off or a map loading, input is ignored, but a finished MOVE
			// still settles to IDLE.
			if (false == this.controllerOn || this.loadingMap)
			{
				if (this.state == PlayerController.PLAYER_STATE_MOVE && false == this.entityMain.IsMoving())
				{
					this.SetState(PlayerController.PLAYER_STATE_IDLE);
				}
			}
			else
			{
				// Gold is picked up just by walking into it; other items wait for a click
				// interaction.
				UnityEngine.GameObject collidedItem = this.entityMain.CollidesWithItems3D();
				if (collidedItem != null)
				{
					ItemBehaviour itemBehaviour = (ItemBehaviour)collidedItem.GetComponent(typeof(ItemBehaviour));
					if (itemBehaviour.item.getType() == UssableTypes.GOLD)
					{
						this.entityMain.PickupItem(collidedItem);
					}
				}
				// Left-click closes an open shop only when no shop cooldown is running. Otherwise
				// the cooldown counts down and clamps at 0; with shoppingTimeMax 0.5 at 60 frames
				// per second, that takes about 30 frames.
				if (0f == this.shoppingTime)
				{
					if (this.Click1Pressed())
					{
						this.entityMain.CheckAndCloseShopIfOpen();
					}
				}
				else if (this.shoppingTime > 0f)
				{
					this.shoppingTime -= UnityEngine.Time.deltaTime;
					if (this.shoppingTime < 0f)
					{
						this.shoppingTime = 0f;
					}
				}
				// Plays the queued greeting once the elapsed time reaches timeToDropGreetingSound.
				if (this.dropGreetingSound)
				{
					this.timeToDropGreetingSoundCurrent += UnityEngine.Time.deltaTime;
					if (this.timeToDropGreetingSoundCurrent >= this.timeToDropGreetingSound)
					{
						this.entityMain.PlaySoundAtObject(base.gameObject, this.greetingBackSound.SetAndGetNewSound());
						this.dropGreetingSound = false;
					}
				}
				// Shift mode drops all entity targeting, so clicks act on a ground location
				// instead.
				if (true == this.IsInAttackSelfLocationMode())
				{
					this.ResetTargetEntity();
					this.ResetEntityClicked();
					this.ResetMouseCollidedEntity();
				}
				else
				{
					// Tracks the entity under the cursor each frame. A new click in IDLE or MOVE
					// first picks the left or right action, then targets the clicked entity, or
					// clears the target when the click hits none.
					UnityEngine.Ray ray = this.cam.ScreenPointToRay(UnityEngine.Input.mousePosition);
					this.SetMouseCollidedEntity(this.entityMain.CheckMouseCollision(ray));
					if (this.Click1Down() || this.Click2Down())
					{
						if (this.state == PlayerController.PLAYER_STATE_IDLE || this.state == PlayerController.PLAYER_STATE_MOVE)
						{
							this.SetNextActionToMakeFromMouseClick();
						}
						if (this.mouseCollidedEntity == null)
						{
							this.ResetTargetEntity();
							this.ResetEntityClicked();
						}
						else
						{
							this.SetTargetEntityFromMouseCollided();
							this.SetEntityClicked(this.mouseCollidedEntity);
						}
					}
				}
				// Experience is counted before CheckLevelUp, so levels gained this frame are
				// applied in the same frame.
				this.UpdateExperience();
				this.CheckLevelUp();
				this.components.Update();
				// When the shock changes, ending it returns to IDLE and any other shock stops the
				// move particles.
				ShockOn shock = this.components.GetCurrentShock();
				if (this.prevShock != shock)
				{
					if (shock == ShockOn.NONE)
					{
						this.SetState(PlayerController.PLAYER_STATE_IDLE);
					}
					else
					{
						this.particlesMove.emit = false;
					}
					this.prevShock = shock;
				}
				// Any shock other than KNOCKBACK cancels movement along an angle.
				if (shock != ShockOn.KNOCKBACK && this.entityMain.IsMovingInAngle())
				{
					this.entityMain.StopGotoAngle();
				}
				// Any shock except NONE and SPEED_CHANGE keeps the player from acting this frame.
				if ((this.prevShock != ShockOn.NONE && this.prevShock != ShockOn.SPEED_CHANGE))
				{
					return;
				}
				// A press during a basic attack (one of these six animation names) with a valid
				// action cuts back to IDLE, so the press is handled below; spell animations can't
				// be cut this way.
				if (this.state == PlayerController.PLAYER_STATE_ATTACK && (this.Click1Pressed() || this.Click2Pressed()))
				{
					// GetCurrentActionID(true) picks the left-click action; the argument is false
					// only while the right button is pressed.
					int actionID = this.components.inventory.GetCurrentActionID(false == this.Click2Pressed());
					if (actionID >= 0)
					{
						string currentAnim = this.entityMain.GetCurrentAnim();
						if (currentAnim == "hit01" || currentAnim == "hit02" || currentAnim == "hit_fist" || currentAnim == "wand" || currentAnim == "shoot" || currentAnim == "shoot_shotgun")
						{
							this.SetState(PlayerController.PLAYER_STATE_IDLE);
						}
					}
				}
				// IDLE/MOVE decision chain, first match wins: cast at a location; settle a
				// finished move; walk to the clicked ground when there is no target; act on a
				// target inside the attack area; otherwise approach the target.
				if (this.state == PlayerController.PLAYER_STATE_IDLE || this.state == PlayerController.PLAYER_STATE_MOVE)
				{
					if (this.UseOwnPlaceForEffect())
					{
						if (this.LookForMouseLocation(false))
						{
							this.SetNextActionToMakeFromMouseClick();
							this.SetState(PlayerController.PLAYER_STATE_ATTACK);
						}
					}
					else if (this.state == PlayerController.PLAYER_STATE_MOVE && false == this.entityMain.IsMoving())
					{
						this.SetState(PlayerController.PLAYER_STATE_IDLE);
					}
					else if (null == this.targetEntity)
					{
						if (this.Click1Pressed() && this.LookForMouseLocation(true) && this.state != PlayerController.PLAYER_STATE_MOVE)
						{
							this.SetState(PlayerController.PLAYER_STATE_MOVE);
						}
					}
					else if (this.entityMain.AttackAreaCollidesWithEntity(this.targetEntity))
					{
						this.MakeAction();
					}
					else if ((this.CurrentTargeEntitytIsAttackable() && this.components.inventory.ActionToCastCloseToTarget(this.nextActionID)) || false == this.CurrentTargeEntitytIsAttackable())
					{
						// Re-aims and re-paths when the timer is 0, then waits. With a total of
						// 0.2 and 0.05 s frames the timer goes 0, -0.2, -0.15 and so on, and
						// resets to 0 once it reaches 0.2, so the next refresh comes about 0.4 s
						// later. SetTargetEntityFromMouseCollided zeroes the timer to force an
						// immediate refresh.
						if (this.timeToUpdateTargetPosition == 0f)
						{
							this.LookForTargetEntity(true);
							if (this.state != PlayerController.PLAYER_STATE_MOVE)
							{
								this.SetState(PlayerController.PLAYER_STATE_MOVE);
							}
							this.timeToUpdateTargetPosition -= this.timeToUpdateTargetPositionTotal;
						}
						this.timeToUpdateTargetPosition += UnityEngine.Time.deltaTime;
						if (this.timeToUpdateTargetPosition >= this.timeToUpdateTargetPositionTotal)
						{
							this.timeToUpdateTargetPosition = 0f;
						}
					}
				}
				else if (this.state == PlayerController.PLAYER_STATE_ATTACK)
				{
					// Sends the effect once, on the first frame the animation time passes the
					// threshold.
					if (false == this.tempHitImpacts && this.entityMain.GetCurrentAnimTime() > this.currentAnimationsTimeToDoEffect)
					{
						this.SendCurrentActionEffect();
						this.tempHitImpacts = true;
					}
					// When the attack animation ends, a spell gets the end message. Toolbar and
					// scroll casts go to IDLE, a castable click held in shift mode repeats at the
					// mouse point, and a living target with no spell is attacked again or chased;
					// anything else goes to IDLE.
					if (false == this.entityMain.CurrentAnimIsPlaying())
					{
						if (null != this.currentSpell)
						{
							this.currentSpell.ReceiveMessageAnimEnds(base.gameObject);
						}
						if (this.currentlyAttackingWithToolbarSpell || this.currentlyAttackingWithScroll)
						{
							this.SetState(PlayerController.PLAYER_STATE_IDLE);
						}
						else if (this.IsInAttackSelfLocationMode() && (this.Click1PressedAndTryToCast() || this.Click2PressedAndTryToCast()))
						{
							if (this.LookForMouseLocation(false))
							{
								this.SetNextActionToMakeFromMouseClick();
								this.ResetState();
							}
						}
						else if (null != this.targetEntity && this.entityMain.IsAlive(this.targetEntity) && null == this.currentSpell)
						{
							EffectStyle style = this.components.inventory.GetCurrentWeapon().effect.style;
							// Effects with style COLLIDER or LOCALICED repeat in place, and
							// OWN_PLACE repeats only while the target stays in the attack area;
							// otherwise the player walks toward the target.
							if ((style == EffectStyle.OWN_PLACE && this.entityMain.AttackAreaCollidesWithEntity(this.targetEntity)) || style == EffectStyle.COLLIDER || style == EffectStyle.LOCALICED)
							{
								this.LookForTargetEntity(false);
								this.ResetState();
							}
							else
							{
								this.LookForTargetEntity(true);
								if (this.state != PlayerController.PLAYER_STATE_MOVE)
								{
									this.SetState(PlayerController.PLAYER_STATE_MOVE);
								}
							}
						}
						else
						{
							this.SetState(PlayerController.PLAYER_STATE_IDLE);
						}
					}
				}
				// Idle upkeep: the casual animation plays when its countdown fires and is kept
				// until it finishes, and then the normal or shotgun idle returns.
				if (this.state == PlayerController.PLAYER_STATE_IDLE)
				{
					// Normal idle when the casual clip has finished, or when it isn't playing and
					// the countdown hasn't fired. Otherwise the casual clip starts or keeps
					// running.
					if ((this.entityMain.GetCurrentAnim() == this.idleAnimCasual && false == this.entityMain.CurrentAnimIsPlaying()) || (this.entityMain.GetCurrentAnim() != this.idleAnimCasual && false == this.CheckAndUpdateCasualAnimation()))
					{
						this.CheckAndSetIdleAnim();
					}
					else
					{
						this.CheckAndSetCasualIdleAnim();
					}
					if (true == this.particlesMove.emit)
					{
						this.particlesMove.emit = false;
					}
				}
				else if (this.state == PlayerController.PLAYER_STATE_MOVE)
				{
					// Move upkeep keeps the run animation and particles on. It also reports to
					// gameReport the square root of SymeriaUtils.GetDist2D between the last and
					// current positions, then moves the baseline to the current position.
					this.CheckAndSetMoveAnim();
					if (false == this.particlesMove.emit)
					{
						this.particlesMove.emit = true;
					}
					((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).gameReport.Walk(UnityEngine.Mathf.Sqrt(SymeriaUtils.GetDist2D(this.prevPosition, this.transform.position)));
					this.prevPosition.x = this.transform.position.x;
					this.prevPosition.y = this.transform.position.y;
					this.prevPosition.z = this.transform.position.z;
				}
			}
		}
	}
	public virtual void SetMouseCollidedEntity(UnityEngine.GameObject ent)
	{
		this.mouseCollidedEntity = ent;
	}
	public virtual void ResetMouseCollidedEntity()
	{
		this.SetMouseCollidedEntity(null);
	}
	public virtual void SetTargetEntity(UnityEngine.GameObject ent)
	{
		this.targetEntity = ent;
	}
	/// <summary>
	/// Zeroing the timer makes the next approach frame re-aim at the new target at once.
	/// </summary>
	public virtual void SetTargetEntityFromMouseCollided()
	{
		this.timeToUpdateTargetPosition = 0f;
		this.SetTargetEntity(this.mouseCollidedEntity);
	}
	public virtual void ResetTargetEntity()
	{
		this.SetTargetEntity(null);
	}
	public virtual UnityEngine.GameObject GetTargetEntity()
	{
		return this.targetEntity;
	}
	public virtual void SetEntityClicked(UnityEngine.GameObject ent)
	{
		this.entityClicked = ent;
	}
	public virtual void ResetEntityClicked()
	{
		this.SetEntityClicked(null);
	}
	/// <summary>
	/// Clears the hovered, target and clicked entities together.
	/// </summary>
	public virtual void ResetTargets()
	{
		this.ResetMouseCollidedEntity();
		this.ResetTargetEntity();
		this.ResetEntityClicked();
	}
	/// <summary>
	/// LeftShift held or EntityManager.fakeShift set means casting at a location instead of at an
	/// entity.
	/// </summary>
	public virtual bool IsInAttackSelfLocationMode()
	{
		return UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftShift) || true == EntityManager.fakeShift;
	}
	/// <summary>
	/// Atan2 of the X and Z offsets gives a heading in degrees, measured from +Z toward +X.
	/// Example: a target 1 unit along +X and 0 along Z gives Atan2(1, 0) = π/2, which is 90°.
	/// </summary>
	public virtual void LookFor(float targetPosX, float targetPosZ)
	{
		this.angleLooking = UnityEngine.Mathf.Atan2(targetPosX - this.transform.position.x, targetPosZ - this.transform.position.z) * 180f / UnityEngine.Mathf.PI;
		this.entityMain.Turn(this.angleLooking, false);
	}
	/// <summary>
	/// Starts walking and enters MOVE unless already moving, so the move animation isn't restarted.
	/// </summary>
	public virtual void Goto(float posX, float posZ)
	{
		this.entityMain.GotoPlace(posX, posZ);
		if (this.state != PlayerController.PLAYER_STATE_MOVE)
		{
			this.SetState(PlayerController.PLAYER_STATE_MOVE);
		}
	}
	/// <summary>
	/// Sets mouseClickPos and returns whether a location was found. Under fakeShift it takes the
	/// point one unit ahead of the character's facing, without turning. Otherwise it raycasts the
	/// cursor against the Terrain layer only, out to 10000 units, then turns toward the hit and
	/// walks there if asked. A miss sets mouseClickPos to the player's position and returns false.
	/// </summary>
	public virtual bool LookForMouseLocation(bool gotoLocation)
	{
		if (true == EntityManager.fakeShift)
		{
			UnityEngine.Vector3 pos = this.transform.position;
			pos += this.character.rotation * UnityEngine.Vector3.forward;
			this.mouseClickPos = pos;
			return true;
		}
		else 
		{
			UnityEngine.Ray ray = this.cam.ScreenPointToRay(UnityEngine.Input.mousePosition);
			UnityEngine.RaycastHit hit = default(UnityEngine.RaycastHit);
			// 1 << (layer & 31) builds a mask with only that layer's bit set.
			if (UnityEngine.Physics.Raycast(ray, out hit, 10000f, 1 << (UnityEngine.LayerMask.NameToLayer("Terrain") & 31)))
			{
				this.LookFor(hit.point.x, hit.point.z);
				this.mouseClickPos = hit.point;
				if (gotoLocation)
				{
					this.Goto(hit.point.x, hit.point.z);
				}
				return true;
			}
			else 
			{
				this.mouseClickPos = this.transform.position;
				return false;
			}
		}
	}
	/// <summary>
	/// Needs a non-null targetEntity; faces its X/Z position and, if asked, walks there.
	/// </summary>
	public virtual void LookForTargetEntity(bool gotoLocation)
	{
		this.LookFor(this.targetEntity.transform.position.x, this.targetEntity.transform.position.z);
		if (gotoLocation)
		{
			this.Goto(this.targetEntity.transform.position.x, this.targetEntity.transform.position.z);
		}
	}
	public virtual float GetAngleLooking()
	{
		return this.angleLooking;
	}
	public virtual void PlayAnim(string anim)
	{
		this.entityMain.PlayAnim(anim, false);
	}
	/// <summary>
	/// Picks the shotgun or normal idle and plays it only when it differs from the current
	/// animation, so calling it every frame doesn't restart the clip.
	/// </summary>
	public virtual void CheckAndSetIdleAnim()
	{
		string anim = null;
		if (this.HasAShotgun(this.components.inventory.GetCurrentWeapon()))
		{
			anim = this.idleShotgunAnim;
		}
		else
		{
			anim = this.idleAnim;
		}
		if (this.entityMain.GetCurrentAnim() != anim)
		{
			this.PlayAnim(anim);
		}
	}
	public virtual void CheckAndSetCasualIdleAnim()
	{
		if (this.entityMain.GetCurrentAnim() != this.idleAnimCasual)
		{
			this.PlayAnim(this.idleAnimCasual);
		}
	}
	/// <summary>
	/// Same check-then-play rule for the run animation.
	/// </summary>
	public virtual void CheckAndSetMoveAnim()
	{
		string anim = null;
		if (this.HasAShotgun(this.components.inventory.GetCurrentWeapon()))
		{
			anim = this.moveShotgunAnim;
		}
		else
		{
			anim = this.moveAnim;
		}
		if (this.entityMain.GetCurrentAnim() != anim)
		{
			this.PlayAnim(anim);
		}
	}
	/// <summary>
	/// Decides whether the next action goes to a ground location rather than an entity. Both click
	/// checks run first, so CanClick's mana warnings update even when shift mode decides. Since
	/// &amp;&amp; binds before ||, the result is true when shift mode has a castable click; or a
	/// castable click's action isn't cast close to the target and the target is attackable; or a
	/// castable right-click has no attackable target.
	/// </summary>
	public virtual bool UseOwnPlaceForEffect()
	{
		bool click1 = this.Click1PressedAndTryToCast();
		bool click2 = this.Click2PressedAndTryToCast();
		if (true == this.IsInAttackSelfLocationMode())
		{
			if (click1 || click2)
			{
				return true;
			}
		}
		bool noTarget = null == this.targetEntity;
		return (click1 || click2) && (false == this.components.inventory.ActionToCastCloseToTarget(this.nextActionID) && this.CurrentTargeEntitytIsAttackable()) || ((false == this.CurrentTargeEntitytIsAttackable() || noTarget) && click2 != false);
	}
	public virtual bool CurrentTargeEntitytIsAttackable()
	{
		return this.EntityIsAttackable(this.targetEntity);
	}
	/// <summary>
	/// Attackable means an enemy, or a container whose subtype is barrel; null counts as not
	/// attackable.
	/// </summary>
	public virtual bool EntityIsAttackable(UnityEngine.GameObject entity)
	{
		return (null != entity ? ((EntityMain)entity.GetComponent(typeof(EntityMain))).entityType == EntityTypes.TYPE_ENEMY || (((EntityMain)entity.GetComponent(typeof(EntityMain))).entityType == EntityTypes.TYPE_CONTAINER && ((EntityMain)entity.GetComponent(typeof(EntityMain))).entitySubType == EntityTypes.CONTAINER_SUBTYPE_BARREL) : false);
	}
	/// <summary>
	/// Runs when the target is inside the attack area: faces it, then acts by entity type. Enemies
	/// are attacked only if there is enough mana for nextActionID. Companions and neutrals are
	/// interacted with, and portals start a map load. Items are picked up, barrels are attacked and
	/// chests are opened. Most non-attack branches end in IDLE, which also clears the target.
	/// </summary>
	public virtual void MakeAction()
	{
		this.LookForTargetEntity(false);
		EntityMain targetMain = (EntityMain)this.targetEntity.GetComponent(typeof(EntityMain));
		int entityType = targetMain.entityType;
		int subType = targetMain.entitySubType;
		int subSubType = targetMain.entitySubSubType;
		if (entityType == EntityTypes.TYPE_ENEMY)
		{
			if (this.components.inventory.EnoughManaToCastAction(this.nextActionID, this.components.GetFinalStats().main.mana))
			{
				this.SetState(PlayerController.PLAYER_STATE_ATTACK);
			}
		}
		else if (entityType == EntityTypes.TYPE_COMPANION)
		{
			this.entityMain.InteractWithEntity((EntityMain)this.targetEntity.GetComponent(typeof(EntityMain)));
			this.SetState(PlayerController.PLAYER_STATE_IDLE);
		}
		else if (entityType == EntityTypes.TYPE_NEUTRAL)
		{
			if (subType == EntityTypes.NEUTRAL_SUBTYPE_PORTAL)
			{
				this.entityMain.GotoPlaceFromPortal(this.targetEntity);
				AchievementController.GetInstance().TriggerThisWasATriumph();
				this.TurnOnLoadingMap();
			}
			else if (subType == EntityTypes.NEUTRAL_SUBTYPE_NPC)
			{
				this.entityMain.InteractWithEntity((EntityMain)this.targetEntity.GetComponent(typeof(EntityMain)));
				// NPC shops open only when the cooldown is 0 and the keeper's canShop is set;
				// opening one restarts the cooldown.
				if (0f == this.shoppingTime)
				{
					if (subSubType == EntityTypes.NEUTRAL_NPC_SUBSUBTYPE_ARMOR_STORE_KEEPER && ((EntityMain)this.targetEntity.GetComponent(typeof(EntityMain))).canShop)
					{
						UShop.showArmorShop(this.targetEntity, base.gameObject);
						((EntityMain)this.targetEntity.GetComponent(typeof(EntityMain))).NPCTalkToEntity(base.gameObject);
						this.shoppingTime = this.shoppingTimeMax;
					}
					else if (subSubType == EntityTypes.NEUTRAL_NPC_SUBSUBTYPE_MAGIC_STORE_KEEPER && ((EntityMain)this.targetEntity.GetComponent(typeof(EntityMain))).canShop)
					{
						UShop.showMagicShop(this.targetEntity, base.gameObject);
						((EntityMain)this.targetEntity.GetComponent(typeof(EntityMain))).NPCTalkToEntity(base.gameObject);
						this.shoppingTime = this.shoppingTimeMax;
					}
				}
			}
			else if (subType == EntityTypes.NEUTRAL_SUBTYPE_LEVER)
			{
				((EntityMain)this.targetEntity.GetComponent(typeof(EntityMain))).OpenLever();
				this.entityMain.InteractWithEntity((EntityMain)this.targetEntity.GetComponent(typeof(EntityMain)));
			}
			else if (subType == EntityTypes.NEUTRAL_SUBTYPE_PITCHER)
			{
				this.entityMain.InteractWithEntity((EntityMain)this.targetEntity.GetComponent(typeof(EntityMain)));
			}
			this.SetState(PlayerController.PLAYER_STATE_IDLE);
		}
		else if (entityType == EntityTypes.TYPE_ITEM)
		{
			this.entityMain.PickupItem(this.targetEntity);
			this.SetState(PlayerController.PLAYER_STATE_IDLE);
		}
		else if (entityType == EntityTypes.TYPE_CONTAINER)
		{
			if (subType == EntityTypes.CONTAINER_SUBTYPE_BARREL)
			{
				this.SetState(PlayerController.PLAYER_STATE_ATTACK);
			}
			else if (subType == EntityTypes.CONTAINER_SUBTYPE_CHEST)
			{
				this.entityMain.OpenContainer(this.targetEntity);
				this.SetState(PlayerController.PLAYER_STATE_IDLE);
			}
		}
	}
	/// <summary>
	/// Works only from IDLE or MOVE with a location found. It then loads the scroll's spell from
	/// its ScrollAtts, switches to scroll mode and enters ATTACK. Otherwise it returns false
	/// without starting a cast.
	/// </summary>
	public virtual bool CastScroll(ScrollType scrollType)
	{
		if (this.state == PlayerController.PLAYER_STATE_IDLE || this.state == PlayerController.PLAYER_STATE_MOVE)
		{
			if (this.LookForMouseLocation(false))
			{
				this.nextScrollActionID = scrollType;
				// ScrollType is converted to an int index into inventory.scrolls.
				this.currentSpell = ((ScrollAtts)this.components.inventory.scrolls[System.Convert.ToInt32(this.nextScrollActionID)].GetComponent(typeof(ScrollAtts))).spell;
				this.currentlyAttackingWithToolbarSpell = false;
				this.currentlyAttackingWithScroll = true;
				this.SetState(PlayerController.PLAYER_STATE_ATTACK);
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Basic attack animations are cut to IDLE first, so a toolbar spell can interrupt them. Then,
	/// from IDLE or MOVE, the mana warning shows if the spell can't be paid; otherwise the warning
	/// clears and the spell starts. With mouseClick true there is no terrain lookup, and the last
	/// mouseClickPos and facing are reused.
	/// </summary>
	public virtual void CastToolbarSpell(Spell toolbarSpell, bool mouseClick)
	{
		if (this.state == PlayerController.PLAYER_STATE_ATTACK)
		{
			string currentAnim = this.entityMain.GetCurrentAnim();
			if (currentAnim == "hit01" || currentAnim == "hit02" || currentAnim == "hit_fist" || currentAnim == "wand" || currentAnim == "shoot" || currentAnim == "shoot_shotgun")
			{
				this.SetState(PlayerController.PLAYER_STATE_IDLE);
			}
		}
		if (this.state == PlayerController.PLAYER_STATE_IDLE || this.state == PlayerController.PLAYER_STATE_MOVE)
		{
			if (!toolbarSpell.EnoughManaToCast(this.components.GetFinalStats().main.mana))
			{
				guiRefresher.showManaWarning(true);
			}
			else
			{
				guiRefresher.showManaWarning(false);
				if (mouseClick || (!mouseClick && this.LookForMouseLocation(false)))
				{
					this.currentSpell = toolbarSpell;
					this.currentlyAttackingWithToolbarSpell = true;
					this.currentlyAttackingWithScroll = false;
					this.SetState(PlayerController.PLAYER_STATE_ATTACK);
				}
			}
		}
	}
	public virtual void SetNextActionToMakeFromMouseClick()
	{
		this.SetNextActionToMake(this.Click2Pressed());
	}
	/// <summary>
	/// The right-button state picks between the two current actions. The action becomes
	/// currentSpell when the inventory reports it is a spell, and the toolbar and scroll flags are
	/// cleared.
	/// </summary>
	public virtual void SetNextActionToMake(bool action2)
	{
		this.nextActionID = this.components.inventory.GetCurrentActionID(false == action2);
		this.currentlyAttackingWithToolbarSpell = false;
		this.currentlyAttackingWithScroll = false;
		if (this.components.inventory.ActionIsASpell(this.nextActionID))
		{
			this.currentSpell = this.components.inventory.spells[this.nextActionID];
		}
		else
		{
			this.currentSpell = null;
		}
	}
	/// <summary>
	/// Fills in the effect's start reference, position, rotation, angle and direction, then hands
	/// it to EntityMain. The weapon is passed along only when the action is the current weapon.
	/// </summary>
	public virtual void SendEffect(Effect effect)
	{
		bool usingWeapon = this.components.inventory.ActionIsTheCurrentWeapon(this.nextActionID);
		if (usingWeapon && this.components.inventory.GetCurrentWeapon().weaponType == WeaponType.RANGED)
		{
			if (this.WeaponIsAShotgun(this.components.inventory.GetCurrentWeapon()))
			{
				effect.collidedStartLocation = CharacterRefference.SHOOT_SHOTGUN_START;
			}
			else
			{
				effect.collidedStartLocation = CharacterRefference.SHOOT_BASIC_START;
			}
		}
		effect.SetCurrentPos(this.mouseClickPos);
		effect.SetCurrentRotation(this.character.rotation);
		effect.SetCurrentAngle(this.angleLooking);
		UnityEngine.Vector3 target = default(UnityEngine.Vector3);
		// Target point: a clicked enemy's STATIC_CENTER reference, or a clicked barrel's position
		// raised by 0.5.
		if (this.EntityIsAttackable(this.entityClicked))
		{
			if (((EntityMain)this.entityClicked.GetComponent(typeof(EntityMain))).entityType == EntityTypes.TYPE_ENEMY)
			{
				target = ((EntityMain)this.entityClicked.GetComponent(typeof(EntityMain))).GetCharacterReference(CharacterRefference.STATIC_CENTER).position;
			}
			else
			{
				target = this.entityClicked.transform.position;
				target.y = this.entityClicked.transform.position.y + 0.5f;
			}
		}
		else
		{
			// With no attackable clicked entity, the ground point is raised by the start
			// reference's height above the player. Example: a player at y 0 with the reference at
			// 1.2 turns a ground point at 0 into 1.2, level with the origin.
			target = this.mouseClickPos;
			target.y += this.entityMain.GetCharacterReference(effect.collidedStartLocation).position.y - this.transform.position.y;
		}
		UnityEngine.Vector3 origin = this.transform.position;
		origin.y = this.entityMain.GetCharacterReference(effect.collidedStartLocation).position.y;
		effect.SetCurrentDirection(origin, target);
		effect.SetTargetsOnlyFromCharacter(this.components);
		effect.SetOwner(base.gameObject);
		this.entityMain.SendEffect(effect, false == usingWeapon ? null : this.components.inventory.GetCurrentWeapon());
	}
	/// <summary>
	/// Picks the effect from the weapon action or the current spell, sets damage and critical
	/// chances, plays a weapon sound or charges the spell, and sends it through SendEffect.
	/// </summary>
	public virtual void SendCurrentActionEffect()
	{
		Effect effect;
		if (null == this.currentSpell)
		{
			effect = this.components.inventory.GetCurrentAction(this.nextActionID);
		}
		else
		{
			effect = this.currentSpell.effect;
		}
		// With no effect for the action, nothing is sent and no sound plays.
		if (null == effect)
		{
			return;
		}
		// Weapon path: adds damage from the main attribute and the critical chance, then plays the
		// sound for the weapon type when the action is the current weapon.
		if (null == this.currentSpell)
		{
			effect.SetAdditionalBaseDamage((int)this.components.GetMainAttributeDamageFromWeapon(this.components.inventory.GetCurrentWeapon()));
			effect.SetCriticalChances(this.chancesToDoCriticalDamage);
			if (this.components.inventory.ActionIsTheCurrentWeapon(this.nextActionID))
			{
				WeaponType weaponType = this.components.inventory.GetCurrentWeapon().weaponType;
				if (WeaponType.MELEE == weaponType)
				{
					this.entityMain.PlaySoundAtObject(base.gameObject, this.attackMeleeSounds.SetAndGetNewSound());
				}
				else if (WeaponType.RANGED == weaponType)
				{
					if (this.WeaponIsAShotgun(this.components.inventory.GetCurrentWeapon()))
					{
						this.entityMain.PlaySoundAtObject(base.gameObject, this.attackRangedShotgunSounds.SetAndGetNewSound());
					}
					else
					{
						this.entityMain.PlaySoundAtObject(base.gameObject, this.attackRangedSounds.SetAndGetNewSound());
					}
				}
				else if (WeaponType.STAVE == weaponType)
				{
					this.entityMain.PlaySoundAtObject(base.gameObject, this.attackStaveSounds.SetAndGetNewSound());
				}
			}
		}
		else
		{
			// Toolbar spells pay their mana cost and pause mana regeneration; scroll casts do
			// neither.
			if (false == this.currentlyAttackingWithScroll)
			{
				this.components.AddOrSustractMP(-this.currentSpell.manaCost);
				this.manaRegenerationTransitionCurrent = this.manaRegenerationTransitionAfterCast;
				// Finds the spell's slot for the CastPower report; if it isn't found, spellIndex
				// ends equal to the spell count.
				int spellIndex = 0;
				for (; spellIndex < UnityScript.Lang.Extensions.get_length(this.components.inventory.spells); spellIndex++)
				{
					if (this.components.inventory.spells[spellIndex] == this.currentSpell)
					{
						break;
					}
				}
				((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).gameReport.CastPower(spellIndex);
			}
			this.currentSpell.ReceiveMessageEffectApplies(base.gameObject);
			// Weapon modifiers are added to the object CreateCopy returns rather than to
			// currentSpell.effect, and the copy is what gets sent.
			if (this.currentSpell.useCurrentWeaponModifiers)
			{
				Effect copy = effect.CreateCopy();
				copy.AddModifiers(this.components.inventory.GetCurrentWeapon().effect.modifiers);
				effect = copy;
				effect.SetCriticalChances(this.chancesToDoCriticalDamage);
			}
			else
			{
				// Without weapon modifiers, critical chance and extra base damage are set to 0 on
				// the spell's effect itself.
				effect.SetCriticalChances(0);
			}
			if (this.currentSpell.useCharacterAttributes)
			{
				effect.SetAdditionalBaseDamage((int)this.components.GetMainAttributeDamageFromWeapon(this.components.inventory.GetCurrentWeapon()));
			}
			else
			{
				effect.SetAdditionalBaseDamage(0);
			}
		}
		this.SendEffect(effect);
	}
	/// <summary>
	/// A weapon counts as a shotgun when its dropMeshID is 13; the weapon must not be null.
	/// </summary>
	public virtual bool WeaponIsAShotgun(Weapon weapon)
	{
		return 13 == weapon.dropMeshID;
	}
	/// <summary>
	/// Null-safe: true only for a non-null RANGED weapon that WeaponIsAShotgun accepts.
	/// </summary>
	public virtual bool HasAShotgun(Weapon weapon)
	{
		return (null != weapon ? WeaponType.RANGED == weapon.weaponType ? this.WeaponIsAShotgun(weapon) : false : false) != false;
	}
	/// <summary>
	/// With the animator on, it plays SoundLibrary.TeleportDisappear with 0.5f, bursts each
	/// disappearance system, reports the portal use and turns the animator off. Gravity and world
	/// particles go off in either case, and loadingMap suspends input.
	/// </summary>
	public virtual void TurnOnLoadingMap()
	{
		if (this.entityMain.AnimatorIsOn())
		{
			this.entityMain.PlaySoundAtObject(base.gameObject, SoundLibrary.TeleportDisappear, 0.5f);
			if (null != this.teleportDesapparitionPS)
			{
				// Burst size is Random.Range(minEmission, maxEmission + 1) cut to an int; with 10
				// and 20 the float falls between 10 and 21, so counts of about 10 through 20 come
				// out.
				for (int i = 0; i < UnityScript.Lang.Extensions.get_length(this.teleportDesapparitionPS); i++)
				{
					((UnityEngine.ParticleEmitter)this.teleportDesapparitionPS[i].GetComponent(typeof(UnityEngine.ParticleEmitter))).Emit((int)UnityEngine.Random.Range(((UnityEngine.ParticleEmitter)this.teleportDesapparitionPS[i].GetComponent(typeof(UnityEngine.ParticleEmitter))).minEmission, ((UnityEngine.ParticleEmitter)this.teleportDesapparitionPS[i].GetComponent(typeof(UnityEngine.ParticleEmitter))).maxEmission + 1));
				}
			}
			((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).gameReport.UsePortal();
			this.entityMain.DeactivateAnimator();
		}
		this.entityMain.TurnOffGravity();
		this.DesactivateAllWorldParticleSystems();
		this.loadingMap = true;
	}
	/// <summary>
	/// Reverses TurnOnLoadingMap: resets the greeting sounds, triggers TriggerClassAct, and if the
	/// animator is off, plays the appear sound and bursts. It then turns the animator back on with
	/// default equipment meshes, lights the current world's particles and clears loadingMap.
	/// </summary>
	public virtual void TurnOffLoadingMap()
	{
		this.greetingBackSound.Initialize();
		this.welcomeBackSound.Initialize();
		UnityEngine.Debug.Log("TurnOffLoadingMap " + this.entityMain.entitySubSubType);
		if (null != AchievementController.GetInstance())
		{
			AchievementController.GetInstance().TriggerClassAct(this.entityMain.entitySubSubType);
		}
		if (false == this.entityMain.AnimatorIsOn())
		{
			this.entityMain.PlaySoundAtObject(base.gameObject, SoundLibrary.TeleportAppear);
			if (null != this.teleportApparitionPS)
			{
				for (int i = 0; i < UnityScript.Lang.Extensions.get_length(this.teleportApparitionPS); i++)
				{
					((UnityEngine.ParticleEmitter)this.teleportApparitionPS[i].GetComponent(typeof(UnityEngine.ParticleEmitter))).Emit((int)UnityEngine.Random.Range(((UnityEngine.ParticleEmitter)this.teleportApparitionPS[i].GetComponent(typeof(UnityEngine.ParticleEmitter))).minEmission, ((UnityEngine.ParticleEmitter)this.teleportApparitionPS[i].GetComponent(typeof(UnityEngine.ParticleEmitter))).maxEmission + 1));
				}
			}
			this.entityMain.ActivateAnimator();
			this.components.inventory.setDefaultEquipmentMeshes();
			this.components.inventory.refreshEquipmentMeshes();
		}
		// Greeting handling runs only when QuestSystem.lastAskedScene_World is 0. Arriving from
		// character selection may play the welcome-back sound once and clears
		// comingFromToonSelect; otherwise the greeting is queued for LateUpdate.
		if (QuestSystem.lastAskedScene_World == 0)
		{
			if (QuestSystem.comingFromToonSelect)
			{
				if (QuestSystem.tutorialTipQuestlog && this.greetingBackSound.HasSounds())
				{
					this.entityMain.PlaySoundAtObject(base.gameObject, this.welcomeBackSound.SetAndGetNewSound());
				}
				QuestSystem.comingFromToonSelect = false;
			}
			else if (this.greetingBackSound.HasSounds())
			{
				this.dropGreetingSound = true;
				this.timeToDropGreetingSoundCurrent = 0f;
			}
		}
		this.ActivateCurrentWorldParticleSystem();
		this.loadingMap = false;
	}
	public virtual void LevelFinishes()
	{
		this.DesactivateAllWorldParticleSystems();
	}
	public virtual bool IsLoadingMap()
	{
		return this.loadingMap;
	}
	/// <summary>
	/// Only the entry whose index equals QuestSystem.lastAskedScene_World emits; null slots are
	/// skipped, so worldParticleSystems is indexed by world number.
	/// </summary>
	public virtual void ActivateCurrentWorldParticleSystem()
	{
		int count = UnityScript.Lang.Extensions.get_length(this.worldParticleSystems);
		for (int i = 0; i < count; i++)
		{
			if (null == this.worldParticleSystems[i])
			{
				continue;
			}
			((UnityEngine.ParticleEmitter)this.worldParticleSystems[i].GetComponent(typeof(UnityEngine.ParticleEmitter))).emit = QuestSystem.lastAskedScene_World == i;
		}
	}
	public virtual void DesactivateAllWorldParticleSystems()
	{
		int count = UnityScript.Lang.Extensions.get_length(this.worldParticleSystems);
		for (int i = 0; i < count; i++)
		{
			if (null == this.worldParticleSystems[i])
			{
				continue;
			}
			((UnityEngine.ParticleEmitter)this.worldParticleSystems[i].GetComponent(typeof(UnityEngine.ParticleEmitter))).emit = false;
		}
	}
	public virtual UnityEngine.Camera GetCamera()
	{
		return this.cam;
	}
	public virtual CameraController GetCameraScript()
	{
		return this.camScript;
	}
	/// <summary>
	/// Shakes the camera only when a CameraController was found.
	/// </summary>
	public virtual void ShakeCamera()
	{
		if ((bool)this.camScript)
		{
			this.camScript.ShakeCamera();
		}
	}
	/// <summary>
	/// Counts each pause down to 0 and calls that regeneration update only after it reaches 0.
	/// Example: after a hit with a 1.5 s pause, health regeneration stops for 1.5 s, and each
	/// further hit restarts the full 1.5 s.
	/// </summary>
	public virtual void UpdateStatsRegeneration()
	{
		if (this.healthRegenerationTransitionCurrent > 0f)
		{
			this.healthRegenerationTransitionCurrent -= UnityEngine.Time.deltaTime;
			if (this.healthRegenerationTransitionCurrent < 0f)
			{
				this.healthRegenerationTransitionCurrent = 0f;
			}
		}
		if (0f == this.healthRegenerationTransitionCurrent)
		{
			this.components.UpdateHealthRegeneration();
		}
		if (this.manaRegenerationTransitionCurrent > 0f)
		{
			this.manaRegenerationTransitionCurrent -= UnityEngine.Time.deltaTime;
			if (this.manaRegenerationTransitionCurrent < 0f)
			{
				this.manaRegenerationTransitionCurrent = 0f;
			}
		}
		if (0f == this.manaRegenerationTransitionCurrent)
		{
			this.components.UpdateManaRegeneration();
		}
	}
	/// <summary>
	/// At the level cap, experience above the last threshold is clamped to it. Otherwise this
	/// frame's total is compared with the last; on a gain, the level rises while
	/// SymeriaUtils.pointsReached(prev, curr, xpNeededPerLevel[level]) holds, stopping at the cap,
	/// so one large gain can add several levels. prevLevel is stored first so CheckLevelUp sees the
	/// difference.
	/// </summary>
	public virtual void UpdateExperience()
	{
		if (this.components.level >= UnityScript.Lang.Extensions.get_length(this.xpNeededPerLevel) && this.components.GetExperience() > this.GetMaxExperience())
		{
			this.components.SetExperience((int)this.GetMaxExperience());
		}
		else 
		{
			this.prevExperience = this.currExperience;
			this.currExperience = this.components.GetExperience();
			this.prevLevel = this.components.level;
			if (this.currExperience <= this.prevExperience)
			{
				return;
			}
			if (this.components.level >= UnityScript.Lang.Extensions.get_length(this.xpNeededPerLevel))
			{
				return;
			}
			while (SymeriaUtils.pointsReached(this.prevExperience, this.currExperience, this.xpNeededPerLevel[this.components.level]))
			{
				this.components.level++;
				if (this.components.level >= UnityScript.Lang.Extensions.get_length(this.xpNeededPerLevel))
				{
					return;
				}
			}
		}
	}
	/// <summary>
	/// Returns 100 at the cap. Otherwise it gives the share of the way from the current level's
	/// lower threshold to its upper one: thresholds 100 and 300 with 200 experience give 100 × 100
	/// / 200 = 50. The level must be at least 1 here.
	/// </summary>
	public virtual float GetExperiencePercent()
	{
		if (this.components.level >= UnityScript.Lang.Extensions.get_length(this.xpNeededPerLevel))
		{
			return 100f;
		}
		return 100f * (this.components.GetExperience() - this.xpNeededPerLevel[this.components.level - 1]) / (this.xpNeededPerLevel[this.components.level] - this.xpNeededPerLevel[this.components.level - 1]);
	}
	/// <summary>
	/// Last threshold, which is the experience at the level cap; the array must not be empty.
	/// </summary>
	public virtual float GetMaxExperience()
	{
		return this.xpNeededPerLevel[UnityScript.Lang.Extensions.get_length(this.xpNeededPerLevel) - 1];
	}
	/// <summary>
	/// Sets experience to the last threshold, or to 0 for an empty array; UpdateExperience raises
	/// the level on the next frame.
	/// </summary>
	public virtual void forceLevel100()
	{
		int experience = 0;
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(this.xpNeededPerLevel); i++)
		{
			experience = this.xpNeededPerLevel[i];
		}
		this.components.SetExperience(experience);
	}
	/// <summary>
	/// Sets experience to exactly the next level's threshold, and the level follows through
	/// UpdateExperience.
	/// </summary>
	public virtual void forceLevelUp()
	{
		if (this.components.level >= UnityScript.Lang.Extensions.get_length(this.xpNeededPerLevel))
		{
			return;
		}
		this.components.SetExperience(this.xpNeededPerLevel[this.components.level]);
	}
	/// <summary>
	/// Adds gold, then reports the new total to the game report and the gold achievement.
	/// </summary>
	public virtual void giveGold(int quantity)
	{
		this.components.gold += quantity;
		((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).gameReport.UpdateGoldMax(this.components.gold);
		AchievementController.GetInstance().TriggerGoldMiner(this.components.gold);
	}
	/// <summary>
	/// Runs after UpdateExperience each frame, so prevLevel still holds the level from before this
	/// frame's gain.
	/// </summary>
	public virtual void CheckLevelUp()
	{
		if (this.components.level > this.prevLevel)
		{
			this.LevelUp();
		}
	}
	/// <summary>
	/// Applies the gains for every level crossed since prevLevel at once. Per level: STRENGTH gives
	/// +60 life and +5 mana, RANGED +40 and +5, MAGIC +40 and +6, and any other main attribute
	/// gives nothing. Example: a MAGIC character gaining 2 levels gets +80 max life and +12 max
	/// mana, and both are refilled.
	/// </summary>
	public virtual void LevelUp()
	{
		int levelsGained = this.components.level - this.prevLevel;
		int lifeIncrease = default(int);
		int manaIncrease = default(int);
		eStats mainAttribute = this.components.mainAttributesType;
		if (eStats.STRENGTH == mainAttribute)
		{
			lifeIncrease = 60;
			manaIncrease = 5;
		}
		else if (eStats.RANGED == mainAttribute)
		{
			lifeIncrease = 40;
			manaIncrease = 5;
		}
		else if (eStats.MAGIC == mainAttribute)
		{
			lifeIncrease = 40;
			manaIncrease = 6;
		}
		lifeIncrease *= levelsGained;
		manaIncrease *= levelsGained;
		this.components.IncreaseLifeMax(lifeIncrease);
		this.components.IncreaseManaMax(manaIncrease);
		this.components.ReplenishLife();
		this.components.ReplenishMana();
		this.components.inventory.CheckSetAndAddModifiersToMainWeapon(this.components.level);
		// Attribute rewards depend on ProjectManager's projectName: LevelUpZero gives +1 to each
		// origin attribute per level, and LevelUp gives +2 to the main attribute, raises
		// companions and grants 3 attribute points per level.
		ProjectName projectName = ProjectManager.instance.projectName;
		if (ProjectName.LevelUpZero == projectName)
		{
			int attIncrease = 1 * levelsGained;
			this.components.AddOriginAttStrength(attIncrease);
			this.components.AddOriginAttRanged(attIncrease);
			this.components.AddOriginAttMagic(attIncrease);
			this.components.AddOriginAttDefense(attIncrease);
		}
		else if (ProjectName.LevelUp == projectName)
		{
			int mainIncrease = 2 * levelsGained;
			this.components.AddOriginMainAttribute(mainIncrease);
			this.entityMain.StartIncreasingAllCompanionsAtts(levelsGained, lifeIncrease, mainIncrease);
			this.components.AddAttributesPointsToAssign(3 * levelsGained);
		}
		this.components.AddSpellsPointsToAssign(1 * levelsGained);
		this.entityMain.DropLevelUpFeedback();
		// Each level-up rebuilds the shop stock, triggers the achievement and saves the player.
		UShop.getInstance().emptyAllTabs();
		UShop.getInstance().fillTabsWithRandomItems();
		AchievementController.GetInstance().TriggerLevelUp(this.components.level);
		QuestSystem.firstLevelup = true;
		Persistenciator.getInstance().savePlayer();
	}
	/// <summary>
	/// True when idleAnimCasual is non-empty and differs from idleAnim. An empty string gives
	/// false, a name equal to idleAnim gives false, and any other name gives true.
	/// </summary>
	public virtual bool HasIdleCasualAnimation()
	{
		return (string.Empty == this.idleAnimCasual ? string.Empty != this.idleAnimCasual : this.idleAnimCasual != this.idleAnim) != false;
	}
	/// <summary>
	/// Draws a new countdown from the timeToDropIdleCasualAnim range.
	/// </summary>
	public virtual void StartCasualAnimTimer()
	{
		this.timeToDropIdleCasualAnimCurrent = this.timeToDropIdleCasualAnim.GetRandomVal();
	}
	/// <summary>
	/// Counts the casual countdown down and returns true once when it runs out, restarting it.
	/// Shotgun holders and characters without a casual animation never get one.
	/// </summary>
	public virtual bool CheckAndUpdateCasualAnimation()
	{
		if (true == this.HasAShotgun(this.components.inventory.GetCurrentWeapon()))
		{
			return false;
		}
		if (false == this.HasIdleCasualAnimation())
		{
			return false;
		}
		this.timeToDropIdleCasualAnimCurrent -= UnityEngine.Time.deltaTime;
		if (this.timeToDropIdleCasualAnimCurrent > 0f)
		{
			return false;
		}
		this.StartCasualAnimTimer();
		return true;
	}
	/// <summary>
	/// Reports whether there is mana for the left (action1) or right action, and updates the mana
	/// warning unless the check is silent. Only left-clicks outside shift mode with no target are
	/// silent, so plain ground-walking clicks never flash the warning; right-clicks always update
	/// it.
	/// </summary>
	private bool CanClick(bool action1)
	{
		int actionID = this.components.inventory.GetCurrentActionID(action1);
		bool silent = action1;
		if (action1)
		{
			silent = false == this.IsInAttackSelfLocationMode();
		}
		if (silent)
		{
			silent = null == this.targetEntity;
		}
		bool showWarning = false == silent;
		if (this.components.inventory.EnoughManaToCastAction(actionID, this.components.GetFinalStats().main.mana))
		{
			if (showWarning)
			{
				guiRefresher.showManaWarning(false);
			}
			return true;
		}
		else 
		{
			if (showWarning)
			{
				guiRefresher.showManaWarning(true);
			}
			return false;
		}
	}
	private bool Click1Down()
	{
		return this.entityMain.MouseClick1Down();
	}
	private bool Click2Down()
	{
		return this.entityMain.MouseClick2Down();
	}
	private bool Click1Pressed()
	{
		return this.entityMain.MouseClick1Pressed();
	}
	/// <summary>
	/// Both ...AndTryToCast checks need the button pressed and enough mana, and CanClick may update
	/// the mana warning as it runs.
	/// </summary>
	private bool Click1PressedAndTryToCast()
	{
		return this.Click1Pressed() && this.CanClick(true);
	}
	private bool Click2Pressed()
	{
		return this.entityMain.MouseClick2Pressed();
	}
	private bool Click2PressedAndTryToCast()
	{
		return this.entityMain.MouseClick2Pressed() && this.CanClick(false);
	}
	/// <summary>
	/// Turning the controller off while not idle forces IDLE first, which stops movement and clears
	/// the target.
	/// </summary>
	public virtual void SetControllerOn(bool val)
	{
		if (this.controllerOn && false == val && this.state != PlayerController.PLAYER_STATE_IDLE)
		{
			this.SetState(PlayerController.PLAYER_STATE_IDLE);
		}
		this.controllerOn = val;
	}
	/// <summary>
	/// what = 0, 1 or 2 selects endingShield, endingShield1 or endingShield2; any other value, or
	/// an unassigned shield, does nothing. It enables the renderers on active children and every
	/// particle emitter, inactive ones included.
	/// </summary>
	public virtual void TurnOnEndingShield(int what)
	{
		UnityEngine.Component[] renderers = null;
		UnityEngine.Component[] emitters = null;
		if (what == 0 && this.endingShield != null)
		{
			renderers = this.endingShield.GetComponentsInChildren(typeof(UnityEngine.Renderer));
			emitters = this.endingShield.GetComponentsInChildren(typeof(UnityEngine.ParticleEmitter), true);
		}
		else if (what == 1 && this.endingShield1 != null)
		{
			renderers = this.endingShield1.GetComponentsInChildren(typeof(UnityEngine.Renderer));
			emitters = this.endingShield1.GetComponentsInChildren(typeof(UnityEngine.ParticleEmitter), true);
		}
		else if (what == 2 && this.endingShield2 != null)
		{
			renderers = this.endingShield2.GetComponentsInChildren(typeof(UnityEngine.Renderer));
			emitters = this.endingShield2.GetComponentsInChildren(typeof(UnityEngine.ParticleEmitter), true);
		}
		if (null == renderers || null == emitters)
		{
			return;
		}
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(renderers); i++)
		{
			UnityEngine.Component shieldRenderer = renderers[i];
			((UnityEngine.Renderer)shieldRenderer).enabled = true;
		}
		foreach (UnityEngine.Component emitter in emitters)
		{
			((UnityEngine.ParticleEmitter)emitter).enabled = true;
		}
	}
	/// <summary>
	/// Mirror of TurnOnEndingShield that disables the same components.
	/// </summary>
	public virtual void TurnOffEndingShield(int what)
	{
		UnityEngine.Component[] renderers = null;
		UnityEngine.Component[] emitters = null;
		if (what == 0 && this.endingShield != null)
		{
			renderers = this.endingShield.GetComponentsInChildren(typeof(UnityEngine.Renderer));
			emitters = this.endingShield.GetComponentsInChildren(typeof(UnityEngine.ParticleEmitter), true);
		}
		else if(what == 1 && this.endingShield1 != null)
		{
			renderers = this.endingShield1.GetComponentsInChildren(typeof(UnityEngine.Renderer));
			emitters = this.endingShield1.GetComponentsInChildren(typeof(UnityEngine.ParticleEmitter), true);
		}
		else if (what == 2 && this.endingShield2 != null)
		{
			renderers = this.endingShield2.GetComponentsInChildren(typeof(UnityEngine.Renderer));
			emitters = this.endingShield2.GetComponentsInChildren(typeof(UnityEngine.ParticleEmitter), true);
		}
		if (null == renderers || null == emitters)
		{
			return;
		}
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(renderers); i++)
		{
			UnityEngine.Component shieldRenderer = renderers[i];
			((UnityEngine.Renderer)shieldRenderer).enabled = false;
		}
		foreach (UnityEngine.Component emitter in emitters)
		{
			((UnityEngine.ParticleEmitter)emitter).enabled = false;
		}
	}
	public static UnityEngine.GameObject getPlayer()
	{
		return PlayerController.playerReference;
	}
	/// <summary>
	/// Caches the first CameraController under the player. Unity's bool conversion fetches it again
	/// when the cached one is null or destroyed.
	/// </summary>
	public static CameraController getCameraScript()
	{
		if (!(bool)PlayerController.camReference)
		{
			PlayerController.camReference = (CameraController)PlayerController.getPlayer().GetComponentInChildren(typeof(CameraController));
		}
		return PlayerController.camReference;
	}
	/// <summary>
	/// Replaces the static player reference; Update puts this object back if it is set to null.
	/// </summary>
	public static void setPlayer(UnityEngine.GameObject obj)
	{
		PlayerController.playerReference = obj;
	}
	public virtual void Main()
	{
	}
}
