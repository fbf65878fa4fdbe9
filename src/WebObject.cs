/*
 * Object download resource that starts only when url is non-empty. Once loaded, it instantiates
 * the downloaded prefab at the origin, destroys every direct child not named ObjectWanted, and
 * zeroes the wanted child's local position. It then parents the copy under linkedObject at zero
 * offset.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class WebObject : WebResource
	{
	public GameObject linkedObject;
	public String ObjectWanted;

	public WebObject() : base( AssetType.ASSETTYPE_OBJECT ) { }

	public override void StartDownloading()
		{
		if ( url != String.Empty )
			{
			base.StartDownloading();
			}
		}

	public override void OnLoaded()
		{
		if ( (bool)linkedObject )
			{
			GameObject ot = (GameObject)GetResource().GetObject();
			// Holds every WebBasedCharacter's Update while the copy still has its unwanted
			// children, until the flag is released below.
			WebBasedCharacter.holdMeSucker = true;
			GameObject newOt = (GameObject)GameObject.Instantiate( ot, Vector3.zero, Quaternion.identity );
			foreach ( Transform childTransform in newOt.gameObject.transform )
				{
				if ( childTransform.name != ObjectWanted )
					{
					GameObject.Destroy( childTransform.gameObject );
					}
				else
					{
					childTransform.transform.localPosition = Vector3.zero;
					}
				}
			WebBasedCharacter.holdMeSucker = false;
			newOt.transform.parent = linkedObject.transform;
			newOt.transform.localPosition = Vector3.zero;
			newOt.transform.localRotation = Quaternion.identity;
			newOt.SetActiveRecursively( true );
			}
		}
	}
