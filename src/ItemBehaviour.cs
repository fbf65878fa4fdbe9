/*
 * Runs a dropped item's lifecycle as an integer state machine. Start caches the "Character"
 * transform and spawns every particle prefab under the "Idle" or "Pickup" child with emission off.
 * The first LateUpdate registers the item with the EntityManager, turns off collision checking and
 * enters the appearing state. The item waits once the appear animation stops, bursts its pickup
 * emitters when picked up, and is removed only after its emitters have no live particles left.
 * Items whose dropMeshID is 21 use the special emitter arrays instead of the normal ones.
 */
using System;
using UnityEngine;

[RequireComponent( typeof(EntityCollisionAreaCheck) )]
[RequireComponent( typeof(EntityRenderArea) )]
[RequireComponent( typeof(EntityMain) )]
[RequireComponent( typeof(EntityGetCharacterRefs) )]
[System.Serializable]
public class ItemBehaviour : MonoBehaviour
{
 //    Serializable fields
 public Item item;	// It's public for auto copying at instantiation.
 /// <summary>
 /// Step size for SetMoveState: with a start y of 1.0 and 0.25, UpFromCenter records 1.25 then 1.5,
 /// DownFromTop 1.5 then 1.25, and DownFromCenter 1.25 then 1.0.
 /// </summary>
 public float moveDistanceFromCenter = 0.25f;
 public float moveTimeFromCenter = 0.5f;
 public GameObject[] idlePSPrefabs;
 public GameObject[] pickupPSPrefabs;
 public GameObject[] specialIdlePSPrefabs;
 public GameObject[] specialPickupPSPrefabs;
 public SoundLibrary dropSound;

 // Optional serializable fields
 public float specialItemsParticleSystemsGrow = 1.5f;
 public float specialItemsParticleSystemsSpeed = 2f;

 /// <summary>
 /// Compared with item.dropMeshID in SetState and LateUpdate to choose the special emitter arrays
 /// over the normal ones.
 /// </summary>
 private const int SPECIAL_ITEM_DROP_MESH_ID = 21;
 
 private	EntityMain entityMain;
 private Transform character;
 
 /// <summary>
 /// Starts at 0, which equals ITEM_STATE_START, so the first LateUpdate calls StartInUpdate.
 /// </summary>
 private int	state;

 private float	appearingMovePosYStart = 0.0f;
 private float	appearingMovePosYPrev  = 0.0f;
 private float	appearingMovePosYNext  = 0.0f;
 private ItemAppearingMoveState	appearingMoveState;
 private float	appearingMoveStateTime = 0.0f;

 /// <summary>
 /// Has no initializer, so it is 0; these are mutable statics shared by every item.
 /// </summary>
 public static int ITEM_STATE_START;
 public static int ITEM_STATE_APPEARING = 1;
 public static int ITEM_STATE_WAITING = 2;
 public static int ITEM_STATE_DISSAPEARING = 3;
 public static int ITEM_STATE_TO_BE_REMOVED = 4;
 private Transform[]	idlePS;
 private Transform[]	pickupPS;
 private Transform[]	specialIdlePS;
 private Transform[]	specialPickupPS;
 
