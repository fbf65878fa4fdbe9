/*
 * Maps a CharacterRefference value to a named child Transform of the entity. Values from 6 to 8
 * are looked up under the StaticReferences child. All other values are looked up under
 * EntityCommonAtts/Character/References. When the parent, the child or a matching case is missing,
 * the entity's own transform is returned instead.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EntityGetCharacterRefs : MonoBehaviour
{
	/// <summary>
	/// These bounds set which enum values are read from StaticReferences, so changing them moves
	/// values between the two lookup roots.
	/// </summary>
	[System.NonSerialized]
	public static int CHARACTER_REFFERENCE_STATIC_FIRST = 6;
	[System.NonSerialized]
	public static int CHARACTER_REFFERENCE_STATIC_LAST = 8;

	public virtual Transform GetFromType(CharacterRefference referenceType) {
		Transform parent = null;
		Transform ret = null;
		
		// The range test uses the enum's integer value. A value inside the range that matches none
		// of the three STATIC cases falls back to the entity's own transform.
		if ((int)referenceType >= CHARACTER_REFFERENCE_STATIC_FIRST && (int)referenceType <= CHARACTER_REFFERENCE_STATIC_LAST) {
			parent = this.transform.Find("StaticReferences");
			
			if (parent != null) {
	
				switch (referenceType) {
					
					case CharacterRefference.STATIC_TOP:
						ret = parent.Find("Top");
						break;
					
					case CharacterRefference.STATIC_CENTER:
						ret = parent.Find("Center");
						break;
					
					case CharacterRefference.STATIC_BOTTOM:
						ret = parent.Find("Bottom");
						break;
					
				}
			}
		
		} else {
			parent = this.transform.Find("EntityCommonAtts/Character/References");
			
			if (parent != null) {
			
				switch (referenceType) {
					
					case CharacterRefference.EFFECTS_START_LOCATION:
						ret = parent.Find("EffectsStart");
						break;
					
					case CharacterRefference.FEEDBACK_START_LOCATION:
						ret = parent.Find("FeedbackStart");
						break;
							
					case CharacterRefference.DEAD_CORPSE_DISSAPARITION:
						ret = parent.Find("DeadCorpseDissaparition");
						break;		
	
					case CharacterRefference.TOP:
						ret = parent.Find("Top");
						break;
	
					case CharacterRefference.CENTER:
						ret = parent.Find("Center");
						break;
					
					case CharacterRefference.BOTTOM:
						ret = parent.Find("Bottom");
						break;
					
					case CharacterRefference.SHOOT_BASIC_START:
						ret = parent.Find("ShootBasicStart");
						break;
					
					case CharacterRefference.SHOOT_SHOTGUN_START:
						ret = parent.Find("ShootShotgunStart");
						break;
				}
			}
		}
		
		// Callers never get null here, so a missing reference resolves to the entity's root
		// transform.
		if (ret == null)
			ret = this.transform;
			
		return ret;
	}
	
	public virtual void Main() {
		
	}
}
