/*
 * A Unity component whose Start and Main do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class VillageStart : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Main()
	{
		return;
	}
}
