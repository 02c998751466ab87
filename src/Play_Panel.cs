/*
 * Animates the gameplay panel in and out.
 */
using UnityEngine;
using UnityEngine.UI;

public class Play_Panel : MonoBehaviour {

    public Animator anim_top_panel;
    public Animator anim_buttons;

    public ArrowAlphaEffect alpha_effect;
    public ArrowAlphaEffect alpha_effect_exit;
    // Use this for initialization
    void Start () {
	
	}

    public void PanelShow () {
        anim_top_panel              .SetTrigger ("show");
        anim_buttons                .SetTrigger ("show");
    }

    public void PanelHide () {
        // Shows the exit arrow effect first; Invoke then calls Hide by name half a second later to
        // fire the hide triggers.
        alpha_effect_exit           .gameObject.SetActive (true);
        Invoke ("Hide", 0.5f);

    }

    private void Hide () {
        anim_top_panel              .SetTrigger ("hide");
        anim_buttons                .SetTrigger ("hide");
    }
}
