/*
 * Shows one face, torso and legs variant and at most one weapon on a character by turning child
 * objects on and off. The init method runs from Start or from an owner's setPreview. It files the
 * children into tables keyed by a numeric ID, hides them all, then shows entry 0 of each body
 * table. Any setFace, setTorso, setLegs or setWeapon call made before init is remembered and
 * replayed at the end of init. Once a preview clone is attached, setDefault and any set call made
 * after init are passed to the clone first, so both models stay in step.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class CharacterEquiper : MonoBehaviour {
	
	public int classID;
	
	/// <summary>
	/// These substrings are searched for in child names. A name that matches more than one key goes
	/// to the first match in the order face, torso, legs.
	/// </summary>
	public string faceKey = "face";
	public string torsoKey = "torso";
	public string legsKey = "legs";
	
	/// <summary>
	/// Parent of the weapon groups. Only groups whose name contains a dash are read, and each item
	/// in them must be named by a bare integer.
	/// </summary>
	public GameObject weaponsContainer;
	
	/// <summary>
	/// Each table maps an ID to a GameObject. Body parts use the last digit of the child's name as
	/// the ID. Weapons use the group prefix times 100 plus the item number.
	/// </summary>
	private Hashtable faces;
	private Hashtable torsos;
	private Hashtable legs;
	private Hashtable weapons;
	
	private GameObject currentFace;
	private GameObject currentTorso;
	private GameObject currentLegs;
	private GameObject currentWeapon;
	
	private CharacterEquiper clonPreview;
	
	private bool wasInit;
	/// <summary>
	/// A value of -1 means nothing is pending. A set call made before init stores its ID here, and
	/// a later call before init overwrites it, so only the latest ID is replayed.
	/// </summary>
	private int needSetFace;
	private int needSetTorso;
	private int needSetLegs;
	private int needSetWeapon;
	
	
	public CharacterEquiper() {
		faces = new Hashtable();
		torsos = new Hashtable();
		legs = new Hashtable();
		weapons = new Hashtable();
		
		wasInit = false;
		needSetFace = -1;
		needSetTorso = -1;
		needSetLegs = -1;
		needSetWeapon = -1;
	}
	
	/// <summary>
	/// Runs init on the clone at once. Because init returns early when it has already run, the
	/// second init call from this object's own init does nothing.
	/// </summary>
	public virtual void setPreview(CharacterEquiper what) {
	
		clonPreview = what;
		
		// If the preview is after the character, make sure it is inited. (now its security)
		if (clonPreview != null)
			clonPreview.init();
	}
	
	//
	// Startup...
	//
	
	public virtual void Start() {
		
		init();
	}
	
	/// <summary>
	/// The wasInit flag makes the body run only once, however many times Start, setPreview or an
	/// owner calls it.
	/// </summary>
	public virtual void init() {
	
		if (!wasInit) {
	
			int id = 0;
			
			// Associate faces, torsos and legs by ID
			// Disable them all
	
			foreach (Transform item in transform) {
				
				// Only the last character is read, so a name ending in "12" gets ID 2, and a child
				// whose name does not end in a digit is skipped and left as it is.
				if (!int.TryParse(item.gameObject.name.Substring(item.gameObject.name.Length-1, 1), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out id))
					continue;
				
				if (item.name.Contains(faceKey)) {
					// Hashtable.Add throws if two children of one kind end in the same digit. That
					// stops the rest of init.
					faces.Add(id, item.gameObject);
				} else 
					if (item.name.Contains(torsoKey)) {
						torsos.Add(id, item.gameObject);
					} else
						if (item.name.Contains(legsKey)) {
							legs.Add(id, item.gameObject);
						}
				
				// Every child with a digit ID is disabled, including ones that match no key, so only
				// the defaults below show.
				item.gameObject.active = false;
			}
	
			// Associate all weapons by class and ID and disable them
			
		
			if (weaponsContainer == null) {
				// With no container the weapons table stays empty, but the body parts below are
				// still set up.
				Debug.Log("ERROR: Weapons container reference not set.");
			
			} else {

				int diff;
						
				foreach (Transform group in weaponsContainer.transform) {
					
					if (!group.gameObject.name.Contains("-"))
						continue;
					
					// The first two characters of the group name give the hundreds. For example, a
					// group named "03-..." gives diff 300, and int.Parse throws if those two
					// characters are not digits.
					diff = int.Parse(group.gameObject.name.Substring(0, 2), System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * 100;
					
					foreach (Transform item in group.transform) {
						
						// Item 5 in group "03-..." is stored under key 305.
						id = int.Parse(item.gameObject.name, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

						weapons.Add(diff + id, item.gameObject);
						
						item.gameObject.active = false;
					}
				}
			}
			
			// Sets the first of the lists as default
			
			currentFace = (GameObject)faces[0];
			// Each body table needs an entry under key 0. A missing one leaves the field null, and
			// the activation below then throws.
			currentTorso = (GameObject)torsos[0];
			currentLegs = (GameObject)legs[0];

			// WEP default is 0, aka nothing
			
			currentFace.gameObject.active = true;
			currentTorso.gameObject.active = true;
			currentLegs.gameObject.active = true;
			
			// This flag is set before the replay below so that the replayed set calls apply their
			// pieces instead of storing them again.
			wasInit = true;

			// Reinits the clone,
			// in case the init wasnt triggered on 'setPreview'.
			if (clonPreview != null)
				clonPreview.init();
			
			// If acessed before init, set the pieces
			if (needSetFace >= 0) setFace(needSetFace);
			if (needSetTorso >= 0) setTorso(needSetTorso);
			if (needSetLegs >= 0) setLegs(needSetLegs);
			if (needSetWeapon >= 0) setWeapon(needSetWeapon);
		
		}
	}
	
	public virtual bool hasClone() {
		
		return clonPreview != null;
	}
	
	public virtual CharacterEquiper getClone() {

		return clonPreview;
	}
	
	public virtual GameObject getWeapon() {
		
		return currentWeapon;
	}
	
	public virtual GameObject getWeaponClone() {
		
		return clonPreview.getWeapon();
	}
	
	/// <summary>
	/// Picks the first material named with "face" on the face renderer, and the first named with
	/// "skin" on the torso and on the legs.
	/// </summary>
	public virtual Material[] getSkins() {
		
		int j = 0;
		int count = 0;
		Material mat1 = null;
		Material mat2 = null;
		Material mat3 = null;
		Component[] mats;
		
		if (currentFace) {
			mats = currentFace.GetComponents(typeof(SkinnedMeshRenderer));
			foreach (SkinnedMeshRenderer skinnedRenderer in mats)
				for (j = 0; j < skinnedRenderer.materials.Length; j++)
					if (skinnedRenderer.materials[j].name.Contains("face")) {
						mat1 = skinnedRenderer.materials[j];
						count++;
						break;
					}
		}
		
		if (currentTorso) {
			mats = currentTorso.GetComponents(typeof(SkinnedMeshRenderer));
			foreach (SkinnedMeshRenderer skinnedRenderer in mats)
				for (j = 0; j < skinnedRenderer.materials.Length; j++)
					if (skinnedRenderer.materials[j].name.Contains("skin")) {
						mat2 = skinnedRenderer.materials[j];
						count++;
						break;
					}
		}
		
		if (currentLegs) {
			mats = currentLegs.GetComponents(typeof(SkinnedMeshRenderer));
			foreach (SkinnedMeshRenderer skinnedRenderer in mats)
				for (j = 0; j < skinnedRenderer.materials.Length; j++)
					if (skinnedRenderer.materials[j].name.Contains("skin")) {
						mat3 = skinnedRenderer.materials[j];
						count++;
						break;
					}
		}
		
		// The array is sized by the number of matches and filled in face, torso, legs order. For
		// example, a torso with no skin material gives [face, legs].
		Material[] allMats = new Material[count];
		j = 0;
		if (mat1) allMats[j++] = mat1;
		if (mat2) allMats[j++] = mat2;
		if (mat3) allMats[j++] = mat3;
		
		return allMats;
	}
	
	public virtual Material[] getSkinsClone() {

		if (clonPreview)
			return clonPreview.getSkins();
		else
			return null;
	}
	
	/// <summary>
	/// Returns the first face material whose name contains "hair". It returns null when there is no
	/// face or no such material.
	/// </summary>
	public virtual Material getHair() {
		
		int j;
		Component[] mats;
		
		if (currentFace) {
			mats = currentFace.GetComponents(typeof(SkinnedMeshRenderer));
			
			foreach (SkinnedMeshRenderer skinnedRenderer in mats)
				for (j = 0; j < skinnedRenderer.materials.Length; j++)
					if (skinnedRenderer.materials[j].name.Contains("hair")) {
						return skinnedRenderer.materials[j];
					}
			
			return null;
		} else
			return null;
	}
	
	public virtual Material getHairClone() {
		
		if (clonPreview)
			return clonPreview.getHair();
		else
			return null;
	}
	
	/// <summary>
	/// Hides body IDs 1 through Count-1 and the whole weapons container, then shows entry 0 of each
	/// table again. Any exception, such as a missing ID in that range, is logged and skips the
	/// remaining steps.
	/// </summary>
	public virtual void setDefault() {
		
		if (clonPreview)
			clonPreview.setDefault();
		
		try {
		
			int i;
			
			for (i = 1; i < faces.Count; i++)
				((GameObject)faces[i]).gameObject.active = false;
			
			for (i = 1; i < torsos.Count; i++)
				((GameObject)torsos[i]).gameObject.active = false;
				
			for (i = 1; i < legs.Count; i++) 
				((GameObject)legs[i]).gameObject.active = false;
			
			// SetActiveRecursively(false) turns off the container itself as well as every group
			// and item under it.
			weaponsContainer.SetActiveRecursively(false);
			
			currentFace = (GameObject)faces[0];
			currentTorso = (GameObject)torsos[0];
			currentLegs = (GameObject)legs[0];
			
			if (currentFace) currentFace.gameObject.active = true;
			if (currentTorso) currentTorso.gameObject.active = true;
			if (currentLegs) currentLegs.gameObject.active = true;
		
		} catch (Exception e) {
			Debug.LogError("exception: setDefault() : void\nError: " + e.ToString());
		}
	}
	
	/// <summary>
	/// The clone is updated first. Then the old face is hidden and the face stored under the new ID
	/// is shown.
	/// </summary>
	public virtual void setFace(int id) {

		if (!wasInit) {
			needSetFace = id;

		} else {
			
			if (clonPreview)
				clonPreview.setFace(id);
				
			if (currentFace)
				currentFace.active = false;
			
			currentFace = (GameObject)faces[id];
			currentFace.active = true;
		}
	}
	
	public virtual void setTorso(int id) {

		if (!wasInit) {
			needSetTorso = id;

		} else {
			
			if (clonPreview)
				clonPreview.setTorso(id);

			if (currentTorso)
					currentTorso.active = false;
			
			currentTorso = (GameObject)torsos[id];
			currentTorso.active = true;
		}
	}
	
	public virtual void setLegs(int id) {

		if (!wasInit) {
			needSetLegs = id;
			
		} else {
			
			if (clonPreview)
				clonPreview.setLegs(id);
			
			if (currentLegs)
					currentLegs.active = false;
			
			currentLegs = (GameObject)legs[id];
			currentLegs.active = true;
		}
	}
	
	/// <summary>
	/// An ID of 0 or below leaves no weapon shown. A positive ID uses the group*100+item key built
	/// in init, and an ID not in the table is logged first.
	/// </summary>
	public virtual void setWeapon(int id) {
		
		if (!wasInit) {
			needSetWeapon = id;
			
		} else {
			if (clonPreview)
				clonPreview.setWeapon(id);
			
			if (currentWeapon != null)
				currentWeapon.active = false;
			
			if (id == 0) {
				currentWeapon = null;

			} else {
				
				if (!weapons.ContainsKey(id)) 
					Debug.Log("ERROR: Weapon ID " + id);
				
				if (id > 0) {
					
					currentWeapon = (GameObject)weapons[id];
					currentWeapon.active = true;
					
				} else {
				
					currentWeapon = null;
				}
			}
		}
	}
	
}
