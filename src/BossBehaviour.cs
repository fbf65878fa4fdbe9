/*
 * Runs a boss enemy as a state machine (START, WAITING, WORKING, DYING, DEAD) that advances in
 * LateUpdate. The first LateUpdate runs the deferred setup in StartInUpdate, which ends in
 * WAITING. WAITING polls for the closest good guy and switches to WORKING once that opponent is
 * checkable and the trigger area is off. WORKING ticks the current life step, which ticks its
 * active behaviour set, and then switches step or behaviour by the name it returns. Movement
 * helpers keep a heading in both radians and degrees and pass it to EntityMain, while aura states
 * reference-count each aura type to create or destroy its aura.
 */
using System;
using UnityEngine;

[Serializable, 
 RequireComponent(typeof(EntityGetCharacterRefs)), 
 RequireComponent(typeof(EntityAttackAreaCheck)), 
 RequireComponent(typeof(EntityKnockback)), 
 RequireComponent(typeof(EntityMain)), 
 RequireComponent(typeof(EntityTurn)), 
 RequireComponent(typeof(EntityGotoAngle)), 
 RequireComponent(typeof(EntityRenderArea)), 
 RequireComponent(typeof(EntityCollisionAreaCheck)), 
 RequireComponent(typeof(CharacterAnimator)), 
 RequireComponent(typeof(EntityTriggerAreaCheck))]
public class BossBehaviour : MonoBehaviour
{
    
    public string title = "";
    public string idleAnim = "idle";
    public string deadAnim = "death";
    public SoundPlayer idleSounds;
    /// <summary>
    /// Random range in seconds between idle sounds, which play only while in WORKING; a new delay
    /// is drawn after each sound.
    /// </summary>
    public float timeToDropIdleSoundMin;
    public float timeToDropIdleSoundMax;
    public SoundPlayer deadSounds;
    /// <summary>
    /// Chosen by GetNewLifeStepFromCurrentLife, so the order of the entries matters: the search
    /// expects the highest minLife first.
    /// </summary>
    public BossLifeStep[] lifeSteps;
    public Enemy components;
    /// <summary>
    /// Shown once, the first time the state leaves WAITING, and then cleared.
    /// </summary>
    public Texture bossPresentation;
    public bool IsABoss = true;
    
    private EntityMain entityMain;
    private GameObject currentOponent;
    private Transform character;
    private BossState state;
    private int lifeStepCurrent;
    /// <summary>
    /// Heading in radians; angleLookingWT holds the same heading in degrees, and both setters keep
    /// the pair in sync.
    /// </summary>
    private float angleLooking;
    private float angleLookingWT;
    private float timeToUpdateTurnCurr=0;
    private System.Object tempHitImpacts;
    private System.String currentAnimHit;
    private float prevLife=0;
    /// <summary>
    /// Shock seen on the previous frame, compared each frame to detect the moment a shock ends.
    /// </summary>
    private ShockOn prevShock;
    private bool isMoving;
    private float timeToDropIdleSoundCurrent;
    private float timeToDropIdleSoundEnd;

    /// <summary>
    /// One AuraState per aura type, indexed by the AuraType value cast to int.
    /// </summary>
    private UnityScript.Lang.Array aurasStates;
    
    public virtual void Start()
    {
        // Expects a child "EntityCommonAtts" that has a child "Character"; the Character transform
        // is used for the starting heading and for effect rotation.
        entityMain = ((EntityMain)this.GetComponent(typeof(EntityMain)));
        Transform _commonAtts = this.transform.Find("EntityCommonAtts");
        this.character = _commonAtts.transform.Find("Character");
        this.ResetCurrentOponent();
        this.isMoving = false;
        this.prevShock = ShockOn.NONE;
        this.idleSounds.Initialize();
        this.timeToDropIdleSoundCurrent = 0;
        // Draws the first idle-sound delay.
        this.timeToDropIdleSoundEnd = UnityEngine.Random.Range(this.timeToDropIdleSoundMin, this.timeToDropIdleSoundMax);
        
        this.deadSounds.Initialize();
        
        // The real setup waits for the first LateUpdate, which sees START and calls StartInUpdate.
        this.SetState(BossState.START);
    }
    
    public virtual void AddToManager()
    {
        ((EntityManager)EntityManager.getManager().GetComponent(typeof(EntityManager))).AddEnemy(this.gameObject);
    }
    
