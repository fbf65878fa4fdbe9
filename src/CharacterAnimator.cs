/*
 * Drives a character's legacy Animation model. Awake turns off the object's other enabled scripts
 * and keeps them in scripts. Start instantiates prefab as the model, and can also build a preview
 * copy. Update retries CreateAnimations until the model has exactly one Animation component; that
 * call then turns the held scripts back on. LateUpdate reads the character's shock state to choose
 * clips and playback speed, then applies a pelvis wobble after ReceiveImpact. anim holds the main
 * clip, tempAnim holds a shock clip, and speed is applied only to anim.
 */
using UnityEngine;
using UnityScript.Lang;


[System.Serializable]
public class CharacterAnimator : MonoBehaviour {
	public GameObject prefab;
	public GameObject catPrefab;
	public float pelvisImpactDuration = 0.25f;
	public float pelvisImpactArc = 67.5f;

	private string anim;
	public PlayerPreview playerPreview;
	private GameObject previewGO;
	private GameObject previewAnim;
	private bool previewSet=false;
	private string prevAnim;
	private string tempAnim;
	private Transform animator;
	private Animation animations;
	private Animation impactAnimations;
	private float speed;

	private ShockOn prevShock;
	private float TODOtempKnockbackDuration = 0.65f;

	private bool receivingImpact;
	private Transform pelvis;
	private float pelvisImpactTimeCurrent;

	private bool initialized=false;
	 private Array scripts=new Array();
public     virtual Transform GetAnimator(){
		return animator;
	}

public     virtual Transform getAnimator(){
		return animator;
	}

public     virtual GameObject getPreview(){
		return previewGO;
	}

public     virtual void Awake(){
	// Objects whose prefab name contains "Pickup" or "Potion" leave their scripts running, so
	// scripts stays empty for them.
	if(prefab)
		if(prefab.name.Contains("Pickup") || prefab.name.Contains("Potion"))
			return;
	
	 Component[] monoBehaviors = GetComponentsInChildren( typeof(MonoBehaviour) );
    foreach(Component c in monoBehaviors)
    {
      MonoBehaviour mb = c as MonoBehaviour;
      if(mb is EntityMain){
      	(mb as EntityMain).reportWithTag();
      }
      // Only scripts that are enabled, other than this one, are held. CreateAnimations turns
      // exactly these back on.
      if (mb.enabled && mb != this) {
    scripts.Push(mb);
    mb.enabled=false;
    }
    }
   }
 
 
	public     virtual void Update () {
		// animator stays null when Start found no prefab, so Update does nothing in that case.
		if(animator == null)
			return;
		if(!initialized){
			CreateAnimations();
			// animator is moved to the Animation's own transform. The bone path in LateUpdate is
			// looked up relative to this transform.
			if(animations)
				animator=animations.transform;
		}

		// The main model's equiper is linked to the preview's equiper. This is retried every frame
		// until both are found.
		if(!previewSet){
			CharacterEquiper tempPrefabPreview = GetAnimator().GetComponentInChildren<CharacterEquiper>();
			CharacterEquiper tempPreview = previewAnim.transform.GetComponentInChildren<CharacterEquiper>();
			if(tempPrefabPreview && tempPreview){
				tempPrefabPreview.setPreview(tempPreview);
				Utils.setLayerRecursively(previewAnim, previewGO.layer);
				previewSet = true;
			}
		}
	}

public	virtual void CreateAnimations(){

		Animation[] anim_temp = GetAnimator().gameObject.GetComponentsInChildren<Animation>();
		// If there are zero or several Animation components, this returns with initialized still
		// false, and Update tries again on the next frame.
		if(anim_temp==null || anim_temp.Length==0 || anim_temp.Length>1){
			return;
		}
		animations = anim_temp[0];
		//rescale anims
		if(animations.transform.parent.gameObject.name.Contains("@base"))
			animations.transform.parent.localScale = Vector3.one;
		else if(animations.transform.parent.parent.gameObject.name.Contains("@base"))
			animations.transform.parent.parent.localScale = Vector3.one;
		else if(animations.transform.parent.parent.parent.gameObject.name.Contains("@base"))
			animations.transform.parent.parent.parent.localScale = Vector3.one;

		if(animations ){
			initialized=true;
     	for(int i = 0; i < scripts.length; i++){
     		// Scripts destroyed in the meantime compare equal to null and are skipped. The list is
     		// then cleared, so a later ActivateAnimator does not re-enable them.
     		if((scripts[i] as MonoBehaviour) == null){
     		continue;
 			}
     	((MonoBehaviour)scripts[i]).enabled=true;
     	}
     	scripts.Clear();
     	}
	}

public	virtual void Start () {
		if(!prefab)
			return;
		GameObject prefabInstance = (GameObject)Instantiate(prefab,transform.position,transform.rotation);
		animator = prefabInstance.transform;
		animator.parent = transform.Find("EntityCommonAtts/Character");
		float newAngle = animator.parent.transform.eulerAngles.y;
		Vector3 angles;
		angles = animator.transform.eulerAngles;
		angles.y = newAngle;

		animator.transform.eulerAngles = angles;
		animator.localScale = prefab.transform.localScale;
		animator.transform.rotation = prefab.transform.rotation; 
		float parentYaw = animator.parent.transform.eulerAngles.y;
		Vector3 prefabAngles;
		prefabAngles = animator.transform.eulerAngles;
		prefabAngles.y = parentYaw;

		animator.transform.eulerAngles = prefabAngles;

		if(playerPreview){
		previewGO =  (GameObject)Instantiate(playerPreview.gameObject);
		// World positions (y 50 here, y 999 for the cat) are set before parenting, and assigning
		// transform.parent keeps them.
		previewGO.transform.position = new Vector3(0, 50, 0);
		
		previewAnim = (GameObject)Instantiate(prefab);
		previewAnim.transform.parent = previewGO.transform;
		previewAnim.transform.localPosition = Vector3.zero;
		previewAnim.transform.localScale = prefab.transform.localScale;
		
		Vector3 previewAngles;
		previewAngles = previewAnim.transform.eulerAngles;
		previewAngles.y = 180;
		previewAnim.transform.eulerAngles = previewAngles;
		
		previewGO.transform.parent = transform;
		if(catPrefab != null){
			GameObject newCat = (GameObject)Instantiate(catPrefab);
			newCat.transform.position = new Vector3(0, 999, 0);
			Vector3 catAngles;
			catAngles = newCat.transform.eulerAngles;
			catAngles.y = 180;
			newCat.transform.eulerAngles = catAngles;
			newCat.transform.parent = previewGO.transform;
		}
		// false makes Update link the preview equipers once both models exist.
		previewSet=false;
		}
		else
			previewSet=true; //There is no preview for this character
		
		anim = "";
		tempAnim = "";
		SetSpeed(1.0f);
		prevShock = ShockOn.NONE;
		UpdateAnimSpeed();
		// Calling Update here lets initialization begin in the same frame as Start.
		Update();
	}

public	virtual void ReceiveImpact(){	
		// Restarts the wobble from time zero. LateUpdate advances it.
		pelvisImpactTimeCurrent = 0;
		receivingImpact = true;
	}

