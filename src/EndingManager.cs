/*
 * Runs the end-of-game sequence as a state machine. StartCinematicTransition hides gameplay and
 * blends a transition camera from the gameplay camera's pose toward the ending camera.
 * StartCinematic then switches to the ending camera and character, and StartCredits makes Update
 * scroll the credits upward until the exit to character select. Start must run first to register
 * the singleton and hide every ending object. RemoveOldProps, StartCredits and FadeOff are called
 * from outside, for example by EndingCamera, not by Update.
 */
using System;
using UnityEngine;

[Serializable]
public class EndingManager : MonoBehaviour {
	// Singleton
	[NonSerialized]
	private static EndingManager instance;
	
	// Atts
	public static EndingManager Get() { return instance; }
	public GameObject terrain;
	public GameObject cameraEndingTransition;
	public GameObject cameraEnding;
	public GameObject character;
	public GameObject background;
	public GameObject props;
	public GameObject particleSystems;
	public GameObject lights;
	public GameObject creditsGroup;
	
	public TextMesh creditsLeftColumnMesh;
	public TextMesh creditsRightColumnMesh;
	public TextMesh creditsBottomMesh;
	public GameObject collisions;
	public GameObject falsePlayers;
	public GameObject oldProps;
	
	
	public float transitionTimeDuration;
	public float fadeOffDuration;
	public float creditsSpeed;
	public float creditsPosYToFadeOffMusic;
	public float creditsPosYToExit;
	
	// Atts do debug
	public bool activateTransitionOnStart;
	public bool activateCinematicOnStart;
	
	/// <summary>
	/// Defaults only; serialized inspector values replace them when present. The exit height is
	/// 0.75 above the music height, so at 0.175 units per second the music stops about 4.3 s before
	/// the exit.
	/// </summary>
	public EndingManager() {
		this.transitionTimeDuration = 2;
		this.fadeOffDuration = 2;
		this.creditsSpeed = 0.175f;
		this.creditsPosYToFadeOffMusic = 27.25f;
		this.creditsPosYToExit = 28.0f;
		
		this.state = EndingState.OFF;
	}
	
	// Estados
	[Serializable]
	public enum EndingState {
		OFF,
		TRANSITION,
		CINEMATIC,
		CREDITS,
		CREDITS_FADE_OFF
	}
	private EndingState state;
	
	// Private Atts
	private float transitionTimeCurrent;
	/// <summary>
	/// Reference to the gameplay camera's Transform, whose position and angles are read as the
	/// tween start on every transition frame.
	/// </summary>
	private Transform cameraEndingTransitionTransformStart;
	
