/*
 * MonoBehaviour with empty, overridable hooks for texture, mesh and scene load events and for
 * scene errors.
 */
using System;

using UnityEngine;



[Serializable]
public class WebCallback : MonoBehaviour
	{
	public WebCallback() { }

	public virtual void OnTextureLoaded( WebTexture tex )
		{
		}

	public virtual void OnSceneLoaded( WebScene tex ) { }

	public virtual void OnMeshLoaded( WebMesh tex )
		{
		}

	public virtual void OnSceneError( WebScene tex ) { }
	}
