/*
 * Holds project-wide flags and the project name; Get returns the component that last ran Start, or
 * null before any has.
 */
using System;
using UnityEngine;

[Serializable]
public class ProjectManager : MonoBehaviour {
	[NonSerialized]
	public static ProjectManager instance;
	public bool barbarianEnabled;
	public bool expansionQuest1 = false;
	public bool expansionQuest2 = false;

	public ProjectName projectName = ProjectName.LevelUpZero;

	public static ProjectManager Get () {
		return instance;
	}

	// Function Start
	public virtual void Start () {
		instance = this;
	}

}//class