	// Functions
	public virtual void Start() {
		EndingManager.instance = this;
		this.terrain.active = false;
		this.cameraEnding.active = false;
		this.cameraEndingTransition.active = false;
		this.character.SetActiveRecursively(false);
		this.background.active = false;
		this.props.SetActiveRecursively(false);
		this.particleSystems.SetActiveRecursively(false);
		this.lights.SetActiveRecursively(false);
		this.creditsGroup.SetActiveRecursively(false);
		this.state = EndingState.OFF;
	}
	/// <summary>
	/// Zeroing the timer makes the UpdateCameraEndingTransform call below snap the transition
	/// camera onto the gameplay camera's pose before Update starts tweening it.
	/// </summary>
	public virtual void StartCinematicTransition() {
		// Pegando o transform da camera normal
		this.cameraEndingTransitionTransformStart = CameraController.getCamera().transform;
		// resetando variaveis
		this.transitionTimeCurrent = 0;
		// Desligando som do player
		PlayerController.getPlayer().GetComponent<AudioListener>().enabled = false;		// Desligando Sons
		AudioManager.Get().StopMusic(3.75f);
		AudioManager.Get().StopAmbient();
		
		// Desliga os objetos de gameplay
		this.collisions.SetActiveRecursively(false);
		this.falsePlayers.SetActiveRecursively(false);
		
		// Trocando a camera
		CameraController.getCamera().gameObject.active = false;
		this.cameraEnding.active = false;
		this.cameraEndingTransition.active = true;
		
		// Setando a primeira posição da camera de transição
		this.UpdateCameraEndingTransform();
		
		// Ligando screenObjecs do fim de jogo
		this.terrain.active = true;
		this.particleSystems.SetActiveRecursively(true);
		this.background.active = true;
		this.props.SetActiveRecursively(true);
		this.lights.SetActiveRecursively(true);
		this.creditsGroup.SetActiveRecursively(true);
		this.creditsLeftColumnMesh.text = CreditsText.GetText(CreditsPart.LeftColumn);
		this.creditsRightColumnMesh.text = CreditsText.GetText(CreditsPart.RightColumn);
		this.creditsBottomMesh.text = CreditsText.GetText(CreditsPart.Bottom);
		
		// Desliga UGUI
		UGUI.root.gameObject.active = false;
		this.state = EndingState.TRANSITION;
	}
	/// <summary>
	/// Each position and angle component is computed separately from the elapsed time, the stored
	/// start value, the ending camera's value and transitionTimeDuration. x and all three angles go
	/// through linearTween, while y and z go through easeInQuad.
	/// </summary>
	private void UpdateCameraEndingTransform() {
		// At zero time the transition camera is placed exactly on the start pose.
		if (this.transitionTimeCurrent <= 0) {
			this.cameraEndingTransition.transform.position = this.cameraEndingTransitionTransformStart.position;
			this.cameraEndingTransition.transform.eulerAngles = this.cameraEndingTransitionTransformStart.eulerAngles;
		}
		else {
			Vector3 finalPosition = this.cameraEnding.transform.position;
			Vector3 position = this.cameraEndingTransition.transform.position;
			position.x = Convert.ToSingle(SymeriaUtils.linearTween(this.transitionTimeCurrent, this.cameraEndingTransitionTransformStart.position.x, finalPosition.x, this.transitionTimeDuration));
			this.cameraEndingTransition.transform.position = position;
			position = this.cameraEndingTransition.transform.position;
			position.y = Convert.ToSingle(SymeriaUtils.easeInQuad(this.transitionTimeCurrent, this.cameraEndingTransitionTransformStart.position.y, finalPosition.y, this.transitionTimeDuration));
			this.cameraEndingTransition.transform.position = position;
			position = this.cameraEndingTransition.transform.position;
			position.z = Convert.ToSingle(SymeriaUtils.easeInQuad(this.transitionTimeCurrent, this.cameraEndingTransitionTransformStart.position.z, finalPosition.z, this.transitionTimeDuration));
			this.cameraEndingTransition.transform.position = position;
			
			finalPosition = this.cameraEnding.transform.eulerAngles;
			Vector3 angles = this.cameraEndingTransition.transform.eulerAngles;
			angles.x = Convert.ToSingle(SymeriaUtils.linearTween(this.transitionTimeCurrent, this.cameraEndingTransitionTransformStart.eulerAngles.x, finalPosition.x, this.transitionTimeDuration));
			this.cameraEndingTransition.transform.eulerAngles = angles;
			angles = this.cameraEndingTransition.transform.eulerAngles;
			angles.y = Convert.ToSingle(SymeriaUtils.linearTween(this.transitionTimeCurrent, this.cameraEndingTransitionTransformStart.eulerAngles.y, finalPosition.y, this.transitionTimeDuration));
			this.cameraEndingTransition.transform.eulerAngles = angles;
			angles = this.cameraEndingTransition.transform.eulerAngles;
			angles.z = Convert.ToSingle(SymeriaUtils.linearTween(this.transitionTimeCurrent, this.cameraEndingTransitionTransformStart.eulerAngles.z, finalPosition.z, this.transitionTimeDuration));
			this.cameraEndingTransition.transform.eulerAngles = angles;
		}
	}
	
