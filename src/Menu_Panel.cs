/*
 * Drives the main menu's animated panels and three cross-promotion banners. Each time the object
 * is enabled, RandomAds copies listUrlsBuffer, drops two random entries and shows the first three
 * that remain. ClickToAds opens the URL of the chosen active entry. The show and hide methods fire
 * "show" and "hide" animator triggers on the panels.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class AdsBanners {
    public string url;
    public Sprite name_img;
}

public class Menu_Panel : MonoBehaviour {

    public Animator anim_top_panel;
    public Animator anim_buttons;
    public Animator anim_ads_buttons;

    public Image banner_1;
    public Image banner_2;
    public Image banner_3;

    string currentUrlAds;

    public List<AdsBanners> listUrlsBuffer    = new List<AdsBanners>();
    List<AdsBanners>        listUrlsActive    = new List<AdsBanners>();

	// Use this for initialization
	void Start () {
	}

    void OnEnable() {
        RandomAds();
    }

    public void PanelShow () {
        anim_top_panel              .SetTrigger ("show");
        anim_buttons                .SetTrigger ("show");
        anim_ads_buttons            .SetTrigger ("show");
    }

    public void PanelHide () {
        anim_top_panel              .SetTrigger ("hide");
        anim_buttons                .SetTrigger ("hide");
        anim_ads_buttons            .SetTrigger ("hide");
    }

    public void PanelButtonHide () {
        anim_buttons                .SetTrigger ("hide");
        anim_ads_buttons            .SetTrigger ("hide");
    }

    public void PanelButtonShow () {
        anim_buttons                .SetTrigger ("show");
        anim_ads_buttons            .SetTrigger ("show");
    }

    void RandomAds() {
        // Works on a copy so the inspector list keeps all its entries. The buffer needs at least
        // five entries, since two are removed and indices 0 to 2 are then read. With exactly five,
        // three survivors remain and are shown in their original order.
        listUrlsActive = new List<AdsBanners>(listUrlsBuffer);
        listUrlsActive.RemoveAt(Random.Range(0, listUrlsActive.Count));
        listUrlsActive.RemoveAt(Random.Range(0, listUrlsActive.Count));

        banner_1.sprite = listUrlsActive[0].name_img;
        banner_2.sprite = listUrlsActive[1].name_img;
        banner_3.sprite = listUrlsActive[2].name_img;
    }

    public void ClickToAds(int _id) {
        // _id 0, 1 or 2 matches banner_1 to banner_3 as filled in RandomAds.
        Application.OpenURL(listUrlsActive[_id].url);
    }
}
