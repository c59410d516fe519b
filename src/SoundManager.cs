using UnityEngine;

/// <summary>
/// Plays the sound effects
/// </summary>
public class SoundManager : MonoBehaviour {

    public static SoundManager instance;

    public enum SFX { click, back, start, error }

    // One clip for each SFX, in its order
    [SerializeField]
    private AudioClip[] clips;

    private AudioSource audioSource;

    //--------------------------------------------------------------------------------------------
    void Awake() {
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void playSFX(SFX _sfx) {
        audioSource.PlayOneShot(clips[(int)_sfx]);
    }
}