	private Animation GetAnimations(){
		if(animations == null){
			animations = animator.gameObject.GetComponentInChildren<Animation>();
			if(animations == null)
				Debug.Log("ANIMATION COMPONENT NOT FOUND! at gameObject " + transform.parent.transform.parent.gameObject.name + "/" + transform.parent.gameObject.name + "/" + gameObject.name);
		}
		return animations;
	}

public	virtual void LateUpdate(){
		Character character = GetComponent<EntityMain>().GetCharacter();
		if(character == null)
			SetSpeed(1.0f);
		else{
			ShockOn currentShock = character.GetCurrentShock();
			// Clips change only when the shock state changes. NONE and SPEED_CHANGE cross-fade
			// back to anim, FREEZE stops every clip, and KNOCKBACK keeps the clip that is playing.
			if(prevShock != currentShock){
				if(currentShock == ShockOn.NONE || currentShock == ShockOn.SPEED_CHANGE){
					if(anim != tempAnim)
						PlayAnimFadeDefault(anim);
				}
				else if(currentShock == ShockOn.KNOCKDOWN)
					PayTempAnimFadeDefault("knockdown");
				else if(currentShock == ShockOn.STUN)
					PayTempAnimFadeDefault("stun");
				else if(currentShock == ShockOn.FREEZE)
					GetAnimations().Stop();
				prevShock = currentShock;
			}

			bool animControlled = false;
			bool useMoveSpeed = false;
			if(prevShock == ShockOn.NONE){
				// The useMoveSpeed branch below recomputes this ratio with zero checks, and its
				// result replaces this value.
				SetSpeed(character.GetFinalStats().move.speed / character.GetOriginStats().move.speed);
				useMoveSpeed = true;
			}
			else if(prevShock == ShockOn.KNOCKBACK)
				useMoveSpeed = false;
			else if(prevShock == ShockOn.KNOCKDOWN){
				// Shock progress moves the knockdown clip's time; the clamp keeps the value at
				// zero or above.
				float knockdownTime = GetAnimations()[tempAnim].length * (character.GetCurrentShockTimeTotal() - character.GetCurrentShockTime()) / character.GetCurrentShockTimeTotal();
				if(knockdownTime < 0)
					knockdownTime = 0;
				GetAnimations()[tempAnim].time = knockdownTime;
				animControlled = true;
			}
			else if(prevShock == ShockOn.STUN)
				useMoveSpeed = false;
			else if(prevShock == ShockOn.FREEZE)
				animControlled = true;
			else
				useMoveSpeed = true;

			// KNOCKDOWN and FREEZE return here, which skips the wobble and UpdateAnimSpeed for
			// this frame.
			if(animControlled)
				return;

			if(useMoveSpeed){
				if(character.GetFinalStats().move.speed == 0 || character.GetOriginStats().move.speed == 0)
					SetSpeed(1.0f);
				else{
					// Example: final speed 3 against origin speed 6 plays the clip at half speed
					// (0.5).
					float speedRatio = character.GetFinalStats().move.speed / character.GetOriginStats().move.speed;
					if(speedRatio < 0)
						speedRatio = 0;
					SetSpeed(speedRatio);
				}
			}
			else
				SetSpeed(1.0f);
		}

		if(receivingImpact){
			// When the bone is missing, receivingImpact stays true and nothing moves.
			pelvis = animator.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1");
			if(pelvis != null){
				if(pelvisImpactTimeCurrent < pelvisImpactDuration)
					pelvisImpactTimeCurrent += Time.deltaTime;
				if(pelvisImpactTimeCurrent >= pelvisImpactDuration)
					receivingImpact = false;
				else{
					// The sine rises from 0 to 1 and back to 0 over the duration, and is added to
					// the current pose. With the defaults (0.25 s and 67.5), the bone is offset
					// 67.5 degrees at 0.125 s.
					float newPelvisAngle = pelvis.localEulerAngles.z + Mathf.Sin(Mathf.PI * pelvisImpactTimeCurrent / pelvisImpactDuration) * pelvisImpactArc;
					Vector3 pelvisAngles = pelvis.localEulerAngles;
					pelvisAngles.z = newPelvisAngle;
					pelvis.localEulerAngles = pelvisAngles;
				}
			}
		}
		UpdateAnimSpeed();
	}

public	virtual void PlayAnimBasic(string newAnim){
		GetAnimations().Play(newAnim);
		anim = newAnim;
		UpdateAnimSpeed();
	}

public	virtual void PlayAnimFadeDefault(string newAnim){
		// The main-clip setters record anim and reapply speed. The temp setters below leave anim
		// unchanged, so LateUpdate can cross-fade back to it.
		GetAnimations().CrossFade(newAnim);
		anim = newAnim;
		UpdateAnimSpeed();
	}

public	virtual void PayTempAnimBasic(string newTempAnim){
		GetAnimations().Play(newTempAnim);
		tempAnim = newTempAnim;
	}

public	virtual void PayTempAnimFadeDefault(string newTempAnim){
		GetAnimations().CrossFade(newTempAnim);
		tempAnim = newTempAnim;
	}

public	virtual void SetSpeed(float newSpeed){
		// The value is only stored here. UpdateAnimSpeed pushes it to the clip.
		speed = newSpeed;
	}

