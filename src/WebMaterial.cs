/*
 * Gives one material slot of a renderer its own copy, then streams textures into that copy.
 * StartDownloading clones the material at index on a linked skinned renderer, a linked mesh
 * renderer or both, points every WebTexture at the copy, and then starts each texture.
 * UpdateDownloadProgress only polls the textures and always returns false.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class WebMaterial
	{
	public SkinnedMeshRenderer linkedSkinnedMeshRenderer;
	public MeshRenderer linkedMeshRenderer;
	public int index;
	public WebTexture[] textures;


	public WebMaterial() { }

	public virtual void StartDownloading()
		{
		Material originalMaterial = null;
		if ( (bool)linkedSkinnedMeshRenderer )
			{
			originalMaterial = linkedSkinnedMeshRenderer.materials[ index ];
			linkedSkinnedMeshRenderer.materials[ index ] = new Material( originalMaterial.shader );
			linkedSkinnedMeshRenderer.materials[ index ].CopyPropertiesFromMaterial( originalMaterial );
			linkedSkinnedMeshRenderer.materials[ index ].name = RuntimeServices.op_Addition( "m_",  originalMaterial.name );
			foreach ( WebTexture texture in textures )
				{
				texture.linkedMaterial = linkedSkinnedMeshRenderer.materials[ index ];
				}
			}
		// When both renderers are linked, this loop runs second, so the textures end up on the
		// mesh renderer's copy.
		if ( (bool)linkedMeshRenderer )
			{
			// sharedMaterials returns a copy of the array, so the edited array is assigned back
			// below for the change to take effect.
			Material[] meshMaterials = linkedMeshRenderer.sharedMaterials;
			originalMaterial = meshMaterials[ index ];
			meshMaterials[ index ] = new Material( originalMaterial.shader );
			meshMaterials[ index ].CopyPropertiesFromMaterial( originalMaterial );
			meshMaterials[ index ].name = RuntimeServices.op_Addition( "m_",  originalMaterial.name );
			linkedMeshRenderer.sharedMaterials = meshMaterials;
			foreach ( WebTexture texture in textures )
				{
				texture.linkedMaterial = meshMaterials[ index ];
				}
			}
		foreach ( WebTexture texture in textures )
			{
			texture.StartDownloading();
			}
		}

	public virtual bool UpdateDownloadProgress()
		{
		foreach ( WebTexture texture in textures )
			{
			texture.UpdateDownloadProgress();
			}
		return false;
		}
	}
