/*
 * Holds the behaviour sets for one band of boss life. Restart picks the starting set by
 * probability, Update ticks the current set and passes on its request, and name lookup switches
 * sets.
 */
using System;

[Serializable]
public class BossLifeStep
{
    public int minLife;
    public BossChangeBehaviourProbabilitiesSet atStartGotoBehaviour;
    public BossBehaviourSet[] behaviours;
    
    private int currentBehaviour;
    // Is set on Start
    private BossBehaviour bossOwner;

    public virtual void Start (BossBehaviour newBossOwner)
    {
        this.bossOwner = newBossOwner;
        
        for (var i = 0; (i < this.behaviours.Length); ++i)
            this.behaviours[i].Start(this.bossOwner);
    }
    
    /// <summary>
    /// A name that no set has, the sentinel included, leaves the current set as it is and does not
    /// reactivate it.
    /// </summary>
    public virtual void Restart ()
    {
        System.String chBehaviour=this.atStartGotoBehaviour.GetRandomBehaviour();
            this.CheckAndChangeToBehaviourFromName(chBehaviour);
        
    }
    
    public virtual string Update ()
    {
        return this.behaviours[this.currentBehaviour].Update();
    }
    
    /// <summary>
    /// With duplicate names, the first set that matches is chosen.
    /// </summary>
    public virtual void CheckAndChangeToBehaviourFromName (System.String newBehaviourName)
    {
        for (var i = 0; (i < this.behaviours.Length); ++i)
        {
            if ((this.behaviours[i].name == newBehaviourName))
            {
                this.SetBehaviour(i);
                break;
            }
        
        }
    }
    
    /// <summary>
    /// Activates the set again even when the index has not changed, which resets its timers.
    /// </summary>
    public virtual void SetBehaviour (int index)
    {
        this.currentBehaviour = index;
        this.behaviours[this.currentBehaviour].Activate(this.bossOwner);
    }
}
