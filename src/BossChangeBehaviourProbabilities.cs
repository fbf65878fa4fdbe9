/*
 * One option: a percent chance out of 100 and the name of the behaviour to switch to.
 */
using System;

[Serializable]
public class BossChangeBehaviourProbabilities
{   
    public int percentChances=100;
    public string changeToBehaviour="";
}
