using UnityEngine;

/// <summary>
/// Plays the game's one-shot sounds. clips holds one clip per SingleType, in the enum's order.
/// </summary>
public class SoundController : MonoBehaviour {

    public enum SingleType {
        MENU_CLICK,
        FIGURE_PUT,
        ROTATE,
        ROTATE_NONE,
        EXPLOSION,
        GAMEOVER
    }

    public static SoundController instance;

    public AudioSource source;
    public AudioClip[] clips;

    public static SoundController GetInstance() {
        return instance;
    }

    void Awake() {
        instance = this;
    }

    public void PlaySingle(SingleType _type) {
        source.PlayOneShot(clips[(int)_type]);
    }
}
