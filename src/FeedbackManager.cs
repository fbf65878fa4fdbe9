/*
 * Shows short floating text labels from fixed pools, each paired with a black shadow copy.
 * FeedbackManager starts one FeedbackTextGroup per entry and picks a group by FeedbackTextType in
 * DropText. In LateUpdate it passes the player camera's rotation down, so each FeedbackText can
 * align with the view, rise, fade and switch off when its lifetime ends. Slot i of a group's texts
 * pairs with slot i of its shadows, because DropText writes both at the same index.
 */
using System;
using UnityEngine;

[Serializable]
public class FeedbackText {
	// Atts
	public GameObject @object;
	/// <summary>
	/// Seconds since the label was dropped; the label hides once this reaches timeAliveTotal.
	/// </summary>
	public float timeAlive;
	public Vector3 posStart;
	public float timeAliveTotal;
	public float upMoveHeight;
	/// <summary>
	/// When set, the label tracks this object's feedback reference point each frame instead of
	/// posStart. Expiry does not clear it; only Reset does.
	/// </summary>
	public GameObject followed;
	public FeedbackText() {
		timeAliveTotal = 1.5f;
		upMoveHeight = 1;
	}
	
	/// <summary>
	/// Puts a pooled object into its idle state: the NSL/LateFont shader on its material, hidden,
	/// and with no position or target.
	/// </summary>
	public virtual void Reset() {
		this.@object.renderer.material.shader = Shader.Find("NSL/LateFont");
		this.@object.renderer.materials[0].shader = Shader.Find("NSL/LateFont");
		this.@object.active = false;
		this.timeAlive = 0;
		this.posStart.x = 0;
		this.posStart.y = 0;
		this.posStart.z = 0;
		this.followed = null;
	}
	public virtual void Update(bool shadowType, Quaternion cameraRotation, Vector3 shadowsRenderOffset) {
		if (!this.@object.active)
			return;
		
		this.timeAlive += Time.deltaTime;
		if (this.timeAlive >= this.timeAliveTotal)
			this.@object.active = false;
		else {
			// setando alpha
			Color color = this.@object.renderer.material.color;
			// Alpha goes from 1 toward 0 through easeInQuad over the lifetime.
			color.a = Convert.ToSingle(SymeriaUtils.easeInQuad(this.timeAlive, 1f, 0f, this.timeAliveTotal));
			this.@object.renderer.material.color = color;
			
			// rotacionando
			this.@object.transform.LookAt(this.@object.transform.position - cameraRotation * Vector3.back, cameraRotation * Vector3.up);
			
			// The base position is set anew each frame, so the shadow offset and rise below never
			// accumulate.
			if (this.followed == null)
				this.@object.transform.position = this.posStart;
			else
				this.@object.transform.position = this.followed.GetComponent<EntityMain>().GetCharacterReference(CharacterRefference.FEEDBACK_START_LOCATION).position;
			
			if (shadowType) {
				// The offset is rotated into camera space, so the shadow keeps the same
				// screen-relative offset whatever the view direction.
				Vector3 shadowVector = cameraRotation * shadowsRenderOffset;
				this.@object.transform.position += shadowVector;
			}
			
			// setando posição
			Vector3 position = this.@object.transform.position;
			// The rise is linear in time. With the defaults of 1.5 s and height 1, a label 0.75 s
			// old sits 0.5 above its base.
			position.y = (position.y + this.timeAlive*this.upMoveHeight/this.timeAliveTotal);
			this.@object.transform.position = position;
		}
	}
}


// -----------------------------------------------------------------------------------
[Serializable]
public class FeedbackTextGroup {
	// Atts
	public GameObject textFeedbackReference;
	private Vector3 shadowsRenderOffset;
	private int bufferSize;
	
	// CALCULATED
	private FeedbackText[] texts;
	private FeedbackText[] textsShadows;
	
