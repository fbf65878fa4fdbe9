/*
 * Drives a moving object that travels along an effect's direction, tests for overlap every frame
 * and, on contact, delivers its impact effect and plays death visuals before destroying itself.
 * Start measures the collision radius, spawns the alive and dead visuals under the "Resources"
 * child and enters the working state. LateUpdate then runs three states: working (move until
 * liveDuration), disappearing (shrink scale, speed and light over dyingTimeDuration) and dying
 * (wait for the light fade, particles and dead clip, then destroy). SetEffect must supply the
 * direction, speed and duration, or liveDuration stays 0 and the first LateUpdate starts
 * disappearing.
 */
using System;
using UnityEngine;

[Serializable]
public class CollidingObject : MonoBehaviour
{
	/// <summary>
	/// Replaced by SetEffect; Explode stamps the current position on it before passing it to
	/// entityManager.
	/// </summary>
	public Effect impactEffect;
	public int impactEffectOriginalStyle;
	public GameObject aliveAnimPrefab;
	public string aliveAnim;
	public GameObject[] aliveParticleSystemsPrefabs;
	public GameObject aliveLightPrefab;
	public GameObject deadAnimPrefab;
	public string deadAnim;
	public CollidingObjectDeadLocation deadAnimLocation;
	public GameObject[] deadParticleSystemsPrefabs;
	public CollidingObjectDeadLocation deadParticleSystemsLocation;
	public GameObject deadLightPrefab;
	/// <summary>
	/// Seconds over which the dead light's range fades linearly from its value at Explode down to
	/// zero.
	/// </summary>
	public float deadLightDuration = 0.750000f;
	[NonSerialized]
	private static int COLLIDING_OBJECT_STATE_WORKING = 0;
	[NonSerialized]
	private static int COLLIDING_OBJECT_STATE_DISSAPEARING = 1;
	[NonSerialized]
	private static int COLLIDING_OBJECT_STATE_DYING = 2;
	public CollidingObjectDeadLocation deadLightLocation;
	public float dyingTimeDuration = 0.500000f;
	public SoundLibrary dropSound;
	public SoundLibrary deadSound;
	public EntityManager entityManager;
	/// <summary>
	/// The "Resources" child that parents every spawned visual, so the visuals follow the object as
	/// it moves.
	/// </summary>
	private Transform resourcesLocation;
	private Transform aliveAnimator;
	private Transform deadAnimator;
	private Transform[] aliveParticleSystems;
	private Transform[] deadParticleSystems;
	private Transform aliveLight;
	private Transform deadLight;
	private GameObject owner;
	private Weapon weapon;
	private Vector3 direction;
	private float moveSpeed;
	private float liveDuration;
	private float lifeTime;
	/// <summary>
	/// Seconds spent in the disappearing state; this is the numerator of every shrink ratio.
	/// </summary>
	private float dyningStateTime;
	/// <summary>
	/// Seconds left in the dead light fade, counted down in the dying state.
	/// </summary>
	private float deadLightTime;
	private int state;
	/// <summary>
	/// Baselines captured on entering disappearing (scale, speed, alive light) or on Explode (dead
	/// light), from which the linear fades are computed.
	/// </summary>
	private Vector3 lastScale;
	private float lastMoveSpeed;
	private float lastAliveLightRange;
	private float lastDeadLightRange;
	/// <summary>
	/// Half the largest lossy scale component of the radial collision area, used as the sphere
	/// radius in UpdateMovement.
	/// </summary>
	private float radius;
	
