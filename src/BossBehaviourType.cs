/*
 * Base for the behaviour types. It holds the on flag, the owner, and the weighted choice of the
 * next behaviour once this one finishes.
 */
using System;

[Serializable]
public class BossBehaviourType
{
    public bool on;
    /// <summary>
    /// Options for the next behaviour's name once this type finishes.
    /// </summary>
    public BossChangeBehaviourProbabilitiesSet whenFinishChangeToBehaviour;
    
    protected BossBehaviour bossOwner;

    public virtual void Start (BossBehaviour newBossOwner)
    {
        this.bossOwner = newBossOwner;
    }
    
    public virtual string GetRandomBehaviourToChangeWhenFinish ()
    {
        return this.whenFinishChangeToBehaviour.GetRandomBehaviour();
    }
}
