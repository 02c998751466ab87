/*
 * Serializable data holder pairing a bundle ID with a sprite, a text and two flags.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BannerAdsReward {
    public string bundleID;
    public Sprite img;
    public Text descr;
    public bool isLoad;
    public bool isPush;
}