	public virtual void Start ()
	{
		// The child must exist, because its transform is read at once with no null check.
		Transform collisionArea = this.transform.Find("Areas/CollisionAreaRadial");
		// Picks the largest axis. For scale (2,3,1), x is not greater than y, so the second branch
		// gives 3, which is halved to 1.5. On a full tie such as (2,2,2), z is used.
		if ((collisionArea.transform.lossyScale.x > collisionArea.transform.lossyScale.y) && (collisionArea.transform.lossyScale.x > collisionArea.transform.lossyScale.z))
		{
			radius = collisionArea.transform.lossyScale.x;
		}
		else if ((collisionArea.transform.lossyScale.x <= collisionArea.transform.lossyScale.y) && (collisionArea.transform.lossyScale.y > collisionArea.transform.lossyScale.z))
		{
			radius = collisionArea.transform.lossyScale.y;
		}
		else
		{
			radius = collisionArea.transform.lossyScale.z;
		}
		radius *= 0.500000f;
		GameObject spawned = null;
		int i;
		resourcesLocation = this.transform.Find("Resources");
		if (aliveAnimPrefab == null)
		{
			aliveAnimator = null;
		}
		else
		{
			// Spawned at the object's pose, this keeps the prefab's local scale, and is parented
			// under Resources so it moves with the object.
			spawned = (GameObject)Instantiate(aliveAnimPrefab, this.transform.position, this.transform.rotation);
			aliveAnimator = spawned.transform;
			aliveAnimator.localScale = aliveAnimPrefab.transform.localScale;
			aliveAnimator.parent = resourcesLocation;
			if (aliveAnim != string.Empty)
			{
				aliveAnimator.animation.Play(aliveAnim);
			}
		}
		// One spawned instance per prefab, each parented under its named child of Resources; the
		// arrays keep the prefab order.
		aliveParticleSystems = new Transform[aliveParticleSystemsPrefabs.Length];
		for (i = 0; i < aliveParticleSystems.Length; i++)
		{
			spawned = (GameObject)Instantiate(aliveParticleSystemsPrefabs[i], this.transform.position, this.transform.rotation);
			aliveParticleSystems[i] = spawned.transform;
			aliveParticleSystems[i].parent = resourcesLocation.Find("AliveParticleSystems");
		}
		deadParticleSystems = new Transform[deadParticleSystemsPrefabs.Length];
		for (i = 0; i < deadParticleSystems.Length; i++)
		{
			spawned = (GameObject)Instantiate(deadParticleSystemsPrefabs[i], this.transform.position, this.transform.rotation);
			deadParticleSystems[i] = spawned.transform;
			deadParticleSystems[i].parent = resourcesLocation.Find("ExplodingParticleSystems");
		}
		if (aliveLightPrefab == null)
		{
			aliveLight = null;
		}
		else
		{
			// Unlike the other visuals, the alive light spawns at the Resources child's position
			// rather than the object's own position.
			aliveLight = ((GameObject)Instantiate(aliveLightPrefab, resourcesLocation.position, this.transform.rotation)).transform;
			aliveLight.parent = resourcesLocation.Find("AliveLight");
		}
		if (deadLightPrefab == null)
		{
			deadLight = null;
		}
		else
		{
			deadLight = ((GameObject)Instantiate(deadLightPrefab, this.transform.position, this.transform.rotation)).transform;
			deadLight.parent = resourcesLocation.Find("ExplodingLight");
		}
		SetState(COLLIDING_OBJECT_STATE_WORKING);
	}
	
