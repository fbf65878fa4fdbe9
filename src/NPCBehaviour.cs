/*
 * Runs a per-frame state machine for a neutral NPC that idles near an origin point, wanders short
 * distances, turns back to its origin angle, faces a character it is talking to, or walks to a
 * given place. Start builds pooled teleport particle systems and sound players and sets the START
 * state. The first LateUpdate then registers the NPC with the entity manager and records the
 * origin through StartWaiting. SetState runs the entry work of a state (animation, timers,
 * movement through EntityMain), and LateUpdate polls timers and EntityMain to decide each
 * transition. Teleport appear and disappear effects can be requested at any time; an appear
 * request made before Start has finished is held and replayed.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;

[Serializable]
[RequireComponent(typeof(CharacterAnimator))]
[RequireComponent(typeof(EntityAttackAreaCheck))]
[RequireComponent(typeof(EntityCollisionAreaCheck))]
[RequireComponent(typeof(EntityMain))]
[RequireComponent(typeof(EntityTurn))]
[RequireComponent(typeof(EntityRenderArea))]
[RequireComponent(typeof(EntityGetCharacterRefs))]
public class NPCBehaviour : MonoBehaviour
{
    /// <summary>
    /// State codes used by SetState and LateUpdate. NPC_STATE_START has no initializer, so it is 0,
    /// the same as the default of the private state field.
    /// </summary>
    [NonSerialized]
    public static int NPC_STATE_START;


    [NonSerialized]
    public static int NPC_STATE_TALKING_TURNING = 1;


    [NonSerialized]
    public static int NPC_STATE_TALKING_IDLE = 2;


    [NonSerialized]
    public static int NPC_STATE_WAITING_IDLE = 3;


    [NonSerialized]
    public static int NPC_STATE_WAITING_WANDERING = 4;


    [NonSerialized]
    public static int NPC_STATE_WAITING_TURNING = 5;


    [NonSerialized]
    public static int NPC_STATE_GOTO = 6;


    /// <summary>
    /// Read only by IsMouseCheckable, and only while the NPC is neither turning back nor talking.
    /// </summary>
    public bool isMouseCheckable;

    public SoundPlayer greetingSound;

    /// <summary>
    /// When false, the WAITING_IDLE timer never runs, so an idle NPC stays idle until something
    /// outside calls Goto, TalkToEntity or SetState.
    /// </summary>
    public bool moveWhenWait;

    public RangeFloat timeWaitingIdle;

    public SoundPlayer wanderingSounds;

    public RangeFloat timeToDropWanderingSound;

    public ParticleEmitter[] wanderingParticleSystems;

    /// <summary>
    /// Largest radius, measured from originPos, that TryToWander picks a random destination within.
    /// </summary>
    public float wanderingDistanceMax;

    public float wanderingGotoDistanceMin;

    public float wanderingGotoStuckedTimeMax;

    public float wanderingGotoStuckedRangeMax;

    public float wanderingGotoSpeed;

    public float gotoDistanceMin;

    public float gotoStuckedTimeMax;

    public float gotoStuckedRangeMax;

    public float gotoSpeed;

    /// <summary>
    /// TryToWander accepts a destination only when it lies closer than this, in the XZ plane, to
    /// the NPC's current position.
    /// </summary>
    public float minDistanceToWander;

    public RangeFloat timeToTurnWhenTalking;

    public TalkOnAirSystem talkWhenIdle;

    public RangeFloat talkWhenIdleTimeLapse;

    public GameObject[] teleportDesapparitionPSPrefabs;

    public GameObject[] teleportApparitionPSPrefabs;

    public float teleportEffectOffY;

    /// <summary>
    /// A one-shot request flag: LateUpdate plays the appear effect and then clears it.
    /// </summary>
    public bool dropTeleportApparition;

    private EntityMain entityMain;

    private Transform character;

    private int state;

    private Light aparitionLight;

    /// <summary>
    /// Elapsed and target time of the current timed state; both WAITING_IDLE and TALKING_IDLE use
    /// this pair.
    /// </summary>
    private float stateTime;

    private float stateTimeEnd;

    /// <summary>
    /// Home point and facing recorded by StartWaiting; wandering picks points around it and turning
    /// back goes to its angle.
    /// </summary>
    private Vector3 originPos;

    private float originAngle;

    private GameObject talkingEntity;

    private float timeToTalkWhenIdle;

    private float timeToTalkWhenIdleEnd;

    private Transform[] teleportDesapparitionPS;

    private Transform[] teleportApparitionPS;

    /// <summary>
    /// Set when the appear sound could not be played, so LateUpdate retries it every frame until it
    /// succeeds.
    /// </summary>
    private bool dropTeleportApparitionSFXOnNextFrame;

    private float timeToDropWanderingSoundCurrent;

    private float timeToDropWanderingSoundEnd;

    /// <summary>
    /// False until Start has built the teleport particle arrays; DropTeleportApparition uses it to
    /// defer its work.
    /// </summary>
    private bool initializedcomplete;

    private bool needToDropTeleportApparition;

    /// <summary>
    /// Defaults for a freshly added component. Values serialized on the object replace these when
    /// Unity deserializes it.
    /// </summary>
    public NPCBehaviour()
    {
        this.isMouseCheckable = true;
        this.wanderingDistanceMax = 2f;
        this.wanderingGotoDistanceMin = 0.1f;
        this.wanderingGotoStuckedTimeMax = 2f;
        this.wanderingGotoStuckedRangeMax = 3f;
        this.wanderingGotoSpeed = 0.5f;
        this.gotoDistanceMin = 1f;
        this.gotoStuckedTimeMax = 1.5f;
        this.gotoStuckedRangeMax = 0.025f;
        this.gotoSpeed = 2.5f;
        this.minDistanceToWander = 2f;
        this.teleportEffectOffY = 1f;
    }

    public virtual void Start()
    {
        this.entityMain = (EntityMain)base.GetComponent(typeof(EntityMain));
        this.character = base.transform.Find("EntityCommonAtts/Character");
        this.teleportDesapparitionPS = new Transform[this.teleportDesapparitionPSPrefabs.Length];
        for (int i = 0; i < this.teleportDesapparitionPS.Length; i++)
        {
            GameObject myobj = (GameObject)Instantiate(this.teleportDesapparitionPSPrefabs[i], base.transform.position, base.transform.rotation);
            this.teleportDesapparitionPS[i] = myobj.transform;
            // Parents the effect to the entity manager rather than the NPC, so moving the NPC does
            // not carry an already emitted effect with it.
            this.teleportDesapparitionPS[i].parent = EntityManager.getManager().transform;
            ((ParticleEmitter)this.teleportDesapparitionPS[i].GetComponent(typeof(ParticleEmitter))).emit = false;
        }
        this.teleportApparitionPS = new Transform[this.teleportApparitionPSPrefabs.Length];
        for (int j = 0; j < this.teleportApparitionPS.Length; j++)
        {
            GameObject myobj = (GameObject)Instantiate(this.teleportApparitionPSPrefabs[j], base.transform.position, base.transform.rotation);
            this.teleportApparitionPS[j] = myobj.transform;
            this.teleportApparitionPS[j].parent = EntityManager.getManager().transform;
            ((ParticleEmitter)this.teleportApparitionPS[j].GetComponent(typeof(ParticleEmitter))).emit = false;
        }
        this.talkWhenIdle.Start();
        this.timeToTalkWhenIdle = 0;
        this.timeToTalkWhenIdleEnd = this.talkWhenIdleTimeLapse.GetRandomVal();
        this.wanderingSounds.Initialize();
        this.timeToDropWanderingSoundCurrent = 0;
        this.timeToDropWanderingSoundEnd = this.timeToDropWanderingSound.GetRandomVal();
        this.greetingSound.Initialize();
        // The state machine starts in START, and the real setup is done by the first LateUpdate
        // through StartInUpdate.
        this.SetState(NPC_STATE_START);
        this.initializedcomplete = true;
        // Replays an appear effect that was requested before the particle arrays existed.
        if (this.needToDropTeleportApparition)
        {
            this.needToDropTeleportApparition = false;
            this.DropTeleportApparition();
        }
    }

    public virtual void AddToManager()
    {
        ((EntityManager)EntityManager.getManager().GetComponent(typeof(EntityManager))).AddNeutral(base.gameObject);
    }

    /// <summary>
    /// Called once from LateUpdate while in START. StartWaiting switches the state to WAITING_IDLE,
    /// so this runs only once.
    /// </summary>
    public virtual void StartInUpdate()
    {
        this.AddToManager();
        this.StartWaiting();
    }

    /// <summary>
    /// Performs the entry work for newState and only then stores it. A nested SetState call made
    /// during the entry work is therefore overwritten by this call's final assignment.
    /// </summary>
    public virtual void SetState(int newState)
    {
        // Any state other than wandering switches the wandering particle emitters off, so leaving
        // wandering stops them.
        if (newState != NPC_STATE_WAITING_WANDERING)
        {
            int i = 0;
            ParticleEmitter[] wanderingEmitters = this.wanderingParticleSystems;
            for (int emitterCount = wanderingEmitters.Length; i < emitterCount; i++) wanderingEmitters[i].emit = false;
        }
        if (newState == NPC_STATE_START)
        {
        }
        else if (newState == NPC_STATE_WAITING_IDLE)
        {
            this.CheckAndPlayAnim("idle");
            this.entityMain.StopGoto();
            if (this.moveWhenWait)
            {
                this.stateTime = 0;
                this.stateTimeEnd = this.timeWaitingIdle.GetRandomVal();
            }
            // The idle chatter timer restarts only when there are texts to say; otherwise
            // LateUpdate ignores it.
            if (!(RuntimeServices.EqualityOperator(this.talkWhenIdle.texts, null)) && this.talkWhenIdle.texts.Length > 0)
            {
                this.timeToTalkWhenIdle = 0;
                this.timeToTalkWhenIdleEnd = this.talkWhenIdleTimeLapse.GetRandomVal();
            }
        }
        else if (newState == NPC_STATE_WAITING_WANDERING)
        {
            int j = 0;
            ParticleEmitter[] wanderingEmitters = this.wanderingParticleSystems;
            for (int emitterCount = wanderingEmitters.Length; j < emitterCount; j++) wanderingEmitters[j].emit = true;
            // TryToWander may call SetState itself on failure, but the assignment at the end of
            // this method still leaves the state as WAITING_WANDERING. LateUpdate then sees a
            // non-moving entity and picks the next idle step.
            if (this.TryToWander())
            {
                this.CheckAndPlayAnim("walk");
            }
        }
        else if (newState == NPC_STATE_WAITING_TURNING)
        {
            this.CheckAndPlayAnim("walk");
            this.entityMain.StopGoto();
        }
        else if (newState == NPC_STATE_TALKING_TURNING)
        {
            this.CheckAndPlayAnim("idle");
            this.entityMain.StopGoto();
            if (this.talkingEntity != null)
            {
                this.entityMain.TurnFromPos(this.talkingEntity.transform.position, false);
            }
        }
        else if (newState == NPC_STATE_TALKING_IDLE)
        {
            this.CheckAndPlayAnim("idle");
            this.entityMain.StopGoto();
            this.stateTime = 0;
            this.stateTimeEnd = this.timeToTurnWhenTalking.GetRandomVal();
        }
        else if (newState == NPC_STATE_GOTO)
        {
            if (this.IsANPCWithPlayerVisual())
            {
                this.CheckAndPlayAnim("run");
            }
            else
            {
                this.CheckAndPlayAnim("walk");
            }
        }
        // The assignment comes last, so every state's entry work runs while state still holds the
        // previous value.
        this.state = newState;
    }

    /// <summary>
    /// True for the three companion sub-sub-types and the false player. GOTO uses this to play
    /// "run" instead of "walk".
    /// </summary>
    public virtual bool IsANPCWithPlayerVisual()
    {
        bool hasPlayerVisual = this.entityMain.entitySubSubType == EntityTypes.NEUTRAL_NPC_SUBSUBTYPE_COMPANION_KNIGHT;
        if (!(hasPlayerVisual))
            hasPlayerVisual = this.entityMain.entitySubSubType == EntityTypes.NEUTRAL_NPC_SUBSUBTYPE_COMPANION_ROGUE;
        if (!(hasPlayerVisual))
            hasPlayerVisual = this.entityMain.entitySubSubType == EntityTypes.NEUTRAL_NPC_SUBSUBTYPE_COMPANION_MAGUE;
        if (!(hasPlayerVisual))
            hasPlayerVisual = this.entityMain.entitySubSubType == EntityTypes.NEUTRAL_NPC_SUBSUBTYPE_FALSE_PLAYER;
        return hasPlayerVisual;
    }

    /// <summary>
    /// Re-runs the entry work of the current state, restarting its animation and timers.
    /// </summary>
    public virtual void ResetState()
    {
        this.SetState(this.state);
    }

    public virtual int GetState()
    {
        return this.state;
    }

    /// <summary>
    /// Chooses what to do after idling, wandering or turning. With 1 chance in 3 it first tries to
    /// turn back to originAngle and stops there if a turn actually started. Otherwise a coin flip
    /// picks wandering or idling.
    /// </summary>
    public virtual void SetStateIdleNext()
    {
        int randomVal = UnityEngine.Random.Range(0, 3);
        if (randomVal == 0 && this.TurnToOriginAngleAndCheck())
        {
            return;
        }
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            this.SetState(NPC_STATE_WAITING_WANDERING);
        }
        else
        {
            // Issues the turn but then overrides WAITING_TURNING with WAITING_IDLE, so the NPC
            // idles while any turn completes.
            this.TurnToOriginAngleAndCheck();
            this.SetState(NPC_STATE_WAITING_IDLE);
        }
    }

    /// <summary>
    /// Makes the current position and facing the new home, so after a Goto or a conversation the
    /// NPC wanders around where it ended up.
    /// </summary>
    public virtual void StartWaiting()
    {
        this.originPos = base.transform.position;
        this.originAngle = this.entityMain.GetTurningAngle();
        this.SetState(NPC_STATE_WAITING_IDLE);
    }

    /// <summary>
    /// Makes up to 5 attempts at a random point around originPos. The loop exits early on the first
    /// point that passes CheckDistance2D, leaving intents above 0. On success it applies the
    /// wandering movement settings and starts moving. On failure it either turns back or goes idle,
    /// and returns false in both cases.
    /// </summary>
    public virtual bool TryToWander()
    {
        int intents = 5;
        float distance;
        float angle;
        // Only x and z are changed below, so the destination keeps the NPC's current height.
        Vector3 dest = base.transform.position;
        while (intents > 0)
        {
            distance = UnityEngine.Random.Range(0f, this.wanderingDistanceMax);
            angle = UnityEngine.Random.Range(-135f, 135f);
            dest.x = this.originPos.x + UnityEngine.Mathf.Sin(angle) * distance;
            dest.z = this.originPos.z + UnityEngine.Mathf.Cos(angle) * distance;
            if (this.CheckDistance2D(base.transform.position, dest, this.minDistanceToWander))
            {
                break;
            }
            intents--;
        }
        // intents is still positive only when the loop broke on an accepted point. After 5
        // rejections it is 0.
        if (intents > 0)
        {
            this.entityMain.SetGotoDistanceMin(this.wanderingGotoDistanceMin);
            this.entityMain.SetGotoStuckedTimeMax(this.wanderingGotoStuckedTimeMax);
            this.entityMain.SetGotoStuckedRangeMax(this.wanderingGotoStuckedRangeMax);
            this.entityMain.SetGotodefaultSpeed(this.wanderingGotoSpeed);
            this.entityMain.GotoPlace(dest);
            this.entityMain.TurnFromPos(dest, false);
            return true;
        }
        else if (UnityEngine.Random.Range(0, 2) == 1 && this.TurnToOriginAngleAndCheck())
        {
            return false;
        }
        else
        {
            this.SetState(NPC_STATE_WAITING_IDLE);
            return false;
        }
    }

    /// <summary>
    /// Compares squared XZ distance, which avoids a square root. For example, points (0,_,0) and
    /// (3,_,4) with distance 5 give 25 &lt; 25, which is false, so exactly equal distances fail.
    /// </summary>
    public virtual bool CheckDistance2D(Vector3 pos1, Vector3 pos2, float distance)
    {
        float deltaX = pos1.x - pos2.x;
        float deltaZ = pos1.z - pos2.z;
        return deltaX * deltaX + deltaZ * deltaZ < distance * distance;
    }

    /// <summary>
    /// Polls timers and EntityMain once per frame for the current state and calls SetState when a
    /// transition is due.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (this.dropTeleportApparition)
        {
            this.DropTeleportApparition();
            this.dropTeleportApparition = false;
        }
        // Keeps retrying a teleport appear sound that earlier returned no player.
        if (this.dropTeleportApparitionSFXOnNextFrame) this.TryToDropTeleportApparitionSFX();
        int currentState = this.state;
        if (currentState == NPC_STATE_START)
        {
            this.StartInUpdate();
        }
        else if (currentState == NPC_STATE_WAITING_IDLE)
        {
            if (!(RuntimeServices.EqualityOperator(this.talkWhenIdle.texts, null)) && this.talkWhenIdle.texts.Length > 0)
            {
                this.timeToTalkWhenIdle += Time.deltaTime;
                if (this.timeToTalkWhenIdle >= this.timeToTalkWhenIdleEnd)
                {
                    // The bubble is placed 2 units above the NPC's pivot.
                    Vector3 posTemp = new Vector3(base.transform.position.x, base.transform.position.y + 2f, base.transform.position.z);
                    this.talkWhenIdle.CheckAndTalkOnTheAir(base.gameObject, posTemp);
                    this.timeToTalkWhenIdle = 0;
                    this.timeToTalkWhenIdleEnd = this.talkWhenIdleTimeLapse.GetRandomVal();
                }
            }
            // Without moveWhenWait the idle timer is never advanced, so SetStateIdleNext is never
            // reached from idle.
            if (this.moveWhenWait)
            {
                this.stateTime += Time.deltaTime;
                if (this.stateTime >= this.stateTimeEnd)
                {
                    this.SetStateIdleNext();
                }
            }
        }
        else if (currentState == NPC_STATE_WAITING_WANDERING)
        {
            if (this.wanderingSounds.HasSounds())
            {
                this.timeToDropWanderingSoundCurrent += Time.deltaTime;
                if (this.timeToDropWanderingSoundCurrent >= this.timeToDropWanderingSoundEnd)
                {
                    this.entityMain.PlaySoundAtObject(base.gameObject, this.wanderingSounds.SetAndGetNewSound());
                    this.timeToDropWanderingSoundCurrent = 0;
                    this.timeToDropWanderingSoundEnd = this.timeToDropWanderingSound.GetRandomVal();
                }
            }
            // Wandering ends once EntityMain reports that movement has stopped, whether the NPC
            // arrived, got stuck or never started.
            if (!(this.entityMain.IsMoving()))
            {
                this.SetStateIdleNext();
            }
        }
        else if (currentState == NPC_STATE_WAITING_TURNING)
        {
            // Both turning states end when EntityMain's turn finishes. Waiting returns to the idle
            // choice, and talking settles into TALKING_IDLE.
            if (!(this.entityMain.TurningIsOn()))
            {
                this.SetStateIdleNext();
            }
        }
        else if (currentState == NPC_STATE_TALKING_TURNING)
        {
            if (!(this.entityMain.TurningIsOn()))
            {
                this.SetState(NPC_STATE_TALKING_IDLE);
            }
        }
        else if (currentState == NPC_STATE_TALKING_IDLE)
        {
            // Without a talker the NPC stays in TALKING_IDLE. With one, it re-faces the talker
            // after each random interval from timeToTurnWhenTalking.
            if (this.talkingEntity != null)
            {
                this.stateTime += Time.deltaTime;
                if (this.stateTime >= this.stateTimeEnd)
                {
                    this.SetState(NPC_STATE_TALKING_TURNING);
                }
            }
        }
        else if (currentState == NPC_STATE_GOTO)
        {
            // Re-applied every frame because TryToWander writes its own wandering values into the
            // same EntityMain settings.
            this.entityMain.SetGotoDistanceMin(this.gotoDistanceMin);
            this.entityMain.SetGotoStuckedTimeMax(this.gotoStuckedTimeMax);
            this.entityMain.SetGotoStuckedRangeMax(this.gotoStuckedRangeMax);
            this.entityMain.SetGotodefaultSpeed(this.gotoSpeed);
            // On arrival the destination becomes the new origin.
            if (this.entityMain.ArrivesToDestiny())
            {
                this.StartWaiting();
            }
        }
    }

    public virtual bool IsCheckable()
    {
        return true;
    }

    public virtual void CheckAndPlayAnim(string anim)
    {
        this.CheckAndPlayAnim(anim, 1f);
    }

    /// <summary>
    /// Skips the call when the animation is already current, so repeated requests do not restart
    /// it.
    /// </summary>
    public virtual void CheckAndPlayAnim(string anim, float speed)
    {
        if (this.entityMain.GetCurrentAnim() == anim)
        {
            return;
        }
        this.entityMain.PlayAnim(anim, false);
    }

    /// <summary>
    /// Loads the normal goto settings before starting the move, then enters GOTO, which picks run
    /// or walk.
    /// </summary>
    public virtual void Goto(float posX, float posZ)
    {
        this.entityMain.SetGotoDistanceMin(this.gotoDistanceMin);
        this.entityMain.SetGotoStuckedTimeMax(this.gotoStuckedTimeMax);
        this.entityMain.SetGotoStuckedRangeMax(this.gotoStuckedRangeMax);
        this.entityMain.SetGotodefaultSpeed(this.gotoSpeed);
        this.entityMain.GotoPlace(posX, posZ);
        this.SetState(NPC_STATE_GOTO);
    }

    public virtual void SetOriginAngle(float angle)
    {
        this.originAngle = angle;
    }

    /// <summary>
    /// Moves each pooled disappearance emitter to the NPC, raised by teleportEffectOffY, and emits
    /// a random burst sized from the emitter's own minEmission and maxEmission.
    /// </summary>
    public virtual void DropTeleportDisapparition()
    {
        for (int i = 0; i < this.teleportDesapparitionPS.Length; i++)
        {
            this.teleportDesapparitionPS[i].position = base.transform.position;
            float offT = this.teleportDesapparitionPS[i].position.y + this.teleportEffectOffY;
            Vector3 tempPos = this.teleportDesapparitionPS[i].position;
            tempPos.y = offT;
            this.teleportDesapparitionPS[i].position = tempPos;
            ((ParticleEmitter)this.teleportDesapparitionPS[i].GetComponent(typeof(ParticleEmitter))).Emit((int)UnityEngine.Random.Range(((ParticleEmitter)this.teleportDesapparitionPS[i].GetComponent(typeof(ParticleEmitter))).minEmission, ((ParticleEmitter)this.teleportDesapparitionPS[i].GetComponent(typeof(ParticleEmitter))).maxEmission + 1));
        }
        this.entityMain.PlaySoundAtObjectPosition(base.gameObject, SoundLibrary.TeleportDisappear, 0.125f);
    }

    /// <summary>
    /// Plays the pooled appearance emitters the same way, plus the appear sound. When called before
    /// Start has built the pool, it only sets a flag for Start to replay.
    /// </summary>
    public virtual void DropTeleportApparition()
    {
        if (this.initializedcomplete)
        {
            for (int i = 0; i < this.teleportApparitionPS.Length; i++)
            {
                this.teleportApparitionPS[i].position = base.transform.position;
                float offT = this.teleportApparitionPS[i].position.y + this.teleportEffectOffY;
                Vector3 tempPos = this.teleportApparitionPS[i].position;
                tempPos.y = offT;
                this.teleportApparitionPS[i].position = tempPos;
                ((ParticleEmitter)this.teleportApparitionPS[i].GetComponent(typeof(ParticleEmitter))).Emit((int)UnityEngine.Random.Range(((ParticleEmitter)this.teleportApparitionPS[i].GetComponent(typeof(ParticleEmitter))).minEmission, ((ParticleEmitter)this.teleportApparitionPS[i].GetComponent(typeof(ParticleEmitter))).maxEmission + 1));
            }
            this.TryToDropTeleportApparitionSFX();
        }
        else
        {
            this.needToDropTeleportApparition = true;
        }
    }

    public virtual void TryToDropTeleportApparitionSFX()
    {
        // The retry flag is true exactly when the sound call returned null.
        this.dropTeleportApparitionSFXOnNextFrame = this.entityMain.PlaySoundAtObjectPosition(base.gameObject, SoundLibrary.TeleportAppear, 0.25f) == null;
    }

    /// <summary>
    /// Starts a turn to originAngle and enters WAITING_TURNING. It returns whether EntityMain
    /// actually began turning, which is false when already facing that way.
    /// </summary>
    public virtual bool TurnToOriginAngleAndCheck()
    {
        this.entityMain.Turn(this.originAngle, false);
        this.SetState(NPC_STATE_WAITING_TURNING);
        return this.entityMain.TurningIsOn();
    }

    public virtual void TalkToEntity(GameObject entity)
    {
        this.talkingEntity = entity;
        // The greeting plays only when the language index is 0 and the greeting player has sounds.
        if (this.greetingSound.HasSounds() && TextManager.Get().GetLanguage() == 0)
            this.entityMain.PlaySoundAtObject(base.gameObject, this.greetingSound.SetAndGetNewSound());
        this.SetState(NPC_STATE_TALKING_TURNING);
    }

    /// <summary>
    /// Ends a conversation by making the current spot the new home and going idle.
    /// </summary>
    public virtual void StopTalking()
    {
        this.StartWaiting();
    }

    /// <summary>
    /// Returns false while in any of the three turning or talking states. Otherwise it returns the
    /// isMouseCheckable field.
    /// </summary>
    public virtual bool IsMouseCheckable()
    {
        return this.state == NPC_STATE_WAITING_TURNING ? false : (this.state == NPC_STATE_TALKING_TURNING ? false : (this.state == NPC_STATE_TALKING_IDLE ? false : this.isMouseCheckable));
    }

    public virtual void Main()
    {
    }
}
