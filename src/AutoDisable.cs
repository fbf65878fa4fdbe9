/*
 * On Awake, turns off every listed script and deactivates every listed game object; when self is
 * set, it also deactivates its own game object and disables itself.
 */
using System;
using UnityEngine;

[Serializable]
public class AutoDisable : MonoBehaviour
{

	public virtual void  Awake ()
	{
		MonoBehaviour[] tScripts = this.scripts;
		for (int i = 0; i < tScripts.Length; i++)
		{
			MonoBehaviour tScript = tScripts[i];
			tScript.enabled = false;
		}
		
		GameObject[] tObjects = this.gameObjects;
		for (int i = 0; i < tObjects.Length; i++)
		{
			GameObject tObject = tObjects[i];
			tObject.active = false;
		}
		
		if (this.self)
		{
			this.gameObject.active = false;
			this.enabled = false;
		}
	}
	public UnityEngine.MonoBehaviour[] scripts;
	public UnityEngine.GameObject[] gameObjects;
	
	public bool self;

	public virtual void  Main()
	{
		return;
	}
}