 public virtual void Start()
 {
  entityMain = GetComponent<EntityMain>();
  // Throws if either child is missing; the captured world y is the base height for SetMoveState.
  character = transform.Find( "EntityCommonAtts" ).transform.Find( "Character" );
  appearingMovePosYStart = character.transform.position.y;

  Transform	particles		= transform.Find( "ParticleSystems" );
  Transform	idleParticles	= particles.Find( "Idle" );
  Transform	pickupParticles	= particles.Find( "Pickup" );

  int	i;
  GameObject	go;

  // Emission stays off here so nothing shows until SetState(ITEM_STATE_WAITING) turns the idle set
  // on.
  idlePS = new Transform[idlePSPrefabs.Length]; 
  for( i = 0; i < idlePS.Length; i++ )
  {
   go = (GameObject)Instantiate( idlePSPrefabs[i], transform.position,
					 transform.rotation );
   idlePS[i] = go.transform;
   idlePS[i].parent = idleParticles; 
   idlePS[i].position = idleParticles.position;
   
   idlePS[i].GetComponent<ParticleEmitter>().emit = false;
  }

  pickupPS = new Transform[pickupPSPrefabs.Length]; 
  for( i = 0; i < pickupPS.Length; i++ )
  {
   go = (GameObject)Instantiate( pickupPSPrefabs[i], transform.position,
					 transform.rotation );
   pickupPS[i] = go.transform;
   pickupPS[i].parent = pickupParticles; 
   pickupPS[i].position = pickupParticles.position;
   
   pickupPS[i].GetComponent<ParticleEmitter>().emit = false;
  }
  
  
  // Special idle emitters share the "Idle" parent, and special pickup emitters share the "Pickup"
  // parent, with the normal ones.
  specialIdlePS = new Transform[specialIdlePSPrefabs.Length]; 
  for( i = 0; i < specialIdlePS.Length; i++ )
  {
   go = (GameObject)Instantiate( specialIdlePSPrefabs[i], transform.position,
					 transform.rotation );
   specialIdlePS[i] = go.transform;
   specialIdlePS[i].parent = idleParticles; 
   specialIdlePS[i].position = idleParticles.position;
   
   specialIdlePS[i].GetComponent<ParticleEmitter>().emit = false;
  }

  specialPickupPS = new Transform[specialPickupPSPrefabs.Length]; 
  for( i = 0; i < specialPickupPS.Length; i++ )
  {
   go = (GameObject)Instantiate( specialPickupPSPrefabs[i], transform.position,
					 transform.rotation );
   specialPickupPS[i] = go.transform;
   specialPickupPS[i].parent = pickupParticles; 
   specialPickupPS[i].position = pickupParticles.position;
   
   specialPickupPS[i].GetComponent<ParticleEmitter>().emit = false;
  }
  
  // ITEM_STATE_START matches no branch in SetState, so this only records the state.
  SetState( ITEM_STATE_START );
 }

 public virtual void AddToManager()
 {
  EntityManager.getManager().GetComponent<EntityManager>().AddItem( gameObject );
 }

 public virtual void SetState( int newState )
 {
  int	i;
  
  if( newState == ITEM_STATE_APPEARING )
  {
	entityMain.PlayAnim( "appear", true );
	// The integer overload excludes the maximum, giving a yaw from 0 to 359.
	int rotY = UnityEngine.Random.Range(0,360);
	Vector3 angles = character.transform.eulerAngles;
	angles.y = rotY;
	character.transform.eulerAngles = angles;
	entityMain.PlaySoundAtObject(gameObject, dropSound);
  }
  else if( newState == ITEM_STATE_WAITING )
  {
	if (item.dropMeshID == SPECIAL_ITEM_DROP_MESH_ID) { 
			for( i = 0; i < specialIdlePS.Length; i++ )
			{
			 specialIdlePS[i].GetComponent<ParticleEmitter>().emit = true;
			}
		} 
	 else {	
			for( i = 0; i < idlePS.Length; i++ )
			{
			 idlePS[i].GetComponent<ParticleEmitter>().emit = true;
			}
		}

	entityMain.PlayAnim( "idle", false );
  }
  else if( newState == ITEM_STATE_DISSAPEARING )
  {
	// Each pickup emitter fires one burst: a float draw over min to max+1 is truncated, so min 5
	// and max 10 give 5 to 10, or 11 only at the exact upper bound.
	entityMain.DeactivateAnimator();
	if (item.dropMeshID == SPECIAL_ITEM_DROP_MESH_ID) { 
	for( i = 0; i < specialPickupPS.Length; i++ )
			{
			 specialPickupPS[i].GetComponent<ParticleEmitter>().Emit(
				(int)UnityEngine.Random.Range( specialPickupPS[i].GetComponent<ParticleEmitter>().minEmission,
				specialPickupPS[i].GetComponent<ParticleEmitter>().maxEmission + 1 ) );
			}
	for( i = 0; i < specialIdlePS.Length; i++ )
			{
			 specialIdlePS[i].GetComponent<ParticleEmitter>().emit = false;
			}

		} else {
	for( i = 0; i < pickupPS.Length; i++ )
			{
			 pickupPS[i].GetComponent<ParticleEmitter>().Emit(
				(int)UnityEngine.Random.Range( pickupPS[i].GetComponent<ParticleEmitter>().minEmission,
				pickupPS[i].GetComponent<ParticleEmitter>().maxEmission + 1 ) );
			}
	for( i = 0; i < idlePS.Length; i++ )
			{
			 idlePS[i].GetComponent<ParticleEmitter>().emit = false;
			}
	}
	// Gold plays PickupGold and every other type plays PickupGeneric.
	entityMain.PlaySoundAtObject(gameObject, item.getType() == UssableTypes.GOLD  ?
									SoundLibrary.PickupGold : 
									SoundLibrary.PickupGeneric
		);
  }

  // Set after the entry actions, so LateUpdate acts on the new state from the next frame.
  state = newState;
 }

