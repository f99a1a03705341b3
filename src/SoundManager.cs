/*
 * Static audio helpers: short effects play as one-shots on the main camera's AudioSource, and
 * fever-mode audio plays on a separate source created from a prefab. Awake records the instance so
 * static code can start a coroutine. Setup must run once before any play or mute call, since it
 * finds both sources and loads the clips. Mute is kept twice: the stored flags are what the player
 * chose, while each source's own mute can be overridden for a while and later reset from those
 * flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	private static float volume = 1.0f;
	private static GameObject feverAudioSourceObject;
	private static AudioSource feverSource;
	
    public static AudioSource theSource;
    
    private static AudioClip tapSound;
    private static AudioClip buttonYesSound;
    private static AudioClip buttonNoSound;
    private static AudioClip tickOverSound;
    private static AudioClip feverModeSound;
    private static AudioClip[] scaleSounds;
    private static int scaleCounter;
    
    /// <summary>
    /// Needed only to host the coroutine that StopFeverModeAudio starts.
    /// </summary>
    private static SoundManager instance;
    /// <summary>
    /// Player-chosen mute states; the override methods change the sources but never these.
    /// </summary>
    private static bool theSourceMainMuteStatus;
    private static bool theFeverSourceMainMuteStatus;
    
    // Use this for initialization
    void Awake () {
        instance = this;
    }
    
    public static void Setup() {
    
        theSource = Camera.main.GetComponent<AudioSource>();
        // Replaced by the array that LoadAll returns in LoadOnStart.
        scaleSounds = new AudioClip[10];
        
        LoadOnStart();
       
       	// Only valid after LoadOnStart, which instantiates the fever source object.
       	feverSource = feverAudioSourceObject.GetComponent<AudioSource>();
        
        scaleCounter = 0;
    }

    private static void LoadOnStart(){
        feverAudioSourceObject = Instantiate((GameObject)Resources.Load("Assets/Prefabs/FeverAudioSource", typeof(GameObject)));
        tapSound = Resources.Load<AudioClip>("Assets/Audio/tapFx");
        buttonYesSound = Resources.Load<AudioClip>("Assets/Audio/Forward");
        buttonNoSound = Resources.Load<AudioClip>("Assets/Audio/Backward");
        tickOverSound = Resources.Load<AudioClip>("Assets/Audio/tickOverFx"); 
        scaleSounds =Resources.LoadAll<AudioClip> ("Assets/Audio/Scale");

        Debug.Log(scaleSounds == null);
    }

    public static void PlayTapSound() {
        theSource.PlayOneShot(tapSound, volume);
    }

    public static void PlayButtonYesSound() {
        theSource.PlayOneShot(buttonYesSound, volume);
    }

    public static void PlayButtonNoSound() {
        theSource.PlayOneShot(buttonNoSound, volume);
    }

    public static void PlayTickOverSound() {
        theSource.PlayOneShot(tickOverSound, volume);
    }

    /// <summary>
    /// 0 means muted, the same encoding GetIsSFXMuted returns and the save stores.
    /// </summary>
    public static void ToggleMuteTheAudioSource(int muteStatus) {
        if (muteStatus == 0) {
            ToggleMuteTheAudioSource(true);
        } else {
            ToggleMuteTheAudioSource(false);
        }
    }
    
    public static void ToggleMuteFeverAudioSource(int muteStatus) {
        if (muteStatus == 0) {
            ToggleMuteFeverAudioSource(true);
        } else {
            ToggleMuteFeverAudioSource(false);
        }
    }
 
    public static void ToggleMuteTheAudioSource(bool toggle) {
        theSource.mute = toggle;
        theSourceMainMuteStatus = toggle;
    }

    public static void ToggleMuteFeverAudioSource(bool toggle) {
        feverSource.mute = toggle;
        theFeverSourceMainMuteStatus = toggle;
    }
    
    
    
    #region MUTE STATUS
    
    public static int GetIsSFXMuted() {
        // Returns 1 when audible and 0 when muted.
        return theSourceMainMuteStatus ? 0 : 1;
    }
    
    public static int GetIsMusicMuted() {
        return theFeverSourceMainMuteStatus ? 0 : 1;
    }
    
    #endregion
    
    
    
    #region FEVER MODE AUDIO STUFF

    public static void StartFeverModeAudio() {
        feverModeSound = Resources.Load<AudioClip>("Assets/Audio/feverModeFx");
        
        // Silences effects while the fever clip plays, without changing the stored flag, so the
        // stop path can restore it.
        OverrideMuteSFX();
        feverSource.clip = feverModeSound;
        feverSource.volume = volume;
        feverSource.Play();
    }

    public static void StopFeverModeAudio() {
        // Runs on the instance recorded in Awake, because static code cannot start a coroutine
        // itself.
        instance.StartCoroutine(StopFeverModeAudioWhenFinished());
    }

    public static IEnumerator StopFeverModeAudioWhenFinished() {
        // Waits at least one frame, then until the fever clip stops on its own. Only then does it
        // clear the source, restore mute from the stored flags and unload the clip.
        do {
            yield return null;
        } while (feverSource.isPlaying);

        feverSource.Stop();
        feverSource.loop = false;
        feverSource.clip = null;
        RestoreMuteAudioState();

        Resources.UnloadAsset(feverModeSound);
     
    }
    
    #endregion
    
    
    
    public static void PlayNextInScale() {
        theSource.PlayOneShot(scaleSounds[scaleCounter], volume);

        // Advances through the scale but sticks at the last clip. With 5 clips, calls play 0 to 4
        // and then repeat 4 until ResetScaleCounter.
        if (scaleCounter != scaleSounds.Length-1) {
            scaleCounter++;
        }
    }

    public static void ResetScaleCounter() {
        scaleCounter = 0;
    }

    #region OVERRIDE MUTE STUFF
    
    public static void OverrideMuteAudio() {
        OverrideMuteSFX();
        OverrideMuteMusic();
    }
    
    /// <summary>
    /// Restores the mute audio state.
    /// </summary>
    public static void RestoreMuteAudioState() {
            theSource.mute =theSourceMainMuteStatus;
            feverSource.mute =theFeverSourceMainMuteStatus;
    }
    
    /// <summary>
    /// Overrides the mute SFX.
    /// </summary>
    private static void OverrideMuteSFX() {
        theSource.mute = true;
    }
    
    private static void OverrideMuteMusic() {
        feverSource.mute = true;
    }
    
    #endregion
}
