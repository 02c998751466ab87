/*
 * Shows and hides the rotation panel's top bar through animator triggers; HideAnimationFinish
 * deactivates the whole GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rotation_Panel : MonoBehaviour {

    public Animator anim_top_panel;
    // Use this for initialization
    void Start () {
	}

    public void PanelShow () {
        anim_top_panel      .SetTrigger ("show");
    }

    public void PanelHide () {
        anim_top_panel      .SetTrigger ("hide");
    }

    public void HideAnimationFinish () {
        gameObject          .SetActive (false);
    }
}
