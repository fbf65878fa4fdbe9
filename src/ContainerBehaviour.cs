/*
 * Runs a breakable or openable container, such as a barrel or chest, as a small state machine:
 * START, CLOSE, OPENING and OPEN. Start spawns the opening particle systems muted. The first
 * LateUpdate registers the container and moves it to OPEN or CLOSE according to the flag set by
 * SetStateAsOpen or SetStateAsClose. Open reports the event and enters OPENING. LateUpdate then
 * waits timeOpeningToPop seconds, asks the drop system for loot, bursts the particles, sends the
 * optional effect and switches to OPEN once the opening animation has ended.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable, RequireComponent(typeof(EntityGetCharacterRefs)), RequireComponent(typeof(EntityAttackAreaCheck)), RequireComponent(typeof(CharacterAnimator)), RequireComponent(typeof(EntityMain)), RequireComponent(typeof(EntityTurn)), RequireComponent(typeof(EntityRenderArea)), RequireComponent(typeof(EntityCollisionAreaCheck))]
public class ContainerBehaviour : MonoBehaviour
{
	/// <summary>
	/// The four state codes are 0 to 3, with START taking the default 0; it lasts only until the
	/// first LateUpdate.
	/// </summary>
	[NonSerialized]
	public static int CONTAINER_START;

	[NonSerialized]
	public static int CONTAINER_CLOSE = 1;

	[NonSerialized]
	public static int CONTAINER_OPENING = 2;

	[NonSerialized]
	public static int CONTAINER_OPEN = 3;

	/// <summary>
	/// Seconds the OPENING state must run before the loot drop, particle burst and optional effect
	/// fire, which happens once per opening.
	/// </summary>
	public float timeOpeningToPop = 0.5f;

	/// <summary>
	/// When set, entering OPEN turns off the entity's collision check, and the same flag is passed
	/// on to DropItems.
	/// </summary>
	public bool removeCollisionCheckWhenOpen;

	public float angleOpeningToDropItemsFromFront = 360f;

	private UnityEngine.GameObject[] itemsToDrop;

	public UnityEngine.GameObject[] openPSPrefabs;

	public SoundPlayer deathSounds;

	public ContainerEffect effectToDropWhenOpen;

	private EntityMain entityMain;

	public int state;

	private Light aparitionLight;

	private float stateTime;

	private float stateTimeEnd;

	private UnityEngine.Transform[] openPS;

	/// <summary>
	/// One flag per prefab recording whether its emitter was emitting as authored; only flagged
	/// systems take part in the opening burst.
	/// </summary>
	private bool[] openPSUsable;

	private float openingTime;

	/// <summary>
	/// Read once by StartInUpdate, so SetStateAsOpen or SetStateAsClose must be called before the
	/// first LateUpdate to have any effect.
	/// </summary>
	private bool appearOpen;

	public new virtual void Start()
	{
		entityMain = (EntityMain)gameObject.GetComponent(typeof(EntityMain));
		// Every instantiated system is parented under this child and moved onto its position.
		UnityEngine.Transform openPSParent = this.transform.Find("OpenParticleSystems");
		openPS = new UnityEngine.Transform[openPSPrefabs.Length];
		openPSUsable = new bool[openPSPrefabs.Length];
		for (int i = 0; i < openPS.Length; i++)
		{
			UnityEngine.GameObject psObject = (UnityEngine.GameObject)Instantiate(openPSPrefabs[i], this.transform.position, this.transform.rotation);
			openPS[i] = psObject.transform;
			openPS[i].parent = openPSParent;
			openPS[i].position = openPSParent.position;
			bool[] usable = openPSUsable;
			int slot = i;
			// The authored emit flag is saved before emission is switched off, so the systems stay
			// silent until LateUpdate fires them by hand.
			usable[slot] = ((ParticleEmitter)openPS[i].GetComponent(typeof(ParticleEmitter))).emit;
			((ParticleEmitter)openPS[i].GetComponent(typeof(ParticleEmitter))).emit = false;
		}
		deathSounds.Initialize();
		SetState(CONTAINER_START);
	}

	public new virtual void AddToManager()
	{
		((EntityManager)EntityManager.getManager().GetComponent(typeof(EntityManager))).AddContainer(gameObject);
	}

	/// <summary>
	/// Called from the first LateUpdate rather than Start; it goes straight to OPEN or CLOSE
	/// without playing the opening sequence.
	/// </summary>
	public virtual void StartInUpdate()
	{
		AddToManager();
		if (appearOpen)
		{
			SetState(CONTAINER_OPEN);
		}
		else
		{
			SetState(CONTAINER_CLOSE);
		}
	}

	public new virtual void SetState(int newState)
	{
		if (newState == CONTAINER_START)
		{
		}
		else if (newState == CONTAINER_CLOSE)
		{
			CheckAndPlayAnim("close");
		}
		else if (newState == CONTAINER_OPENING)
		{
			CheckAndPlayAnim("opening");
			// Entering OPENING plays a new death sound and restarts the drop timer at zero.
			entityMain.PlaySoundAtObject(gameObject, deathSounds.SetAndGetNewSound());
			openingTime = 0f;
		}
		else if (newState == CONTAINER_OPEN)
		{
			if (removeCollisionCheckWhenOpen)
			{
				entityMain.TurnOffCollisionCheck();
			}
			CheckAndPlayAnim("open");
		}
		state = newState;
	}

	public virtual void ResetState()
	{
		// Re-enters the current state and replays its animation; for OPENING this also replays the
		// sound and restarts the drop timer.
		SetState(state);
	}

	public new virtual void Open()
	{
		// Barrels and chests also update the player's game report and trigger an achievement;
		// other subtypes only notify the entity before opening.
		entityMain.ContainerWasOpend();
		if (entityMain.entitySubType == EntityTypes.CONTAINER_SUBTYPE_BARREL)
		{
			((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).gameReport.DestroyBarrel();
			AchievementController.GetInstance().TriggerItsLikeDonkeyKong();
		}
		else if (entityMain.entitySubType == EntityTypes.CONTAINER_SUBTYPE_CHEST)
		{
			((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).gameReport.OpenChest();
			AchievementController.GetInstance().TriggerHarHar();
		}
		SetState(CONTAINER_OPENING);
	}

	public new virtual bool IsOpenable()
	{
		return state == CONTAINER_CLOSE;
	}

	public new virtual bool IsBreackable()
	{
		return entityMain.entitySubType == EntityTypes.CONTAINER_SUBTYPE_BARREL && state == CONTAINER_CLOSE;
	}

	public new virtual void LateUpdate()
	{
		if (state == CONTAINER_START)
		{
			StartInUpdate();
		}
		else if (state == CONTAINER_OPENING)
		{
			// The drop fires only once: the timer grows only while it is below timeOpeningToPop,
			// and the drop happens on the frame it reaches it, e.g. 0.48 plus 0.03 gives 0.51 with
			// a limit of 0.5.
			if (!(openingTime >= timeOpeningToPop))
			{
				openingTime += Time.deltaTime;
				if (!(openingTime < timeOpeningToPop))
				{
					EntityMain entityMain = (EntityMain)gameObject.GetComponent(typeof(EntityMain));
					itemsToDrop = DropSystemScript.getDropSystem().getItems(entityMain.dropGroups, entityMain.goldGroups, ((EntityMain)PlayerController.getPlayer().GetComponent(typeof(EntityMain))).entitySubSubType, ((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).components.mainAttributesType);
					if (!RuntimeServices.EqualityOperator(itemsToDrop, null))
					{
						entityMain.DropItems(itemsToDrop, removeCollisionCheckWhenOpen, angleOpeningToDropItemsFromFront);
					}
					// A chest bursts its particles only if it dropped at least one item; other
					// subtypes always burst.
					if (entityMain.entitySubType != EntityTypes.CONTAINER_SUBTYPE_CHEST || (!RuntimeServices.op_Equality(itemsToDrop, null) && itemsToDrop.Length > 0))
					{
						for (int i = 0; i < openPS.Length; i++)
						{
							if (openPSUsable[i])
							{
								((ParticleEmitter)openPS[i].GetComponent(typeof(ParticleEmitter))).Emit((int)UnityEngine.Random.Range(((ParticleEmitter)openPS[i].GetComponent(typeof(ParticleEmitter))).minEmission, ((ParticleEmitter)openPS[i].GetComponent(typeof(ParticleEmitter))).maxEmission + 1));
							}
						}
					}
					if (effectToDropWhenOpen.on)
					{
						Effect properties = effectToDropWhenOpen.properties;
						properties.SetCurrentPos(transform.position);
						properties.SetTargetsFromSpecifics();
						properties.SetOwner(gameObject);
						entityMain.SendEffect(properties);
					}
				}
			}
			// OPEN follows as soon as the opening animation stops playing, checked every frame
			// separately from the drop timer.
			if (!entityMain.CurrentAnimIsPlaying())
			{
				SetState(CONTAINER_OPEN);
			}
		}
		else if (state == CONTAINER_OPEN)
		{
			// Replays the open animation each time it stops, which holds the container in its open
			// pose.
			if (entityMain != null && !entityMain.CurrentAnimIsPlaying())
			{
				CheckAndPlayAnim("open");
			}
		}
	}

	public virtual void SetStateAsClose()
	{
		appearOpen = false;
	}

	public virtual void SetStateAsOpen()
	{
		appearOpen = true;
	}

	public new virtual bool IsCheckable()
	{
		return true;
	}

	public new virtual void CheckAndPlayAnim(string anim)
	{
		bool basicStyle = false;
		entityMain.PlayAnim(anim, basicStyle);
	}

	public new virtual void Main()
	{
	}
}
