/*
 * On Start, pauses the editor through Debug.Break when QuestSystem.QS is null; Main is empty.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class DontLoadScene : MonoBehaviour
	{
	public DontLoadScene() { }
	
	public virtual void Start()
	{
		if (QuestSystem.QS == null)
		Debug.Break();
	}


	public virtual void Main() { }
	}