	/// <summary>
	/// Hands the view to the ending camera. It is called by Update once the timer reaches
	/// transitionTimeDuration, or directly through the debug flag.
	/// </summary>
	public virtual void StartCinematic() {
		this.cameraEndingTransition.active = false;
		this.cameraEnding.active = true;
		this.character.SetActiveRecursively(true);
		AudioManager.Get().playSoundAtObject(this.gameObject, SoundLibrary.Ending, 1f);
		this.state = EndingState.CINEMATIC;
	}
	public virtual void RemoveOldProps() {
		this.oldProps.SetActiveRecursively(false);
	}
	public virtual void FadeOff() {
		FadeScreen.Out(new Color(0, 0, 0, 255), this.fadeOffDuration);
	}
	
	/// <summary>
	/// Passes zero duration to FadeScreen.In, then starts the music and switches Update to
	/// scrolling the credits.
	/// </summary>
	public virtual void StartCredits() {
		FadeScreen.In(new Color(0, 0, 0, 255), 0);
		AudioManager.Get().PlayMusic(MusicLibrary.InGameBoss, MusicLibrary.InGameBoss);
		this.state = EndingState.CREDITS;
	}
	
	/// <summary>
	/// Leaving CREDITS keeps this from running again on later frames, while the credits keep
	/// scrolling.
	/// </summary>
	public virtual void ExitToToonSelect() {
		guiRefresher.ExitToToonSelect();
		this.state = EndingState.CREDITS_FADE_OFF;
	}

	public virtual void Update() {
		switch (this.state) {
			// Se o estado é OFF terminal
			case EndingState.OFF:
				// StartCinematicTransition leaves OFF, so this debug flag fires only once without
				// being reset.
				if (this.activateTransitionOnStart) {
					this.StartCinematicTransition();
				}
				else if (this.activateCinematicOnStart) {
					this.StartCinematic();
					// Desliga debug
					this.activateCinematicOnStart = false;
				}
				break;
			
			case EndingState.TRANSITION :
				// With the default 2 s, the frame that reaches 2 s switches cameras instead of
				// tweening. The transition camera therefore stops just short of the ending pose,
				// and the ending camera takes over.
				this.transitionTimeCurrent += Time.deltaTime;
				if (this.transitionTimeCurrent >= this.transitionTimeDuration)
					this.StartCinematic();
				else
					this.UpdateCameraEndingTransform();
				break;
			
			case EndingState.CINEMATIC :
				break;
			
			case EndingState.CREDITS : {
				// Local y is read before the move, so each threshold below fires only on the frame
				// the credits cross it.
				float initialYPos = this.creditsGroup.transform.localPosition.y;
				Vector3 creditsPosition = this.creditsGroup.transform.position;
				creditsPosition.y = creditsPosition.y + Time.deltaTime*this.creditsSpeed;
				this.creditsGroup.transform.position = creditsPosition;
				
				bool toExit = false;
				bool toStopMusic = false;
				// Verificando caso a tecla Enter/Escape for pressionada
				if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Mouse0)) {
					toStopMusic = true;
					toExit = true;
				}
				else {
					toStopMusic = false;
					toExit = false;
					if (initialYPos < this.creditsPosYToFadeOffMusic) {
						if (this.creditsGroup.transform.localPosition.y >= this.creditsPosYToFadeOffMusic) {
							// Music is stopped at the threshold only if some is playing.
							if (AudioManager.Get().SomeMusicIsPlaying())
								toStopMusic = true;
						}
					}
					if (initialYPos < this.creditsPosYToExit) {
						if (this.creditsGroup.transform.localPosition.y >= this.creditsPosYToExit)
							toExit = true;
					}
				}
				if (toStopMusic) {
					AudioManager.Get().StopMusic( 2.5f );	
					AudioManager.Get().StopAmbient();	
				}
				if (toExit) {
					this.ExitToToonSelect();
				}
				break;
			}
			
			case EndingState.CREDITS_FADE_OFF : {
				Vector3 creditsPosition = this.creditsGroup.transform.position;
				creditsPosition.y = creditsPosition.y + Time.deltaTime*this.creditsSpeed;
				this.creditsGroup.transform.position = creditsPosition;
				break;
			}
		}
	}
	/// <summary>
	/// True from the transition onward, including after the exit to character select has begun.
	/// </summary>
	public virtual bool IsActive() { return this.state != EndingState.OFF; }
}