    public virtual void StartInUpdate()
    {
        BossBehaviour self_ = this;
        // Components are set up before the life steps start, because choosing a step reads
        // components.GetFinalLife().
        self_.components.Initialize(self_.components.inventory.weapon);
        self_.CreateAurasTypes();
        self_.AddToManager();
        self_.SetAngleLookingWT(self_.character.transform.rotation.eulerAngles.y);
        for (var i = 0; (i < self_.lifeSteps.Length); i++)
        {
            // Hands each life step a BossBehaviour found through GetComponent, so that it can
            // reach the movement and effect helpers.
            self_.lifeSteps[i].Start((BossBehaviour)self_.gameObject.GetComponent(typeof(BossBehaviour)));
        }
        // Entering WAITING from START never shows the presentation, because that check needs the
        // old state to be WAITING.
        self_.SetState(BossState.WAITING);
    }

    /// <summary>
    /// Entry actions run on every call, even when newState equals the current state; ResetState and
    /// ResetStepState rely on this to restart a state. The state field is written last, so the
    /// presentation check above still sees the old state.
    /// </summary>
    public virtual void SetState(BossState newState)
    {
        if (this.bossPresentation!=null && this.state == BossState.WAITING && newState != BossState.WAITING)
        {
            BossPresentation.showit(this.bossPresentation);
            this.bossPresentation=null; 
        }
        
        switch (newState)
        {
            case BossState.START:
                break;
            case BossState.WAITING:
                this.PlayAnim(this.idleAnim);
                this.entityMain.ActivateTriggerArea();
                this.entityMain.SetTriggerAreaType(EntityTriggerAreaCheck.TRIGGER_AREA_TYPE_WAIT_FOR_GOOD_GUYS);
                this.StopGoto();
                break;
            case BossState.WORKING:
                // Entering WORKING picks the life step from current life and restarts it, so that
                // step's starting behaviour is activated.
                this.lifeStepCurrent = this.GetNewLifeStepFromCurrentLife();
                this.lifeSteps[this.lifeStepCurrent].Restart();
                this.prevLife = this.components.GetFinalLife();
                break;
            case BossState.DYING:
                this.PlayAnim(this.deadAnim);
                this.StopGoto();
                this.entityMain.TurnOffCollisionCheck();
                this.entityMain.PlaySoundAtObject(this.gameObject, this.deadSounds.SetAndGetNewSound());
                this.entityMain.StopEmittingAllAnimatorParticleSystems();
                break;
            case BossState.DEAD:
                break;
        }
        this.state = newState;
    }
    
    /// <summary>
    /// Re-runs the entry actions of the current state.
    /// </summary>
    public virtual void ResetState()
    {
        this.SetState(this.state);
    }
    
    public virtual BossState GetState()
    {
        return this.state;
    }
    
    /// <summary>
    /// Called when a shock ends: in WORKING it picks the life step again and restarts it, and in
    /// WAITING it replays idle and rearms the trigger area.
    /// </summary>
    public virtual void ResetStepState()
    {
        this.SetState(this.state);
    }
    /// <summary>
    /// Returns the first step whose minLife is at or below the current life, with the last step as
    /// the fallback. With minLife values [500, 200, 0]: a life of 350 gives 1, and a life of 100
    /// reaches the end of the loop and gives 2. The last step is returned whatever its own minLife
    /// is. With no steps the result is 0.
    /// </summary>
    public virtual int GetNewLifeStepFromCurrentLife()
    {
        int i;
        int lastStep = this.lifeSteps.Length - 1;
        float life = this.components.GetFinalLife();
        for (i = 0; (i < lastStep); i++)
            if (life >= this.lifeSteps[i].minLife)
                break;
        
        return i;
    }

