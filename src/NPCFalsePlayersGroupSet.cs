/*
 * Spawns groups of scripted characters that run in a straight line from start markers to end
 * markers and vanish with teleport effects, repeating with pauses. The component picks a random
 * group from the falsePlayersGroups array, copies its marker positions into runtime path records,
 * and drives a timed state machine through SetState and LateUpdate. If any path of the chosen
 * group lacks a start or end marker, the group's characters are spawned standing and the machine
 * stays in IDLE_FOREVER. Otherwise the cycle is WORKING, then NOT_WORKING_TRANSITION, then a newly
 * chosen group.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

/// <summary>
/// Inspector description of one group: its paths, the maximum time a run may last, and the pause
/// before the next group.
/// </summary>
[Serializable]
public class FalsePlayersGroup
{
    public FalsePlayersPath[] playersPath;


    public RangeFloat timeToForceDissaparition;


    public RangeFloat timeTransition;
}

/// <summary>
/// Inspector description of one runner, with marker objects whose positions are read when the group
/// is used.
/// </summary>
[Serializable]
public class FalsePlayersPath
{
    public GameObject characterPrefab;


    public GameObject startPosition;


    public GameObject endPosition;


    public float timeToArrive;
}

/// <summary>
/// Runtime copy of a path. Marker positions are captured as world-space vectors, and per-path
/// elapsed time is kept for interpolation.
/// </summary>
[Serializable]
public class FalsePlayersPathFinal
{
    public GameObject character;


    public Vector3 startPosition;


    public Vector3 endPosition;


    public float timeToArrive;


    /// <summary>
    /// Seconds since this runner was placed at its start. Reset in WORKING entry and advanced each
    /// LateUpdate.
    /// </summary>
    private float timeToArriveCurrent;

    public virtual void SetTimeToArriveCurrent(float val)
    {
        this.timeToArriveCurrent = val;
    }

    public virtual float GetTimeToArriveCurrent()
    {
        return this.timeToArriveCurrent;
    }
}

[Serializable]
public class NPCFalsePlayersGroupSet : MonoBehaviour
{
    public int chancesToAppear;


    /// <summary>
    /// Delay before the first run. When both bounds are at most 0, StartInUpdate skips the delay
    /// entirely.
    /// </summary>
    public RangeFloat timeToStartProcessing;


    public FalsePlayersGroup[] falsePlayersGroups;


    private NPCFalsePlayersGroupState state;


    private float stateTime;


    private float stateTimeEnd;


    private FalsePlayersGroup currentGroup;


    /// <summary>
    /// Runtime paths of the current group, rebuilt by every CreateFalsePlayers call.
    /// </summary>
    private FalsePlayersPathFinal[] falsePlayersPath;


    /// <summary>
    /// Timing ranges copied from the group chosen most recently.
    /// </summary>
    private RangeFloat timeToForceDissaparition;


    private RangeFloat timeTransition;

    /// <summary>
    /// A set with no groups removes its own game object, because SetGroupAndCheckIfUsePath would
    /// index an empty array.
    /// </summary>
    public virtual void Start()
    {
        if (this.falsePlayersGroups.Length <= 0)
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
        else
        {
            this.SetState(NPCFalsePlayersGroupState.START);
        }
    }

    /// <summary>
    /// Runs the entry work for newState and stores it.
    /// </summary>
    public virtual void SetState(NPCFalsePlayersGroupState newState)
    {
        // Only timed states reset the clock, so START and IDLE_FOREVER leave stateTime untouched.
        if (this.StateIsATransition(newState))
        {
            this.stateTime = 0;
        }
        int i;
        switch (newState)
        {
            case NPCFalsePlayersGroupState.START:
            {
                break;
            }
            // Characters are spawned but never moved, since LateUpdate does nothing in
            // IDLE_FOREVER.
            case NPCFalsePlayersGroupState.IDLE_FOREVER:
            {
                this.CreateFalsePlayers();
                break;
            }
            case NPCFalsePlayersGroupState.NOT_WORKING_FIRST_TIME:
            {
                this.stateTimeEnd = this.timeToStartProcessing.GetRandomVal();
                break;
            }
            // Starts a run: it sets the forced-end timer, spawns fresh characters, and puts each
            // one at its start with the appear effect and the run animation.
            case NPCFalsePlayersGroupState.WORKING:
            {
                this.stateTimeEnd = this.timeToForceDissaparition.GetRandomVal();
                this.CreateFalsePlayers();
                for (i = 0; i < this.falsePlayersPath.Length; i++)
                {
                    ((EntityMain)this.falsePlayersPath[i].character.GetComponent(typeof(EntityMain))).ActivateAnimator();
                    this.falsePlayersPath[i].character.transform.position = this.falsePlayersPath[i].startPosition;
                    ((EntityMain)this.falsePlayersPath[i].character.GetComponent(typeof(EntityMain))).DropTeleportApparition();
                    ((EntityMain)this.falsePlayersPath[i].character.GetComponent(typeof(EntityMain))).PlayAnim("run", true);
                    this.falsePlayersPath[i].SetTimeToArriveCurrent(0f);
                }
                break;
            }
            // Ends a run. Characters still alive, such as those cut off by the forced-end timer,
            // vanish with the disappear effect.
            case NPCFalsePlayersGroupState.NOT_WORKING_TRANSITION:
            {
                this.stateTimeEnd = this.timeTransition.GetRandomVal();
                for (i = 0; i < this.falsePlayersPath.Length; i++)
                {
                    // Characters that already finished their path were destroyed earlier and are
                    // skipped.
                    if (this.falsePlayersPath[i].character == null)
                    {
                        continue;
                    }
                    ((EntityMain)this.falsePlayersPath[i].character.GetComponent(typeof(EntityMain))).DropTeleportDisapparition();
                    UnityEngine.Object.Destroy(this.falsePlayersPath[i].character);
                }
                break;
            }
        }
        this.state = newState;
    }

    /// <summary>
    /// First LateUpdate: it picks a group and starts running now, starts after a delay, or idles
    /// forever when a path is incomplete.
    /// </summary>
    public virtual void StartInUpdate()
    {
        if (this.SetGroupAndCheckIfUsePath())
        {
            if (this.timeToStartProcessing.min <= 0 && this.timeToStartProcessing.max <= 0)
            {
                this.SetState(NPCFalsePlayersGroupState.WORKING);
            }
            else
            {
                this.SetState(NPCFalsePlayersGroupState.NOT_WORKING_FIRST_TIME);
            }
        }
        else
        {
            this.SetState(NPCFalsePlayersGroupState.IDLE_FOREVER);
        }
    }

    /// <summary>
    /// Chooses a random group and copies its timing ranges. It returns false as soon as any path
    /// lacks a start or end marker, and true for a group with no paths.
    /// </summary>
    public virtual bool SetGroupAndCheckIfUsePath()
    {
        this.currentGroup = this.falsePlayersGroups[UnityEngine.Random.Range(0, this.falsePlayersGroups.Length)];
        this.timeToForceDissaparition = this.currentGroup.timeToForceDissaparition;
        this.timeTransition = this.currentGroup.timeTransition;
        for (int i = 0; i < this.currentGroup.playersPath.Length; i++)
        {
            if (this.currentGroup.playersPath[i].startPosition == null || this.currentGroup.playersPath[i].endPosition == null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Builds one runtime path per inspector path and instantiates each character at its start
    /// marker, parented to this object.
    /// </summary>
    public virtual void CreateFalsePlayers()
    {
        this.falsePlayersPath = new FalsePlayersPathFinal[this.currentGroup.playersPath.Length];
        for (int i = 0; i < this.falsePlayersPath.Length; i++)
        {
            this.falsePlayersPath[i] = new FalsePlayersPathFinal();
            // A path without a start point has nowhere to spawn; this is reached only from IDLE_FOREVER.
            if (this.currentGroup.playersPath[i].startPosition == null)
            {
                continue;
            }
            this.falsePlayersPath[i].character = (GameObject)Instantiate(this.currentGroup.playersPath[i].characterPrefab, this.currentGroup.playersPath[i].startPosition.transform.position, this.currentGroup.playersPath[i].startPosition.transform.rotation);
            this.falsePlayersPath[i].character.transform.parent = base.transform;
            this.falsePlayersPath[i].startPosition = this.currentGroup.playersPath[i].startPosition.transform.position;
            // Vector3.one is stored when the end marker is missing. Only IDLE_FOREVER reaches this
            // case, and that state never reads endPosition.
            if (this.currentGroup.playersPath[i].endPosition == null)
                this.falsePlayersPath[i].endPosition = Vector3.one;
            else
                this.falsePlayersPath[i].endPosition = this.currentGroup.playersPath[i].endPosition.transform.position;
            this.falsePlayersPath[i].timeToArrive = this.currentGroup.playersPath[i].timeToArrive;
        }
    }

    /// <summary>
    /// Advances the timer of a timed state and raises timeFinalized once it reaches stateTimeEnd,
    /// then handles the current state.
    /// </summary>
    public virtual void LateUpdate()
    {
        bool timeFinalized = false;
        if (this.StateIsATransition(this.state))
        {
            this.stateTime += Time.deltaTime;
            if (this.stateTime >= this.stateTimeEnd)
            {
                timeFinalized = true;
            }
        }
        switch (this.state)
        {
            case NPCFalsePlayersGroupState.START:
            {
                this.StartInUpdate();
                break;
            }
            case NPCFalsePlayersGroupState.IDLE_FOREVER:
            {
                break;
            }
            case NPCFalsePlayersGroupState.NOT_WORKING_FIRST_TIME:
            {
                if (timeFinalized)
                {
                    this.SetState(NPCFalsePlayersGroupState.WORKING);
                }
                break;
            }
            case NPCFalsePlayersGroupState.WORKING:
            {
                bool allArrived = true;
                Vector3 startPos;
                Vector3 endPos;
                float currentDelta;
                float totalDelta;
                int i;
                for (i = 0; i < this.falsePlayersPath.Length; i++)
                {
                    if (this.falsePlayersPath[i].character == null)
                    {
                        continue;
                    }
                    this.falsePlayersPath[i].SetTimeToArriveCurrent(this.falsePlayersPath[i].GetTimeToArriveCurrent() + Time.deltaTime);
                    // While elapsed time is under timeToArrive, the runner is moved and faces its
                    // end point. Once it reaches that time, the runner disappears and is
                    // destroyed, so later frames skip it as null. A timeToArrive of 0 or less
                    // destroys the runner on the first frame without dividing.
                    if (this.falsePlayersPath[i].GetTimeToArriveCurrent() < this.falsePlayersPath[i].timeToArrive)
                    {
                        startPos = this.falsePlayersPath[i].startPosition;
                        endPos = this.falsePlayersPath[i].endPosition;
                        ((EntityMain)this.falsePlayersPath[i].character.GetComponent(typeof(EntityMain))).TurnFromPos(endPos.x, endPos.z, true);
                        currentDelta = this.falsePlayersPath[i].GetTimeToArriveCurrent();
                        totalDelta = this.falsePlayersPath[i].timeToArrive;
                        // Linear interpolation by elapsed fraction, done per axis. For example,
                        // start x 0, end x 10 and timeToArrive 4 give x 2.5 after 1 second.
                        float newX = startPos.x + ((endPos.x - startPos.x) * currentDelta / totalDelta);
                        Vector3 newPosX = this.falsePlayersPath[i].character.transform.position;
                        newPosX.x = newX;
                        this.falsePlayersPath[i].character.transform.position = newPosX;
                        float newY = startPos.y + ((endPos.y - startPos.y) * currentDelta / totalDelta);
                        Vector3 newPosY = this.falsePlayersPath[i].character.transform.position;
                        newPosY.y = newY;
                        this.falsePlayersPath[i].character.transform.position = newPosY;
                        float newZ = startPos.z + ((endPos.z - startPos.z) * currentDelta / totalDelta);
                        Vector3 newPosZ = this.falsePlayersPath[i].character.transform.position;
                        newPosZ.z = newZ;
                        this.falsePlayersPath[i].character.transform.position = newPosZ;
                        // Re-asserts the run animation every frame in case something else replaced
                        // it.
                        if (((EntityMain)this.falsePlayersPath[i].character.GetComponent(typeof(EntityMain))).GetCurrentAnim() != "run")
                            ((EntityMain)this.falsePlayersPath[i].character.GetComponent(typeof(EntityMain))).PlayAnim("run", true);
                        // Any runner still travelling keeps the group in WORKING. Finished or
                        // missing runners never clear this flag.
                        if (allArrived)
                            allArrived = false;
                    }
                    else
                    {
                        ((EntityMain)this.falsePlayersPath[i].character.GetComponent(typeof(EntityMain))).DropTeleportDisapparition();
                        UnityEngine.Object.Destroy(this.falsePlayersPath[i].character);
                    }
                }
                // The run ends when every runner has finished, or when the forced-end timer
                // expires first.
                if (timeFinalized || allArrived)
                {
                    this.SetState(NPCFalsePlayersGroupState.NOT_WORKING_TRANSITION);
                }
                break;
            }
            case NPCFalsePlayersGroupState.NOT_WORKING_TRANSITION:
            {
                if (timeFinalized)
                {
                    // After the pause, a new random group is chosen, which may be the same one
                    // again.
                    if (this.SetGroupAndCheckIfUsePath())
                    {
                        this.SetState(NPCFalsePlayersGroupState.WORKING);
                    }
                    else
                    {
                        this.SetState(NPCFalsePlayersGroupState.IDLE_FOREVER);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Every state except START and IDLE_FOREVER is timed by stateTime and stateTimeEnd.
    /// </summary>
    public virtual bool StateIsATransition(NPCFalsePlayersGroupState stateTest)
    {
        return stateTest == NPCFalsePlayersGroupState.START ? false : (stateTest == NPCFalsePlayersGroupState.IDLE_FOREVER ? false : true);
    }

    public virtual void Main()
    {
    }
}