	/// <summary>
	/// Runs the entry actions for the new state and then records it; transitions are not checked,
	/// and any other value is stored with no entry action.
	/// </summary>
	public virtual void SetState ( int newState  ){
		int i = newState;
		if (i == COLLIDING_OBJECT_STATE_WORKING)
		{
			lifeTime = 0f;
			foreach (Transform part in aliveParticleSystems)
			{
				((ParticleEmitter )part.GetComponent(typeof(ParticleEmitter ))).emit = true;
			}
			foreach (Transform part in deadParticleSystems)
			{
				((ParticleEmitter )part.GetComponent(typeof(ParticleEmitter ))).emit = false;
			}
			if (aliveLight != null)
			{
				aliveLight.gameObject.active = true;
			}
			if (deadLight != null)
			{
				deadLight.gameObject.active = false;
			}
			// The drop sound is played through the owner, so SetOwner has to run before Start for
			// it to sound.
			if (owner != null)
			{
				((EntityMain )owner.GetComponent(typeof(EntityMain ))).PlaySoundAtObject(this.gameObject, dropSound);
			}
		}
		else if (i == COLLIDING_OBJECT_STATE_DISSAPEARING)
		{
			dyningStateTime = 0f;
			// These snapshots are the start values that LateUpdate scales down toward zero.
			lastScale = this.transform.localScale;
			lastMoveSpeed = moveSpeed;
			if (aliveLight != null)
			{
				lastAliveLightRange = ((Light )aliveLight.GetComponent(typeof(Light ))).range;
			}
		}
		else if (i == COLLIDING_OBJECT_STATE_DYING)
		{
			// Hides the mesh and stops alive emission; particles already emitted remain, and
			// LateUpdate waits for them to die out.
			if (this.transform.Find("Mesh") != null)
			{
				((MeshRenderer )this.transform.Find("Mesh").GetComponent(typeof(MeshRenderer ))).enabled = false;
			}
			foreach (Transform part in aliveParticleSystems)
			{
				((ParticleEmitter )part.GetComponent(typeof(ParticleEmitter ))).emit = false;
			}
		}
		state = newState;
	}
	
	public virtual void LateUpdate ()
	{
		int i = state;
		if (i == COLLIDING_OBJECT_STATE_WORKING)
		{
			lifeTime += Time.deltaTime;
			if (lifeTime >= liveDuration)
			{
				SetState(COLLIDING_OBJECT_STATE_DISSAPEARING);
			}
			else
			{
				UpdateMovement();
			}
		}
		else if (i == COLLIDING_OBJECT_STATE_DISSAPEARING)
		{
			dyningStateTime += Time.deltaTime;
			// Strictly greater than the duration. With 0.5 s, at 0.25 s the scale and speed are
			// half their snapshots; past 0.5 s the object enters dying without exploding.
			if ((dyningStateTime > dyingTimeDuration))
			{
				SetState(COLLIDING_OBJECT_STATE_DYING);
			}
			else
			{
				Vector3 scale = this.transform.localScale;
				scale.x = lastScale.x - (lastScale.x * dyningStateTime / dyingTimeDuration);
				scale.y = lastScale.y - (lastScale.y * dyningStateTime / dyingTimeDuration);
				scale.z = lastScale.z - (lastScale.z * dyningStateTime / dyingTimeDuration);
				this.transform.localScale = scale;
				moveSpeed = lastMoveSpeed - (lastMoveSpeed * dyningStateTime / dyingTimeDuration);
				if (aliveLight != null)
				{
					((Light )aliveLight.GetComponent(typeof(Light ))).range = lastAliveLightRange - (lastAliveLightRange * dyningStateTime / dyingTimeDuration);
				}
				// Movement still runs the overlap test, so a shrinking object can still explode.
				UpdateMovement();
			}
		}
		else if (i == COLLIDING_OBJECT_STATE_DYING)
		{
			if (deadAnimator != null && deadAnim != string.Empty && !deadAnimator.animation.IsPlaying(deadAnim))
			{
				Destroy(deadAnimator.gameObject);
			}
			if (deadLight != null && deadLight.gameObject.active)
			{
				// Range is the snapshot times the remaining fraction; with 0.75 s and 0.375 s
				// left, it is half. The early return delays destruction until the fade ends, and
				// then the light is zeroed and switched off.
				if (deadLightTime > 0)
				{
					((Light )deadLight.GetComponent(typeof(Light ))).range = lastDeadLightRange * deadLightTime / deadLightDuration;
					deadLightTime -= Time.deltaTime;
					if (deadLightTime > 0)
					{
						return;
					}
					((Light )deadLight.GetComponent(typeof(Light ))).range = 0;
					deadLight.gameObject.active = false;
				}
			}
			// Destruction waits until no alive or dead particles remain and the dead clip has
			// stopped; any early return retries on the next frame.
			foreach (Transform part in aliveParticleSystems)
			{
				if (((ParticleEmitter )part.GetComponent(typeof(ParticleEmitter ))).particles.Length > 0)
				{
					return;
				}
			}
			if (deadAnimator != null)
			{
				// With a dead animator but no clip name, there is no clip to wait for.
				if (deadAnim != string.Empty && deadAnimator.animation.IsPlaying(deadAnim))
				{
					return;
				}
			}
			foreach (Transform part in deadParticleSystems)
			{
				if (((ParticleEmitter )part.GetComponent(typeof(ParticleEmitter ))).particles.Length > 0)
				{
					return;
				}
			}
			// Destroying the object also removes every visual parented under Resources.
			Destroy(this.gameObject);
		}
	}
	