    public virtual void LateUpdate()
    {
        // The frame that runs setup does nothing else.
        if (this.state == BossState.START)
        {
            this.StartInUpdate();
            return;
        }
        
        if (this.state == BossState.DYING)
        {
            // The boss stays in DYING until the death animation stops playing.
            if (!this.CurrentAnimIsPlaying())
                this.SetState(BossState.DEAD);
            return;
        }
        
        if (this.state == BossState.DEAD)
            return;
        
        // Death is checked before the shock and AI logic, so a dead boss never runs another
        // behaviour.
        if (this.components.IsDead())
        {
            this.SetState(BossState.DYING);
            return;
        }

        this.isMoving = this.entityMain.IsMoving();
        
        this.components.Update();

        ShockOn currentShock = this.components.GetCurrentShock();
        
        // Only the change from some shock back to NONE restarts the current state; starting a
        // shock just records it.
        if (this.prevShock != currentShock)
        {
            if (currentShock == ShockOn.NONE)
                this.ResetStepState();
            
            this.prevShock = currentShock;
        }

        // While a shock other than NONE or SPEED_CHANGE is active, the boss makes no decisions and
        // the idle-sound timer pauses.
        if (this.prevShock != ShockOn.NONE && this.prevShock != ShockOn.SPEED_CHANGE)
            return;

        if (this.state == BossState.WAITING)
        {
            this.UpdateCurrentOponent();
            if (this.CurrentOponentIsCheckable() && this.entityMain.TriggerAreaIsOff())
                this.SetState(BossState.WORKING);
        }
        else if (this.state == BossState.WORKING)
        {
            // The current life step returns either the sentinel, meaning keep going, or the name
            // of the behaviour it asks for.
            System.String chBehaviour = this.lifeSteps[this.lifeStepCurrent].Update();
            if (chBehaviour != BossBehaviourComplements.BOSS_BEHAVIOUR_DO_NOT_CHANGE)
            {
                // Life is checked again first. If it has crossed into another step, that step
                // restarts and the requested name is ignored. Otherwise the named set in the
                // current step is activated, and a name that no set has leaves the current one
                // running.
                int nLifeStep = this.GetNewLifeStepFromCurrentLife();
                if (nLifeStep != this.lifeStepCurrent)
                {
                    this.lifeStepCurrent = nLifeStep;
                    this.lifeSteps[this.lifeStepCurrent].Restart();
                }
                else
                {
                    this.lifeSteps[this.lifeStepCurrent].CheckAndChangeToBehaviourFromName(chBehaviour);
                }
            }
            
            // The idle-sound timer advances only in WORKING.
            this.timeToDropIdleSoundCurrent += Time.deltaTime;
            if (this.timeToDropIdleSoundCurrent >= this.timeToDropIdleSoundEnd)
            {
                this.entityMain.PlaySoundAtObject(this.gameObject, this.idleSounds.SetAndGetNewSound());
                this.timeToDropIdleSoundCurrent = 0;
                this.timeToDropIdleSoundEnd = UnityEngine.Random.Range(this.timeToDropIdleSoundMin, this.timeToDropIdleSoundMax);
            }
        }
        
        this.prevLife = this.components.GetFinalLife();
    }
    
    public virtual void UpdateCurrentOponent()
    {
        GameObject requestZone = this.entityMain.GetClosestGoodGuy();
        if (requestZone != this.currentOponent)
            this.SetCurrentOponent(requestZone);
    }
    
    public virtual void SetCurrentOponent (GameObject newOponent)
    {
        this.currentOponent = newOponent;
    }
    
    public virtual void ResetCurrentOponent ()
    {
        this.SetCurrentOponent(null);
    }
    
    public virtual GameObject GetCurrentOponent()
    {
        return this.currentOponent;
    }
    
    /// <summary>
    /// False when there is no opponent; otherwise the opponent's own EntityMain decides.
    /// </summary>
    public virtual bool CurrentOponentIsCheckable ()
    {
        return this.currentOponent!=null ? ((EntityMain)this.currentOponent.GetComponent(typeof(EntityMain))).IsAGoodGuyCheckable() : false;
    }
    
    /// <summary>
    /// Radians in, degrees derived: PI/2 gives 90.
    /// </summary>
    public virtual void SetAngleLooking(float angle)
    {
        this.angleLooking = angle;
        this.angleLookingWT = (this.angleLooking*180)/Mathf.PI;
    }
    
    /// <summary>
    /// Degrees in, radians derived: 180 gives PI.
    /// </summary>
    public virtual void SetAngleLookingWT(float angleWT)
    {
        this.angleLookingWT = angleWT;
        this.angleLooking = (this.angleLookingWT*Mathf.PI)/180;
    }
    
    public virtual float GetAngleLooking()
    {
        return this.angleLooking;
    }
    
    public virtual float GetAngleLookingWT()
    {
        return this.angleLookingWT;
    }
    