 /// <summary>
 /// Registers with the manager and disables collision before appearing starts, so the drop sound
 /// and animation run once registration is done.
 /// </summary>
 public virtual void StartInUpdate()
 {
  AddToManager();
  entityMain.TurnOffCollisionCheck();
  SetState( ITEM_STATE_APPEARING );
 }

 /// <summary>
 /// Resets the timer and places the character at the recorded previous height; the next height is
 /// kept in appearingMovePosYNext.
 /// </summary>
 public virtual void SetMoveState( ItemAppearingMoveState state )
 {
  appearingMoveStateTime = 0;
  appearingMovePosYPrev = appearingMovePosYStart + moveDistanceFromCenter;
  appearingMovePosYNext = appearingMovePosYStart + moveDistanceFromCenter;

  switch( state )
  {
   case ItemAppearingMoveState.UpFromCenter:
	appearingMovePosYNext += moveDistanceFromCenter;
	break;
	
   case ItemAppearingMoveState.DownFromTop:
	appearingMovePosYPrev += moveDistanceFromCenter;
	break;
	
   case ItemAppearingMoveState.DownFromCenter:
	appearingMovePosYNext -= moveDistanceFromCenter;
	break;
  }
  
  Vector3 position = character.transform.position;
  position.y = appearingMovePosYPrev;
  character.transform.position = position;
  appearingMoveState = state;
 }
 
 /// <summary>
 /// Cycles UpFromCenter to DownFromTop to DownFromCenter, and then ends the sequence by switching
 /// to waiting.
 /// </summary>
 public virtual void SetNextMoveState()
 {
  switch( appearingMoveState )
  {
   case ItemAppearingMoveState.UpFromCenter: SetMoveState( ItemAppearingMoveState.DownFromTop );		break;
   case ItemAppearingMoveState.DownFromTop:  SetMoveState( ItemAppearingMoveState.DownFromCenter );	break;
   case ItemAppearingMoveState.DownFromCenter: SetState( ITEM_STATE_WAITING );							break;
  }
 }

 /// <summary>
 /// Reruns the entry actions of the current state, such as the emitter toggles, animation and
 /// sounds.
 /// </summary>
 public virtual void ResetState()
 {
  SetState( state );
 }
 
 public virtual int GetState()
 {
  return state;
 }
 
 public virtual void Pickup()
 {
  // Only non-gold pickups set the quest flag.
  if (item.getType() != UssableTypes.GOLD) QuestSystem.firstItem = true;
   SetState( ITEM_STATE_DISSAPEARING );
 }

 public virtual void Drop()
 {
  SetState( ITEM_STATE_APPEARING );
 }

 public virtual void LateUpdate()
 {
  if( state == ITEM_STATE_START )
  {
   StartInUpdate();
  }
  else if( state == ITEM_STATE_APPEARING )
  {
	// Appearing lasts exactly as long as the appear animation.
	if( !entityMain.CurrentAnimIsPlaying() ) 
	 SetState( ITEM_STATE_WAITING );
  }
  else if( state == ITEM_STATE_DISSAPEARING )
  {
   // Returns while any emitter in the chosen set still has particles, so removal waits for the
   // burst and idle trail to fade.
   if (item.dropMeshID == SPECIAL_ITEM_DROP_MESH_ID) { 
	int	i;

	for( i = 0; i < specialPickupPS.Length; i++ )
	{
	 if( specialPickupPS[i].GetComponent<ParticleEmitter>().particles.Length > 0 )
		 return;
	}
	for( i = 0; i < specialIdlePS.Length; i++ )
	{
	 if( specialIdlePS[i].GetComponent<ParticleEmitter>().particles.Length > 0 )
		 return;
	}
	} else {
	int	i;

	for( i = 0; i < pickupPS.Length; i++ )
	{
	 if( pickupPS[i].GetComponent<ParticleEmitter>().particles.Length > 0 )
		 return;
	}

	for( i = 0; i < idlePS.Length; i++ )
	{
	 if( idlePS[i].GetComponent<ParticleEmitter>().particles.Length > 0 )
		 return;
	}
}
	// Reached only when every emitter checked above is empty, or when both arrays are empty.
	entityMain.RemoveItemSelf();
  }
 }

 public virtual bool IsPickupable()
 {
  // Only a waiting item can be picked up, so an appearing or disappearing item cannot be collected
  // twice.
  return ( state == ITEM_STATE_WAITING );
 }
 
 public virtual bool IsFalling()
 {
  return ( state == ITEM_STATE_APPEARING );
 }

}
