/*
 * Drives an enemy's AI as an integer state machine, from waiting for a target through far and
 * close behaviours to death. Start caches references and sets START. The first LateUpdate
 * initializes the components, creates aura slots, registers with the entity manager, records the
 * starting heading and moves to WAITING. After that, each LateUpdate handles death, shock changes
 * and losing the opponent, then advances a per-state timer. When a timer expires,
 * CalculateNextAction rolls the next far or close state. SetState performs each state's entry
 * work, and angles are kept both in radians and in degrees (the WT fields).
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable, RequireComponent(typeof(EntityGetCharacterRefs)), RequireComponent(typeof(EntityAttackAreaCheck)), RequireComponent(typeof(EntityKnockback)), RequireComponent(typeof(EntityMain)), RequireComponent(typeof(EntityTurn)), RequireComponent(typeof(EntityGotoAngle)), RequireComponent(typeof(EntityRenderArea)), RequireComponent(typeof(EntityCollisionAreaCheck)), RequireComponent(typeof(CharacterAnimator)), RequireComponent(typeof(EntityTriggerAreaCheck))]
public class EnemyBehaviour : MonoBehaviour
{
	public string title = string.Empty;

	public string idleAnim = "idle";

	public string moveAnim = "run";

	public string[] deathAnims;

	public string[] attackAnims;

	public float hitAnimationsTimeToDamage = 0.55f;

	public SoundPlayer idleSounds;

	public float timeToDropIdleSoundMin;

	public float timeToDropIdleSoundMax;

	public SoundPlayer deathSounds;

	public SoundPlayer attackSounds;

	/// <summary>
	/// Percent chances used by CalculateNextAction; each wander chance applies only after the idle
	/// roll has failed.
	/// </summary>
	public int farIdleChances = 25;

	public int farWanderChancesIfNotIdle = 50;

	public int closeIdleChances = 50;

	public int closeWanderChancesIfNotIdle = 25;

	/// <summary>
	/// Width in degrees of the arc, centred on the opponent's bearing, from which wander directions
	/// are picked.
	/// </summary>
	public float wanderArcSizeTarget = 180f;

	public float searchTimeMin = 1.25f;

	public float searchTimeMax = 1.75f;

	public float idleTimeMin = 0.75f;

	public float idleTimeMax = 1.25f;

	public float wanderTimeMin = 1f;

	public float wanderTimeMax = 1.5f;

	/// <summary>
	/// Used with the integer Random.Range, whose upper bound is exclusive, so 1 and 4 give 1 to 3
	/// attacks in a row.
	/// </summary>
	public int attackRepeatTimesMin = 1;

	public int attackRepeatTimesMax = 4;

	public float timeToUpdateTurn = 0.75f;

	public int chancesToDoCriticalDamage = 2;

	/// <summary>
	/// One AuraState per aura type, indexed by the AuraType value, counting how many sources
	/// currently apply that aura.
	/// </summary>
	private UnityScript.Lang.Array aurasStates;

	public bool boss;

	public Enemy components;

	public UnityEngine.Texture bossPresentation;

	[NonSerialized]
	public static int ENEMY_STATE_START;

	[NonSerialized]
	public static int ENEMY_STATE_WAITING = 1;

	[NonSerialized]
	public static int ENEMY_STATE_FAR_SEARCH = 2;

	[NonSerialized]
	public static int ENEMY_STATE_FAR_IDLE = 3;

	[NonSerialized]
	public static int ENEMY_STATE_FAR_WANDER = 4;

	[NonSerialized]
	public static int ENEMY_STATE_FAR_WANDER_BACK = 5;

	[NonSerialized]
	public static int ENEMY_STATE_CLOSE_ATTACK = 6;

	[NonSerialized]
	public static int ENEMY_STATE_CLOSE_IDLE = 7;

	[NonSerialized]
	public static int ENEMY_STATE_CLOSE_WANDER = 8;

	[NonSerialized]
	public static int ENEMY_STATE_DIE = 9;

	[NonSerialized]
	public static int ENEMY_STATE_DEATH = 10;

	/// <summary>
	/// The far range, 2 to 4, leaves out FAR_WANDER_BACK (5); the close range covers states 6 to 8.
	/// </summary>
	[NonSerialized]
	public static int ENEMY_STATE_FAR_REF_FIRST = ENEMY_STATE_FAR_SEARCH;

	[NonSerialized]
	public static int ENEMY_STATE_FAR_REF_LAST = ENEMY_STATE_FAR_WANDER;

	[NonSerialized]
	public static int ENEMY_STATE_CLOSE_REF_FIRST = ENEMY_STATE_CLOSE_ATTACK;

	[NonSerialized]
	public static int ENEMY_STATE_CLOSE_REF_LAST = ENEMY_STATE_CLOSE_WANDER;

	private EntityMain entityMain;

	private UnityEngine.GameObject currentOponent;

	private UnityEngine.Transform character;

	private ParticleEmitter particlesMove;

	private float timeToUpdateTurnCurr;

	private int state;

	private float angleLooking;

	private float angleLookingWT;

	/// <summary>
	/// Holds a boxed bool recording whether the current attack animation has already dealt its
	/// damage.
	/// </summary>
	private object tempHitImpacts;

	private string currentAnimHit;

	private ShockOn prevShock;

	private float searchTimeCurrent;

	private float searchTimeNext;

	private float idleTimeCurrent;

	private float idleTimeNext;

	private float wanderTimeCurrent;

	private float wanderTimeNext;

	private float wanderBackTimeCurrent;

	private float wanderBackTimeNext;

	private float attackRepeatTimesCurrent;

	private float attackRepeatTimesNext;

	private bool isMoving;

	private float timeToDropIdleSoundCurrent;

	private float timeToDropIdleSoundEnd;

	private UnityEngine.Transform myTransform;

	public new virtual void Start()
	{
		entityMain = (EntityMain)gameObject.GetComponent(typeof(EntityMain));
		UnityEngine.Transform commonAtts = this.transform.Find("EntityCommonAtts");
		character = commonAtts.transform.Find("Character");
		particlesMove = (ParticleEmitter)character.Find("MoveParticles").GetComponent(typeof(ParticleEmitter));
		// START is kept only until the first LateUpdate, which calls StartInUpdate.
		SetState(ENEMY_STATE_START);
		ResetCurrentOponent();
		isMoving = false;
		prevShock = ShockOn.NONE;
		idleSounds.Initialize();
		timeToDropIdleSoundCurrent = 0f;
		// The first idle sound comes after a random delay between the min and max settings.
		timeToDropIdleSoundEnd = UnityEngine.Random.Range(timeToDropIdleSoundMin, timeToDropIdleSoundMax);
		attackSounds.Initialize();
		deathSounds.Initialize();
	}

	public new virtual void AddToManager()
	{
		((EntityManager)EntityManager.getManager().GetComponent(typeof(EntityManager))).AddEnemy(gameObject);
	}

	public virtual void StartInUpdate()
	{
		components.Initialize(components.inventory.weapon);
		CreateAurasTypes();
		AddToManager();
		// Seeds both angle fields from the character's current yaw, in degrees.
		SetAngleLookingWT(character.transform.rotation.eulerAngles.y);
		SetState(ENEMY_STATE_WAITING);
	}

	public new virtual void SetState(int newState)
	{
		// The boss presentation appears the first time the enemy leaves WAITING; clearing the
		// texture keeps it from showing again.
		if (bossPresentation != null && state == ENEMY_STATE_WAITING && newState != ENEMY_STATE_WAITING)
		{
			BossPresentation.showit(bossPresentation);
			bossPresentation = null;
		}
		if (newState == ENEMY_STATE_START)
		{
		}
		else if (newState == ENEMY_STATE_WAITING)
		{
			if (entityMain.GetCurrentAnim() != idleAnim)
			{
				PlayAnim(idleAnim);
				// Starting the idle loop at a random point stops several waiting enemies from
				// animating in step.
				entityMain.SetAnimTime(UnityEngine.Random.Range(0f, entityMain.GetCurrentAnimDuration()));
			}
			entityMain.ActivateTriggerArea();
			// WAITING arms the trigger area; LateUpdate ends the wait once the opponent is
			// checkable and the area reports off.
			entityMain.SetTriggerAreaType(EntityTriggerAreaCheck.TRIGGER_AREA_TYPE_WAIT_FOR_GOOD_GUYS);
			entityMain.StopGoto();
		}
		else if (newState == ENEMY_STATE_FAR_SEARCH)
		{
			if (entityMain.GetCurrentAnim() != moveAnim)
			{
				PlayAnim(moveAnim);
			}
			// Entry work for each state below starts its movement or turn and rolls a random
			// duration that LateUpdate counts down.
			SearchForCurrentOponent();
			searchTimeCurrent = 0f;
			searchTimeNext = UnityEngine.Random.Range(searchTimeMin, searchTimeMax);
		}
		else if (newState == ENEMY_STATE_FAR_IDLE)
		{
			if (entityMain.GetCurrentAnim() != idleAnim)
			{
				PlayAnim(idleAnim);
			}
			entityMain.StopGoto();
			TurntoCurrentOponent();
			idleTimeCurrent = 0f;
			idleTimeNext = UnityEngine.Random.Range(idleTimeMin, idleTimeMax);
		}
		else if (newState == ENEMY_STATE_FAR_WANDER)
		{
			if (entityMain.GetCurrentAnim() != moveAnim)
			{
				PlayAnim(moveAnim);
			}
			SearchFor(GetWanderAngle());
			wanderTimeCurrent = 0f;
			wanderTimeNext = UnityEngine.Random.Range(wanderTimeMin, wanderTimeMax);
		}
		else if (newState == ENEMY_STATE_FAR_WANDER_BACK)
		{
			if (entityMain.GetCurrentAnim() != moveAnim)
			{
				PlayAnim(moveAnim);
			}
			SearchFor(GetWanderAngleBack());
			wanderBackTimeCurrent = 0f;
			// The wander-back duration is a fixed 1 to 2 seconds rather than coming from the
			// configurable fields.
			wanderBackTimeNext = UnityEngine.Random.Range(1f, 2f);
		}
		else if (newState == ENEMY_STATE_CLOSE_ATTACK)
		{
			entityMain.StopGoto();
			TurntoCurrentOponent();
			tempHitImpacts = false;
			// The repeat counter resets only when entering from another state, so ResetState's
			// re-entry for the next swing keeps the count.
			if (state != ENEMY_STATE_CLOSE_ATTACK)
			{
				attackRepeatTimesCurrent = 0f;
				attackRepeatTimesNext = UnityEngine.Random.Range(attackRepeatTimesMin, attackRepeatTimesMax);
			}
			// The attack animation is picked at random on each entry, including repeats.
			currentAnimHit = attackAnims[UnityEngine.Random.Range(0, attackAnims.Length)];
			PlayAnim(currentAnimHit);
			entityMain.PlaySoundAtObject(gameObject, attackSounds.SetAndGetNewSound());
		}
		else if (newState == ENEMY_STATE_CLOSE_IDLE)
		{
			if (entityMain.GetCurrentAnim() != idleAnim)
			{
				PlayAnim(idleAnim);
			}
			entityMain.StopGoto();
			TurntoCurrentOponent();
			idleTimeCurrent = 0f;
			idleTimeNext = UnityEngine.Random.Range(idleTimeMin, idleTimeMax);
		}
		else if (newState == ENEMY_STATE_CLOSE_WANDER)
		{
			if (entityMain.GetCurrentAnim() != moveAnim)
			{
				PlayAnim(moveAnim);
			}
			SearchFor(GetWanderAngle());
			wanderTimeCurrent = 0f;
			wanderTimeNext = UnityEngine.Random.Range(wanderTimeMin, wanderTimeMax);
		}
		else if (newState == ENEMY_STATE_DIE)
		{
			PlayAnim(deathAnims[UnityEngine.Random.Range(0, deathAnims.Length)]);
			entityMain.StopGoto();
			entityMain.TurnOffCollisionCheck();
			entityMain.PlaySoundAtObject(gameObject, deathSounds.SetAndGetNewSound());
			entityMain.StopEmittingAllAnimatorParticleSystems();
		}
		else if (newState == ENEMY_STATE_DEATH)
		{
		}
		// Every state change stops the move particles.
		particlesMove.emit = false;
		state = newState;
	}

	public virtual void ResetState()
	{
		SetState(state);
	}

	public virtual int GetState()
	{
		return state;
	}

	public virtual void UpdateCurrentOponent()
	{
		// The opponent is replaced only when the closest good guy differs from the current one; it
		// may become null.
		UnityEngine.GameObject closestGoodGuy = entityMain.GetClosestGoodGuy();
		if (closestGoodGuy != currentOponent)
		{
			SetCurrentOponent(closestGoodGuy);
		}
	}

	public virtual void SetCurrentOponent(UnityEngine.GameObject newOponent)
	{
		currentOponent = newOponent;
	}

	public virtual void ResetCurrentOponent()
	{
		SetCurrentOponent(null);
	}

	public new virtual void LateUpdate()
	{
		if (state == ENEMY_STATE_START)
		{
			StartInUpdate();
			return;
		}
		// wasMoving holds last frame's isMoving, used to detect the moment movement stops.
		bool wasMoving = isMoving;
		isMoving = entityMain.IsMoving();
		bool dead = false;
		if (state == ENEMY_STATE_DIE)
		{
			if (!entityMain.CurrentAnimIsPlaying())
			{
				SetState(ENEMY_STATE_DEATH);
			}
			dead = true;
		}
		else if (state == ENEMY_STATE_DEATH)
		{
			dead = true;
		}
		if (dead)
		{
			return;
		}
		// Death is checked before components update, and DIE plays one death animation, then
		// settles in DEATH, after which LateUpdate does nothing.
		if (components.IsDead())
		{
			SetState(ENEMY_STATE_DIE);
			return;
		}
		components.Update();
		// When a shock ends, a new action is chosen; when one starts, the move particles stop.
		ShockOn currentShock = components.GetCurrentShock();
		if (prevShock != currentShock)
		{
			if (currentShock == ShockOn.NONE)
			{
				CalculateNextActionFromDistance();
			}
			else
			{
				particlesMove.emit = false;
			}
			prevShock = currentShock;
		}
		// The behaviour below runs only when there is no shock or only a SPEED_CHANGE shock; any
		// other shock freezes the AI for that frame.
		if (!(prevShock != ShockOn.NONE) || !(prevShock != ShockOn.SPEED_CHANGE))
		{
			if (state == ENEMY_STATE_WAITING)
			{
				UpdateCurrentOponent();
				if (CurrentOponentIsCheckable() && entityMain.TriggerAreaIsOff())
				{
					CalculateNextActionFromDistance();
				}
				return;
			}
			// Losing the opponent triggers one search for the closest good guy, and the enemy
			// returns to WAITING if none is checkable.
			if (!CurrentOponentIsCheckable())
			{
				UpdateCurrentOponent();
				if (!CurrentOponentIsCheckable())
				{
					SetState(ENEMY_STATE_WAITING);
					return;
				}
			}
			// Idle sounds repeat during every active state, each after a fresh random delay.
			timeToDropIdleSoundCurrent += Time.deltaTime;
			if (!(timeToDropIdleSoundCurrent < timeToDropIdleSoundEnd))
			{
				entityMain.PlaySoundAtObject(gameObject, idleSounds.SetAndGetNewSound());
				timeToDropIdleSoundCurrent = 0f;
				timeToDropIdleSoundEnd = UnityEngine.Random.Range(timeToDropIdleSoundMin, timeToDropIdleSoundMax);
			}
			if (state == ENEMY_STATE_CLOSE_IDLE || state == ENEMY_STATE_CLOSE_IDLE)
			{
				// A close idle enemy with no good guy left in its attack area re-rolls among the
				// far actions.
				if (!entityMain.AGoodGuyIsInAttackArea())
				{
					CalculateNextAction(false);
					return;
				}
			}
			// Any far state except FAR_WANDER_BACK switches to the close actions as soon as a good
			// guy enters the attack area.
			if (state >= ENEMY_STATE_FAR_REF_FIRST && state <= ENEMY_STATE_FAR_REF_LAST && entityMain.AGoodGuyIsInAttackArea())
			{
				CalculateNextAction(true);
			}
			else if (state == ENEMY_STATE_FAR_IDLE || state == ENEMY_STATE_CLOSE_IDLE)
			{
				idleTimeCurrent += Time.deltaTime;
				if (!(idleTimeCurrent < idleTimeNext))
				{
					CalculateNextActionFromDistance();
				}
			}
			else if (state == ENEMY_STATE_FAR_WANDER || state == ENEMY_STATE_CLOSE_WANDER)
			{
				wanderTimeCurrent += Time.deltaTime;
				if (!(wanderTimeCurrent < wanderTimeNext))
				{
					CalculateNextActionFromDistance();
				}
				else if (wasMoving && !isMoving)
				{
					SetState(ENEMY_STATE_FAR_WANDER_BACK);
				}
			}
			else if (state == ENEMY_STATE_FAR_WANDER_BACK)
			{
				wanderBackTimeCurrent += Time.deltaTime;
				if (!(wanderBackTimeCurrent < wanderBackTimeNext))
				{
					CalculateNextActionFromDistance();
				}
			}
			else if (state == ENEMY_STATE_FAR_SEARCH)
			{
				searchTimeCurrent += Time.deltaTime;
				// Unlike the other timers, search ends only once the elapsed time is strictly
				// greater than its limit.
				if (!(searchTimeCurrent <= searchTimeNext))
				{
					CalculateNextActionFromDistance();
				}
				else if (wasMoving && !isMoving)
				{
					SetState(ENEMY_STATE_FAR_WANDER_BACK);
				}
				else
				{
					timeToUpdateTurnCurr += Time.deltaTime;
					// Turnto zeroes timeToUpdateTurnCurr, so while searching the enemy re-aims at
					// the opponent every timeToUpdateTurn seconds, 0.75 by default.
					if (!(timeToUpdateTurnCurr < timeToUpdateTurn))
					{
						GotoCurrentOponent();
						TurntoCurrentOponent();
					}
				}
			}
			else if (state == ENEMY_STATE_CLOSE_ATTACK)
			{
				// Damage is dealt once per attack animation, on the first frame its time passes
				// hitAnimationsTimeToDamage.
				if (!RuntimeServices.ToBool(tempHitImpacts) && !(entityMain.GetCurrentAnimTime() <= hitAnimationsTimeToDamage))
				{
					Attack();
					tempHitImpacts = true;
				}
				if (!entityMain.CurrentAnimIsPlaying())
				{
					UpdateCurrentOponent();
					if (CurrentOponentIsCheckable())
					{
						// Counts finished attack animations; with attackRepeatTimesNext at 3, the
						// third finished animation leads to a fresh roll and the first two replay
						// an attack.
						attackRepeatTimesCurrent += 1f;
						if (!(attackRepeatTimesCurrent < attackRepeatTimesNext))
						{
							CalculateNextActionFromDistance();
						}
						else
						{
							ResetState();
						}
					}
					else
					{
						SetState(ENEMY_STATE_WAITING);
					}
				}
			}
			else
			{
				// Reached only for a state value that none of the branches above handles.
				print("WARNING!!! Updating an unknow state (" + state + ")");
			}
		}
	}

	/// <summary>
	/// Chooses between the close and far rolls by whether a good guy is in the attack area.
	/// </summary>
	public virtual void CalculateNextActionFromDistance()
	{
		CalculateNextAction(entityMain.AGoodGuyIsInAttackArea());
	}

	public virtual void CalculateNextAction(bool fromClose)
	{
		// The opponent check comes first, so every state entered below has a non-null opponent for
		// the angle helpers.
		if (!CurrentOponentIsCheckable())
		{
			SetState(ENEMY_STATE_WAITING);
		}
		else if (!fromClose)
		{
			// The two rolls are independent: with 25 and 50, far gives 25% idle, 37.5% wander and
			// 37.5% search; close with 50 and 25 gives 50% idle, 12.5% wander and 37.5% attack.
			if (UnityEngine.Random.Range(0, 100) < farIdleChances)
			{
				SetState(ENEMY_STATE_FAR_IDLE);
			}
			else if (UnityEngine.Random.Range(0, 100) < farWanderChancesIfNotIdle)
			{
				SetState(ENEMY_STATE_FAR_WANDER);
			}
			else
			{
				SetState(ENEMY_STATE_FAR_SEARCH);
			}
		}
		else if (UnityEngine.Random.Range(0, 100) < closeIdleChances)
		{
			SetState(ENEMY_STATE_CLOSE_IDLE);
		}
		else if (UnityEngine.Random.Range(0, 100) < closeWanderChancesIfNotIdle)
		{
			SetState(ENEMY_STATE_CLOSE_WANDER);
		}
		else
		{
			SetState(ENEMY_STATE_CLOSE_ATTACK);
		}
	}

	public virtual void SetAngleLooking(float angle)
	{
		angleLooking = angle;
		// Keeps the degree copy in step with the radian angle, e.g. PI/2 gives 90.
		angleLookingWT = angleLooking * 180f / Mathf.PI;
	}

	public virtual void SetAngleLookingWT(float angleWT)
	{
		angleLookingWT = angleWT;
		angleLooking = angleLookingWT * Mathf.PI / 180f;
	}

	public virtual float GetAngleFromTarget(float targetPosX, float targetPosZ)
	{
		// Atan2 takes x before z, so the result is the bearing in radians measured from +Z towards
		// +X, in the range -PI to PI.
		return Mathf.Atan2(targetPosX - transform.position.x, targetPosZ - transform.position.z);
	}

	public virtual float GetAngleFromCurrentOponent()
	{
		return GetAngleFromTarget(currentOponent.transform.position.x, currentOponent.transform.position.z);
	}

	public virtual float GetAngleWTFromCurrentOponent()
	{
		return GetAngleFromCurrentOponent() * 180f / Mathf.PI;
	}

	public virtual float GetWanderAngle()
	{
		// Picks a heading uniformly within the arc around the opponent's bearing; with a bearing
		// of 90 and an arc of 180, it falls between 0 and 180 degrees.
		float angleWT = GetAngleWTFromCurrentOponent() - wanderArcSizeTarget * 0.5f + UnityEngine.Random.Range(0f, wanderArcSizeTarget);
		angleWT = GetAngleInRanges(angleWT);
		return angleWT * Mathf.PI / 180f;
	}

	public virtual float GetWanderAngleBack()
	{
		float angleWT = GetAngleWTFromCurrentOponent() - wanderArcSizeTarget * 0.5f + UnityEngine.Random.Range(0f, wanderArcSizeTarget);
		angleWT = GetAngleInRanges(angleWT);
		// Adds a half turn, giving the direction opposite the wander heading, e.g. 30 becomes
		// -150.
		angleWT = GetAngleInRanges(angleWT + 180f);
		return angleWT * Mathf.PI / 180f;
	}

	public virtual float GetAngleInRanges(float newAngle)
	{
		// A single 360-degree shift, so the result is within -180 to 180 only for inputs no more
		// than one turn outside that range, e.g. -200 becomes 160.
		if (!(newAngle >= -180))
		{
			newAngle += 360f;
		}
		else if (!(newAngle <= 180))
		{
			newAngle -= 360f;
		}
		return newAngle;
	}

	public virtual float GetAngleLooking()
	{
		return angleLooking;
	}

	public virtual void SearchFor(float angle)
	{
		Turnto(angle);
		// Moves along angleLooking, which Turnto has just set, so the movement heading matches the
		// facing.
		Goto(angleLooking);
	}

	public virtual void SearchForCurrentOponent()
	{
		SearchFor(GetAngleFromCurrentOponent());
	}

	public virtual void TurntoCurrentOponent()
	{
		Turnto(GetAngleFromCurrentOponent());
	}

	public virtual void Turnto(float angle)
	{
		timeToUpdateTurnCurr = 0f;
		SetAngleLooking(angle);
		// Turn receives the degree copy, while GotoAngle receives radians.
		entityMain.Turn(angleLookingWT, false);
	}

	public virtual void GotoCurrentOponent()
	{
		GotoFromTarget(currentOponent.transform.position.x, currentOponent.transform.position.z);
	}

	public virtual void GotoFromTarget(float targetPosX, float targetPosZ)
	{
		float angle = Mathf.Atan2(targetPosX - transform.position.x, targetPosZ - transform.position.z);
		Goto(angle);
	}

	public virtual void Goto(float angle)
	{
		entityMain.GotoAngle(angle);
	}

	public new virtual void Attack()
	{
		// The weapon effect is aimed from the enemy's own character reference to the opponent's
		// static centre before being sent.
		Effect weaponEffect = components.inventory.weapon.effect;
		if (!RuntimeServices.EqualityOperator(weaponEffect, null))
		{
			weaponEffect.SetCurrentRotation(character.rotation);
			weaponEffect.SetCurrentAngle(angleLookingWT);
			weaponEffect.SetTargetsOnlyFromCharacter(components);
			weaponEffect.SetCurrentDirection(entityMain.GetCharacterReference(weaponEffect.collidedStartLocation).position, ((EntityMain)currentOponent.GetComponent(typeof(EntityMain))).GetCharacterReference(CharacterRefference.STATIC_CENTER).position);
			// The attribute damage is truncated to an int before being added as base damage.
			weaponEffect.SetAdditionalBaseDamage((int)components.GetMainAttributeDamageFromWeapon(components.inventory.weapon));
			weaponEffect.SetOwner(gameObject);
			weaponEffect.SetCriticalChances(chancesToDoCriticalDamage);
			entityMain.SendEffect(weaponEffect);
		}
	}

	/// <summary>
	/// Does nothing if entityMain or its aura types are missing, leaving aurasStates unset;
	/// AuraState.Initialize is called by name through the runtime.
	/// </summary>
	private void CreateAurasTypes()
	{
		if (!(entityMain == null))
		{
			if (!RuntimeServices.op_Equality(entityMain.GetAurasTypes(), (System.Array)null))
			{
				aurasStates = new UnityScript.Lang.Array(entityMain.GetAurasTypes().Length);
				for (int i = 0; i < aurasStates.length; i++)
				{
					aurasStates[i] = new AuraState();
					UnityRuntimeServices.Invoke(aurasStates[i], "Initialize", new object[0], typeof(MonoBehaviour));
				}
			}
		}
	}

	private void CheckAndCreateAuraStates()
	{
		// Creates the aura slots on demand, so aura calls that arrive before StartInUpdate still
		// find them.
		if (RuntimeServices.EqualityOperator(aurasStates, null) || aurasStates.length <= 0)
		{
			CreateAurasTypes();
		}
	}

	public virtual void AddAuraState(AuraType auraType)
	{
		CheckAndCreateAuraStates();
		((AuraState)aurasStates[(int)auraType]).timesOn = ((AuraState)aurasStates[(int)auraType]).timesOn + 1;
		RecalculateAuraState(auraType);
	}

	public virtual void DecreaseAuraState(AuraType auraType)
	{
		CheckAndCreateAuraStates();
		((AuraState)aurasStates[(int)auraType]).timesOn = ((AuraState)aurasStates[(int)auraType]).timesOn - 1;
		RecalculateAuraState(auraType);
	}

	public virtual void RecalculateAuraState(AuraType auraType)
	{
		CheckAndCreateAuraStates();
		// A counter above zero keeps exactly one aura object alive, and zero or below destroys it;
		// after two adds and one decrease, the count is 1 and the aura stays.
		if (((AuraState)aurasStates[(int)auraType]).timesOn > 0)
		{
			if (((AuraState)aurasStates[(int)auraType]).aura == null)
			{
				((AuraState)aurasStates[(int)auraType]).aura = entityMain.CreateAura(auraType);
			}
		}
		else if (((AuraState)aurasStates[(int)auraType]).aura != null)
		{
			entityMain.DestroyAura(((AuraState)aurasStates[(int)auraType]).aura);
			((AuraState)aurasStates[(int)auraType]).aura = null;
		}
	}

	public virtual bool CurrentOponentIsCheckable()
	{
		// Checkable means the opponent exists and its EntityMain reports IsAGoodGuyCheckable.
		return !(currentOponent == null) && ((EntityMain)currentOponent.GetComponent(typeof(EntityMain))).IsAGoodGuyCheckable();
	}

	public new virtual void PlayAnim(string anim)
	{
		entityMain.PlayAnim(anim, false);
	}

	public virtual void Main()
	{
	}
}