    /// <summary>
    /// Atan2(dx, dz) gives radians measured from +z toward +x, which is the way Unity measures yaw
    /// about Y. A target straight along +x gives PI/2, that is 90 degrees.
    /// </summary>
    public virtual float GetAngleFromTarget(float targetPosX, float targetPosZ)
    {
        return Mathf.Atan2(targetPosX-this.transform.position.x, targetPosZ-this.transform.position.z);
    }
    
    /// <summary>
    /// Reads currentOponent directly, so a current opponent must exist.
    /// </summary>
    public virtual float GetAngleFromCurrentOponent ()
    {
        return this.GetAngleFromTarget(this.currentOponent.transform.position.x, this.currentOponent.transform.position.z);
    }
    
    public virtual float GetAngleWTFromCurrentOponent ()
    {
        return (this.GetAngleFromCurrentOponent()*180)/Mathf.PI; 
    }
    
    /// <summary>
    /// Wraps degrees into the range -180 to 180: 250 becomes -110, and -200 becomes 160.
    /// </summary>
    public virtual float GetAngleInRanges(float newAngle)
    {
        while(newAngle < -180)
            newAngle += 360;
        
        while(newAngle > 180)
            newAngle -= 360;

        return newAngle;
    }

    /// <summary>
    /// Turns first, because Goto reads angleLooking, which Turnto has just set in radians.
    /// </summary>
    public virtual void SearchFor (float angle)
    {
        this.Turnto(angle);
        this.Goto(this.angleLooking);
    }
    
    /// <summary>
    /// Takes degrees; moves along the radian value that TurntoWT has just stored.
    /// </summary>
    public virtual void SearchForWT (float angleWT)
    {
        this.TurntoWT(angleWT);
        this.Goto(this.angleLooking);
    }
    
    public virtual void SearchForCurrentOponent ()
    {
        if (!(this.CurrentOponentIsCheckable()))
            return;
        
        this.SearchFor(this.GetAngleFromCurrentOponent());
    }
    
    /// <summary>
    /// Heads the opposite way: an opponent at 30 degrees gives 210, which wraps to -150.
    /// </summary>
    public virtual void EscapeFromCurrentOponent ()
    {
        if (!(this.CurrentOponentIsCheckable()))
            return;
        
        float angle = (this.GetAngleWTFromCurrentOponent()+180);
        while(angle > 180)
            angle -= 360;
        while(angle < -180)
            angle += 360;
        this.SearchForWT(angle);
    }
    
    public virtual void TurntoCurrentOponent ()
    {
        if (!(this.CurrentOponentIsCheckable()))
            return;
        this.Turnto(this.GetAngleFromCurrentOponent());
    }
    
    /// <summary>
    /// Resets the turn timer, stores the heading, and passes it to EntityMain.Turn in degrees.
    /// </summary>
    public virtual void Turnto (float angle)
    {
        this.timeToUpdateTurnCurr = 0;
        this.SetAngleLooking(angle);
        this.entityMain.Turn(this.angleLookingWT, false);
    }
    
    public virtual void TurntoWT (float angleWT)
    {
        this.timeToUpdateTurnCurr = 0;
        this.SetAngleLookingWT(angleWT);
        this.entityMain.Turn(this.angleLookingWT, false);
    }
    
    public virtual void GotoCurrentOponent ()
    {
        if (!(this.CurrentOponentIsCheckable()))
            return;
        
        this.GotoFromTarget(this.currentOponent.transform.position.x, this.currentOponent.transform.position.z);
    }
    
    /// <summary>
    /// Moves toward the point without changing the stored heading.
    /// </summary>
    public virtual void GotoFromTarget(float targetPosX, float targetPosZ)
    {
        this.Goto(Mathf.Atan2(targetPosX-this.transform.position.x, targetPosZ-this.transform.position.z));
    }
    
    public virtual void Goto (float angle)
    {
        this.entityMain.GotoAngle(angle);
    }
    
    public virtual void StopGoto ()
    {
        this.entityMain.StopGoto();
    }
    
    /// <summary>
    /// False when there is no checkable opponent, so an escape finishes and a chase keeps going.
    /// </summary>
    public virtual bool CurrentOponentIsInArea (float range)
    {
        return this.CurrentOponentIsCheckable() ? this.entityMain.EntityIsInCurrentArea3D(this.currentOponent, range) : false;
    }
    
