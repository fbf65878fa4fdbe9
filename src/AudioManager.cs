/*
 * Plays one-shot sound effects, one music track and one looping ambient track through a single
 * AudioManager that Awake registers; any later copy destroys itself. Music runs as a small state
 * machine. PlayMusic plays a start clip once, and Update detects when it ends. It then waits out
 * an off interval, plays the loop clip, and repeats the interval and loop until the music is
 * stopped. Fade and stop requests only set fields; Update turns them into a volume each frame,
 * scaled by globalMusicVolume. Ambient volume is also refreshed from globalSoundVolume every
 * frame.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by SoundLibrary cast to int, so the order of clips must match that enum's values.
    /// </summary>
    public AudioClip[] soundList;

    /// <summary>
    /// Indexed by MusicLibrary cast to int and shared by music and ambient playback; clips are
    /// taken with GetClip when playback starts.
    /// </summary>
    public WebAudio[] musicList;

    private bool musicPlaying;

    [NonSerialized]
    private static AudioManager singleInstance;

    /// <summary>
    /// Created on the first PlayMusic with a non-empty musicList and reused after that; Update
    /// skips all music work while it is null.
    /// </summary>
    private AudioSource musicSource;

    /// <summary>
    /// The constructor leaves this at 0; one-shot volumes are multiplied by it and ambient volume
    /// is set to it directly.
    /// </summary>
    public float globalSoundVolume;

    public float globalMusicVolume;

    public float defaultFadeOnMusic;

    public float defaultFadeOffMusic;

    public float defaultStopMusicFadeOffTime;

    /// <summary>
    /// A proportion, not a percent: 0.25 means a plain fade-off settles at a quarter of
    /// globalMusicVolume.
    /// </summary>
    public float defaultMinVolumePercent;

    /// <summary>
    /// Seconds of silence after each start or loop clip before the loop clip plays again.
    /// </summary>
    public float defaultMusicLoopDelay;

    private MusicState musicState;

    /// <summary>
    /// Which musicList entry the music source currently holds, or None while silent; SetState
    /// compares against it to decide whether to restart playback.
    /// </summary>
    private MusicLibrary musicCurrentIndex;

    private MusicLibrary musicStartIndex;

    private MusicLibrary musicLoopIndex;

    /// <summary>
    /// Counts down during OFF_INTERVAL and is refilled from musicOffIntervalTotal each time that
    /// state is entered.
    /// </summary>
    private float musicOffIntervalCurrent;

    private float musicOffIntervalTotal;

    private MusicFadeState musicFadeState;

    /// <summary>
    /// Position within the current fade: 0 means fully faded and musicFadeTimeEnd means full
    /// volume; fade-off counts down from the end and fade-on counts up from 0.
    /// </summary>
    private float musicFadeTimeCurrent;

    private float musicFadeTimeEnd;

    private float musicFadeMinProportion;

    /// <summary>
    /// When set, a fade-off that reaches 0 switches the music to OFF instead of holding it at the
    /// floor volume.
    /// </summary>
    private bool musicStopsWhenFadesOff;

    /// <summary>
    /// Child object that carries the ambient AudioSource; StopAmbient destroys it and PlayAmbient
    /// creates it again.
    /// </summary>
    private GameObject ambientHolder;

    private AudioSource ambientSource;

    public AudioManager()
    {
        defaultFadeOnMusic = 1f;
        defaultFadeOffMusic = 1f;
        defaultStopMusicFadeOffTime = 1.25f;
        defaultMinVolumePercent = 0.25f;
        defaultMusicLoopDelay = 10f;
        musicState = MusicState.OFF;
        musicCurrentIndex = MusicLibrary.None;
    }

    public static AudioManager Get()
    {
        return AudioManager.singleInstance;
    }

    public virtual void Awake()
    {
        // A second manager disables itself and destroys its whole GameObject, including anything
        // else on it; the first one stays registered.
        if (AudioManager.singleInstance != null)
        {
            this.enabled = false;
            UnityEngine.Object.Destroy(this.gameObject);
        }
        else
        {
            AudioManager.singleInstance = this;
        }
    }

    public virtual void Start()
    {
    }

    public virtual AudioSource playSoundAtObject(GameObject obj, SoundLibrary soundIndex, float volume)
    {
        // Each call adds a fresh AudioSource, so overlapping sounds do not cut each other off; the
        // sound moves with obj. Example: volume 0.5 with globalSoundVolume 0.8 plays at 0.4.
        AudioSource audioSource = (AudioSource)obj.AddComponent(typeof(AudioSource));
        audioSource.clip = this.soundList[(int)soundIndex];
        audioSource.volume = volume * this.globalSoundVolume;
        audioSource.Play();
        // Removes only the component, after the clip's length in seconds.
        UnityEngine.Object.Destroy(audioSource, audioSource.clip.length);
        return audioSource;
    }

    public virtual AudioSource playSoundAtObjectPosition(GameObject obj, SoundLibrary soundIndex, float volume)
    {
        // A separate holder is placed where obj is now and parented to the manager, so the sound
        // stays at that spot even if obj moves or is destroyed.
        GameObject soundHolder = new GameObject();
        soundHolder.transform.position = obj.transform.position;
        soundHolder.transform.parent = this.gameObject.transform;
        AudioSource audioSource = (AudioSource)soundHolder.AddComponent(typeof(AudioSource));
        audioSource.clip = this.soundList[(int)soundIndex];
        audioSource.volume = volume * this.globalSoundVolume;
        audioSource.Play();
        // The whole holder object is destroyed once the clip's length has passed.
        UnityEngine.Object.Destroy(soundHolder, audioSource.clip.length);
        return audioSource;
    }

    public virtual AudioSource playSound(SoundLibrary soundIndex)
    {
        return this.playSound(soundIndex, 1f);
    }

    public virtual AudioSource playSound(SoundLibrary soundIndex, float volume)
    {
        // Non-positional sound: the source goes on the manager's own object.
        AudioSource audioSource = (AudioSource)this.gameObject.AddComponent(typeof(AudioSource));
        audioSource.clip = this.soundList[(int)soundIndex];
        audioSource.volume = volume * this.globalSoundVolume;
        audioSource.Play();
        UnityEngine.Object.Destroy(audioSource, audioSource.clip.length);
        return audioSource;
    }

    public virtual void PrepareMusic(MusicLibrary _musicIndex)
    {
        if (this.musicList.Length != 0)
        {
            // Only starts downloading that entry; nothing is played. The call is skipped when
            // musicList is empty.
            this.musicList[(int)_musicIndex].StartDownloading();
        }
    }

    public virtual void PlayMusic(MusicLibrary newMusicStartIndex, MusicLibrary newMusicLoopIndex)
    {
        this.PlayMusic(newMusicStartIndex, newMusicLoopIndex, this.defaultMusicLoopDelay);
    }

    /// <summary>
    /// Reuses the music AudioSource created by an earlier call; one-shot sources are never picked
    /// up as the music source.
    /// </summary>
    public virtual void PlayMusic(MusicLibrary newMusicStartIndex, MusicLibrary newMusicLoopIndex, float loopDelay)
    {
        if (this.musicList.Length != 0)
        {
            if (this.musicSource == null)
            {
                this.musicSource = (AudioSource)this.gameObject.AddComponent(typeof(AudioSource));
            }
            this.musicStartIndex = newMusicStartIndex;
            this.musicLoopIndex = newMusicLoopIndex;
            this.musicOffIntervalTotal = loopDelay;
            // Cancels any fade in progress so Update applies the full globalMusicVolume.
            this.musicFadeState = MusicFadeState.NONE;
            // The source must not loop, because Update detects the end of the clip to enter the
            // off interval.
            this.musicSource.loop = false;
            this.musicSource.volume = this.globalMusicVolume;
            // If the start index equals the clip already held, SetState does not restart it.
            this.SetState(MusicState.ON_START);
        }
    }

    private void SetState(MusicState newMusicState)
    {
        // Changes state and restarts playback only when the target clip differs from the current
        // one. For example, ON_START to OFF_INTERVAL goes to None and stops the source, and
        // OFF_INTERVAL to ON_LOOP loads and plays the loop clip. With a loop index of None, the
        // cycle keeps running silently.
        MusicLibrary previousIndex = this.musicCurrentIndex;
        MusicLibrary newIndex = default(MusicLibrary);
        switch (newMusicState)
        {
            case MusicState.OFF:
                if (this.musicSource != null && this.musicSource.isPlaying)
                {
                    this.musicSource.Stop();
                }
                newIndex = MusicLibrary.None;
                break;
            case MusicState.ON_START:
                newIndex = this.musicStartIndex;
                break;
            case MusicState.OFF_INTERVAL:
                newIndex = MusicLibrary.None;
                // Refilled here so every gap lasts the full loop delay.
                this.musicOffIntervalCurrent = this.musicOffIntervalTotal;
                break;
            case MusicState.ON_LOOP:
                newIndex = this.musicLoopIndex;
                break;
        }
        if (previousIndex != newIndex)
        {
            if (this.musicSource != null && this.musicSource.isPlaying)
            {
                this.musicSource.Stop();
            }
            this.musicCurrentIndex = newIndex;
            if (this.musicCurrentIndex != MusicLibrary.None)
            {
                // The clip is swapped and played; volume stays whatever was last set, and Update
                // adjusts it from the next frame.
                this.musicSource.clip = this.musicList[(int)this.musicCurrentIndex].GetClip();
                this.musicSource.Play();
            }
        }
        this.musicState = newMusicState;
    }

    public virtual void FadeOffMusic()
    {
        this.FadeOffMusic(this.defaultFadeOffMusic);
    }

    public virtual void FadeOffMusic(float timeFading)
    {
        this.FadeOffMusic(timeFading, this.defaultMinVolumePercent, false);
    }

    public virtual void FadeOffMusic(float timeFading, float minVolumePercent, bool stopMusicWhenFadeEnds)
    {
        // Restarts the fade unless a plain fade-off is already running. A stopping fade always
        // restarts. A plain fade-off issued after a stopping one also restarts and clears the stop
        // flag.
        if (this.musicStopsWhenFadesOff || stopMusicWhenFadeEnds || this.musicFadeState != MusicFadeState.OFF)
        {
            this.musicFadeMinProportion = minVolumePercent;
            this.musicFadeState = MusicFadeState.OFF;
            // Current and end both start at timeFading, so the volume begins at full and falls.
            this.musicFadeTimeCurrent = timeFading;
            this.musicFadeTimeEnd = timeFading;
            this.musicStopsWhenFadesOff = stopMusicWhenFadeEnds;
        }
    }

    public virtual void FadeOnMusic()
    {
        this.FadeOnMusic(this.defaultFadeOnMusic);
    }

    public virtual void FadeOnMusic(float timeFading)
    {
        this.FadeOnMusic(timeFading, this.defaultMinVolumePercent);
    }

    public virtual void FadeOnMusic(float timeFading, float minVolumePercent)
    {
        // Repeated fade-on calls while already fading on leave the timer alone.
        if (this.musicFadeState != MusicFadeState.ON)
        {
            this.musicFadeMinProportion = minVolumePercent;
            this.musicFadeState = MusicFadeState.ON;
            // Starting at 0 first sets the floor volume, which then rises. Example: timeFading 2,
            // minimum 0.25 and global 1 give 0.25, then 0.625 at 1 s, then full at 2 s.
            this.musicFadeTimeCurrent = 0f;
            this.musicFadeTimeEnd = timeFading;
        }
    }

    public virtual void StopMusic()
    {
        this.StopMusic(this.defaultStopMusicFadeOffTime);
    }

    public virtual void StopMusic(float fadeOffTime)
    {
        // Stopping is a fade-off with the stop flag; the state only becomes OFF once Update runs
        // the fade down to zero.
        this.FadeOffMusic(fadeOffTime, this.defaultMinVolumePercent, true);
    }

    public virtual MusicLibrary GetCurrentMusicPlaying()
    {
        return this.musicCurrentIndex;
    }

    public virtual bool SomeMusicIsPlaying()
    {
        // True during the off interval too, not only while a clip is audible.
        return this.musicState != MusicState.OFF;
    }

    public virtual void PlayAmbient(MusicLibrary newAmbientIndex)
    {
        if (this.musicList.Length != 0)
        {
            // None stops the ambient source but keeps the holder and source for reuse.
            if (newAmbientIndex == MusicLibrary.None)
            {
                if (this.ambientSource != null && this.ambientSource.isPlaying)
                {
                    this.ambientSource.Stop();
                }
            }
            else
            {
                if (this.ambientHolder == null)
                {
                    this.ambientHolder = new GameObject();
                    this.ambientHolder.transform.position = this.gameObject.transform.position;
                    this.ambientHolder.transform.parent = this.gameObject.transform;
                }
                // Reuses the holder's existing source instead of stacking a second one.
                if ((AudioSource)this.ambientHolder.GetComponent(typeof(AudioSource)) == null)
                {
                    this.ambientSource = (AudioSource)this.ambientHolder.AddComponent(typeof(AudioSource));
                }
                else
                {
                    this.ambientSource = (AudioSource)this.ambientHolder.GetComponent(typeof(AudioSource));
                }
                MusicLibrary ambientIndex = newAmbientIndex;
                this.ambientSource.loop = true;
                this.ambientSource.volume = this.globalSoundVolume;
                // Ambient clips come from musicList, the same list used for music.
                this.ambientSource.clip = this.musicList[(int)ambientIndex].GetClip();
                this.ambientSource.Play();
            }
        }
    }

    public virtual void StopAmbient()
    {
        if (this.ambientSource != null && this.ambientSource.isPlaying)
        {
            this.ambientSource.Stop();
        }
        if (this.ambientHolder != null)
        {
            // Destroying the holder removes its AudioSource, so the next PlayAmbient creates both
            // again.
            UnityEngine.Object.Destroy(this.ambientHolder);
        }
    }

    public virtual void Update()
    {
        if (this.ambientSource != null)
        {
            this.ambientSource.volume = this.globalSoundVolume;
        }
        // Nothing runs while music is OFF or has no source; fade requests made then take effect
        // once music plays.
        if (this.musicState != MusicState.OFF && !(this.musicSource == null))
        {
            if (this.musicFadeState == MusicFadeState.NONE)
            {
                this.musicSource.volume = this.globalMusicVolume;
            }
            else
            {
                if (this.musicFadeState == MusicFadeState.OFF)
                {
                    if (!(this.musicFadeTimeCurrent <= 0f))
                    {
                        this.musicFadeTimeCurrent -= UnityEngine.Time.deltaTime;
                    }
                    if (!(this.musicFadeTimeCurrent >= 0f))
                    {
                        this.musicFadeTimeCurrent = 0f;
                    }
                }
                else
                {
                    if (this.musicFadeState == MusicFadeState.ON)
                    {
                        if (!(this.musicFadeTimeCurrent >= this.musicFadeTimeEnd))
                        {
                            this.musicFadeTimeCurrent += UnityEngine.Time.deltaTime;
                        }
                        if (!(this.musicFadeTimeCurrent <= this.musicFadeTimeEnd))
                        {
                            this.musicFadeTimeCurrent = this.musicFadeTimeEnd;
                        }
                    }
                }
                // Full volume whenever current is at least end, such as a completed fade-on or a
                // fade-off on its first frame.
                if (!(this.musicFadeTimeCurrent < this.musicFadeTimeEnd))
                {
                    this.musicSource.volume = this.globalMusicVolume;
                }
                else if (this.musicFadeState == MusicFadeState.OFF && this.musicStopsWhenFadesOff)
                {
                    if (!(this.musicFadeTimeCurrent > 0f))
                    {
                        this.musicSource.volume = 0f;
                    }
                    else
                    {
                        // A stopping fade falls linearly to silence. With a 1.25 s fade, 0.5 s
                        // left and global 0.8, the volume is 0.8 × 0.5 / 1.25 = 0.32.
                        this.musicSource.volume = this.globalMusicVolume * this.musicFadeTimeCurrent / this.musicFadeTimeEnd;
                    }
                    if (!(this.musicFadeTimeCurrent > 0f))
                    {
                        // Returns so the end-of-clip check does not run in the frame the music
                        // turns off.
                        this.SetState(MusicState.OFF);
                        return;
                    }
                }
                else
                {
                    // Plain fades interpolate between the floor and full volume. With global 1,
                    // minimum 0.25, end 1 and current 0.4, the volume is 0.25 + 0.75 × 0.4 = 0.55;
                    // at 0 it holds at the floor.
                    float floorVolume = this.globalMusicVolume * this.musicFadeMinProportion;
                    if (!(this.musicFadeTimeCurrent > 0f))
                    {
                        this.musicSource.volume = floorVolume;
                    }
                    else
                    {
                        this.musicSource.volume = floorVolume + (this.globalMusicVolume - floorVolume) * this.musicFadeTimeCurrent / this.musicFadeTimeEnd;
                    }
                }
            }
            if (this.musicSource != null && (this.musicState == MusicState.ON_START || this.musicState == MusicState.ON_LOOP))
            {
                // End of clip is detected by the source stopping or by sample position because the
                // source does not loop.
                if (!this.musicSource.isPlaying || this.musicSource.timeSamples >= this.musicSource.clip.samples)
                {
                    // Entering the interval stops the source and sets the current index to None.
                    this.SetState(MusicState.OFF_INTERVAL);
                }
                // Returning here keeps the interval countdown from starting in the same frame.
                return;
            }
            if (this.musicState == MusicState.OFF_INTERVAL)
            {
                this.musicOffIntervalCurrent -= UnityEngine.Time.deltaTime;
                if (!(this.musicOffIntervalCurrent > 0f))
                {
                    // When the interval runs out the loop clip starts; after it ends, another
                    // interval follows.
                    this.SetState(MusicState.ON_LOOP);
                }
            }
        }
    }
}
