using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


	[System.Serializable]
	public class EntityMain : MonoBehaviour
	{
		
		public int entityType;
		public int entitySubType;
		public int entitySubSubType;
		public int entityTag = 0;
		
		public DropGroupIdData[] dropGroups;
		public DropGroupIdData[] goldGroups;
		
		public float signOffsetX = 0;
		public float signOffsetY = 0;
		public float signOffsetZ = 0;
		
		public bool canShop = true;
		
		public int generationID = -1;
		

		public GameObject shopSign;
		
		//DIE GOOD GUYS
		public virtual void reportWithTag()
		{
			// Only entities with a positive tag report to quests; 0, the default, and negative
			// tags are skipped.
			if(entityTag>0)
			{
				QuestSystem qs = QuestSystem.getQuestSystem();
				if(qs) qs.reportEntityTag(this);
			}
		}
		
		
		//----COMPONENTS----
		bool initialized = false;		//EntityMain initialized tag
		
		Hashtable signsTable = new Hashtable();
		
		EntityManager manager;			//EntityManager
		
		//Basic Scripts
		EntityTurn scriptTurn;			//Turn
		EntityGoto scriptGoto;			//Goto
		EntityGotoAngle scriptGotoAngle;//GotoAngle
		EntityRenderArea scriptRenderArea;//RenderArea
		CharacterAnimator scriptAnimator;//Animator
		
		//Inteligence Scripts
		EntityCollisionAreaCheck scriptCollisionAreaCheck;		//Collision check (other entities)
		EntityMouseCollisionAreaCheck scriptMouseCollisionAreaCheck;//Mouse collision area check (mouse cursordetection)
		EntityTriggerAreaCheck scriptTriggerAreaCheck;			//Trigger Area check (wake up)
		EntityAttackAreaCheck scriptAttackAreaCheck;			//Attack Area check (enemies attack, boss entity trigger)
		EntityGetCharacterRefs scriptGetCharacterRefs;	//gets most refferences of entity
		EntityKnockback scriptKnockback;				//Entity knockback
		EntitySelection scriptSelection;				//Entity selection
		EntityCompanionsGroupAreaCheck scriptCompanionsGroupAreaCheck;		//ClosestEntity
		EntityCompanionsAttackAreaCheck scriptCompanionsAttackAreaCheck;	//CompanionsAttackArea
		EntityAurasSystem scriptAurasSystem;							//Auras System (burn, slow, etc)
		
		//BEHAVIOUR SCRIPTS
		PlayerController scriptPlayerController;		//PlayerController
		CompanionMain scriptCompanionBehaviour;	//CompanionBehaviour
		EnemyBehaviour scriptEnemyBehaviour;			//Enemy
		BossBehaviour scriptBossBehaviour;				//Boss
		NeutralBehaviour scriptNeutralBehaviour;		//Neutral
		NeutralPortalBehaviour scriptNeutralPortalBehaviour;//Portal for goodguys
		NPCBehaviour scriptNPCBehaviour;				//NPC
		ItemBehaviour scriptItemBehaviour;				//Item
		ContainerBehaviour scriptContainerBehaviour;	//Container
		
		bool needToSetIdle;
		
		
		
		//----INITIALIZING FUNCTIONS----
		
		//Start
		public virtual void Start()
		{
			//report for quests that entity has died
			reportWithTag();
			
			//Obtain ALL entity components
			scriptTurn = (EntityTurn)GetComponent(typeof(EntityTurn));					//Turn script
			scriptGoto = (EntityGoto)GetComponent(typeof(EntityGoto));					//Goto script
			scriptGotoAngle = (EntityGotoAngle)GetComponent(typeof(EntityGotoAngle));					//GotoAngle script
			scriptRenderArea = (EntityRenderArea)GetComponent(typeof(EntityRenderArea));				//RenderArea script
			scriptAnimator = (CharacterAnimator)GetComponent(typeof(CharacterAnimator));					//Animator script
			scriptCollisionAreaCheck = (EntityCollisionAreaCheck)GetComponent(typeof(EntityCollisionAreaCheck));		//Collision Check script
			scriptMouseCollisionAreaCheck = (EntityMouseCollisionAreaCheck)GetComponent(typeof(EntityMouseCollisionAreaCheck));//Mouse Collision Area Check script
			scriptTriggerAreaCheck = (EntityTriggerAreaCheck)GetComponent(typeof(EntityTriggerAreaCheck));			//Trigger check script
			scriptAttackAreaCheck = (EntityAttackAreaCheck)GetComponent(typeof(EntityAttackAreaCheck));				//Attack Area check script
			scriptGetCharacterRefs = (EntityGetCharacterRefs)GetComponent(typeof(EntityGetCharacterRefs));			//GetCharacterRefs script
			scriptKnockback = (EntityKnockback)GetComponent(typeof(EntityKnockback));						//Knockback script
			scriptSelection = (EntitySelection)GetComponent(typeof(EntitySelection));						//Selection script
			scriptCompanionsGroupAreaCheck = (EntityCompanionsGroupAreaCheck)GetComponent(typeof(EntityCompanionsGroupAreaCheck));	//ClosestEntity script
			scriptCompanionsAttackAreaCheck = (EntityCompanionsAttackAreaCheck)GetComponent(typeof(EntityCompanionsAttackAreaCheck));	//CompanionsAttackArea script
			scriptAurasSystem = (EntityAurasSystem)GetComponent(typeof(EntityAurasSystem));							//Auras system script
			
			scriptPlayerController = (PlayerController)GetComponent(typeof(PlayerController));		//Player Controller script
			scriptCompanionBehaviour = (CompanionMain)GetComponent(typeof(CompanionMain));//Companion Behaviour script
			scriptEnemyBehaviour = (EnemyBehaviour)GetComponent(typeof(EnemyBehaviour));			//Enemy script
			scriptBossBehaviour = (BossBehaviour)GetComponent(typeof(BossBehaviour));				//Boss script
			scriptNeutralBehaviour = (NeutralBehaviour)GetComponent(typeof(NeutralBehaviour));		//Neutral Script
			scriptNeutralPortalBehaviour = (NeutralPortalBehaviour)GetComponent(typeof(NeutralPortalBehaviour));//Neutral Script
			scriptNPCBehaviour = (NPCBehaviour)GetComponent(typeof(NPCBehaviour));					//NPC script
			scriptItemBehaviour = (ItemBehaviour)GetComponent(typeof(ItemBehaviour));				//Item script
			scriptContainerBehaviour = (ContainerBehaviour)GetComponent(typeof(ContainerBehaviour));//Container script
			
			
			
			//EntityMain initialized OK!
			initialized = true;
		}
		
		//isInitialized
		public virtual bool isInitialized()
		{
			return initialized;
		}
		
		
		
		
		//----ENTITY MANAGER STUFF-----
		
		//getManager
		public virtual EntityManager GetManager()
		{
			return manager;
		}
		
		//setManager
		public virtual void SetManager(EntityManager entityManager)
		{
			manager = entityManager;
		}
		
		
		
		
		
		
		
		
		//LateUpdate
		bool npcGotoPosWhenStart;
		Vector3 npcGotoPosNext;
		
		int companionWorkingWithPlayerNext;
		int companionStopWorkingWithPlayerNext;
		int companionStayIdleNext;
		public virtual void LateUpdate()
		{
			// NPCGoto stores the target here when the NPC behaviour was not yet found; it is
			// replayed on the first LateUpdate and the flag is cleared so it runs only once.
			if(npcGotoPosWhenStart)
			{
				NPCGoto(npcGotoPosNext.x, npcGotoPosNext.z);
				npcGotoPosWhenStart = false;
			}
			
			// Deferred companion calls count 1 then 2 across two LateUpdates before retrying, so
			// the retry happens two frames after the request; the called method sets the counter
			// back to 1 if the behaviour is still missing, so it keeps retrying every two frames.
			if(companionWorkingWithPlayerNext>=1)
				if(companionWorkingWithPlayerNext>=2)
				{
					// Resetting to 0 after the call would cancel a retry, except that the call
					// itself may set the counter to 1 again when the behaviour is still null.
					CompanionContinueWorkingWithPlayer();
					companionWorkingWithPlayerNext = 0;
				}
				else companionWorkingWithPlayerNext++;
			
			// Same two-frame deferral as above, for stopping a companion that had no behaviour
			// yet.
			if(companionStopWorkingWithPlayerNext>=1)
				if(companionStopWorkingWithPlayerNext>=2)
				{
					CompanionStopWorkingWithPlayer();
					companionStopWorkingWithPlayerNext = 0;
				}
				else companionStopWorkingWithPlayerNext++;
			
			// Same two-frame deferral, for sending a companion to idle before its behaviour was
			// found.
			if(companionStayIdleNext>=1)
				if(companionStayIdleNext>=2)
				{
					CompanionStayIdle();
					companionStayIdleNext = 0;
				}
				else companionStayIdleNext++;
		}
		//----GOTO SOMEWHERE?----
		//GotoPos								IMPORTANT: Generic function to goto a pos in the map
		public virtual void GotoPlace(Vector3 pos)
		{
			GotoPlace (pos.x, pos.z);
		}
		
		public virtual void GotoPlace(float posX, float posZ)
		{
			//ScriptGoto pos
			if(scriptPlayerController!=null) scriptGoto.SetGotoPos(posX, posZ);
			else{ if(scriptGoto==null) return; else scriptGoto.SetGotoPos(posX, posZ);}
		}
		
		
		
		//GotoAngle
		public virtual void GotoAngle(float angle)
		{
			
			//script GotoAngle angle
			if(scriptGotoAngle==null) return;
			scriptGotoAngle.Goto(angle);
			
		}
		
		//AdvanceInAngle
		public virtual void AdvanceInAngle(float angle, float force)
		{
			
			//script GotoAngle angle
			if(scriptGotoAngle==null) return;
			scriptGotoAngle.Advance(angle, force);
			
		}
		
		//StopGoto
		public virtual void StopGoto()
		{
			//script goto isMoving = false
			if(scriptGoto!=null) scriptGoto.SetIsMoving(false);
			if(scriptGotoAngle!=null) scriptGotoAngle.StopMoving();
		}
		
		//StopGotoAngle
		public virtual void StopGotoAngle()
		{
			//script goto isMoving = false
			if(scriptGotoAngle!=null) scriptGotoAngle.StopMoving();
		}
		
		//StopGoto if moving
		public virtual void StopGotoIfMoving()
		{
			//script goto isMoving = false if moving
			if(scriptGoto!=null && scriptGoto.IsMoving()) scriptGoto.SetIsMoving(false);
			if(scriptGotoAngle!=null && scriptGotoAngle.IsMoving()) scriptGotoAngle.StopMoving();
		}
		
		
		
		//ResetGotoPos
		public virtual void ResetGoto()
		{
			//script goto reset pos
			if(scriptGoto!=null) scriptGoto.ResetGotoPos();
			if(scriptGotoAngle!=null) scriptGotoAngle.StopMoving();
		}
		
		//SetGotoDistanceMin
		public virtual void SetGotoDistanceMin(float distanceMin)
		{
			//script goto reset values
			if(scriptGoto!=null) scriptGoto.distanceMin = distanceMin;
		}
		
		//SetGotoStuckedTimeMax
		public virtual void SetGotoStuckedTimeMax(float stuckedTimeMax)
		{
			//script goto reset values
			if(scriptGoto!=null) scriptGoto.stuckedTimeMax = stuckedTimeMax;
			if(scriptGotoAngle!=null) scriptGotoAngle.stuckedTimeMax = stuckedTimeMax;
		}
		
		//SetGotoStuckedRangeMax
		public virtual void SetGotoStuckedRangeMax(float stuckedRangeMax)
		{
			//script goto reset values
			if(scriptGoto!=null) scriptGoto.stuckedRangeMax = stuckedRangeMax;
			if(scriptGotoAngle!=null) scriptGotoAngle.stuckedRangeMax = stuckedRangeMax;
		}
		
		//SetGotodefaultSpeed
		public virtual void SetGotodefaultSpeed(float defaultSpeed)
		{
			//script goto reset values
			if(scriptGoto!=null) scriptGoto.defaultSpeed = defaultSpeed;
		}
		
		//ResetGoto Public Variables
		public virtual void ResetGotoPublicVariables()
		{
			//script goto reset values
			if(scriptGoto!=null) scriptGoto.ResetPublicVariables();
			if(scriptGotoAngle!=null) scriptGotoAngle.ResetPublicVariables();
		}
		
		
		//GotoPlace Player
		public virtual void GotoPlacePlayer(float posX, float posZ)
		{
			//ScriptPlayerController goto pos
			if(scriptPlayerController==null) return;
			scriptPlayerController.Goto(posX, posZ);
		}
		
		
		
		//----TURN?----
		//Turn
		public virtual bool Turn(float angle, bool foced)
		{
				//Script turn angle
			if(scriptTurn==null) return false;
			scriptTurn.turn(angle, foced);
			
			return true;
		}

		//TurnFromPos						IMPORTANT: Generic function to turn from a pos in the map
		public virtual void TurnFromPos(Vector3 pos, bool foced)
		{
			TurnFromPos (pos.x, pos.z, foced);
		}
		
		public virtual void TurnFromPos(float posX, float posZ, bool foced)
		{
			//Script turn angle
			if(scriptTurn==null) return;
			scriptTurn.turnFromPos(posX, posZ, foced);
		}
		
		
		//TurnFromPos Player
		public virtual void TurnFromPosPlayer(float posX, float posZ)
		{
			//ScriptPlayerController look to
			if(scriptPlayerController==null) return;
			scriptPlayerController.LookFor(posX, posZ);
		}
		
		
		//----ACTIVATE / DESACTIVATE SOME STUFF----
		//ActivateCollisionAreaCheck
		public virtual void ActivateCollisionAreaCheck()
		{
			//Script Activate
			if(scriptCollisionAreaCheck==null) return;
			scriptCollisionAreaCheck.Activate();
		}
		
		
		//TurnOffCollisionCheck
		public virtual void TurnOffCollisionCheck()
		{
			//Script TurnOffController
			if(scriptCollisionAreaCheck!=null) scriptCollisionAreaCheck.TurnOffController();
		}
		
		//TurnOnCollisionCheck
		public virtual void TurnOnCollisionCheck()
		{
			//Script TurnOnController
			if(scriptCollisionAreaCheck!=null) scriptCollisionAreaCheck.TurnOnController();
		}
		
		
		//----DROP FEEDBACK TEXT----
		//DropText
		public virtual void DropText(string text, FeedbackTextType type, Vector3 pos, float fontSize, 
		                              float duration, float upDistance,
		                              float colorRed, float colorGreen, float colorBlue)
		{
			DropText(text, type,  pos,  fontSize, duration, upDistance,  colorRed,  colorGreen,  colorBlue, null);
		}
		
		public virtual void DropText(string text, FeedbackTextType type, Vector3 pos, float fontSize, 
		                              float duration, float upDistance,
		                              float colorRed, float colorGreen, float colorBlue, GameObject followed)
		{
			
			//Code: METHOD
			if(manager==null) return;
			manager.DropFeedbackText(text, type, pos, fontSize, duration, upDistance, colorRed, colorGreen, colorBlue, followed);
			
		}
		
		
		//DropLevelUpFeedback
		public virtual void DropLevelUpFeedback()
		{
			//Code: METHOD
			if(manager==null) return;
			manager.DropLevelUpFeedback(gameObject);
		}
		
		
		
		//----ITEM FUNCTIONS-----
		//pickUpItem from any entity (must have EntityMain component and itemBehaviour component)
		public virtual void PickupItem(GameObject item)
		{
			if(manager==null) return;
			
			manager.PickupItem(item);
		}
		
		//pickUpItem from item
		public virtual void PickupItemSelf()
		{
			if(scriptItemBehaviour==null) return;
			//send item to manager
			
			scriptItemBehaviour.Pickup();
		}
		
		//Reject item
		public virtual void PickupItemReject()
		{
			if(scriptItemBehaviour==null) return;
			
			scriptItemBehaviour.Drop();
		}
		
		//Remove item self
		public virtual void RemoveItemSelf()
		{
			if(manager==null) return;
			
			manager.RemoveItem(gameObject);
		}
		
		
		
		
		
		
		//----ENEMY FUNCTIONS-----
		
		//WakeUpEnemiesInArea
		public virtual void WakeUpEnemiesInArea(Vector3 pos, float range, bool selfWakeUp, EntityTriggerSubType[] enemiesToAvoid)
		{
			//Code: METHOD
			if(manager==null) return;
			// Passing this object as the one to exclude stops the caller from waking itself; null
			// lets it wake along with the others.
			manager.WakeUpEnemiesInArea(pos, range, (!selfWakeUp) ? gameObject : null, enemiesToAvoid);
		}
		
		
		
		//WakeUpFromTrigger
		public virtual void WakeUpFromTrigger()
		{
			//Code: METHOD
			if(scriptTriggerAreaCheck!=null) scriptTriggerAreaCheck.WakeUpTrigger();
			//Code: METHOD
            if(IsABoss())AudioManager.Get().PlayMusic(MusicLibrary.InGameBoss,MusicLibrary.InGameBoss);
		}
		
		
		//ActivateTriggerArea
		public virtual void ActivateTriggerArea()
		{
			
			if(scriptTriggerAreaCheck==null) return;
			
			//Script Trigger Activate
			if(scriptTriggerAreaCheck.enabled) scriptTriggerAreaCheck.Activate();
			
		}
		
		
		//DesactivateTriggerArea
		public virtual void DesactivateTriggerArea()
		{
			
			if(scriptTriggerAreaCheck==null) return;
			
			//Script Trigger Desactivate
			if(scriptTriggerAreaCheck.enabled) scriptTriggerAreaCheck.Desactivate();
			
		}
		
		//SetTriggerAreaType
		public virtual void SetTriggerAreaType(int triggerType)
		{
				
			if(scriptTriggerAreaCheck==null) return;
				
			//Script Trigger set type
			if(scriptTriggerAreaCheck.enabled) scriptTriggerAreaCheck.SetTriggerType(triggerType);
			
		}
		
		
		
		//----ANIMATOR----
		
		//PlayAnim
		public virtual void PlayAnim(string anim, bool basicStyle)
		{
			//Script Animator Play
			if(scriptAnimator==null) return;
			if(basicStyle) scriptAnimator.PlayAnimBasic(anim);
			else scriptAnimator.PlayAnimFadeDefault(anim);
		}
		
		//SetAnimSpeed
		public virtual void SetAnimSpeed(float speed)
		{
			//Script Animator Animation speed
			if(scriptAnimator==null) return;
			scriptAnimator.SetSpeed(speed);
		}
		
		//SetAnimTime
		public virtual void SetAnimTime(float animTime)
		{
			//Script Animator Animation time
			if(scriptAnimator==null) return;
			scriptAnimator.SetAnimCurrentTime(animTime);
		}
		
		
		//ActivateAnimator
		public virtual void ActivateAnimator()
		{
			//Script Animator On
			if(scriptAnimator==null) return;
			scriptAnimator.ActivateAnimator();
		}
		
		//DeactivateAnimator
		public virtual void DeactivateAnimator()
		{
			//Script Animator Off
			if(scriptAnimator==null) return;
			scriptAnimator.DeactivateAnimator();
		}
		
		//SetDefaultAnimator
		public virtual void SetDefaultAnimator()
		{
			//Script Animator SetDefault
			if(scriptAnimator==null) return;
			scriptAnimator.SetDefaultAnimator();
		}
		
		//StopEmittingAllAnimatorParticleSystems
		public virtual void StopEmittingAllAnimatorParticleSystems()
		{
			//StopEmittingAllAnimatorParticleSystems
			if(scriptAnimator==null) return;
			scriptAnimator.StopEmittingAllParticleSystems();
		}
		
		//AnimatorReceiveImpact
		public virtual void AnimatorReceiveImpact()
		{
			//AnimatorReceiveImpact
			if(scriptAnimator==null) return;
			scriptAnimator.ReceiveImpact();
		}
		
		
		
		
		//----SEND EFFECTS----
		
		public virtual void SendEffect(Effect effect)
		{
			SendEffect(effect, null);
		}
		
		public virtual void SendEffect(Effect effect, Weapon weapon)
		{
			// Effects whose style matches none of the three branches are dropped silently.
			// OWN_PLACE, COLLIDER and LOCALICED need manager to be set, because it is not
			// null-checked here.
			EffectStyle style = effect.style;
			
			
			//NORMAL EFFECTS (damage, heal, etc)
			if(style==EffectStyle.OWN_PLACE)
			{
				//Send effect to the same character
				effect.SetCurrentPos(transform.position);
				manager.ReceiveEffect(effect, weapon);
				
			}
			
			
			//EFFECTS THAT COLLIDE
			else if(style==EffectStyle.COLLIDER)
			{
				//Obtain position in the map
				if(GetCharacterReference(effect.collidedStartLocation))
				{
					// The start position comes from the configured character reference when one
					// exists, otherwise from the entity's root.
					effect.SetCurrentPos(GetCharacterReference(effect.collidedStartLocation).position);
				}
				else effect.SetCurrentPos(transform.position);
				
				
				
				//Get which colliding effect armour must be played
				if(	effect.collidedType==CollidingType.SHOOT_BASIC ||
				    effect.collidedType==CollidingType.SHOOT_SHOTGUN)
				{
					bool fireEffect = false;		//fire (cursor)
					bool iceEffect = false;			//ice (cosmos)
					bool acidEffect = false;		//acid (oasis, a mutant?)
					bool electricEffect = false;	//electric (zigurat)
					
					int elementalTypes = 0;			//total of elemental damages types
					
					if(effect.HasModifier(ModifierType.DAMAGE_FIRE))
					{
						fireEffect = true;
						elementalTypes++;
					}
					
					if(effect.HasModifier(ModifierType.DAMAGE_ICE))
					{
						iceEffect = true;
						elementalTypes++;
					}
					
					if(effect.HasModifier(ModifierType.DAMAGE_ACID))
					{
						acidEffect = true;
						elementalTypes++;
					}
					
					if(effect.HasModifier(ModifierType.DAMAGE_LIGHTNING))
					{
						electricEffect = true;
						elementalTypes++;
					}
					
					//If just one type of elemental damage
					if(elementalTypes==1)
					{
						if(effect.HasModifier(ModifierType.DAMAGE_FIRE)) effect.collidedType = CollidingType.FIRE_01; 
						else if(effect.HasModifier(ModifierType.DAMAGE_ICE)) effect.collidedType = CollidingType.ICE_01;
						else if(effect.HasModifier(ModifierType.DAMAGE_ACID)) effect.collidedType = CollidingType.ACID_01;
						else if(effect.HasModifier(ModifierType.DAMAGE_LIGHTNING)) effect.collidedType = CollidingType.LIGHTNING_01;
					}
					//If more than 1 type, then GENERIC
					else if(elementalTypes>1) effect.collidedType = CollidingType.BOSS_GENERIC_BALL; 
				}
				
				//Drop effect
				manager.DropCollidingObject(gameObject, effect, weapon);
				
			}
			
			//LOCALICED EFFECTS LIKE NUKES
			else if(style==EffectStyle.LOCALICED)
			{
				//Send to manager for drop a Localiced effect
				manager.DropLocalicedEffect(effect, weapon);
			}
			
		}
		
		
		
		//----COMPANION STUFF----
		
		
		//CompanionContinueWorkingWithPlayer
		public virtual void CompanionContinueWorkingWithPlayer()
		{
			//Script companion behaviour start
			if(scriptCompanionBehaviour==null) companionWorkingWithPlayerNext = 1;
			else scriptCompanionBehaviour.ContinueWorkingWithPlayer();
		}
		
		
		
		//CompanionStopWorkingWithPlayer
		public virtual void CompanionStopWorkingWithPlayer()
		{
			//Script companion behaviour stop
			if(scriptCompanionBehaviour==null) companionStopWorkingWithPlayerNext = 1;
			else if(scriptCompanionBehaviour!=null) scriptCompanionBehaviour.StopWorkingWithPlayer();
		}
		
		
		
		//CompanionGotoPlace
		public virtual void CompanionGotoPlace(float posX, float posZ)
		{
			//Script companion behaviour free goto
			if(scriptCompanionBehaviour==null) return;
			if(scriptCompanionBehaviour!=null) scriptCompanionBehaviour.FreeGotoPos(posX, posZ);
		}
		
		
		
		//CompanionStayIdle
		public virtual void CompanionStayIdle()
		{
			//Script companion behaviour free stop
			if(scriptCompanionBehaviour==null) companionStayIdleNext = 1;
			else scriptCompanionBehaviour.FreeStop();
		}
		
		
		//LEVEL UP
		public virtual void StartIncreasingAllCompanionsAtts(int levelInc, object healthInc, int mainAttInc)
		{
			if(manager==null) return;
			
			manager.StartIncreasingAllCompanionsAtts(levelInc, healthInc, mainAttInc);
		}
		
		
		
		//LEVEL UP
		public virtual void IncreaseCompanionAtts(int levelInc, object healthInc, int mainAttInc)
		{
			//Script companion behaviour increase attributes
			if(scriptCompanionBehaviour==null) return;
			// healthInc and mainAttInc are ignored here; only levelInc reaches the companion.
			scriptCompanionBehaviour.IncreaseAtts(levelInc, true);
		}
		
		
		//PushCompanions
		public virtual void PushCompanions(float force)
		{
			if(manager==null) return;
			
			manager.PushCompanions(gameObject, force);
		}
		
		
		
		
		//NPCGoto
		public virtual void NPCGoto(float posX, float posZ)
		{
			//Script NPC goto pos
			if(scriptNPCBehaviour==null)
			{
				// Only x and z are kept; y of the stored position is never read, because NPC goto
				// works on the ground plane.
				npcGotoPosWhenStart = true;
				npcGotoPosNext.x = posX; npcGotoPosNext.z = posZ;
			}
			else scriptNPCBehaviour.Goto(posX, posZ);
			
		}
		
		//NPCSetOriginAngle
		public virtual void NPCSetOriginAngle(float angle)
		{
			//Script NPC set origin angle
			if(scriptNPCBehaviour==null) return;
			scriptNPCBehaviour.SetOriginAngle(angle);
		}
		
		
		//NPCBehaviourOff
		public virtual void NPCBehaviourOff()
		{
			//Script NPC off
			if(scriptNPCBehaviour==null) return;
			scriptNPCBehaviour.enabled = false;
		}
		
		
		//NPCTalkToEntity
		public virtual void NPCTalkToEntity(GameObject entity)
		{
			//Script NPC talk
			if(scriptNPCBehaviour==null) return;
			scriptNPCBehaviour.TalkToEntity(entity);
		}
		
		//NPCStopTalking
		public virtual void NPCStopTalking()
		{
			//Script NPC stop talking
			if(scriptNPCBehaviour==null) return;
			scriptNPCBehaviour.StopTalking();
		}
		
		
		
		//SetContainerStateAsClose
		public virtual void SetContainerStateAsClose()
		{
			
			//Script Container set as close
			if(scriptContainerBehaviour==null) return;
			scriptContainerBehaviour.SetStateAsClose();
			
		}
		
		//SetContainerStateAsOpen
		public virtual void SetContainerStateAsOpen()
		{
			//Script Container set as open
			if(scriptContainerBehaviour==null) return;
			scriptContainerBehaviour.SetStateAsOpen();
		}
		
		//OpenContainer
		public virtual void OpenContainer()
		{
			//Script Container open
			if(scriptContainerBehaviour==null) return;
			scriptContainerBehaviour.Open();
		}
		
		//ContainerWasOpend
		public virtual void ContainerWasOpend()
		{
			//Send to manager for drop gold or items
			if(manager==null) return;
			manager.ContainerWasOpend(this);
		}
		
		
		
		
		
		//GotoPlace from portal (using a portal gameobject)
		public virtual void GotoPlaceFromPortal(GameObject portal)
		{
			//Continue level accesing and scenes gone
			//Code: METHOD
			if(manager==null) return;
			// The portal object must carry a NeutralPortalBehaviour, since the cast result is used
			// without a check.
			manager.GotoPlace(((NeutralPortalBehaviour)portal.GetComponent(typeof(NeutralPortalBehaviour))).goToPlace);
		}
		
		
		
		
		
		//-REAL INTERACTION------------------------
		
		//InteractWithEntity
		public virtual void InteractWithEntity(EntityMain entityMain)
		{
			//Code: METHOD
			if(manager==null) return;
			manager.InteractWithEntity(entityMain);
		}
		
		//OpenContainer
		public virtual void OpenContainer(GameObject container)
		{
			//Script EntityMain Open container
			((EntityMain)container.GetComponent(typeof(EntityMain))).OpenContainer();
		}
		
		//DestroyAura
		public virtual void DestroyAura(GameObject aura)
		{
			//Code: METHOD
			if(manager==null) return;
			manager.DestroyAura(aura);
		}
		
		
		
		
		
		//PlaySoundAtObject
		public virtual AudioSource PlaySoundAtObject(GameObject obj, SoundLibrary soundIndex)
		{
			return (manager==null) ? null: manager.PlaySoundAtObject(obj, soundIndex);
		}
		
		//PlaySoundAtObject
		public virtual AudioSource PlaySoundAtObject(GameObject obj, SoundLibrary soundIndex, float volume)
		{
			return (manager==null) ? null: manager.PlaySoundAtObject(obj, soundIndex, volume);
		}
		
		//PlaySoundAtObjectPosition
		public virtual AudioSource PlaySoundAtObjectPosition(GameObject obj, SoundLibrary soundIndex)
		{
			return (manager==null) ? null: manager.PlaySoundAtObjectPosition(obj, soundIndex);
		}
		
		//PlaySoundAtObjectPosition
		public virtual AudioSource PlaySoundAtObjectPosition(GameObject obj, SoundLibrary soundIndex, float volume)
		{
			return (manager==null) ? null: manager.PlaySoundAtObjectPosition(obj, soundIndex, volume);
		}
		
		
		//AddStatsPackage
		public virtual void AddStatsPackage(CharStats stats, float duration, AuraType auraType, int uniqueID)
		{
			//Script character AddAdditionalStatsPackage
			GetCharacter().AddAdditionalStatsPackage(gameObject, stats, duration, auraType, uniqueID);
		}
		
		//AddAuraState
		public virtual void AddAuraState(AuraType auraType)
		{
			//Script auras system AddAuraState
			if(scriptAurasSystem!=null) scriptAurasSystem.AddAuraState(auraType);
		}
		
		//DecreaseAuraState
		public virtual void DecreaseAuraState(AuraType auraType)
		{
			//Script auras system DecreaseAuraState
			if(scriptAurasSystem!=null) scriptAurasSystem.DecreaseAuraState(auraType);
		}
		
		//RemoveAura
		public virtual void RemoveAura(AuraType auraType)
		{
			//Script auras system RemoveAura
			if(scriptAurasSystem!=null) scriptAurasSystem.RemoveAura(auraType);
		}
		
		
		
		//DropItems (item must have rigidbody, freeze rotations, COMPONENT HUD ItemLabelBehaviour and collider invisible)
		public virtual void DropItems(GameObject[] items, bool removeCollisionCheckWhenOpen, float angleOpeningToDropItemsFromFront)
		{
			// Callers must pass a non-null array; an empty array drops nothing.
			if(items.Length<=0) return;
			
			//Only one item and remove collision check when open
			
			//Place item in character position
			if(removeCollisionCheckWhenOpen && items.Length==1)
			{
				//Place item at front at minimum distance
				Transform tr = GetCharacterReference(CharacterRefference.STATIC_BOTTOM);
				// Fall back to the entity's own transform when no bottom reference exists.
				if(tr==null) tr = transform;
				
				items[0].transform.position = tr.position;
				items[0].transform.rotation = tr.rotation;
				
				// Items are activated only after they have been placed, so they first appear at
				// the drop point.
				items[0].active = true;
				
			}
			//place items all around chest
			else
			{
				Vector3 thePos = new Vector3();
				float angle = 0;
				// The opening angle is split evenly between items: 90 degrees over 3 items gives
				// 30 degrees between each.
				angle = angleOpeningToDropItemsFromFront/items.Length;
				
				float fromAngle = transform.eulerAngles.y;
				// Start is moved back by half the total spread so the fan is centred on the facing
				// angle: with 3 items at 30 degrees it starts 30 degrees left of facing and ends
				// 30 degrees right.
				if(items.Length>1) fromAngle -= angle*(items.Length -1)/2;
				
				// Items are placed on a circle of this radius around the entity, in world units.
				float distance = 1.21f;
				
				foreach(GameObject item in items)
				{
					thePos = transform.position;
					
					//Store new position
					thePos.x += Mathf.Sin(fromAngle*Mathf.PI/180)*distance;
					thePos.z += Mathf.Cos(fromAngle*Mathf.PI/180)*distance;
					
					//Correct position
					thePos = AreaScript.getLocation(thePos, 0.2f, 1, 100, Vector3.zero);
					
					//place item
					item.transform.position = thePos;
					item.transform.rotation = transform.rotation;
					
					item.active = true;
					
					//go to next angle
					fromAngle += angle;
				}
			}
			
		}
		
		
		public virtual void addDropGroup(int group)
		{
			if(dropGroups!=null)
			{
				DropGroupIdData[] dgp = dropGroups;
				
				// The array grows by one on each call by copying, so adding n groups costs O(n²)
				// copies in total; order of earlier groups is kept and the new group goes last.
				dropGroups = new DropGroupIdData[dgp.Length+1];
				for(int i=0; i<dgp.Length; i++) dropGroups[i] = dgp[i];
			}
			else dropGroups = new DropGroupIdData[1];
			
			// New groups are added with a value of 100; groups given in the inspector keep their
			// own values.
			dropGroups[dropGroups.Length-1] = new DropGroupIdData(group, 100);
		}
		
		
		
		
		public virtual void addGoldGroup(int group)
		{
			if(goldGroups!=null)
			{
				DropGroupIdData[] dgp = goldGroups;
				
				// Same grow-by-one copy as addDropGroup, applied to gold groups.
				goldGroups = new DropGroupIdData[dgp.Length+1];
				for(int i=0; i<dgp.Length; i++) goldGroups[i] = dgp[i];
			}
			else goldGroups = new DropGroupIdData[1];
			
			goldGroups[goldGroups.Length-1] = new DropGroupIdData(group, 100);
		}
		
		
		
		
		//STOP ENEMY
		public virtual void EnemyWait()
		{
			// Waiting turns the trigger area on so that the enemy can be woken again; resuming
			// turns it off.
			ActivateTriggerArea();
			
			if(scriptEnemyBehaviour!=null) scriptEnemyBehaviour.SetState(EnemyBehaviour.ENEMY_STATE_WAITING);
			if(scriptBossBehaviour!=null) scriptBossBehaviour.SetState(BossState.WAITING);
		}
		
		//RESUME ENEMY
		public virtual void EnemyStopWaiting()
		{
			DesactivateTriggerArea();
			
			if(scriptEnemyBehaviour!=null) scriptEnemyBehaviour.SetState(EnemyBehaviour.ENEMY_STATE_FAR_IDLE);
			if(scriptBossBehaviour!=null) scriptBossBehaviour.SetState(BossState.WORKING);
		}
		
		
		//TurnOnLaver
		public virtual void TurnOnLaver()
		{
			//Script TurnOnLaver
			if(scriptNeutralBehaviour==null) return;
			scriptNeutralBehaviour.TurnOnLaver();
			
		}
		
		
		//OpenLever
		public virtual void OpenLever()
		{
			
			if(scriptNeutralBehaviour==null) return;
			// An open lever is not set to opening again.
			if(scriptNeutralBehaviour.LeverIsOpen()) return;
			
			//Script laver state
			scriptNeutralBehaviour.SetState(NeutralBehaviour.NEUTRAL_STATE_OPENING);
			
		}
		
		//SHAKE CAMERA
		public virtual void ShakeCamera()
		{
			//script camera controller shake
			if(scriptPlayerController!=null) scriptPlayerController.ShakeCamera();
		}
		
		
		
		//PLAYER DIES
		public virtual void PlayerDies()
		{
			if(manager==null) return;
			manager.PlayerDies();
		}
		
		//CheckAndCloseShopIfOpen
		public virtual void CheckAndCloseShopIfOpen()
		{
			//Code: METHOD
			if(manager==null) return;
			manager.CheckAndCloseShopIfOpen();
		}
		
		
		
		//ActivateRenderArea
		public virtual void ActivateRenderArea()
		{
			
			if(scriptRenderArea!=null) scriptRenderArea.Activate();
			
		}
		
		//Add experience to player and companions
		public virtual void AddExperience(int points)
		{
			//point Player (level up)
			if(scriptPlayerController!=null) scriptPlayerController.components.AddExperience(points);
			
			//point companions (level up)
			if(scriptCompanionBehaviour!=null) scriptCompanionBehaviour.components.AddExperience(points);
			
		}
		
		

		//TurnOnSelection
		public virtual void TurnOnSelection()
		{
			//Script selection ON
			if(scriptSelection==null) return;
			scriptSelection.TurnOn();
		}
		
		//TurnOffSelection
		public virtual void TurnOffSelection()
		{
			//Script selection OFF
			if(scriptSelection==null) return;
			scriptSelection.TurnOff();
		}
		
		
		
		
		//IsInvulnerable
		public virtual bool IsInvulnerable()
		{
			//god mode
			if(scriptPlayerController!=null)
			{
				// The player is treated as invulnerable while god mode is on and while a map is
				// loading.
				if(scriptPlayerController.godMode) return true;
				if(scriptPlayerController.IsLoadingMap()) return true;
			}
			
			return false;
		}
		
		//IsAGoodGuyCheckable
		public virtual bool IsAGoodGuyCheckable()
		{
			//Be dead
			if(GetCharacter()!=null && GetCharacter().IsDead()) return false;
			//Be not working with player
			if(scriptPlayerController!=null && !scriptPlayerController.controllerOn) return false;
			if(scriptCompanionBehaviour!=null && !scriptCompanionBehaviour.workingWithPlayer) return false;
			
			return true;
		}
		
		//GetCollisionCheckController
		public virtual CharacterController GetCollisionCheckController()
		{
			return (scriptCollisionAreaCheck==null) ? null : scriptCollisionAreaCheck.GetController();
		}
		
		//GetCollisionAreaRadius
		public virtual float GetCollisionAreaRadius()
		{
			// Without a collision script the radius is 0 in town and 1 elsewhere.
			return (scriptCollisionAreaCheck==null) ? ((QuestSystem.isTown()) ? 0 : 1) : scriptCollisionAreaCheck.GetRadius();
		}
		
		//GetCollisionAreaRadiusDouble
		public virtual float GetCollisionAreaRadiusDouble()
		{
			// These fallbacks (double radius 2, height 10) stand in for a missing collision script
			// so that range sums still work.
			return (scriptCollisionAreaCheck==null) ? 2 : scriptCollisionAreaCheck.GetRadiusDouble();
		}
		
		//GetCollisionAreaHeight
		public virtual float GetCollisionAreaHeight()
		{
			return (scriptCollisionAreaCheck==null) ? 10 : scriptCollisionAreaCheck.GetHeight();
		}
		
		//GetCollisionAreaCenter
		public virtual Vector3 GetCollisionAreaCenter()
		{
			return (scriptCollisionAreaCheck==null) ? Vector3.zero : scriptCollisionAreaCheck.GetCenter();
		}
		
		//GetCollisionAreaStepOffset
		public virtual float GetCollisionAreaStepOffset()
		{
			return (scriptCollisionAreaCheck==null) ? (0) : scriptCollisionAreaCheck.GetStepOffset();
		}
		
		//IsGrouned
		public virtual bool IsGrouned()
		{
			return (scriptCollisionAreaCheck==null) ? (false) : scriptCollisionAreaCheck.IsGrounded();
		}
		
		//CollidesWithItems3D
		public virtual GameObject CollidesWithItems3D()
		{
			return (manager==null) ? null : manager.CollidesWithItems3D(true, gameObject, transform.position, GetCollisionAreaRadius());
		}
		
		
		//GetCompanionBehaviour
		public virtual CompanionMain GetCompanionBehaviour()
		{
			return scriptCompanionBehaviour;
		}
		
		
		//GetItemBehaviour
		public virtual ItemBehaviour GetItemBehaviour()
		{
			return scriptItemBehaviour;
		}
		
		
		//AttackAreaCollidesWithEntity
		public virtual bool AttackAreaCollidesWithEntity(GameObject entity)
		{
			//Code: METHOD
			return (manager==null) ? false : manager.EntityCollidesWithEntity3D(this.gameObject, entity, 
			                                                                   (scriptAttackAreaCheck==null) ? 0 : scriptAttackAreaCheck.GetRadius());
		}
		
		
		//PlayerIsInAttackArea
		public virtual bool PlayerIsInAttackArea()
		{
			//Code: METHOD
			return  (manager==null) ? false : manager.PlayerIsInRange3D(transform.position, 
			                                                           (scriptAttackAreaCheck==null) ? 0 : scriptAttackAreaCheck.GetRadius());
		}
		
		//ACompanionIsInAttackArea
		public virtual bool ACompanionIsInAttackArea()
		{
			//Code: METHOD
			return (manager==null) ? false : manager.ACompanionIsInRange3D(transform.position, 
			                                                        (scriptAttackAreaCheck==null) ? 0 : scriptAttackAreaCheck.GetRadius());
		}
		
		//AGoodGuyIsInAttackArea
		public virtual bool AGoodGuyIsInAttackArea()
		{
			//Code: METHOD
			return (manager==null) ? false : (PlayerIsInAttackArea() || ACompanionIsInAttackArea());
		}
		
		//AnEnemyIsInAttackArea
		public virtual bool AnEnemyIsInAttackArea()
		{
			//Code: METHOD
			return (manager==null) ? false : manager.AnEnemyIsInRange3D(transform.position, 
			                                                           (scriptAttackAreaCheck==null) ? 0 : scriptAttackAreaCheck.GetRadius());
		}
		
		
		//EntityIsInCurrentArea2D
		public virtual bool EntityIsInCurrentArea2D(GameObject entity, float range)
		{
			//Code: METHOD
			return (manager==null) ? false : 
				SymeriaUtils.CheckRange2D(transform.position.x, transform.position.z, entity.transform.position.x, entity.transform.position.z, range);
		}
		
		//EntityIsInCurrentArea3D
		public virtual bool EntityIsInCurrentArea3D(GameObject entity, float range)
		{
			//Code: METHOD
			return (manager==null) ? false : 
				SymeriaUtils.CheckRange3D(transform.position, entity.transform.position, range);
		}
		
		
		//GetCharacter
		public virtual Character GetCharacter()
		{
			// The first behaviour found wins: player, then companion, then enemy, then boss;
			// neutrals, NPCs, items and containers give null.
			return 
				(scriptPlayerController!=null) ? scriptPlayerController.components : 
					((scriptCompanionBehaviour!=null) ? scriptCompanionBehaviour.components : 
						((scriptEnemyBehaviour!=null) ? scriptEnemyBehaviour.components : 
						 	((scriptBossBehaviour!=null ) ? scriptBossBehaviour.components : null)));
		}

		//IsAlive
		public virtual bool IsAlive()
		{
			//Character alive
			Character s = GetCharacter();
			// Entities without a character count as neither alive nor dead.
			return (s!=null) ? s.IsAlive() : false;
		}
		
		//IsAlive
		public virtual bool IsAlive(GameObject entity)
		{
			//Character alive
			Character s = ((EntityMain)entity.GetComponent(typeof(EntityMain))).GetCharacter();
			// The other entity must carry an EntityMain; the lookup result is used without a
			// check.
			return (s!=null) ? s.IsAlive() : false;
		}
		
		//IsDead
		public virtual bool IsDead()
		{
			//Character dead
			Character s = GetCharacter();
			return (s!=null) ? s.IsDead() : false;
		}
		
		//IsDead
		public virtual bool IsDead(GameObject entity)
		{
			//Character dead
			Character s = ((EntityMain)entity.GetComponent(typeof(EntityMain))).GetCharacter();
			return (s!=null) ? s.IsDead() : false;
		}
		
		//IsMoving
		public virtual bool IsMoving()
		{
			//ScriptGoto isMoving
			return (scriptGoto!=null && scriptGoto.IsMoving()) || (scriptGotoAngle!=null && scriptGotoAngle.IsMoving());
		}
		
		//IsMovingInAngle
		public virtual bool IsMovingInAngle()
		{
			//ScriptGoto isMoving
			return (scriptGotoAngle!=null && scriptGotoAngle.IsMoving());
		}
		
		//ArrivesToDestiny
		public virtual bool ArrivesToDestiny()
		{
			//Script Goto ArrivesToDestiny
			return (scriptGoto==null) ? false : scriptGoto.ArrivesToDestiny();
		}
		
		//IsStucking
		public virtual bool IsStucking()
		{
			//combine ScriptGoto IsStucking
			return (scriptGoto!=null && scriptGoto.IsStucking()) || (scriptGotoAngle!=null && scriptGotoAngle.IsStucking());
		}
		//IsStucked
		public virtual bool IsStucked()
		{
			//combine ScriptGoto IsStucked
			return (scriptGoto!=null && scriptGoto.IsStucked()) || (scriptGotoAngle!=null && scriptGotoAngle.IsStucked());
		}
		
		
		//GetCloseEntityAreaRadius
		public virtual float GetCloseEntityAreaRadius()
		{
			return (scriptCompanionsGroupAreaCheck==null) ? 0 : scriptCompanionsGroupAreaCheck.GetRadius();
		}
		
		//GetCloseEntityAreaRadiusDouble
		public virtual float GetCloseEntityAreaRadiusDouble()
		{
			return (scriptCompanionsGroupAreaCheck==null) ? 0 : scriptCompanionsGroupAreaCheck.GetRadiusDouble();
		}
		
		//IsInCloseEntityArea
		public virtual bool IsInCloseEntityArea(GameObject entityToBeClose)
		{
			//Script Manager EntityCollidesWithEntity3D
			return (manager==null) ? false : manager.EntityCollidesWithEntity3D(gameObject, entityToBeClose, 
				                    (((EntityMain)entityToBeClose.GetComponent(typeof(EntityMain))).GetCloseEntityAreaRadius() - GetCollisionAreaRadiusDouble()));
		}
		
		
		//GetCompanionsAttackAreaRadius
		public virtual float GetCompanionsAttackAreaRadius()
		{
			return (scriptCompanionsAttackAreaCheck==null) ? 0 : scriptCompanionsAttackAreaCheck.GetRadius();
		}
		
		//GetCompanionsAttackAreaRadiusDouble
		public virtual float GetCompanionsAttackAreaRadiusDouble()
		{
			return (scriptCompanionsAttackAreaCheck==null) ? 0 : scriptCompanionsAttackAreaCheck.GetRadiusDouble();
		}
		
		//IsInCompanionsAttackArea
		public virtual bool IsInCompanionsAttackArea(GameObject entityToBeClose)
		{
			//Script Manager EntityCollidesWithEntity3D
			return (manager==null) ? false : manager.EntityCollidesWithEntity3D(gameObject, entityToBeClose, 
				                    (((EntityMain)entityToBeClose.GetComponent(typeof(EntityMain))).GetCompanionsAttackAreaRadius() - GetCollisionAreaRadiusDouble()));
		}

		
		
		//GetAngleLooking
		public virtual float GetAngleLooking()
		{
			return 
				(scriptPlayerController!=null) ? scriptPlayerController.GetAngleLooking() : 
					((scriptCompanionBehaviour!=null) ? scriptCompanionBehaviour.GetAngleLooking() : 
						(scriptEnemyBehaviour!=null) ? scriptEnemyBehaviour.GetAngleLooking() : 
							(scriptBossBehaviour!=null) ? scriptBossBehaviour.GetAngleLooking() : 0);
		}
		
		//PlayerIsInArea
		public virtual bool PlayerIsInArea(float radius)
		{
			//Code: METHOD
			return  (manager==null) ? false : manager.PlayerIsInRange3D(transform.position, radius);
		}

		//ACompanionIsInRange3D
		public virtual bool ACompanionIsInRange3D(float radius)
		{
			//Code: METHOD
			return (manager==null) ? false : manager.ACompanionIsInRange3D(transform.position, radius);
		}

		//TriggerAreaIsOn
		public virtual bool TriggerAreaIsOn()
		{
			//Script Trigger ON
			return (scriptTriggerAreaCheck!=null) ? ((scriptTriggerAreaCheck.enabled) ? scriptTriggerAreaCheck.IsOn() : true) : true;
		}
		
		//TriggerAreaIsOff
		public virtual bool TriggerAreaIsOff()
		{
			//Script Trigger OFF
			return (scriptTriggerAreaCheck!=null) ? ((scriptTriggerAreaCheck.enabled) ? scriptTriggerAreaCheck.IsOff() : false) : false;
		}

		//IsAnEnemy
		public virtual bool IsAnEnemy()
		{
			return (scriptEnemyBehaviour!=null || scriptBossBehaviour!=null);
		}
		
		//GetEnemyName
		public virtual string GetEnemyName()
		{
			return (scriptEnemyBehaviour!=null) ?  scriptEnemyBehaviour.title : 
				((scriptBossBehaviour!=null) ? scriptBossBehaviour.title : string.Empty);
		}
		
		//IsABoss
		public virtual bool IsABoss()
		{
			//Is a boss
			return (scriptEnemyBehaviour!=null && scriptEnemyBehaviour.boss || scriptBossBehaviour!=null && scriptBossBehaviour.IsABoss);
		}
		
		//EnemyIsWaiting
		public virtual bool EnemyIsWaiting()
		{
			//Is waiting
			return 
				(scriptEnemyBehaviour!=null && scriptEnemyBehaviour.GetState()==EnemyBehaviour.ENEMY_STATE_WAITING || 
					scriptBossBehaviour!=null && scriptBossBehaviour.GetState()==BossState.WAITING);
		}
		

		//GetClosestEnemyInArea
		public virtual GameObject GetClosestEnemyInArea(Vector3 areaPos, float areaRange)
		{
			//Share arround enemies infomation
			return (manager==null) ? null: manager.GetClosestEnemyInArea(transform.position, areaPos, areaRange);
		}
		
		
		
		//hasScriptAnimator
		public virtual bool hasScriptAnimator()
		{
			
			// The animator is looked up again lazily, so this check also works before Start has
			// run.
			if(scriptAnimator==null) scriptAnimator = (CharacterAnimator)GetComponent(typeof(CharacterAnimator));
			return (scriptAnimator!=null);
		}
		
		//GetCurrentAnim
		public virtual string GetCurrentAnim()
		{
			//current animation
			return (scriptAnimator==null) ? string.Empty : scriptAnimator.GetAnim();
		}
		
		//GetCurrentAnimTime
		public virtual float GetCurrentAnimTime()
		{
			//current animation
			return (scriptAnimator==null) ? 0 : scriptAnimator.GetAnimCurrTime();
		}
		
		//GetCurrentAnimDuration
		public virtual float GetCurrentAnimDuration()
		{
			//current animation
			return (scriptAnimator==null) ? 0 : scriptAnimator.GetAnimDuration();
		}
		
		//CurrentAnimIsPlaying
		public virtual bool CurrentAnimIsPlaying()
		{
			//current animation
			return (scriptAnimator==null) ? false : scriptAnimator.AnimIsPlaying();
		}
		
		//AnimatorIsOn
		public virtual bool AnimatorIsOn()
		{
			//current animation
			return (scriptAnimator==null) ? false : scriptAnimator.AnimatorIsOn();
		}
		
		
		
		//GAME EVENTS
		
		//Closest good guy
			
		public virtual GameObject GetClosestGoodGuy()
		{
			//Code: METHOD
			return (manager==null) ? null : manager.GetClosestGoodGuy(transform.position);
		}
		

		
		
		
		//GET CHARACTER REFFS
		
		
		//GetCharacterReference
		public virtual Transform GetCharacterReference(CharacterRefference referenceType)
		{
			
			//Script EntityGetCharacterRefs from type
			return (scriptGetCharacterRefs==null) ? gameObject.transform : scriptGetCharacterRefs.GetFromType(referenceType);
			
		}

		//----SOMETHING ELSE----
		
		//IsMouseCheckable
		public virtual bool IsMouseCheckable()
		{
			//not working companion
			if(scriptCompanionBehaviour!=null && !scriptCompanionBehaviour.IsInFreeState()) return false;
			
			//not openable container
			if(scriptContainerBehaviour!=null && !scriptContainerBehaviour.IsOpenable()) return false;
			
			//not pickupable item
			if(scriptItemBehaviour!=null && !scriptItemBehaviour.IsPickupable()) return false;
			
			//not mouse neut laver
			if(scriptNeutralBehaviour!=null && !scriptNeutralBehaviour.IsMouseCheckable()) return false;
			
			//not mouse NPC
			if(scriptNPCBehaviour!=null && !scriptNPCBehaviour.IsMouseCheckable()) return false;
			
			return true;
		}
		
		
		//CompanionIsWorkingWithPlayer
		public virtual bool CompanionIsWorkingWithPlayer()
		{
			//Code: check companion is working with player
			return (scriptCompanionBehaviour==null) ? false: scriptCompanionBehaviour.workingWithPlayer;
		}
		
		

		
		//ContainerIsBreackable
		public virtual bool ContainerIsBreackable()
		{
			//Code: check container breackable
			return (scriptContainerBehaviour==null) ? false: scriptContainerBehaviour.IsBreackable();
		}

		//GetAurasTypes
		public virtual GameObject[] GetAurasTypes()
		{
			return (manager==null) ? null: manager.GetAurasTypes();
		}


		
		//MouseClick1Down
		public virtual bool MouseClick1Down()
		{
			return (manager==null) ? false: manager.MouseClick1Down();
		}
		
		//MouseClick2Down
		public virtual bool MouseClick2Down()
		{
			return (manager==null) ? false: manager.MouseClick2Down();
		}
		
		
		//MouseClick1Pressed
		public virtual bool MouseClick1Pressed()
		{
			return (manager==null) ? false: manager.MouseClick1Pressed();
		}
		
		
		//MouseClick2Pressed
		public virtual bool MouseClick2Pressed()
		{
			return (manager==null) ? false: manager.MouseClick2Pressed();
		}
		
		
		//GetCurrentMapaType
		public virtual eMapType GetCurrentMapaType()
		{
			//Code: method current mapa type
			return (manager==null) ? 0: manager.GetCurrentMapaType();
		}
		
		//GetCurrentMapaID
		public virtual int GetCurrentMapaID()
		{
			//Code: method current mapa ID
			return (manager==null) ? 0: manager.GetCurrentMapaID();
		}
		
		//TurningIsOn
		public virtual bool TurningIsOn()
		{
			//Script turning
			return (scriptTurn==null) ? false: scriptTurn.TurningIsOn();
		}
		
		//GetTurningAngle
		public virtual float GetTurningAngle()
		{
			//Script turning
			return (scriptTurn==null) ? 0: (scriptTurn.GetTurningAngle());
		}
		
		//GetTurningAngleNext
		public virtual float GetTurningAngleNext()
		{
			//Script turning
			return (scriptTurn==null) ? 0: (scriptTurn.GetTurningAngleNext());
		}
		
		
		
		//IsVisible
		public virtual bool IsVisible()
		{
			//Script RenderArea
			
			return (scriptRenderArea==null) ? false : scriptRenderArea.IsVisible();
			
		}
		
		
		
		
		//CheckMouseCollision
		public virtual GameObject CheckMouseCollision(Ray ray)
		{
			return (manager==null) ? null : manager.CheckEntitiesMouseCollision(ray);
		}
		
		
		
		
		//MOUSE COLLIDING
		
		//GetMouseCollWorldPos
		public virtual Vector3 GetMouseCollWorldPos()
		{
			//Script Mouse collider
			
			return (scriptMouseCollisionAreaCheck==null) ? Vector3.zero : scriptMouseCollisionAreaCheck.GetWorldPos();
			
		}
		
		
		//GetMouseCollAreaRadius
		public virtual float GetMouseCollAreaRadius()
		{
			//Script Mouse collider
			
			return (scriptMouseCollisionAreaCheck==null) ? 0 : scriptMouseCollisionAreaCheck.GetRadius();
			
		}
		
		
		
		//SET/GET GRAVITY
		
		//SetGravity
		public virtual void SetGravity(bool val)
		{
			//Script Collision area check (gravity controller)
			if(scriptCollisionAreaCheck==null) return;
			scriptCollisionAreaCheck.gravityOn = val;
		}
		
		//GetGravity
		public virtual bool GetGravity()
		{
			//Script Collision area check (gravity controller)
			return (scriptCollisionAreaCheck==null) ? false : scriptCollisionAreaCheck.gravityOn;
		}
		
		
		
		
		//TURN ON GRAVITY
		
		//TurnOffGravity
		public virtual bool TurnOffGravity()
		{
			//Script Collision area check (gravity controller)
			if(scriptCollisionAreaCheck==null) return false;
			scriptCollisionAreaCheck.TurnOffGravity();
			return true;
		}
		
		//TurnOnGravity
		public virtual bool TurnOnGravity()
		{
			//Script Collision area check (gravity controller)
			if(scriptCollisionAreaCheck==null) return false;
			scriptCollisionAreaCheck.TurnOnGravity();
			return true;
		}


		//CreateAura
		public virtual GameObject CreateAura(AuraType auraType)
		{
			//create aura to entity
			return (manager==null) ? null : manager.CreateAura(auraType, gameObject);
		}
		
		
		
		//DropTeleportDisapparition
		public virtual void DropTeleportDisapparition()
		{
			//Script NPC Drop teleport disapparition
			if(scriptNPCBehaviour!=null) scriptNPCBehaviour.DropTeleportDisapparition();
		}
		
		//DropTeleportApparition
		public virtual void DropTeleportApparition()
		{
			//Script NPC Drop teleport apparition
			if(scriptNPCBehaviour!=null) scriptNPCBehaviour.DropTeleportApparition();
		}
		
		//enableToShop
		public virtual void enableToShop(bool enabled)
		{
			canShop = enabled;
			// The shop sign is shown or hidden to match canShop, if one is assigned.
			if(shopSign) shopSign.active = canShop;
		}
		
		
		public virtual void turnOnSign(int key, GameObject go)
		{
			if(!signsTable.ContainsKey(key))
			{
				// A key adds at most one sign; a second turnOnSign with the same key does nothing,
				// even with a different prefab, until turnOffSign removes it.
				GameObject sign = (GameObject)Instantiate(go);
				signsTable[key] = sign;
				
				sign.transform.parent = transform;
				// The sign sits 2.4 units above the entity's origin plus the per-entity offsets,
				// e.g. signOffsetY = 0.5 gives a local height of 2.9.
				sign.transform.localPosition = new Vector3(0+signOffsetX,2.4f+signOffsetY,0+signOffsetZ);
			}
		}
		public virtual void turnOffSign(int key)
		{
			// Turning off a key that was never turned on does nothing.
			if(signsTable.ContainsKey(key))
			{
				GameObject sign = (GameObject)signsTable[key];
				// The sign is destroyed and its key freed so the same key can be turned on again.
				Destroy(sign);
				signsTable.Remove(key);
				
			}
		}

		
		//main
		public virtual void Main()
		{
		}
	}