	/// <summary>
	/// Moves by direction times moveSpeed times deltaTime; direction is not normalized here, so its
	/// length scales the step. It then runs a sphere overlap test that ignores the owner's own
	/// side.
	/// </summary>
	public virtual void UpdateMovement ()
	{
		Vector3 position = this.transform.position;
		position.x = position.x + (direction.x * moveSpeed * Time.deltaTime);
		position.y = position.y + (direction.y * moveSpeed * Time.deltaTime);
		position.z = position.z + (direction.z * moveSpeed * Time.deltaTime);
		this.transform.position = position;
		// Without an owner there is no collision test, so the object just travels until its
		// lifetime ends.
		if (owner == null)
		{
			return;
		}
		int layerMask = 0;
		int entityType = ((EntityMain )owner.GetComponent(typeof(EntityMain ))).entityType;
		if (entityType == EntityTypes.TYPE_PLAYER)
		{
			// Players and companions ignore the Player, Companions and Neutrals layers, and
			// enemies ignore Enemies. Any other type gets mask 0, which excludes nothing.
			layerMask = 1 << ((LayerMask )LayerMask.NameToLayer("Player")).value | 1 << ((LayerMask )LayerMask.NameToLayer("Companions")).value | 1 << ((LayerMask )LayerMask.NameToLayer("Neutrals")).value;
		}
		else if (entityType == EntityTypes.TYPE_COMPANION)
		{
			layerMask = 1 << ((LayerMask )LayerMask.NameToLayer("Player")).value | 1 << ((LayerMask )LayerMask.NameToLayer("Companions")).value | 1 << ((LayerMask )LayerMask.NameToLayer("Neutrals")).value;
		}
		else if (entityType == EntityTypes.TYPE_ENEMY)
		{
			layerMask = 1 << ((LayerMask )LayerMask.NameToLayer("Enemies")).value;
		}
		else
		{
			layerMask = 0;
		}
		// The mask keeps layers 0–23 minus the excluded ones. The call passes no collided entity,
		// so every dead-effect position falls back to the current position.
		if (Physics.CheckSphere(this.transform.position, radius, 0xFFFFFF & ~layerMask))
		{
			Explode(null);
		}
	}
	
