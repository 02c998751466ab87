/*
 * Wraps the AndroidAdMobController singleton to run one bottom smart banner and interstitial ads,
 * unless the "Ads" PlayerPrefs key is 1. Start registers the unit IDs and interstitial callbacks,
 * requests the first interstitial and creates the banner hidden until something shows it. The
 * callbacks keep two flags that IsAdsReady and IsAdsOpened read. Closing an interstitial clears
 * both flags, shows the banner again and requests the next interstitial. The static instance is
 * set in Awake, so GetInstance returns null before that.
 */
using UnityEngine;

public class GoogleAdMobManager : MonoBehaviour {

    private const string MY_BANNERS_AD_UNIT_ID       = "ca-app-pub-0000000000000000/0000000000";
    private const string MY_INTERSTISIALS_AD_UNIT_ID = "ca-app-pub-0000000000000000/1111111111";

    public GoogleMobileAdBanner banner1;

    private bool IsInterstisialsAdReady;
    private bool IsInterstisialsAdOpen;

    /// <summary>
    /// Holds the last instance whose Awake ran; a second component overwrites it.
    /// </summary>
    private static GoogleAdMobManager instance;

    public static GoogleAdMobManager GetInstance() {
        return instance;
    }

    private void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start () {

        // The billing code sets "Ads" to 1. Returning here leaves banner1 null and no callbacks
        // wired, so the null-checked banner methods do nothing and IsAdsReady stays false.
        if (PlayerPrefs.GetInt("Ads") == 1) { return; }

        SA_Singleton<AndroidAdMobController>.Instance.Init(MY_BANNERS_AD_UNIT_ID);
        SA_Singleton<AndroidAdMobController>.Instance.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID);
        // These three events are the only writers of IsInterstisialsAdReady and
        // IsInterstisialsAdOpen.
        SA_Singleton<AndroidAdMobController>.Instance.OnInterstitialLoaded += OnInterstisialsLoaded;
        SA_Singleton<AndroidAdMobController>.Instance.OnInterstitialOpened += OnInterstisialsOpen;
        SA_Singleton<AndroidAdMobController>.Instance.OnInterstitialClosed += OnInterstisialsClosed;

        LoadInterstitialAd();

        banner1 = SA_Singleton<AndroidAdMobController>.Instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
        banner1.OnLoadedAction += OnBannerLoaded;
        // With ShowOnLoad false, a loaded banner stays off screen until BannerShow,
        // CreateBannerCustomPos or an interstitial close calls Show.
        banner1.ShowOnLoad = false;
    }

    public bool IsAdsOpened()
    {
        // Either a visible banner or an open interstitial counts as an ad on screen.
        if (banner1 != null && banner1.IsOnScreen) { return true; }
        if (IsInterstisialsAdOpen) { return true; }

        return false;
    }

    public bool IsAdsReady() {
        if (IsInterstisialsAdReady) { return true; }
        return false;
        
    }

    public void LoadInterstitialAd()
    {
        SA_Singleton<AndroidAdMobController>.Instance.LoadInterstitialAd();
    }

    public void ShowInterstitialAd()
    {
        if (PlayerPrefs.GetInt("Ads") == 1) { return; }

        SA_Singleton<AndroidAdMobController>.Instance.ShowInterstitialAd();
    }

    /// <summary>
    /// Reuses an existing banner by moving it to the given position and showing it. Only when none
    /// exists does it create a medium-rectangle banner there. After a normal Start, banner1 already
    /// holds the smart banner, so this repositions that one.
    /// </summary>
    public void CreateBannerCustomPos(int _x, int _y) {

        if (PlayerPrefs.GetInt("Ads") == 1) { return; }
        if (banner1 != null) {
            BannerShow(_x, _y);
            return;
        }

        banner1 = SA_Singleton<AndroidAdMobController>.Instance.CreateAdBanner(_x, _y, GADBannerSize.MEDIUM_RECTANGLE);
    }

    public void BannerHide () {
        if (banner1 == null) { return; }
        banner1.Hide ();
    }

    public void BannerShow () {
        if (banner1 == null) { return; }

        if (PlayerPrefs.GetInt("Ads") == 1) { 
            return; 
        }
        banner1.Show ();
    }

    private void BannerShow (int _x, int _y) {
        if (banner1 == null) { return; }

        banner1.SetBannerPosition(_x, _y);
        banner1.Show ();
    }

    /// <summary>
    /// Requires banner1 to be non-null.
    /// </summary>
    private void BannerRefresh () {
        banner1.Refresh ();
    }

    public void BannerDestroy () {
        if (banner1 == null) { return; }
        // Destroys the banner through the controller by its id, then clears the field. Later Show
        // and Hide calls become no-ops, and CreateBannerCustomPos builds a new banner.
        SA_Singleton<AndroidAdMobController>.Instance.DestroyBanner (banner1.id);
        banner1 = null;
    }

    private void OnBannerLoaded(GoogleMobileAdBanner eventBanner) {
    }

    //Interstisial

    private void OnInterstisialsLoaded() {
        IsInterstisialsAdReady = true;
    }

    private void OnInterstisialsOpen() {
        IsInterstisialsAdOpen = true;
    }

    /// <summary>
    /// Brings the banner back and resets both flags, then starts loading the next interstitial, so
    /// IsAdsReady stays false until OnInterstisialsLoaded fires again.
    /// </summary>
    private void OnInterstisialsClosed() {
        BannerShow();
        IsInterstisialsAdOpen = false;
        IsInterstisialsAdReady = false;
        SA_Singleton<AndroidAdMobController>.Instance.LoadInterstitialAd();
    }
}
