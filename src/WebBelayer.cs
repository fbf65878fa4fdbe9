/*
 * Marker component; its presence makes WebBasedCharacter skip starting its object download.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class WebBelayer : MonoBehaviour
	{

	public WebBelayer()	{}

	public virtual void Start()
		{
		Debug.Log("ESTO JAMAS DEBIO PASAR");
		}
	}