	/// <summary>
	/// Needs impactEffect, entityManager and weapon from the setters. It delivers the effect, then
	/// swaps alive visuals for dead ones, plays the sound and enters dying.
	/// </summary>
	public virtual void Explode ( GameObject collidedEntity  ){
		impactEffect.SetCurrentPos(this.transform.position);
		entityManager.ReceiveEffect(impactEffect, weapon);
		if (aliveAnimator != null)
		{
			Destroy(aliveAnimator.gameObject);
		}
		if (aliveLight != null)
		{
			aliveLight.gameObject.active = false;
		}
		GameObject anim;
		if (deadAnimPrefab == null)
		{
			deadAnimator = null;
		}
		else
		{
			anim = (GameObject)Instantiate(deadAnimPrefab, GetPosFromLocation(deadAnimLocation, collidedEntity), this.transform.rotation);
			deadAnimator = anim.transform;
			// Uses the object's current local scale, which is already reduced if it exploded while
			// disappearing.
			deadAnimator.localScale = this.transform.localScale;
			deadAnimator.parent = resourcesLocation;
			if (deadAnim != string.Empty)
			{
				deadAnimator.animation.Play(deadAnim);
			}
		}
		foreach (Transform part in deadParticleSystems)
		{
			part.transform.position = GetPosFromLocation(deadParticleSystemsLocation, collidedEntity);
			((ParticleEmitter )part.GetComponent(typeof(ParticleEmitter ))).Emit((int)UnityEngine.Random.Range(((ParticleEmitter )part.GetComponent(typeof(ParticleEmitter ))).minEmission, ((ParticleEmitter )part.GetComponent(typeof(ParticleEmitter ))).maxEmission + 1));
		}
		if (deadLight != null)
		{
			deadLight.transform.position = GetPosFromLocation(deadLightLocation, collidedEntity);
			deadLight.gameObject.active = true;
			// Captures the full range as the fade baseline and restarts the countdown.
			lastDeadLightRange = ((Light )deadLight.GetComponent(typeof(Light ))).range;
			deadLightTime = deadLightDuration;
		}
		if (owner != null)
		{
			((EntityMain )owner.GetComponent(typeof(EntityMain ))).PlaySoundAtObjectPosition(this.gameObject, deadSound);
		}
		SetState(COLLIDING_OBJECT_STATE_DYING);
	}
	
	/// <summary>
	/// Returns the current position unless an entity is given and the location names a top, center
	/// or bottom reference that resolves to a transform.
	/// </summary>
	public virtual Vector3 GetPosFromLocation ( CollidingObjectDeadLocation location, GameObject entity  ){
		Vector3 desiredPos = this.transform.position;
		if (entity != null && location != CollidingObjectDeadLocation.CURRENT)
		{
			Transform reference = null;
			if (location == CollidingObjectDeadLocation.COLLIDED_ENTITY_TOP)
			{
				reference = ((EntityMain )entity.GetComponent(typeof(EntityMain ))).GetCharacterReference(CharacterRefference.TOP);
			}
			else if (location == CollidingObjectDeadLocation.COLLIDED_ENTITY_CENTER)
			{
				reference = ((EntityMain )entity.GetComponent(typeof(EntityMain ))).GetCharacterReference(CharacterRefference.CENTER);
			}
			else if (location == CollidingObjectDeadLocation.COLLIDED_ENTITY_BOTTOM)
			{
				reference = ((EntityMain )entity.GetComponent(typeof(EntityMain ))).GetCharacterReference(CharacterRefference.BOTTOM);
			}
			else
			{
				reference = null;
			}
			if (reference != null)
			{
				desiredPos = reference.position;
			}
		}
		return desiredPos;
	}
	
	public virtual bool IsAlive (){
		return state == COLLIDING_OBJECT_STATE_WORKING || state == COLLIDING_OBJECT_STATE_DISSAPEARING;
	}
	
	public virtual void SetOwner ( GameObject newOwner  )		{ owner = newOwner; }
	/// <summary>
	/// Copies direction, speed and duration when called; later slowdowns change only moveSpeed,
	/// never the effect.
	/// </summary>
	public virtual void SetEffect (  Effect effect  )
	{
		impactEffect = effect;
		direction = effect.GetCurrentDirection();
		moveSpeed = impactEffect.collidedSpeed;
		liveDuration = impactEffect.collidedDuration;
	}
	
	public virtual void SetEntityManager ( EntityManager entManager  )		{ entityManager = entManager; }
	public virtual void SetWeapon ( Weapon newWeapon  )		{ weapon = newWeapon; }
}
