/*
 * Mesh download resource. OnLoaded assigns the downloaded mesh to a linked skinned renderer's
 * sharedMesh, a linked MeshFilter's mesh, or both; StartDownloading simply calls the base.
 */
using System;
using UnityEngine;


[Serializable]
public class WebMesh : WebResource
	{
	public SkinnedMeshRenderer linkedSkinnedMeshRenderer;
	public MeshFilter linkedMeshFilter;

	public WebMesh() : base( AssetType.ASSETTYPE_MESH )	{ }

	public override void StartDownloading()
		{
		base.StartDownloading();
		}

	public override void OnLoaded()
		{
		if ( (bool)linkedSkinnedMeshRenderer )
			{
			linkedSkinnedMeshRenderer.sharedMesh = GetResource().GetMesh();
			}
		if ( (bool)linkedMeshFilter )
			{
			linkedMeshFilter.mesh = GetResource().GetMesh();
			}
		}
	}
