using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rotation shop, shown and hidden like the other panels. Its ghost elements are shown only when
/// it opens from the menu.
/// </summary>
public class Shop_Panel : MonoBehaviour {

    public Animator anim_top_panel;
    public List<GameObject> ghost_elements = new List<GameObject>();

    public void PanelHide () {
        anim_top_panel      .SetTrigger ("hide");
    }

    public void HideAnimationFinish () {
        gameObject          .SetActive (false);
    }

    public void GhostElementShow () {
        foreach (GameObject el in ghost_elements) el.SetActive (true);
    }

    public void GhostElementHide () {
        foreach (GameObject el in ghost_elements) el.SetActive (false);
    }
}
