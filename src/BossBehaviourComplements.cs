/*
 * Holds the shared sentinel string that means "keep the current behaviour".
 */
using System;

[Serializable]
public class BossBehaviourComplements : UnityEngine.MonoBehaviour
{
    [NonSerialized]
    public static System.String BOSS_BEHAVIOUR_DO_NOT_CHANGE = "Do not change behaviour";
}
