/*
 * Drives a companion character that follows the player, using a state machine run from LateUpdate.
 * Start calls Initialize, which builds the particle emitters, raises the companion's level to the
 * player's and records START. The first LateUpdate then runs StartInUpdate, which registers the
 * companion with EntityManager and teleports it beside the player. Each later frame handles death
 * and respawn, shocks and mode changes, then acts on the state: grouping, wandering or waiting
 * near the player, following a queue of recorded player positions, chasing and attacking enemies,
 * or idling when free. SetState does each state's entry work, so states should change only through
 * it.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// RequireComponent makes Unity add the listed components alongside this one; Initialize relies on
/// EntityMain being present.
/// </summary>
[Serializable]
[RequireComponent(typeof(EntityAttackAreaCheck))]
[RequireComponent(typeof(CharacterAnimator))]
[RequireComponent(typeof(EntityCollisionAreaCheck))]
[RequireComponent(typeof(EntityMain))]
[RequireComponent(typeof(EntityTurn))]
[RequireComponent(typeof(EntityRenderArea))]
[RequireComponent(typeof(EntityGetCharacterRefs))]
public class CompanionMain : MonoBehaviour {
	/// <summary>
	/// Inclusive range of CompanionState integer values that LateUpdate treats as close-to-player
	/// states for the resting-talk timer; the test casts state to int, so it depends on the enum's
	/// numeric order.
	/// </summary>
	[NonSerialized]
	static int COMPANION_STATE_CLOSE_TO_PLAYER_FIRST = 2;
	
	[NonSerialized]
	static int COMPANION_STATE_CLOSE_TO_PLAYER_LAST = 6;
	
	/// <summary>
	/// Inclusive integer range used by IsAFreeState; SetState clears workingWithPlayer when
	/// entering a state in this range and sets it otherwise.
	/// </summary>
	[NonSerialized]
	static int COMPANION_STATE_FREE_FIRST = 14;
	
	[NonSerialized]
	static int COMPANION_STATE_FREE_LAST = 15;
	
	/// <summary>
	/// Set by FreeStop or StopWorkingWithPlayer when SetState cannot run yet; Initialize reads it,
	/// clears workingWithPlayer and resets the flag.
	/// </summary>
	private bool needSetIdle;

	public Companion components;

	public Texture portraitImage;

	/// <summary>
	/// Kept in step with state by SetState: false in free states, true in every other state except
	/// START.
	/// </summary>
	public bool workingWithPlayer;

	/// <summary>
	/// LateUpdate compares this with previousMode each frame to speak the mode-change lines;
	/// SetStateFromCurrentMode branches on it.
	/// </summary>
	public CompanionMode currentMode;

	public GameObject respawnParticlesPos;

	public int chancesToDoCriticalDamage;

	public string idleAnim;

	public string moveAnim;

	public string deathAnim;

	/// <summary>
	/// Consecutive entries into ATTACK_ENEMY_TARGET step through this array in order and wrap to
	/// the start.
	/// </summary>
	public string[] attackAnims;

	/// <summary>
	/// Once the current attack animation's time passes this value, Attack sends damage, at most
	/// once per swing.
	/// </summary>
	public float hitAnimationsTimeToDamage;

	public RangeFloat timeToTalkWhenResting;

	public TalkOnAirSystem talkWhenResting;

	public TalkOnAirSystem talkWhenPassiveModeTurnsOn;

	public TalkOnAirSystem talkWhenAggressiveModeTurnsOn;

	public TalkOnAirSystem talkWhenAttack;

	public TalkOnAirSystem talkWhenBeingHurt;

	public TalkOnAirSystem talkWhenDie;

	public TalkOnAirSystem talkWhenRespawn;

	public GameObject[] teleportDesapparitionPSPrefabs;

	public GameObject[] teleportApparitionPSPrefabs;

	public GameObject[] deadDisapparationPSPrefabs;

	public int maxGotoPlacesQuantity;

	public float targetDistanceToCalculateNextPlace;

	/// <summary>
	/// Upper speed given by CalculateNewMoveSpeed when the companion lags the whole queue behind;
	/// stored as an int.
	/// </summary>
	public int maxSpeedToGetBackClose;

	/// <summary>
	/// Width in degrees of the arc behind the player that GetWanderPos picks from.
	/// </summary>
	public float wanderingRandomArcSizeFromPlayer;

	/// <summary>
	/// Applied as origin move speed on entering CLOSE_TO_PLAYER_WANDERING_ON; SetState restores
	/// originalSpeed on leaving that state.
	/// </summary>
	public float wanderSpeed;

	/// <summary>
	/// Each RangeFloat yields a fresh random duration through GetRandomVal whenever the matching
	/// state is entered.
	/// </summary>
	public RangeFloat timeResting;

	public RangeFloat timeToTeleportWhenFarFromPlayer;

	public RangeFloat timeCloseFromFarToGroup;

	public RangeFloat timeToRegroupWhenPlayerMoves;

	public RangeFloat timeTryingToAttackEnemy;

	public RangeFloat timeAttackFrustration;

	public RangeFloat timeDeadCorpseToDissapear;

	public RangeFloat timeDeadDissapearedToRespawn;

	public RangeFloat timeWanderingOff;

	public CompanionSide side;

	public bool DEBUG_NEW_PLACE;

	/// <summary>
	/// When true, SetState returns at once and LateUpdate runs only UpdateDebugParticleSystem after
	/// the START step.
	/// </summary>
	public bool DEBUG_TELEPORT_PART_SYS;

	private EntityMain entityMain;

	private Transform character;

	private ParticleEmitter particlesMove;

	public CompanionState state;

	private CompanionMode previousMode;

	private GameObject playerReference;

	/// <summary>
	/// Shared timer for the current state: SetState entry branches reset stateTime and pick
	/// stateTimeEnd, and UpdateStateTime advances it.
	/// </summary>
	private float stateTime;

	private float stateTimeEnd;

	private float restingTimeToTalk;

	private float restingTimeToTalkEnd;

	/// <summary>
	/// Grows while the companion is stuck or outside the player's attack area and triggers a
	/// teleport on reaching timeToTeleportWhenFarFromPlayerCurrent.
	/// </summary>
	private float followPlayerTimeFar;

	private float followPlayerTimeInCloseArea;

	private float timeCloseFromFarToGroupCurrent;

	private float timeToTeleportWhenFarFromPlayerCurrent;

	/// <summary>
	/// Path of recorded player positions (boxed Vector3 values) that FOLLOW_PLAYER walks along in
	/// order.
	/// </summary>
	private UnityScript.Lang.Array gotoPlaces;

	/// <summary>
	/// Slot of the place being walked to; gotoPlaceIndexNext counts filled slots and
	/// gotoPlaceIndexCurrentNew is the slot last written.
	/// </summary>
	private int gotoPlaceIndexCurrent;

	private int gotoPlaceIndexNext;

	private int gotoPlaceIndexCurrentNew;

	private float gotoPlaceTimeCurrent;

	/// <summary>
	/// Last queued place, or the companion's own position when heading straight to the player;
	/// compared with the player's position to decide when to queue another place.
	/// </summary>
	private Vector3 previousPlacePos;

	/// <summary>
	/// Set by Turn, and overwritten with the player's facing by some SetState branches and by
	/// FOLLOW_PLAYER each frame; PlayerHasMoved compares against it.
	/// </summary>
	private float angleLooking;

	/// <summary>
	/// True once the current swing has sent its damage; reset on every ATTACK_ENEMY_TARGET entry.
	/// </summary>
	private bool tempHitImpacts;

	private int currentAnimHitIndex;

	private float playerAngleLookingPrevWhenClose;

	/// <summary>
	/// Snapshot of the player's position that PlayerHasMoved compares with the player's current
	/// position.
	/// </summary>
	private Vector3 playerPosPrevWhenClose;

	/// <summary>
	/// Emitter instances built in Initialize, one per prefab, fired by explicit Emit calls.
	/// </summary>
	private Transform[] teleportDesapparitionPS;

	private Transform[] teleportApparitionPS;

	private Transform[] deadDisapparationPS;

	private GameObject enemyTarget;

	/// <summary>
	/// Shock seen on the previous frame; a change re-evaluates the state.
	/// </summary>
	private ShockOn prevShock;

	/// <summary>
	/// Life from the previous frame truncated to int; a drop below it triggers the hurt line.
	/// </summary>
	private int prevHealth;

	private float debugTime;

	private bool debugGotoRight;

	/// <summary>
	/// Origin move speed captured in StartInUpdate; base value for CalculateNewMoveSpeed and
	/// restored after wandering.
	/// </summary>
	private float originalSpeed;

	/// <summary>
	/// Set by UpdateAnimatorMeshes; LateUpdate consumes it on its next non-START frame.
	/// </summary>
	private bool hasToUpdateAnimatorMeshes;

	/// <summary>
	/// Clears needSetIdle, dropping any pending deferred stop.
	/// </summary>
	public virtual void CompanionBehaviour()
	{
		needSetIdle = false;
	}
	
	/// <summary>
	/// Default field values; Unity applies serialized scene or prefab values after construction and
	/// those override these.
	/// </summary>
	public CompanionMain()
	{
		float num = 15f;
		chancesToDoCriticalDamage = 10;
		idleAnim = "idle";
		moveAnim = "run";
		deathAnim = "death";
		hitAnimationsTimeToDamage = 0.55f;
		maxGotoPlacesQuantity = 4;
		targetDistanceToCalculateNextPlace = 1f;
		maxSpeedToGetBackClose = (int)num;
		wanderingRandomArcSizeFromPlayer = 180f;
		wanderSpeed = 3.75f;
		debugTime = 0.9f;
	}

	public virtual void Start()
	{
		// Initialize runs before the companion is added to CompanionManager.
		Initialize();
		CompanionManager.addCompanion(this);
	}
	
	public virtual void Initialize()
	{
		entityMain = (EntityMain)GetComponent(typeof(EntityMain));
		gotoPlaces = new UnityScript.Lang.Array(maxGotoPlacesQuantity);
		// Requires the children EntityCommonAtts/Character/MoveParticles and
		// SpecificParticleSystems; Transform.Find returns null when a path is missing, so the next
		// access would throw.
		Transform commonAtts = this.transform.Find("EntityCommonAtts");
		character = commonAtts.transform.Find("Character");
		particlesMove = (ParticleEmitter)character.Find("MoveParticles").GetComponent(typeof(ParticleEmitter));
		Transform particleSystems = this.transform.Find("SpecificParticleSystems");
		teleportDesapparitionPS = new Transform[teleportDesapparitionPSPrefabs.Length];
		int i = 0;
		GameObject particles;
		// Each prefab is instantiated, parented under its anchor child and placed there, then set
		// not to emit so it only bursts through explicit Emit calls in Teleport, the corpse step
		// and the debug loop.
		for (; i < teleportDesapparitionPS.Length; i++)
		{
			particles = (GameObject)Instantiate(teleportDesapparitionPSPrefabs[i], this.transform.position, this.transform.rotation);
			teleportDesapparitionPS[i] = particles.transform;
			teleportDesapparitionPS[i].parent = particleSystems.Find("TeleportDesapparition");
			teleportDesapparitionPS[i].position = particleSystems.Find("TeleportDesapparition").position;
			((ParticleEmitter)teleportDesapparitionPS[i].GetComponent(typeof(ParticleEmitter))).emit = false;
		}
		teleportApparitionPS = new Transform[teleportApparitionPSPrefabs.Length];
		i = 0;
		for (; i < teleportApparitionPS.Length; i++)
		{
			particles = (GameObject)Instantiate(teleportApparitionPSPrefabs[i], this.transform.position, this.transform.rotation);
			teleportApparitionPS[i] = particles.transform;
			teleportApparitionPS[i].parent = particleSystems.Find("TeleportApparition");
			teleportApparitionPS[i].position = particleSystems.Find("TeleportApparition").position;
			((ParticleEmitter)teleportApparitionPS[i].GetComponent(typeof(ParticleEmitter))).emit = false;
		}
		deadDisapparationPS = new Transform[deadDisapparationPSPrefabs.Length];
		i = 0;
		for (; i < deadDisapparationPS.Length; i++)
		{
			particles = (GameObject)Instantiate(deadDisapparationPSPrefabs[i], this.transform.position, this.transform.rotation);
			deadDisapparationPS[i] = particles.transform;
			deadDisapparationPS[i].parent = particleSystems.Find("DeadDisapparation");
			deadDisapparationPS[i].position = particleSystems.Find("DeadDisapparation").position;
			((ParticleEmitter)deadDisapparationPS[i].GetComponent(typeof(ParticleEmitter))).emit = false;
		}
		// Applies a stop requested before EntityMain existed.
		if (needSetIdle)
		{
			workingWithPlayer = false;
			needSetIdle = false;
		}
		// Matching previousMode here keeps the first frame from speaking a mode-change line.
		previousMode = currentMode;
		talkWhenResting.Start();
		talkWhenAttack.Start();
		talkWhenBeingHurt.Start();
		talkWhenDie.Start();
		talkWhenRespawn.Start();
		restingTimeToTalk = 0;
		restingTimeToTalkEnd = timeToTalkWhenResting.GetRandomVal();
		prevShock = ShockOn.NONE;
		UpdateAnimatorMeshes();
		// Companion level catch-up: with companion level 2 and player level 5, IncreaseAtts(3,
		// false) raises it to 5 without level-up feedback.
		components.Initialize(components.inventory.weapon);
		GameObject playerObject = PlayerController.getPlayer();
		if (playerObject != null)
		{
			PlayerController playerController = (PlayerController)playerObject.GetComponent(typeof(PlayerController));
			if (playerController != null)
			{
				int level = playerController.components.level;
				if (components.level < level)
				{
					IncreaseAtts(level - components.level, false);
				}
			}
		}
		// START only stops the move particles and records the state; the real start is deferred to
		// the next LateUpdate through StartInUpdate.
		SetState(CompanionState.START);
	}
	
	/// <summary>
	/// Awake keeps the object across scene loads, so each newly loaded scene places it again
	/// through Teleport without the disappearance burst.
	/// </summary>
	public virtual void OnLevelWasLoaded()
	{
		Teleport(false);
	}
	
	public virtual void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// Only raises a flag; the next LateUpdate re-equips the default mesh and the weapon mesh.
	/// </summary>
	public virtual void UpdateAnimatorMeshes()
	{
		hasToUpdateAnimatorMeshes = true;
	}
	
	public virtual void AddToManager()
	{
		((EntityManager)((Component)EntityManager.getManager()).GetComponent(typeof(EntityManager))).AddCompanion(gameObject);
	}
	
	/// <summary>
	/// Teleport already sets a state; the SetState below replaces it with one derived from the
	/// mode, or FREE_IDLE.
	/// </summary>
	public virtual void StartInUpdate()
	{
		originalSpeed = components.GetOriginStats().move.speed;
		prevHealth = (int)components.GetFinalLife();
		AddToManager();
		Teleport(false);
		if (workingWithPlayer)
		{
			SetStateFromCurrentMode();
		}
		else
		{
			SetState(CompanionState.FREE_IDLE);
		}
	}
	
	/// <summary>
	/// Runs the entry work for newState, keeps workingWithPlayer consistent with it and stores it
	/// last, so entry branches can still read the old state.
	/// </summary>
	public virtual void SetState(CompanionState newState)
	{
		if (DEBUG_TELEPORT_PART_SYS)
		{
			return;
		}
		if (newState == CompanionState.START)
		{
			particlesMove.emit = false;
		}
		else
		{
			if (IsAFreeState(newState))
			{
				if (workingWithPlayer)
				{
					workingWithPlayer = false;
				}
			}
			else if (!workingWithPlayer)
			{
				workingWithPlayer = true;
			}
			// Checks the old state: leaving wandering-on restores the normal speed. Re-entering
			// wandering-on restores it too, and the WANDERING_ON branch then sets wanderSpeed
			// again.
			if (state == CompanionState.CLOSE_TO_PLAYER_WANDERING_ON)
			{
				components.SetOriginMoveSpeed(originalSpeed);
			}
			CompanionState companionState = newState;
			if (companionState == CompanionState.WAIT)
			{
				stateTime = 0;
				PlayAnim(idleAnim);
				stateTimeEnd = timeResting.GetRandomVal();
				particlesMove.emit = false;
			}
			else if (companionState == CompanionState.CLOSE_TO_PLAYER_GROUP_WAIT)
			{
				// Snapshots the player's position and facing so PlayerHasMoved can detect the
				// player moving while the companion waits.
				PlayAnim(idleAnim);
				playerPosPrevWhenClose = playerReference.transform.position;
				angleLooking = ((EntityMain)playerReference.GetComponent(typeof(EntityMain))).GetAngleLooking();
				stateTime = 0;
				stateTimeEnd = timeToRegroupWhenPlayerMoves.GetRandomVal();
				particlesMove.emit = false;
			}
			else if (companionState == CompanionState.CLOSE_TO_PLAYER_GROUP)
			{
				Group();
				PlayAnim(moveAnim);
				particlesMove.emit = true;
			}
			else if (companionState == CompanionState.CLOSE_TO_PLAYER_WANDERING_OFF)
			{
				// Stops, faces the same way as the player and snapshots the player so that
				// LateUpdate can leave this state when the player moves.
				entityMain.StopGoto();
				TurnLikePlayer();
				PlayAnim(idleAnim);
				playerPosPrevWhenClose = playerReference.transform.position;
				playerAngleLookingPrevWhenClose = ((EntityMain)playerReference.GetComponent(typeof(EntityMain))).GetAngleLooking();
				stateTime = 0;
				stateTimeEnd = timeWanderingOff.GetRandomVal();
				particlesMove.emit = false;
			}
			else if (companionState == CompanionState.CLOSE_TO_PLAYER_WANDERING_ON)
			{
				Wander();
				PlayAnim(moveAnim);
				components.SetOriginMoveSpeed(wanderSpeed);
				particlesMove.emit = true;
			}
			else if (companionState == CompanionState.FOLLOW_PLAYER)
			{
				// With an empty or null queue the companion heads straight to the player;
				// otherwise the queue is restarted from slot 0 with the player's current position.
				if (GotoPlaceDirectly())
				{
					gotoPlaceIndexCurrentNew = 0;
				}
				else
				{
					ResetGotoPlaceCircuit();
					CalculateNewCircuit();
				}
				CalculateNewMoveSpeed();
				stateTime = 0;
				followPlayerTimeFar = 0;
				followPlayerTimeInCloseArea = 0;
				timeCloseFromFarToGroupCurrent = timeCloseFromFarToGroup.GetRandomVal();
				timeToTeleportWhenFarFromPlayerCurrent = timeToTeleportWhenFarFromPlayer.GetRandomVal();
				playerPosPrevWhenClose = playerReference.transform.position;
				angleLooking = ((EntityMain)playerReference.GetComponent(typeof(EntityMain))).GetAngleLooking();
				GotoPlace();
				gotoPlaceTimeCurrent = 0;
				PlayAnim(moveAnim);
				particlesMove.emit = true;
			}
			else if (companionState == CompanionState.GO_TO_ENEMY_TARGET)
			{
				// Expects enemyTarget to be set; SetStateFromTargetEnemy enters this state only
				// with a non-null target.
				TurnFromPos(enemyTarget.transform.position.x, enemyTarget.transform.position.z);
				entityMain.GotoPlace(enemyTarget.transform.position.x, enemyTarget.transform.position.z);
				PlayAnim(moveAnim);
				stateTime = 0;
				stateTimeEnd = timeTryingToAttackEnemy.GetRandomVal();
				particlesMove.emit = true;
			}
			else if (companionState == CompanionState.ATTACK_ENEMY_TARGET)
			{
				entityMain.StopGoto();
				tempHitImpacts = false;
				// First entry starts at animation 0; re-entry while already attacking advances it.
				// With three animations successive swings play 0, 1, 2, 0.
				if (state != CompanionState.ATTACK_ENEMY_TARGET)
				{
					currentAnimHitIndex = 0;
				}
				else
				{
					currentAnimHitIndex++;
					if (currentAnimHitIndex >= attackAnims.Length)
					{
						currentAnimHitIndex = 0;
					}
				}
				// Forced so the animation restarts even when the same one is already playing.
				PlayAnim(((string)attackAnims[currentAnimHitIndex]), true);
				TurnFromPos(enemyTarget.transform.position.x, enemyTarget.transform.position.z);
				particlesMove.emit = false;
				talkWhenAttack.CheckAndTalk(gameObject);
			}
			else if (companionState == CompanionState.ATTACK_FRUSTRATION)
			{
				entityMain.StopGoto();
				PlayAnim(idleAnim);
				stateTime = 0;
				stateTimeEnd = timeAttackFrustration.GetRandomVal();
				timeToTeleportWhenFarFromPlayerCurrent = timeToTeleportWhenFarFromPlayer.GetRandomVal();
				particlesMove.emit = false;
			}
			else if (companionState == CompanionState.DYING)
			{
				entityMain.StopGoto();
				PlayAnim(deathAnim);
				// Collision checks are turned off for the corpse and turned back on in Respawn.
				entityMain.TurnOffCollisionCheck();
				particlesMove.emit = false;
				talkWhenDie.CheckAndTalk(gameObject);
			}
			else if (companionState == CompanionState.DEAD_WAITING_TO_DISSAPEAR)
			{
				stateTime = 0;
				stateTimeEnd = timeDeadCorpseToDissapear.GetRandomVal();
			}
			else if (companionState == CompanionState.DISSAPEAR_WAITING_TO_RESPAWN)
			{
				stateTime = 0;
				stateTimeEnd = timeDeadDissapearedToRespawn.GetRandomVal();
				// The animator stays off until Respawn reactivates it.
				entityMain.DeactivateAnimator();
			}
			else if (companionState == CompanionState.FREE_IDLE)
			{
				entityMain.StopGoto();
				PlayAnim(idleAnim);
				particlesMove.emit = false;
			}
			else if (companionState == CompanionState.FREE_GOTO_PLACE)
			{
				PlayAnim(moveAnim);
				particlesMove.emit = true;
			}
			else
			{
				particlesMove.emit = false;
			}
		}
		// Assigned after the entry work so branches above can compare with the previous state.
		state = newState;
	}
	
	public virtual void ResetState()
	{
		// Re-runs the current state's entry work, picking new timers and targets.
		SetState(state);
	}
	
	public virtual CompanionState GetState()
	{
		return state;
	}
	
	/// <summary>
	/// Alternates: WANDERING_OFF goes to WANDERING_ON, and any other state goes to WANDERING_OFF.
	/// </summary>
	public virtual void SetRandomWanderState()
	{
		if (state == CompanionState.CLOSE_TO_PLAYER_WANDERING_OFF)
		{
			SetState(CompanionState.CLOSE_TO_PLAYER_WANDERING_ON);
		}
		else
		{
			SetState(CompanionState.CLOSE_TO_PLAYER_WANDERING_OFF);
		}
	}
	
	public virtual void SetStateFromCurrentMode()
	{
		CompanionMode companionMode = currentMode;
		if (companionMode == CompanionMode.Passive)
		{
			SetStateFromCloseEntityDistance();
		}
		else if (companionMode == CompanionMode.Aggressive)
		{
			SetStateFromCloseEnemies(GetClosestEnemy());
		}
		else
		{
			// Any other mode only prints a warning and leaves the state unchanged.
			print(RuntimeServices.op_Addition(RuntimeServices.op_Addition("WARNING!!! Unknow companion mode assigned (", currentMode), ")"));
		}
	}
	
	/// <summary>
	/// The integers are cast straight to CompanionState, so they depend on the enum's numeric
	/// values; the default close value equals COMPANION_STATE_CLOSE_TO_PLAYER_FIRST.
	/// </summary>
	public virtual void SetStateFromCloseEntityDistance()
	{
		SetStateFromCloseEntityDistance(2, 7);
	}
	
	public virtual void SetStateFromCloseEntityDistance(int stateWhenClose)
	{
		SetStateFromCloseEntityDistance(stateWhenClose, 7);
	}
	
	public virtual void SetStateFromCloseEntityDistance(int stateWhenClose, int stateWhenFar)
	{
		if (entityMain.IsInCloseEntityArea(playerReference))
		{
			SetState((CompanionState)stateWhenClose);
		}
		else
		{
			SetState((CompanionState)stateWhenFar);
		}
	}
	
	public virtual void SetStateFromCloseEnemies(GameObject enemyToAttack)
	{
		// With no enemy the target is cleared and the state falls back to the distance-based
		// choice.
		if (enemyToAttack == null)
		{
			ResetTargetEnemy();
			SetStateFromCloseEntityDistance();
		}
		else
		{
			SetTargetEnemy(enemyToAttack);
			SetStateFromTargetEnemy();
		}
	}
	
	public virtual void ResetTargetEnemy()
	{
		SetTargetEnemy(null);
	}
	
	public virtual void SetTargetEnemy(GameObject enemy)
	{
		enemyTarget = enemy;
	}
	
	public virtual void SetStateFromTargetEnemy()
	{
		// Attackable targets are hit at once; a null target falls back to distance; any other
		// target is chased.
		if (CanAttackEnemyTarget(enemyTarget))
		{
			SetState(CompanionState.ATTACK_ENEMY_TARGET);
		}
		else if (enemyTarget == null)
		{
			ResetTargetEnemy();
			SetStateFromCloseEntityDistance();
		}
		else
		{
			SetState(CompanionState.GO_TO_ENEMY_TARGET);
		}
	}
	
	public virtual bool CanAttackEnemyTarget(GameObject enemyToAttack)
	{
		// True only for a non-null target whose EntityMain reports it alive and whose body
		// overlaps this companion's attack area.
		return ((enemyToAttack != null) ? ((EntityMain)enemyToAttack.GetComponent(typeof(EntityMain))).IsAlive() ? (entityMain.AttackAreaCollidesWithEntity(enemyToAttack) ? true : false) : false : false) != false;
	}
	
	public virtual GameObject GetClosestEnemy()
	{
		// Searches around the player, not the companion, using the player's companions-attack
		// radius; returns null when there is no player reference.
		return (!(playerReference == null)) ? entityMain.GetClosestEnemyInArea(playerReference.transform.position, ((EntityMain)playerReference.GetComponent(typeof(EntityMain))).GetCompanionsAttackAreaRadius()) : null;
	}
	
	/// <summary>
	/// Returns true only when an enemy was found and the state was changed to chase or attack it.
	/// </summary>
	public virtual bool GotoToEnemyIfThereIsOne()
	{
		GameObject closestEnemy = GetClosestEnemy();
		int result;
		if (closestEnemy != null)
		{
			SetStateFromCloseEnemies(closestEnemy);
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}
	
	public virtual void LateUpdate()
	{
		// The first frame after Initialize finishes startup and does nothing else.
		if (state == CompanionState.START)
		{
			StartInUpdate();
		}
		else
		{
			// Deferred mesh refresh: every lookup is null-checked, so a missing animator or
			// equiper skips the refresh and the flag is still cleared.
			if (hasToUpdateAnimatorMeshes)
			{
				hasToUpdateAnimatorMeshes = false;
				CharacterAnimator characterAnimator = (CharacterAnimator)gameObject.GetComponentInChildren(typeof(CharacterAnimator));
				if (characterAnimator != null)
				{
					Transform animator = characterAnimator.getAnimator();
					if (animator != null)
					{
						CharacterEquiper characterEquiper = (CharacterEquiper)animator.GetComponentInChildren(typeof(CharacterEquiper));
						if (characterEquiper != null)
						{
							characterEquiper.setDefault();
							characterEquiper.setWeapon(components.inventory.weapon.meshID);
						}
					}
				}
			}
			if (DEBUG_TELEPORT_PART_SYS)
			{
				UpdateDebugParticleSystem();
			}
			else
			{
				// The three death states consume the whole frame through this flag.
				bool flag = false;
				CompanionState companionState = state;
				if (companionState == CompanionState.DYING)
				{
					// Waits for the death animation to finish before starting the corpse timer.
					if (!entityMain.CurrentAnimIsPlaying())
					{
						SetState(CompanionState.DEAD_WAITING_TO_DISSAPEAR);
					}
					flag = true;
				}
				else if (companionState == CompanionState.DEAD_WAITING_TO_DISSAPEAR)
				{
					if (UpdateStateTime())
					{
						// Moves each corpse emitter to the DEAD_CORPSE_DISSAPARITION reference and
						// bursts a count drawn between minEmission and maxEmission + 1, truncated
						// to int.
						Vector3 position = entityMain.GetCharacterReference(CharacterRefference.DEAD_CORPSE_DISSAPARITION).position;
						for (int i = 0; i < deadDisapparationPS.Length; i++)
						{
							deadDisapparationPS[i].transform.position = position;
							((ParticleEmitter)deadDisapparationPS[i].GetComponent(typeof(ParticleEmitter))).Emit((int)UnityEngine.Random.Range(((ParticleEmitter)deadDisapparationPS[i].GetComponent(typeof(ParticleEmitter))).minEmission, ((ParticleEmitter)deadDisapparationPS[i].GetComponent(typeof(ParticleEmitter))).maxEmission + 1));
						}
						SetState(CompanionState.DISSAPEAR_WAITING_TO_RESPAWN);
					}
					flag = true;
				}
				else if (companionState == CompanionState.DISSAPEAR_WAITING_TO_RESPAWN)
				{
					// UpdateStateTime is last in the chain, so the respawn timer only advances
					// while the player exists and is alive.
					if (playerReference && (EntityMain)playerReference.GetComponent(typeof(EntityMain)) && ((EntityMain)playerReference.GetComponent(typeof(EntityMain))).IsAlive() && UpdateStateTime())
					{
						Respawn();
					}
					flag = true;
				}
				if (flag)
				{
					return;
				}
				// A dead player kills the companion, which then enters DYING below.
				if (components.IsAlive() && ((EntityMain)playerReference.GetComponent(typeof(EntityMain))).IsDead())
				{
					components.Kill();
				}
				if (components.IsDead())
				{
					SetState(CompanionState.DYING);
					return;
				}
				// A working companion left in a free state is returned to a mode-driven state; a
				// companion not working is forced into a free state and skips the rest of the
				// frame.
				if (workingWithPlayer)
				{
					if (IsAFreeState(state))
					{
						SetStateFromCurrentMode();
						return;
					}
				}
				else
				{
					if (!IsAFreeState(state))
					{
						SetState(CompanionState.FREE_IDLE);
					}
					return;
				}
				// Life is compared with the value from the previous frame; the stored value is
				// truncated to int, so small fractional losses may not count.
				if (prevHealth > components.GetFinalLife())
				{
					talkWhenBeingHurt.CheckAndTalk(gameObject);
				}
				prevHealth = (int)components.GetFinalLife();
				components.Update();
				ShockOn currentShock = components.GetCurrentShock();
				// On a change, the end of a shock re-derives the state and the start of a shock
				// stops the move particles.
				if (prevShock != currentShock)
				{
					if (currentShock == ShockOn.NONE)
					{
						if (workingWithPlayer)
						{
							SetStateFromCurrentMode();
						}
						else
						{
							SetState(CompanionState.FREE_IDLE);
						}
					}
					else
					{
						particlesMove.emit = false;
					}
					prevShock = currentShock;
				}
				// Any shock other than KNOCKBACK cancels movement along an angle.
				if (currentShock != ShockOn.KNOCKBACK && entityMain.IsMovingInAngle())
				{
					entityMain.StopGotoAngle();
				}
				// While a shock other than SPEED_CHANGE is active, no further behaviour runs this
				// frame.
				if (prevShock != ShockOn.NONE && prevShock != ShockOn.SPEED_CHANGE)
				{
					return;
				}
				if (currentMode != previousMode)
				{
					if (currentMode == CompanionMode.Passive)
					{
						talkWhenPassiveModeTurnsOn.CheckAndTalk(gameObject);
					}
					else
					{
						talkWhenAggressiveModeTurnsOn.CheckAndTalk(gameObject);
					}
				}
				previousMode = currentMode;
				// Close-to-player states accumulate time toward the next resting line, which picks
				// a new random delay each time it fires.
				if ((int)state >= COMPANION_STATE_CLOSE_TO_PLAYER_FIRST && (int)state <= COMPANION_STATE_CLOSE_TO_PLAYER_LAST)
				{
					restingTimeToTalk += Time.deltaTime;
					if (restingTimeToTalk >= restingTimeToTalkEnd)
					{
						talkWhenResting.CheckAndTalk(gameObject);
						restingTimeToTalk = 0;
						restingTimeToTalkEnd = timeToTalkWhenResting.GetRandomVal();
					}
					flag = false;
					CompanionState currentState = state;
					if (currentState == CompanionState.CLOSE_TO_PLAYER_GROUP_WAIT)
					{
						// When the group wait ends, 3 is cast to a CompanionState and used when
						// the companion is close; the default far state is used otherwise.
						if (UpdateStateTime())
						{
							SetStateFromCloseEntityDistance(3);
						}
					}
					else if (currentState == CompanionState.CLOSE_TO_PLAYER_GROUP)
					{
						// Leaving the close area starts following; in aggressive mode a found
						// enemy takes priority; arrival at the group spot starts the wander
						// toggle.
						if (!entityMain.IsInCloseEntityArea(playerReference))
						{
							SetState(CompanionState.FOLLOW_PLAYER);
							flag = true;
						}
						else if (!(currentMode == CompanionMode.Aggressive && GotoToEnemyIfThereIsOne()) && !entityMain.IsMoving())
						{
							SetRandomWanderState();
							flag = true;
						}
					}
					if (flag)
					{
						return;
					}
				}
				if (CurrentStateIsWandering())
				{
					// Wandering outside the player's companions-attack area switches to WAIT.
					if (!entityMain.IsInCompanionsAttackArea(playerReference))
					{
						SetState(CompanionState.WAIT);
					}
					else
					{
						if (currentMode == CompanionMode.Aggressive && GotoToEnemyIfThereIsOne())
						{
							return;
						}
						if (state == CompanionState.CLOSE_TO_PLAYER_WANDERING_OFF)
						{
							// While standing, a player move re-derives the state and an expired
							// timer starts wandering. Otherwise the snapshot is refreshed, so
							// later checks only see movement since this frame.
							if (PlayerHasMoved())
							{
								SetStateFromCurrentMode();
							}
							else if (UpdateStateTime())
							{
								SetState(CompanionState.CLOSE_TO_PLAYER_WANDERING_ON);
							}
							else
							{
								playerPosPrevWhenClose = playerReference.transform.position;
								playerAngleLookingPrevWhenClose = ((EntityMain)playerReference.GetComponent(typeof(EntityMain))).GetAngleLooking();
							}
						}
						else if (!entityMain.IsMoving())
						{
							SetRandomWanderState();
						}
					}
				}
				else
				{
					CompanionState currentState = state;
					if (currentState == CompanionState.WAIT)
					{
						if (UpdateStateTime())
						{
							SetStateFromCurrentMode();
						}
					}
					else if (currentState == CompanionState.FOLLOW_PLAYER)
					{
						// Near the player, a player who keeps moving lets time build up toward
						// WAIT; a player who has stopped re-derives the state immediately.
						if (entityMain.IsInCloseEntityArea(playerReference))
						{
							if (PlayerHasMoved())
							{
								followPlayerTimeInCloseArea += Time.deltaTime;
								if (followPlayerTimeInCloseArea >= timeCloseFromFarToGroupCurrent)
								{
									SetState(CompanionState.WAIT);
								}
							}
							else
							{
								SetStateFromCurrentMode();
								return;
							}
						}
						else if (followPlayerTimeInCloseArea != 0)
						{
							followPlayerTimeInCloseArea = 0;
						}
						// The stuck timer grows while stuck and decays when free. With a 3 s
						// threshold, 2 s stuck then 1 s free leaves 1 s, so a teleport needs 2
						// more stuck seconds.
						if (entityMain.IsStucking())
						{
							followPlayerTimeFar += Time.deltaTime;
							if (followPlayerTimeFar >= timeToTeleportWhenFarFromPlayerCurrent)
							{
								Teleport(true);
								return;
							}
						}
						else if (followPlayerTimeFar > 0)
						{
							followPlayerTimeFar -= Time.deltaTime;
							if (followPlayerTimeFar < 0)
							{
								followPlayerTimeFar = 0;
							}
						}
						playerPosPrevWhenClose = playerReference.transform.position;
						angleLooking = ((EntityMain)playerReference.GetComponent(typeof(EntityMain))).GetAngleLooking();
						// When CheckDistance2 fails for the last queued place and the player's
						// position with targetDistanceToCalculateNextPlace as the limit, a new
						// place is queued; with no queue the companion retargets the player
						// directly.
						if (!SymeriaUtils.CheckDistance2(previousPlacePos.x, previousPlacePos.z, playerReference.transform.position.x, playerReference.transform.position.z, targetDistanceToCalculateNextPlace))
						{
							if (GotoPlaceDirectly())
							{
								GotoPlace();
								return;
							}
							gotoPlaceTimeCurrent = 0;
							CalculateNewCircuit();
						}
						// On arrival the speed is recomputed from how far behind in the queue the
						// companion is, and the next place is targeted.
						if (!entityMain.IsMoving())
						{
							CalculateNewMoveSpeed();
							GotoPlace();
						}
					}
					else if (currentState == CompanionState.GO_TO_ENEMY_TARGET)
					{
						// The chase gives up when the companion leaves the player's area, attacks
						// once in reach, and turns to frustration when the timer runs out;
						// otherwise it re-aims each frame.
						if (!entityMain.IsInCompanionsAttackArea(playerReference))
						{
							SetState(CompanionState.FOLLOW_PLAYER);
						}
						else if (CanAttackEnemyTarget(enemyTarget))
						{
							SetState(CompanionState.ATTACK_ENEMY_TARGET);
						}
						else if (UpdateStateTime())
						{
							SetState(CompanionState.ATTACK_FRUSTRATION);
						}
						else
						{
							TurnFromPos(enemyTarget.transform.position.x, enemyTarget.transform.position.z);
							entityMain.GotoPlace(enemyTarget.transform.position.x, enemyTarget.transform.position.z);
						}
					}
					else if (currentState == CompanionState.ATTACK_ENEMY_TARGET)
					{
						// Damage is sent once per swing, at the point set by
						// hitAnimationsTimeToDamage.
						if (!tempHitImpacts && entityMain.GetCurrentAnimTime() > hitAnimationsTimeToDamage)
						{
							Attack();
							tempHitImpacts = true;
						}
						if (!entityMain.CurrentAnimIsPlaying())
						{
							// After the swing, re-deriving the state in aggressive mode can
							// re-enter attack and advance to the next animation.
							if (!entityMain.IsInCompanionsAttackArea(playerReference))
							{
								SetState(CompanionState.FOLLOW_PLAYER);
							}
							else
							{
								SetStateFromCurrentMode();
							}
						}
					}
					else if (currentState == CompanionState.ATTACK_FRUSTRATION)
					{
						// The far timer counts only while outside the player's area and teleports
						// on reaching its threshold; inside the area it resets.
						if (entityMain.IsInCompanionsAttackArea(playerReference))
						{
							if (followPlayerTimeFar != 0)
							{
								followPlayerTimeFar = 0;
							}
						}
						else
						{
							followPlayerTimeFar += Time.deltaTime;
							if (followPlayerTimeFar >= timeToTeleportWhenFarFromPlayerCurrent)
							{
								Teleport(true);
								return;
							}
						}
						if (CanAttackEnemyTarget(enemyTarget))
						{
							SetState(CompanionState.ATTACK_ENEMY_TARGET);
						}
						else if (UpdateStateTime())
						{
							SetStateFromCurrentMode();
						}
					}
				}
			}
		}
	}
	
	public virtual bool CurrentStateIsWandering()
	{
		bool result = state == CompanionState.CLOSE_TO_PLAYER_WANDERING_OFF;
		if (!result)
		{
			result = state == CompanionState.CLOSE_TO_PLAYER_WANDERING_ON;
		}
		return result;
	}
	
	public virtual bool UpdateStateTime()
	{
		return UpdateStateTime(stateTimeEnd);
	}
	
	/// <summary>
	/// Adds deltaTime until the end is reached, then keeps returning true without adding more. With
	/// an end of 1.5 and 0.5 s frames it first returns true on the third call.
	/// </summary>
	public virtual bool UpdateStateTime(float timeEnd)
	{
		bool result;
		if (stateTime >= timeEnd)
		{
			result = true;
		}
		else
		{
			stateTime += Time.deltaTime;
			result = stateTime >= timeEnd;
		}
		return result;
	}
	
	public virtual void ResetGotoPlaceCircuit()
	{
		// Only the indexes reset; old positions stay in the array until they are overwritten.
		gotoPlaceIndexCurrent = 0;
		gotoPlaceIndexNext = 0;
	}
	
	/// <summary>
	/// Picks the slot for the player's current position. Below capacity it uses gotoPlaceIndexNext
	/// and advances it. When full (say length 4, next 4), entries shift down one, the current index
	/// shifts with them, and slot 3 receives the new position.
	/// </summary>
	public virtual void CalculateNewCircuit()
	{
		if (gotoPlaceIndexNext < gotoPlaces.length)
		{
			gotoPlaceIndexCurrentNew = gotoPlaceIndexNext;
			gotoPlaceIndexNext++;
		}
		else
		{
			if (gotoPlaceIndexNext > gotoPlaces.length)
			{
				gotoPlaceIndexNext = gotoPlaces.length;
			}
			for (int i = 0; i < gotoPlaceIndexNext - 1; i++)
			{
				gotoPlaces[i] = gotoPlaces[i + 1];
			}
			if (gotoPlaceIndexCurrent > 0)
			{
				gotoPlaceIndexCurrent--;
			}
			gotoPlaceIndexCurrentNew = gotoPlaceIndexNext - 1;
		}
		gotoPlaces[gotoPlaceIndexCurrentNew] = playerReference.transform.position;
		previousPlacePos = (Vector3)gotoPlaces[gotoPlaceIndexCurrentNew];
		if (DEBUG_NEW_PLACE)
		{
			entityMain.DropText(RuntimeServices.op_Addition(string.Empty, gotoPlaceIndexCurrentNew), FeedbackTextType.DIALOGUE, (Vector3)RuntimeServices.InvokeBinaryOperator("op_Addition", gotoPlaces[gotoPlaceIndexCurrentNew], new Vector3(0, 1.5f, 0)), 2f, 10f, 0, 0.99215686f, 0.8862745f, 0.49019608f);
		}
	}
	
	public virtual void CalculateNewMoveSpeed()
	{
		// Interpolates between originalSpeed and maxSpeedToGetBackClose by the queued places still
		// ahead. With speeds 5 and 15 and length 4: three places ahead gives 5 + 10*3/3 = 15, and
		// one place ahead gives about 8.33.
		components.SetOriginMoveSpeed(originalSpeed + (maxSpeedToGetBackClose - originalSpeed) * (gotoPlaceIndexCurrentNew - gotoPlaceIndexCurrent) / (gotoPlaces.length - 1));
	}
	
	public virtual bool GotoPlaceDirectly()
	{
		// True for a null or empty queue, in which case the companion walks straight at the
		// player.
		bool result = RuntimeServices.EqualityOperator(gotoPlaces, null);
		if (!result)
		{
			result = gotoPlaces.length <= 0;
		}
		return result;
	}
	
	public virtual void GotoPlace()
	{
		if (GotoPlaceDirectly())
		{
			previousPlacePos = transform.position;
			entityMain.GotoPlace(playerReference.transform.position.x, playerReference.transform.position.z);
		}
		else
		{
			// Issues GotoPlace for successive queued places, advancing until EntityMain reports
			// movement, then faces that place and stops. At the last place with no movement, a new
			// place is queued first.
			while (gotoPlaceIndexCurrent < gotoPlaceIndexNext)
			{
				entityMain.GotoPlace(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(gotoPlaces[gotoPlaceIndexCurrent], "x")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(gotoPlaces[gotoPlaceIndexCurrent], "z")));
				if (gotoPlaceIndexCurrent < gotoPlaceIndexNext - 1)
				{
					gotoPlaceIndexCurrent++;
				}
				else if (!entityMain.IsMoving())
				{
					gotoPlaceTimeCurrent = 0;
					CalculateNewCircuit();
				}
				if (entityMain.IsMoving())
				{
					entityMain.TurnFromPos((Vector3)gotoPlaces[gotoPlaceIndexCurrent], false);
					break;
				}
			}
		}
	}
	
	public virtual void PlayAnim(string anim)
	{
		PlayAnim(anim, false);
	}
	
	public virtual void PlayAnim(string anim, bool forced)
	{
		// Skips restarting an animation that is already current unless forced.
		if (forced || !(entityMain.GetCurrentAnim() == anim))
		{
			entityMain.PlayAnim(anim, false);
		}
	}
	
	public virtual void SetPlayerReference(GameObject playerRef)
	{
		playerReference = playerRef;
	}
	
	public virtual void SetAngleLooking(float angle)
	{
		angleLooking = angle;
	}
	
	public virtual float GetAngleLooking()
	{
		return angleLooking;
	}
	
	public virtual void TurnFromPos(float posX, float posZ)
	{
		// Atan2(dx, dz) gives degrees where 0 faces +z and 90 faces +x; a target one unit along +x
		// yields 90.
		Turn(Mathf.Atan2(posX - transform.position.x, posZ - transform.position.z) * 180f / Mathf.PI);
	}
	
	public virtual void Turn(float angle)
	{
		// The angle is stored locally before EntityMain turns, so Attack and PlayerHasMoved read
		// the same value.
		SetAngleLooking(angle);
		entityMain.Turn(angle, false);
	}
	
	public virtual void TurnLikePlayer()
	{
		Turn(((EntityMain)playerReference.GetComponent(typeof(EntityMain))).GetAngleLooking());
	}
	
	public virtual void Group()
	{
		Vector3 groupPos = GetGroupPos();
		TurnFromPos(groupPos.x, groupPos.z);
		entityMain.GotoPlace(groupPos.x, groupPos.z);
	}
	
	/// <summary>
	/// Picks a spot around the player from the side's offset to the player's facing plus up to 45
	/// degrees either way. For a facing of 100, Right and +10: 200, wrapped to -160. Front, or any
	/// value not listed, adds no offset.
	/// </summary>
	public virtual Vector3 GetGroupPos()
	{
		float angle = ((EntityMain)playerReference.GetComponent(typeof(EntityMain))).GetAngleLooking();
		CompanionSide companionSide = side;
		if (companionSide == CompanionSide.RightFront)
		{
			angle += 45;
		}
		else if (companionSide == CompanionSide.Right)
		{
			angle += 90;
		}
		else if (companionSide == CompanionSide.RightBack)
		{
			angle += 135;
		}
		else if (companionSide == CompanionSide.Back)
		{
			angle += 180;
		}
		else if (companionSide == CompanionSide.LeftBack)
		{
			angle += 225;
		}
		else if (companionSide == CompanionSide.Left)
		{
			angle += 270;
		}
		else if (companionSide == CompanionSide.LeftFront)
		{
			angle += 315;
		}
		angle += UnityEngine.Random.Range(-45f, 45f);
		while (angle > 180)
		{
			angle -= 360;
		}
		angle = angle * Mathf.PI / 180f;
		// Distance falls between 25% and 87.5% of the player's close-entity radius, so the spot
		// stays inside that area.
		float d = UnityEngine.Random.Range(((EntityMain)playerReference.GetComponent(typeof(EntityMain))).GetCloseEntityAreaRadius() * 0.25f, ((EntityMain)playerReference.GetComponent(typeof(EntityMain))).GetCloseEntityAreaRadius() * 0.875f);
		Vector3 position = playerReference.transform.position;
		// Sine for x and cosine for z match TurnFromPos, where 0 degrees points along +z.
		position.x += Mathf.Sin(angle) * d;
		position.z += Mathf.Cos(angle) * d;
		return position;
	}
	
	public virtual void SetPosFromGroup()
	{
		Vector3 groupPos = GetGroupPos();
		Debug.Log(RuntimeServices.op_Addition("SetPosFromGroup(): ", groupPos));
		// The group spot is raised slightly and handed with the collision size to
		// AreaScript.getLocation, whose result becomes the new position.
		groupPos.y += 0.3f;
		transform.position = AreaScript.getLocation(groupPos, entityMain.GetCollisionAreaRadius(), entityMain.GetCollisionAreaHeight(), entityMain.GetCollisionAreaStepOffset(), entityMain.GetCollisionAreaCenter());
	}
	
	public virtual void Wander()
	{
		Vector3 wanderPos = GetWanderPos();
		TurnFromPos(wanderPos.x, wanderPos.z);
		entityMain.GotoPlace(wanderPos.x, wanderPos.z);
	}
	
	public virtual Vector3 GetWanderPos()
	{
		// Starts half an arc plus 180 degrees from the player's facing. Facing 0 with a 180 arc:
		// -270 wraps to 90, plus 0..180 gives 90..270, which wraps to the half behind the player.
		float angle = ((EntityMain)playerReference.GetComponent(typeof(EntityMain))).GetAngleLooking() - wanderingRandomArcSizeFromPlayer * 0.5f - 180;
		while (angle < -180)
		{
			angle += 360;
		}
		angle += UnityEngine.Random.Range(0, wanderingRandomArcSizeFromPlayer);
		while (angle > 180)
		{
			angle -= 360;
		}
		angle = angle * Mathf.PI / 180f;
		float d = UnityEngine.Random.Range(((EntityMain)playerReference.GetComponent(typeof(EntityMain))).GetCloseEntityAreaRadius() * 0.25f, ((EntityMain)playerReference.GetComponent(typeof(EntityMain))).GetCloseEntityAreaRadius() * 0.875f);
		Vector3 position = playerReference.transform.position;
		position.x += Mathf.Sin(angle) * d;
		position.z += Mathf.Cos(angle) * d;
		return position;
	}
	
	public virtual bool PlayerHasMoved()
	{
		// Exact float comparisons, so any change in the player's x, z or facing counts; the facing
		// is compared with this companion's angleLooking field, not with a separate snapshot.
		return ((playerPosPrevWhenClose.x != playerReference.transform.position.x) ? true : (playerPosPrevWhenClose.z != playerReference.transform.position.z) ? true : (angleLooking != ((EntityMain)playerReference.GetComponent(typeof(EntityMain))).GetAngleLooking()) ? true : false) != false;
	}
	
	public virtual void Teleport(bool dropDissapearEffect)
	{
		// Reactivates the object before any effects or movement.
		gameObject.active = true;
		entityMain.PlaySoundAtObject(gameObject, SoundLibrary.TeleportAppear);
		if (workingWithPlayer)
		{
			int i;
			// The disappearance burst fires before SetPosFromGroup moves the companion and the
			// appearance burst after it; the emitters are parented under the companion, so each
			// fires from where it stands at that moment.
			if (dropDissapearEffect)
			{
				i = 0;
				for (; i < teleportDesapparitionPS.Length; i++)
				{
					((ParticleEmitter)teleportDesapparitionPS[i].GetComponent(typeof(ParticleEmitter))).Emit((int)UnityEngine.Random.Range(((ParticleEmitter)teleportDesapparitionPS[i].GetComponent(typeof(ParticleEmitter))).minEmission, ((ParticleEmitter)teleportDesapparitionPS[i].GetComponent(typeof(ParticleEmitter))).maxEmission + 1));
				}
			}
			SetPosFromGroup();
			i = 0;
			for (; i < teleportApparitionPS.Length; i++)
			{
				((ParticleEmitter)teleportApparitionPS[i].GetComponent(typeof(ParticleEmitter))).Emit((int)UnityEngine.Random.Range(((ParticleEmitter)teleportApparitionPS[i].GetComponent(typeof(ParticleEmitter))).minEmission, ((ParticleEmitter)teleportApparitionPS[i].GetComponent(typeof(ParticleEmitter))).maxEmission + 1));
			}
			// Ends in a wandering state; callers such as StartInUpdate may replace it right after.
			SetRandomWanderState();
		}
		else
		{
			SetState(CompanionState.FREE_IDLE);
		}
	}
	
	public virtual void Respawn()
	{
		// Life, animator, collision and meshes are restored before Teleport places the companion
		// beside the player.
		components.ReplenishLife();
		entityMain.ActivateAnimator();
		entityMain.TurnOnCollisionCheck();
		entityMain.SetDefaultAnimator();
		UpdateAnimatorMeshes();
		talkWhenRespawn.CheckAndTalk(gameObject);
		Teleport(false);
	}
	
	public virtual void Attack()
	{
		// Nothing is sent without a target or without a weapon effect.
		if (enemyTarget == null)
		{
			return;
		}
		Effect effect = components.inventory.weapon.effect;
		if (RuntimeServices.EqualityOperator(effect, null))
		{
			return;
		}
		// The effect is aimed from the character reference named by effect.collidedStartLocation
		// toward the target's STATIC_CENTER, and carries this companion's facing, owner and
		// critical chance.
		effect.SetCurrentRotation(character.rotation);
		effect.SetCurrentAngle(angleLooking);
		effect.SetTargetsOnlyFromCharacter(components);
		effect.SetCurrentDirection(entityMain.GetCharacterReference(effect.collidedStartLocation).position, ((EntityMain)enemyTarget.GetComponent(typeof(EntityMain))).GetCharacterReference(CharacterRefference.STATIC_CENTER).position);
		effect.SetAdditionalBaseDamage((int)components.GetMainAttributeDamageFromWeapon(components.inventory.weapon));
		effect.SetOwner(gameObject);
		effect.SetCriticalChances(chancesToDoCriticalDamage);
		entityMain.SendEffect(effect);
	}
	
	public virtual void IncreaseAtts(int levelInc, bool dropFeedback)
	{
		int i = 0;
		int j;
		for (; i < levelInc; i++)
		{
			// Each level gained adds one level; odd levels also add a point to the first
			// DAMAGE_BASE modifier. From level 3 with levelInc 2, STRENGTH: level 4 adds nothing,
			// level 5 adds 1 damage, then life +300 and attribute +10.
			components.level = components.level + 1;
			if (components.level % 2 != 0)
			{
				j = 0;
				for (; j < components.inventory.weapon.effect.modifiers.Length; j++)
				{
					if (components.inventory.weapon.effect.modifiers[j].modifierType == ModifierType.DAMAGE_BASE)
					{
						components.inventory.weapon.effect.modifiers[j].points = components.inventory.weapon.effect.modifiers[j].points + 1;
						break;
					}
				}
			}
		}
		// Gains depend on the main attribute type; any other type gains nothing.
		eStats eStats = components.mainAttributesType;
		int lifeGain = 0;
		int attributeGain = 0;
		if (eStats == eStats.STRENGTH)
		{
			lifeGain = 150;
			attributeGain = 5;
		}
		else if (eStats == eStats.RANGED)
		{
			lifeGain = 130;
			attributeGain = 4;
		}
		else if (eStats == eStats.MAGIC)
		{
			lifeGain = 125;
			attributeGain = 4;
		}
		lifeGain *= levelInc;
		attributeGain *= levelInc;
		components.AddOriginMainAttribute(attributeGain);
		components.IncreaseLifeMax(lifeGain);
		// A dead companion gets its higher maximum but is not healed.
		if (components.IsAlive())
		{
			components.ReplenishLife();
		}
		if (dropFeedback)
		{
			entityMain.DropLevelUpFeedback();
		}
	}
	
	public virtual void ContinueWorkingWithPlayer()
	{
		SetStateFromCurrentMode();
	}
	
	public virtual bool IsWorkingWithPlayer()
	{
		return workingWithPlayer;
	}
	
	public virtual void StopWorkingWithPlayer()
	{
		// A living companion goes idle now; a missing or dead EntityMain defers the stop through
		// needSetIdle.
		if ((bool)entityMain && entityMain.IsAlive())
		{
			SetState(CompanionState.FREE_IDLE);
		}
		else
		{
			needSetIdle = true;
		}
	}
	
	public virtual bool IsInFreeState()
	{
		return IsAFreeState(state);
	}
	
	public virtual bool IsAFreeState(CompanionState s)
	{
		// Inclusive check against COMPANION_STATE_FREE_FIRST..COMPANION_STATE_FREE_LAST.
		bool result = (int)s >= COMPANION_STATE_FREE_FIRST;
		if (result)
		{
			result = (int)s <= COMPANION_STATE_FREE_LAST;
		}
		return result;
	}
	
	public virtual void FreeGotoPos(float posX, float posZ)
	{
		// Movement starts before the state changes; entering FREE_GOTO_PLACE only plays the move
		// animation and particles, and LateUpdate does no more for free states than keep them
		// free.
		TurnFromPos(posX, posZ);
		entityMain.GotoPlace(posX, posZ);
		SetState(CompanionState.FREE_GOTO_PLACE);
	}
	
	public virtual void FreeStop()
	{
		// Without EntityMain the idle request is deferred to Initialize through needSetIdle.
		if ((bool)entityMain)
		{
			SetState(CompanionState.FREE_IDLE);
		}
		else
		{
			needSetIdle = true;
		}
	}
	
	public virtual void UpdateDebugParticleSystem()
	{
		// Bursts roughly every 2 s of accumulated time; debugTime starts at 0.9, so the first
		// burst comes after 1.1 s. Each burst alternates the companion's x between two fixed
		// values between the disappearance and appearance effects.
		debugTime += Time.deltaTime;
		if (debugTime >= 2)
		{
			int i = 0;
			for (; i < teleportDesapparitionPS.Length; i++)
			{
				((ParticleEmitter)teleportDesapparitionPS[i].GetComponent(typeof(ParticleEmitter))).Emit((int)UnityEngine.Random.Range(((ParticleEmitter)teleportDesapparitionPS[i].GetComponent(typeof(ParticleEmitter))).minEmission, ((ParticleEmitter)teleportDesapparitionPS[i].GetComponent(typeof(ParticleEmitter))).maxEmission + 1));
			}
			int rightX;
			Vector3 rightPosition;
			int leftX;
			Vector3 leftPosition;
			if (debugGotoRight)
			{
				rightX = 119;
				rightPosition = transform.position;
				rightPosition.x = rightX;
				transform.position = rightPosition;
				debugGotoRight = false;
			}
			else
			{
				leftX = 112;
				leftPosition = transform.position;
				leftPosition.x = leftX;
				transform.position = leftPosition;
				debugGotoRight = true;
			}
			i = 0;
			for (; i < teleportApparitionPS.Length; i++)
			{
				((ParticleEmitter)teleportApparitionPS[i].GetComponent(typeof(ParticleEmitter))).Emit((int)UnityEngine.Random.Range(((ParticleEmitter)teleportApparitionPS[i].GetComponent(typeof(ParticleEmitter))).minEmission, ((ParticleEmitter)teleportApparitionPS[i].GetComponent(typeof(ParticleEmitter))).maxEmission + 1));
			}
			debugTime = 0;
		}
	}
}