	private void UpdateAnimSpeed(){
		// Skipped until a main clip is chosen and a model exists. Only anim's state gets the
		// speed; tempAnim's does not.
		if(anim == "" || animator == null)
			return;
		Animation currentAnimations = GetAnimations();
		if(currentAnimations && currentAnimations[anim])
			currentAnimations[anim].speed = speed;
	}

public	virtual void SetAnimCurrentTime(float animTime){
		GetAnimations()[anim].time = animTime;
	}

public	virtual void ActivateAnimator(){
		animator.gameObject.SetActiveRecursively(true);
		// Runs CreateAnimations again so the Animation reference points at the reactivated model.
		CreateAnimations();
	}

public	virtual void DeactivateAnimator(){
		animator.gameObject.SetActiveRecursively(false);
	}

public	virtual void SetDefaultAnimator(){
		animations.GetComponent<CharacterEquiper>().setDefault();
	}

public	virtual bool AnimatorIsOn(){
		return animator.gameObject.active;
	}

public	virtual void StopEmittingAllParticleSystems(){
		// Turning off emit stops new particles from being made.
		ParticleEmitter[] emitters = GetComponentsInChildren<ParticleEmitter>();
		for(int i = 0; i < emitters.Length; i++)
			emitters[i].emit = false;
	}

public	virtual string GetAnim(){
		return anim;
	}

public	virtual float GetAnimDuration(){
		return GetAnimations()[anim].length;
	}

public	virtual bool AnimIsPlaying(){
		return GetAnimations().IsPlaying(anim);
	}

public	virtual float GetAnimCurrTime(){
		return GetAnimations()[anim].time;
	}
}
