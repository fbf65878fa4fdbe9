/*
 * Plays a timed on-screen title card. The static showit hands over a texture, Update moves it
 * through grow-in, hold and shrink-out phases, and OnGUI draws it with the current position, scale
 * and rotation. The static instance is set in Start, so showit can only run after that. While a
 * card plays, player control is off and companions are locked. Both are restored when the
 * shrink-out ends. Calling showit again with the texture it last received is ignored.
 */
using System;
using UnityEngine;

[Serializable]
public class BossPresentation : MonoBehaviour {
    [NonSerialized]
    public static Texture LastTexture;

    [NonSerialized]
    private static BossPresentation instance;
    private Texture showing;
    private Rect rect;
    private Vector3 currentPosition;
    private Vector3 currentScale;
    private float currentRotation;
    private float currentTime;
    /// <summary>
    /// Position is the same at both ends, so only scale (0.001 to 0.6) and rotation (500 to -7
    /// degrees) change. Values are in a 900 by 600 reference space.
    /// </summary>
    [NonSerialized]
    private static Vector3 startingPosition = new Vector3(300, 300, 0);
    [NonSerialized]
    private static Vector3 startingScale = new Vector3(0.001f, 0.001f, 0);
    [NonSerialized]
    private static float startingRotation = 500;
    [NonSerialized]
    private static Vector3 endingPosition = new Vector3(300, 300, 0);
    [NonSerialized]
    private static Vector3 endingScale = new Vector3(0.6f, 0.6f, 0);
    [NonSerialized]
    private static float endingRotation = -7;
    [NonSerialized]
    private static float fadeInTime = 0.8f;
    [NonSerialized]
    private static float stayTime = 2.4f;
    [NonSerialized]
    private static float fadeOutTime = 0.4f;
    /// <summary>
    /// STATE_NONE keeps its default of 0 and means idle.
    /// </summary>
    [NonSerialized]
    private static int STATE_NONE;
    [NonSerialized]
    private static int STATE_IN = 1;
    [NonSerialized]
    private static int STATE_STAY = 2;
    [NonSerialized]
    private static int STATE_OUT = 3;
    private int state;
    public virtual void Start() {
        instance = this;
        state = STATE_NONE;
    }
    public virtual void Update() {
        if (state != STATE_NONE) {
            float ratio = 1;

            int currentState = state;
            if (currentState == STATE_IN) {
                currentTime += Time.deltaTime;
                // Quadratic ease-in on elapsed time. With fadeInTime 0.8, at 0.4 s the ratio is
                // 0.16/0.64 = 0.25, so rotation is 500 - 507*0.25 = 373.25 degrees.
                ratio = Mathf.Clamp01(currentTime * currentTime / (fadeInTime * fadeInTime));
                if (!(currentTime < fadeInTime)) {
                    state = STATE_STAY;
                    currentTime = 0;
                }
            }
            else if (currentState == STATE_STAY) {
                // The hold phase leaves ratio at its default of 1, the full-size end pose, for
                // stayTime seconds.
                currentTime += Time.deltaTime;
                if (!(currentTime < stayTime)) {
                    state = STATE_OUT;
                    currentTime = 0;
                }
            }
            else if (currentState == STATE_OUT) {
                currentTime += Time.deltaTime;
                // Mirror of the fade-in, running from 1 back to 0. On its last frame ratio is 0,
                // so the card ends at its starting pose.
                ratio = 1 - Mathf.Clamp01(currentTime * currentTime / (fadeOutTime * fadeOutTime));
                if (!(currentTime < fadeOutTime)) {
                    state = STATE_NONE;
                    currentTime = 0;
                    showing = null;
                    ((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).SetControllerOn(true);
                    CompanionManager.lockCompanions(false);
                }
            }

            currentPosition = startingPosition + (endingPosition - startingPosition) * ratio;
            currentScale = startingScale + (endingScale - startingScale) * ratio;
            currentRotation = startingRotation + (endingRotation - startingRotation) * ratio;
        }
    }
    public virtual void OnGUI() {
        // Cards are drawn only for English, but the phase timing and control lock still run for
        // other languages.
        if (TextManager.Get().GetLanguage() != Languages.ENGLISH)
            return;

        if ((bool)showing) {
            Matrix4x4 currentMatrix = GUI.matrix;

            // Converts reference coordinates to pixels: on an 1800-pixel-wide screen, x 300
            // becomes 300/900*1800 = 600.
            Vector3 position = new Vector3(currentPosition.x / 900f * Screen.width, currentPosition.y / 600f * Screen.height, 0);
            Vector3 scale = new Vector3(currentScale.x / 900f * Screen.width, currentScale.y / 600f * Screen.height, 1);
            GUI.matrix = Matrix4x4.TRS(position, Quaternion.AngleAxis(currentRotation, new Vector3(0, 0, 1)), scale);
            // The rect is centred on the origin, so the texture is centred on the translated point
            // and spins about its own centre.
            GUI.DrawTexture(rect, showing, ScaleMode.ScaleAndCrop);
            // Restoring the saved matrix keeps later GUI drawing untransformed.
            GUI.matrix = currentMatrix;
        }
    }

    public static void showit(Texture what) {
        if (LastTexture == what)
            return;
        LastTexture = what;
        BossPresentation presentation = BossPresentation.instance;
        presentation.showing = what;
        presentation.currentPosition = startingPosition;
        presentation.currentScale = startingScale;
        presentation.currentRotation = startingRotation;
        presentation.state = STATE_IN;
        presentation.currentTime = 0;
        presentation.rect = new Rect(-(presentation.showing.width / 2.0f), -(presentation.showing.height / 2.0f), presentation.showing.width, presentation.showing.height);
        ((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).SetControllerOn(false);
        CompanionManager.lockCompanions(true);
    }
}
