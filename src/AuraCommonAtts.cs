/*
 * Base for aura parts. Initialize resolves the location setting into a Transform from the owner's
 * EntityMain and stores it in resourcesLocation, where subclasses spawn and parent their
 * instances. Subclasses call base.Initialize first so this transform is set before they use it.
 */
using System;
using UnityEngine;

[Serializable]
public class AuraCommonAtts {
	public AuraPosition location;

	protected Transform resourcesLocation;


	public virtual void Initialize(GameObject entityOwner)
	{
		switch(location)
		{
			// Each case maps an aura position to the matching character reference, so the owner
			// must carry an EntityMain component. A location with no matching case leaves
			// resourcesLocation as it was, which is null on a first call.
			case AuraPosition.ATTACKS_PIVOT:		resourcesLocation = ((EntityMain)entityOwner.GetComponent(typeof(EntityMain))).GetCharacterReference(CharacterRefference.EFFECTS_START_LOCATION); 
													break;
			case AuraPosition.CHARACTER_TOP:		resourcesLocation = ((EntityMain)entityOwner.GetComponent(typeof(EntityMain))).GetCharacterReference(CharacterRefference.TOP); 
													break;
			case AuraPosition.CHARACTER_CENTER:		resourcesLocation = ((EntityMain)entityOwner.GetComponent(typeof(EntityMain))).GetCharacterReference(CharacterRefference.CENTER); 
													break;
			case AuraPosition.CHARACTER_BOTTOM:		resourcesLocation = ((EntityMain)entityOwner.GetComponent(typeof(EntityMain))).GetCharacterReference(CharacterRefference.BOTTOM);
													break;	
			case AuraPosition.CHARACTER_STATIC_TOP: 	resourcesLocation = ((EntityMain)entityOwner.GetComponent(typeof(EntityMain))).GetCharacterReference(CharacterRefference.STATIC_TOP);
														break;	
			case AuraPosition.CHARACTER_STATIC_CENTER: 	resourcesLocation = ((EntityMain)entityOwner.GetComponent(typeof(EntityMain))).GetCharacterReference(CharacterRefference.STATIC_CENTER);
														break;	
			case AuraPosition.CHARACTER_STATIC_BOTTOM: 	resourcesLocation = ((EntityMain)entityOwner.GetComponent(typeof(EntityMain))).GetCharacterReference(CharacterRefference.STATIC_BOTTOM);
														break;	
		}

	}
}
