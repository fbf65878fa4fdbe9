/*
 * Draws a full-screen black overlay whose alpha moves between 0 and 1, controlled through static
 * calls on one registered instance. Out, In and the default variants only set colour, duration,
 * starting alpha and state. Update steps alpha by deltaTime / fadeTime each frame, and OnGUI draws
 * it. A fade-out ends in FILL, which keeps the screen covered; a fade-in ends in NONE, which stops
 * drawing.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class FadeScreen : MonoBehaviour
{
    [NonSerialized]
    public static FadeScreen singleInstance;

    public float alphaFadeValue;

    public float fadeTime;

    public Color clr;

    public Texture blackTexture;

    /// <summary>
    /// NONE hides the overlay; FILL keeps it drawn at full alpha after a fade-out.
    /// </summary>
    private FadeState state;

    public static void Out(Color _clr, float time)
    {
        // Calls made before any instance has registered are ignored.
        if ((bool)FadeScreen.singleInstance)
        {
            FadeScreen.singleInstance.clr = _clr;
            FadeScreen.singleInstance.fadeTime = time;
            FadeScreen.singleInstance.alphaFadeValue = 0f;
            FadeScreen.singleInstance.state = FadeState.FADE_OUT;
        }
    }

    public static void In(Color _clr, float time)
    {
        if ((bool)FadeScreen.singleInstance)
        {
            FadeScreen.singleInstance.clr = _clr;
            FadeScreen.singleInstance.fadeTime = time;
            FadeScreen.singleInstance.alphaFadeValue = 1f;
            FadeScreen.singleInstance.state = FadeState.FADE_IN;
        }
    }

    public static void DefaultFadeOut()
    {
        if ((bool)FadeScreen.singleInstance)
        {
            FadeScreen.singleInstance.clr = Color.black;
            FadeScreen.singleInstance.fadeTime = 1.25f;
            FadeScreen.singleInstance.alphaFadeValue = 0f;
            FadeScreen.singleInstance.state = FadeState.FADE_OUT;
        }
    }

    public static void DefaultFadeIn()
    {
        if ((bool)FadeScreen.singleInstance)
        {
            FadeScreen.singleInstance.clr = Color.black;
            FadeScreen.singleInstance.fadeTime = 1.25f;
            FadeScreen.singleInstance.alphaFadeValue = 1f;
            FadeScreen.singleInstance.state = FadeState.FADE_IN;
        }
    }

    public static bool isEnded()
    {
        if ((bool)FadeScreen.singleInstance)
        {
            // Reports false while no instance is registered.
            return FadeScreen.singleInstance.state == FadeState.NONE || FadeScreen.singleInstance.state == FadeState.FILL;
        }
        return false;
    }

    public virtual void Start()
    {
        if (FadeScreen.singleInstance == null)
        {
            FadeScreen.singleInstance = this;
            this.state = FadeState.NONE;
        }
    }

    public virtual void Update()
    {
        if (FadeScreen.singleInstance == null)
        {
            // Registers from Update as well, so whichever instance runs first becomes the shared
            // one.
            FadeScreen.singleInstance = this;
        }
        if (FadeScreen.singleInstance != null)
        {
            if (this.state == FadeState.FADE_IN)
            {
                // Clamp01 caps one frame's step at the whole range. With fadeTime 1.25 at 60 fps,
                // each step is about 0.0133, so the fade takes about 75 frames.
                this.alphaFadeValue -= Mathf.Clamp01(UnityEngine.Time.deltaTime / this.fadeTime);
                if (!(this.alphaFadeValue >= 0f))
                {
                    this.alphaFadeValue = 0f;
                    this.state = FadeState.NONE;
                }
            }
            else
            {
                if (this.state == FadeState.FADE_OUT)
                {
                    this.alphaFadeValue += Mathf.Clamp01(UnityEngine.Time.deltaTime / this.fadeTime);
                    if (!(this.alphaFadeValue <= 1f))
                    {
                        this.alphaFadeValue = 1f;
                        // FILL leaves the overlay drawn at full alpha until another fade begins.
                        this.state = FadeState.FILL;
                    }
                }
            }
        }
    }

    public virtual void OnGUI()
    {
        if ((bool)FadeScreen.singleInstance && (bool)this.blackTexture && this.state != FadeState.NONE)
        {
            GUI.color = new Color(0f, 0f, 0f, this.alphaFadeValue);
            // A depth of -500 draws the overlay above GUI drawn at higher depth values.
            GUI.depth = -500;
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), this.blackTexture);
        }
    }
}
