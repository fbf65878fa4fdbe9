/*
 * MonoBehaviour that streams a character's materials, mesh and object. Start begins the object
 * download unless Awake found a WebBelayer component. While the static holdMeSucker is false,
 * Update starts the material and mesh downloads on its first pass, polls them on later passes, and
 * polls the object every pass.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class WebBasedCharacter : MonoBehaviour
	{
	public WebMaterial[] materials;
	public WebMesh mesh;
	public WebObject gObj;
	[NonSerialized]
	public static bool holdMeSucker = false;
	private bool alreadyStarted = false;
	private bool belayLoad = false;

	public WebBasedCharacter() { }

	public virtual void Awake()
		{
		belayLoad = this.GetComponent( typeof( WebBelayer ) ) != null;
		}

	public virtual void Start()
		{
		if ( belayLoad )
			{
			belayLoad = false;
			return;
			}
		if ( gObj != null )
			{
			gObj.StartDownloading();
			}
		}

	public virtual void Update()
		{
		if ( holdMeSucker )
			{
			return;
			}
		if ( alreadyStarted )
			{
			foreach ( WebMaterial material in materials )
				{
				material.UpdateDownloadProgress();
				}
			if ( mesh != null )
				{
				mesh.UpdateDownloadProgress();
				}
			}
		else
			{
			foreach ( WebMaterial material in materials )
				{
				material.StartDownloading();
				}
			if ( mesh != null )
				{
				mesh.StartDownloading();
				}
			alreadyStarted = true;
			}
		if ( gObj != null )
			{
			gObj.UpdateDownloadProgress();
			}	
		}
	}