	// Functions
	public virtual void Start(GameObject owner) {
		// Pool size and shadow offset come from the FeedbackTextAtts on the reference object, so
		// that object must carry one.
		this.shadowsRenderOffset = textFeedbackReference.GetComponent<FeedbackTextAtts>().shadowsRenderOffset;
		this.bufferSize = textFeedbackReference.GetComponent<FeedbackTextAtts>().bufferSize;
		
		// Preenchendo o buffer
		int i;
		// Every pooled object is cloned from the reference, reset and parented to the owner here.
		// Nothing is created or destroyed afterwards.
		this.texts = new FeedbackText[bufferSize];
		for (i=0; i < this.texts.Length; i++) {
			this.texts[i] = new FeedbackText();
			this.texts[i].@object = (GameObject)UnityEngine.Object.Instantiate(this.textFeedbackReference, this.textFeedbackReference.transform.position, this.textFeedbackReference.transform.rotation);
			this.texts[i].Reset();
			this.texts[i].@object.transform.parent = owner.transform;
		}
		
		// Preenchendo os shadow buffers
		this.textsShadows = new FeedbackText[bufferSize];
		for (i=0; i < this.textsShadows.Length; i++) {
			this.textsShadows[i] = new FeedbackText();
			this.textsShadows[i].@object = (GameObject)UnityEngine.Object.Instantiate(this.textFeedbackReference, this.textFeedbackReference.transform.position, this.textFeedbackReference.transform.rotation);
			this.textsShadows[i].Reset();
			this.textsShadows[i].@object.transform.parent = owner.transform;
		}
	}
	public virtual void Update(Quaternion cameraRotation) {
		int i;
		for (i=0; i < this.textsShadows.Length; i++)
			this.textsShadows[i].Update(true, cameraRotation, this.shadowsRenderOffset );
		for (i=0; i < this.texts.Length; i++)
			this.texts[i].Update(false, cameraRotation, this.shadowsRenderOffset);
	}
	
	/// <summary>
	/// The slot reused is the one already tied to followed, if any. Otherwise it is the first
	/// inactive slot, or, when all are active, the oldest. With three active slots aged 0.2, 0.9
	/// and 0.5 s, slot 1 is reused. If slot 1 were inactive instead, the scan would stop there. If
	/// every active slot has timeAlive 0, slot 0 is taken.
	/// </summary>
	public virtual void DropText(string text, Vector3 pos, float fontSize, float showingDuration, float upDistance, float colorRed, float colorGreen, float colorBlue, GameObject followed, Quaternion cameraRotation) {
		float maxTimeAlive = 0;
		int bufferIndex = 0;
		int i;
		
		// Acha caso o o gameObject j[a tenha uma feedback ativa
		bool foundAlreadyDroppedByThis = false;
		if (followed != null) {
			for (i=0; i < this.texts.Length; i++) {
				// Matches on followed alone, so an expired label that still names this target is
				// reused too.
				if (this.texts[i].followed == followed ) {
					bufferIndex = i;
					foundAlreadyDroppedByThis = true;
					break ;
				}
			}
		}
		
		if (!foundAlreadyDroppedByThis) {
			for (i=0; i < this.texts.Length; i++) {
				FeedbackText currentFeedback = this.texts[i];
				if (currentFeedback.@object.active) {
					if (currentFeedback.timeAlive > maxTimeAlive) {
						bufferIndex = i;
						maxTimeAlive = currentFeedback.timeAlive;
					}
				}
				else {
					bufferIndex = i;
					break;
				}
			}
		}
		
		// Utilizando a feedback
		// setando atts do shadow
		FeedbackText shadowFeedback = this.textsShadows[bufferIndex];
		shadowFeedback.@object.active = true;
		shadowFeedback.timeAlive = 0;
		
		if (followed == null)
			shadowFeedback.@object.transform.position = pos;
		else
			shadowFeedback.@object.transform.position = followed.GetComponent<EntityMain>().GetCharacterReference(CharacterRefference.FEEDBACK_START_LOCATION).position;
		
		// posStart holds the position before the shadow offset, because Update adds the offset
		// itself each frame.
		shadowFeedback.posStart = shadowFeedback.@object.transform.position;
		// opffsetando
		Vector3 shadowVector = cameraRotation * this.shadowsRenderOffset;
		shadowFeedback.@object.transform.position = shadowFeedback.@object.transform.position + shadowVector;
		
		shadowFeedback.followed = followed;
		shadowFeedback.timeAliveTotal = showingDuration;
		shadowFeedback.upMoveHeight = upDistance;
		Vector3 shadowScale = shadowFeedback.@object.transform.localScale;
		// fontSize becomes a uniform local scale.
		shadowScale.x = fontSize;
		shadowScale.y = fontSize;
		shadowScale.z = fontSize;
		shadowFeedback.@object.transform.localScale = shadowScale;
		shadowFeedback.@object.GetComponent<TextMesh>().text = text;
		// Only RGB is blackened; alpha is left for Update to fade.
		Color shadowColor = shadowFeedback.@object.renderer.material.color;
		shadowColor.r = 0;
		shadowColor.g = 0;
		shadowColor.b = 0;
		shadowFeedback.@object.renderer.material.color = shadowColor;
		this.textsShadows[bufferIndex] = shadowFeedback;
		
		// setando atts
		FeedbackText feedback = this.texts[bufferIndex];
		feedback.@object.active = true;
		feedback.timeAlive = 0;
		if (followed == null)
			feedback.@object.transform.position = pos;
		else
			feedback.@object.transform.position = followed.GetComponent<EntityMain>().GetCharacterReference(CharacterRefference.FEEDBACK_START_LOCATION).position;
		
		feedback.posStart = feedback.@object.transform.position;
		feedback.followed = followed;
		feedback.timeAliveTotal = showingDuration;
		feedback.upMoveHeight = upDistance;
		Vector3 scale = feedback.@object.transform.localScale;
		scale.x = fontSize;
		scale.y = fontSize;
		scale.z = fontSize;
		feedback.@object.transform.localScale = scale;
		feedback.@object.GetComponent<TextMesh>().text = text;
		Color color = feedback.@object.renderer.material.color;
		color.r = colorRed;
		color.g = colorGreen;
		color.b = colorBlue;
		feedback.@object.renderer.material.color = color;
		this.texts[bufferIndex] = feedback;
	}
}