    /// <summary>
    /// A null effect is ignored. The effect is aimed from the boss's reference point named by
    /// collidedStartLocation to the opponent's static centre, so a current opponent is required.
    /// The weapon's main-attribute damage is cut to an int and added as base damage.
    /// </summary>
    public virtual void SendEffect (Effect effect)
    {
        if (effect == null)
            return;
        
        effect.SetCurrentRotation(this.character.rotation);
        effect.SetCurrentAngle(this.angleLookingWT);
        effect.SetTargetsOnlyFromCharacter(this.components);
        effect.SetCurrentDirection(this.entityMain.GetCharacterReference(effect.collidedStartLocation).position, ((EntityMain)this.currentOponent.GetComponent(typeof(EntityMain))).GetCharacterReference(CharacterRefference.STATIC_CENTER).position);
        effect.SetAdditionalBaseDamage((int)this.components.GetMainAttributeDamageFromWeapon(this.components.inventory.weapon));
        effect.SetOwner(this.gameObject);
        this.entityMain.SendEffect(effect);
    }

    /// <summary>
    /// Does nothing when EntityMain or its aura types are missing. Otherwise it makes one AuraState
    /// per aura type and calls Initialize on each by name at run time.
    /// </summary>
    private void CreateAurasTypes()
    {
        if (this.entityMain == null)
            return;
        
        if (this.entityMain.GetAurasTypes() == null)
            return;
        
        this.aurasStates = new UnityScript.Lang.Array[this.entityMain.GetAurasTypes().Length];
        for (var i = 0; (i < this.aurasStates.length); i++)
        {
            this.aurasStates[i] = new AuraState();
            UnityScript.Lang.UnityRuntimeServices.Invoke(this.aurasStates[i], "Initialize", new object[] {}, typeof(MonoBehaviour));
        }
    }

    /// <summary>
    /// Creates the aura states on demand when they are missing or empty.
    /// </summary>
    private void CheckAndCreateAuraStates()
    {
        BossBehaviour self_ = this;
        if (self_.aurasStates == null || self_.aurasStates.length <= 0)
            self_.CreateAurasTypes();
    }
    
    /// <summary>
    /// Reference count: two adds and one decrease leave a count of 1, so the aura stays.
    /// </summary>
    public virtual void AddAuraState(AuraType auraType)
    {
        BossBehaviour self_ = this;
        self_.CheckAndCreateAuraStates();
        (self_.aurasStates[(int)auraType] as AuraState).timesOn = (self_.aurasStates[(int)auraType] as AuraState).timesOn + 1;
        self_.RecalculateAuraState(auraType);
    }

    public virtual void DecreaseAuraState(AuraType auraType)
    {
        BossBehaviour self_ = this;
        self_.CheckAndCreateAuraStates();
        (self_.aurasStates[(int)auraType] as AuraState).timesOn = (self_.aurasStates[(int)auraType] as AuraState).timesOn - 1;
        self_.RecalculateAuraState(auraType);
    }
    
    /// <summary>
    /// A count above zero creates the aura if it does not exist yet; a count of zero or less
    /// destroys any existing aura and clears the reference.
    /// </summary>
    public virtual void RecalculateAuraState(AuraType auraType)
    {
        BossBehaviour self_ = this;
        self_.CheckAndCreateAuraStates();
        if ((self_.aurasStates[(int)auraType] as AuraState).timesOn > 0)
        {
            if ((self_.aurasStates[(int)auraType] as AuraState).aura == null)
                (self_.aurasStates[(int)auraType] as AuraState).aura = self_.entityMain.CreateAura(auraType);
        }
        else if ((self_.aurasStates[(int)auraType] as AuraState).aura != null)
        {
            self_.entityMain.DestroyAura((self_.aurasStates[(int)auraType] as AuraState).aura);
            (self_.aurasStates[(int)auraType] as AuraState).aura = null;
        }
    }
    
    public virtual void PlayAnim(System.String anim)
    {
        this.entityMain.PlayAnim(anim, false);
    }
    
    public virtual bool CurrentAnimIsPlaying()
    {
        return this.entityMain.CurrentAnimIsPlaying();
    }
    
    public virtual Transform GetCharacter()
    {
        return this.character;
    }
}