// -----------------------------------------------------------------------------------
// --> atualiza as posições das fontes feedback para o player
// -----------------------------------------------------------------------------------
[Serializable]
public class FeedbackManager : MonoBehaviour {
	// Atts
	public FeedbackTextGroup[] textsGroups;
	
	// Functions
	public virtual void Start() {
		// Passing this object makes every pooled label a child of the manager.
		foreach (FeedbackTextGroup group in this.textsGroups) {
			group.Start( this.gameObject );
		}
	}
	
	/// <summary>
	/// LateUpdate runs after every Update, so followed targets have already moved before labels are
	/// placed. Nothing updates while there is no player or camera.
	/// </summary>
	public virtual void LateUpdate() {
		GameObject player = PlayerController.getPlayer();
		if (player) {
			Camera curCamera = player.GetComponent<PlayerController>().GetCamera();
			if (curCamera) {
				Quaternion cameraRotation = curCamera.transform.rotation;
				foreach (FeedbackTextGroup group in this.textsGroups)
					group.Update( cameraRotation );	
			}
			
		}
	}
	
	public virtual void DropText(string text, FeedbackTextType type, Vector3 pos, float fontSize, float showingDuration, float upDistance, float colorRed, float colorGreen, float colorBlue) {
		this.DropText(text, type, pos, fontSize, showingDuration, upDistance, colorRed, colorGreen, colorBlue, null);
	}
	public virtual void DropText(string text, FeedbackTextType type, Vector3 pos, float fontSize, float showingDuration, float upDistance, float colorRed, float colorGreen, float colorBlue, GameObject followed) {
		// The enum value indexes textsGroups directly, so the array order must match
		// FeedbackTextType. Unlike LateUpdate, this assumes the player and its camera exist.
		this.textsGroups[(int)type].DropText(text, pos, fontSize, showingDuration, upDistance, colorRed, colorGreen, colorBlue, followed, PlayerController.getPlayer().GetComponent<PlayerController>().GetCamera().transform.rotation);
	}
}
