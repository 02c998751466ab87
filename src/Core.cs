/*
 * Core is the game's central controller, reachable from other scripts through the instance
 * assigned in Awake. It switches panels in two phases: Play and BackToMenu hide the current panel,
 * and PlayAfterFinishAnim or BackToMenuAfterFinishAnim finish the setup once the panel animation
 * ends. Score, best score, rotation count and unicorn status are read from SaveManager in Start
 * and written back whenever the GUI refreshes. Purchases map rotation counts to payment IDs
 * through listPaymentsId. Update handles the Escape key and shows a unicorn at timed intervals.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/** Core class of game process.
 * Управляющий позицией=> Core
 */
[System.Serializable]
public class BuyData
{
	/// <summary>
	/// Number of rotations granted by the purchase identified by id_Payment; lookups in both
	/// directions return the first matching entry.
	/// </summary>
	public int bayRotation;
    public string id_Payment = string.Empty;
}

public class Core : MonoBehaviour
{
	/// <summary>
	/// Returns the Core assigned in Awake; it is null before any Core has awoken, and a later Core
	/// replaces an earlier one.
	/// </summary>
	public static Core GetInstance ()
	{
		return instance;
	}

	public Text						score_label;
	public Text						best_score_label;
	public Text 					rotate_score_label;
	public Image                    InfinitySign;

	public Text						gm_score_label;
	public Text						gm_best_score_label;

	public Text						menu_best_score_label;

	public Image                    plus;
	public Image                    pls_rot;

	//
	public GameOver_Panel			GameOver_panel;
	public Play_Panel				Play_panel;
	public Menu_Panel				Menu_panel;
	public Shop_Panel				Shop_panel;
	public Rotation_Panel			Rotate_panel;

	public UnicornAnim 				unicorn_class;

	public int						score					= 0;
	public int						best_score				= 0;

	public int 						rotation_cnt			= 0;
    /// <summary>
    /// -1 until a unicorn has been shown; Update then sets it to 1 and saves it.
    /// </summary>
    public int                      unicorn_status          = -1;

    /// <summary>
    /// True while MissingRotations has the rotation panel open; GameOver clears it, and ShopClose
    /// reads it to decide whether that panel should reappear.
    /// </summary>
    private bool                    isMissingRotate         = false;
    /// <summary>
    /// Real-time stamp of the last unicorn appearance; starting at 0 makes the first interval count
    /// from launch.
    /// </summary>
    private float                   unicornLastTimer        = 0;

	//
	private static Core				instance				= null;

    public List<BuyData>            listPaymentsId          = new List<BuyData>();

	//
	private void Awake ()
	{
		instance = this;
		GoogleBillingManager.init();
	}

	// Use this for initialization
	private void Start ()
	{
		best_score = SaveManager.GetInstance().SM_getBestScore();
        rotation_cnt = SaveManager.GetInstance().SM_getRotations();
        unicorn_status = SaveManager.GetInstance().SM_getUnicorn();
		UpdateMenuScoreGUI();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape returns to the menu only during play with no overlay open, quits from the
			// main menu, and does nothing in any other state.
			if(Play_panel.gameObject.activeSelf && !GameOver_panel.gameObject.activeSelf && !Shop_panel.gameObject.activeSelf && !Rotate_panel.gameObject.activeSelf)
			{
				this.BackToMenu();
			}
			else if(Menu_panel.gameObject.activeSelf)
			{
				Application.Quit();
			}
		}

        // Example: with status -1 and the stamp at 0, a unicorn appears at 120 s, which sets the
        // status to 1 and the stamp to 120; after that, appearances only happen when the best
        // score is positive, at 720 s, 1320 s and so on.
        if( (unicorn_status == -1 && Time.realtimeSinceStartup >= (120.0f + unicornLastTimer)) ||
            (best_score > 0 && Time.realtimeSinceStartup >= (600.0f + unicornLastTimer)) )
        {
            // While a menu or overlay is open the method returns early without moving the stamp,
            // so the unicorn appears on the first frame after the panel closes.
            if(GameOver_panel.gameObject.activeSelf || Rotate_panel.gameObject.activeSelf ||
                Shop_panel.gameObject.activeSelf || Menu_panel.gameObject.activeSelf)
            {
                return;
            }
            else 
            {
                unicorn_status = 1;
                SaveManager.GetInstance().SM_setUnicorn();
                unicornLastTimer = Time.realtimeSinceStartup;
                unicorn_class.RandomUnicorn();
            }
        }
	}

	public void AddUnicornRotation()
	{
		// Each unicorn reward adds three rotations and saves the new count immediately.
		rotation_cnt += 3;
		UpdateRotationGUI();
		SaveManager.GetInstance().SM_setRotations(rotation_cnt);
	}

    public void SocialShare()
    {
        // The shared text ends with the current best score.
        string message = "My best score";
        string text = "My record score in 'Crash Block Puzzle' " + best_score;
        AndroidSocialGate.StartShareIntent(message, text + " https://play.google.com/store/apps/details?id=com.AlriTix.CrashBlockPuzzle", "");
    }

	//
	public void Rating_btn ()
	{
		SoundController.instance.PlaySingle(SoundController.SingleType.MENU_CLICK);
		GoogleLiderboardManager.GetInstance().ConnectButtonPress();
	}
	
	public void Like_btn ()
	{
		SoundController.instance.PlaySingle(SoundController.SingleType.MENU_CLICK);
		Application.OpenURL("market://details?id=com.AlriTix.CrashBlockPuzzle");
	}
	
	public void MoreGame_btn ()
	{
        Application.OpenURL("market://search?q=pub:AlriTix Mobile");
		SoundController.instance.PlaySingle(SoundController.SingleType.MENU_CLICK);
	}
	
	public void RemoveAd_btn ()
	{
		SoundController.instance.PlaySingle(SoundController.SingleType.MENU_CLICK);
		GoogleBillingManager.purchase(GoogleBillingManager.PURCHAS_REMOVE_ADS);
	}
	
	//КНОПКА В Игровой панели РЕСТАРТ
	public void RetryBtn_Click ()
	{
		SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);
		GoogleAdMobManager.GetInstance().BannerShow();
		GameOver_panel.PanelHide();
		// Restarting rebuilds the board in place without the menu animation. Score is zeroed
		// before UpdateGameScoreGUI runs, so the score effect does not fire.
		GeneratorMap.GetInstance().count_figure_candidate = 3;
		GeneratorMap.GetInstance().InitRandomStartMap();
		GeneratorMap.GetInstance().ClearMap(false);
        GeneratorMap.GetInstance().ShadowMap(false);
		score = 0;
		GeneratorMap.GetInstance().figure_group_left.ClearFigure();
		GeneratorMap.GetInstance().figure_group_bottom.ClearFigure();
		GeneratorMap.GetInstance().figure_group_right.ClearFigure();
		GeneratorMap.GetInstance().currentColorMap = GeneratorMap.ColorNode.LIME;
        // Only plus is toggled here; pls_rot keeps whatever state PlayAfterFinishAnim or
        // UpdateRotationGUI last gave it.
        if(rotation_cnt <= 0)
            this.plus.gameObject.SetActive(true);
        else
            this.plus.gameObject.SetActive(false);
		UpdateGameScoreGUI();
        GeneratorMap.GetInstance().ShadowMap(false);
	}
	
	//Конец Игрыы - карта заполнена и нет возможности вставить
	public void GameOver ()
	{
		GoogleLiderboardManager.GetInstance().submitScore(best_score);
		SoundController.GetInstance().PlaySingle(SoundController.SingleType.GAMEOVER);
		GoogleAdMobManager.GetInstance().BannerHide();
        // Invoke calls the method by its name string after one second, so renaming
        // IntersistentShowAtWait stops the ad without any compile error.
        Invoke("IntersistentShowAtWait", 1.0f);
        if (isMissingRotate)
        {
            Rotate_panel.PanelHide();
            isMissingRotate = false;
        }
		GameOver_panel.gameObject.SetActive(true);
		GeneratorMap.GetInstance().currentColorMap = GeneratorMap.ColorNode.LIME;
		// The same pair of reserve calls also runs in BackToMenu and MissingRotations;
		// PlayAfterFinishAnim reads the reserve back and restores the map from it.
		SaveManager.GetInstance().SM_setMapReserv(true);
		SaveManager.GetInstance().SM_setFigureReserv(true);
		UpdatePanelScoreGUI();
        // The board stays shaded under the game over panel until RetryBtn_Click unshades it.
        GeneratorMap.GetInstance().ShadowMap(true);
	}

    public void IntersistentShowAtWait()
    {
        GoogleAdMobManager.GetInstance().ShowInterstitialAd();
    }

	//INITIALIATE
	public void BackToMenuAfterFinishAnim ()
	{
		//Запуска анимации
        Menu_panel.gameObject.SetActive(true);
		GeneratorMap.GetInstance().ClearMap(true);
		GeneratorMap.GetInstance().ClearAllFigure();
		GeneratorMap.GetInstance().figure_group_left.ui_color_panel.GetComponent<ArrowAlphaEffect>().ResetToAlpha0();
		GeneratorMap.GetInstance().figure_group_bottom.ui_color_panel.GetComponent<ArrowAlphaEffect>().ResetToAlpha0();
		GeneratorMap.GetInstance().figure_group_right.ui_color_panel.GetComponent<ArrowAlphaEffect>().ResetToAlpha0();
		GeneratorMap.GetInstance().currentColorMap = GeneratorMap.ColorNode.LIME;
		this.UpdateMenuScoreGUI();
		
		Play_panel.alpha_effect_exit.gameObject.SetActive(false);
		Play_panel.alpha_effect_exit.ResetToAlpha0();
	}
	
	//Через кнопку. Для Сохранения карты
	public void BackToMenu ()
	{
		SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);
		GoogleLiderboardManager.GetInstance().submitScore(best_score);
		SaveManager.GetInstance().SM_setMapReserv(true);
		SaveManager.GetInstance().SM_setFigureReserv(true);
		Play_panel.PanelHide();
	}
	
	//INITIALIATE
	public void Play ()
	{
		SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);
		Menu_panel.PanelHide();
        GeneratorMap.GetInstance().ShadowMap(false);
	}

	//INITIALIATE
	public void PlayAfterFinishAnim ()
	{
		//Обнуление текста и очков
		Play_panel.gameObject.SetActive(true);
		Play_panel.alpha_effect.Reset();
        
		GoogleAdMobManager.GetInstance().BannerShow();
        
		//Генерация тсартовых значений.
		GeneratorMap.GetInstance().GenerateMap();
		GeneratorMap.GetInstance().currentColorMap = GeneratorMap.ColorNode.LIME;
		score = 0;

        if(rotation_cnt <= 0){
            this.plus.gameObject.SetActive(true);
            this.pls_rot.gameObject.SetActive(false);
        }
        else
        {
            this.plus.gameObject.SetActive(false);
            this.pls_rot.gameObject.SetActive(true);
        }
        this.UpdateRotationGUI();
		
		//первая проверка
		string map_reserv = SaveManager.GetInstance().SM_getMapReserv();
		string figure_reserv = SaveManager.GetInstance().SM_getFigureReserv();
		if(map_reserv == "0"){
			GeneratorMap.GetInstance().GenerateFigureInGame();
		}else{
			score = SaveManager.GetInstance().SM_getReservScore();
			GeneratorMap.GetInstance().GenerateReservMap(map_reserv);
			GeneratorMap.GetInstance().GenerateReservFigure(figure_reserv);
		}
		UpdateGameScoreGUI();
	}

	public void ShopOpen()
	{
        // Opening the shop from the missing-rotations panel hides that panel but leaves
        // isMissingRotate true, so ShopClose brings the panel back.
        if(this.isMissingRotate)
        {
            Rotate_panel.PanelHide();
            SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);
        }

        // Ghost elements are shown and then hidden again unless the menu is active, so they remain
        // visible only when the shop is opened from the menu.
        Shop_panel.GhostElementShow();
        Shop_panel.gameObject.SetActive(true);
        if(!this.Menu_panel.gameObject.activeSelf)
            Shop_panel.GhostElementHide();

        if(this.Menu_panel.gameObject.activeSelf){
            Menu_panel.PanelButtonHide();
            SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);
        }
        
        GeneratorMap.GetInstance().ShadowMap(true);
	}

	public void ShopClose()
	{
		SoundController.GetInstance().PlaySingle(SoundController.SingleType.MENU_CLICK);

        // When the rotation panel is restored, the board stays shaded behind it; otherwise closing
        // the shop unshades the board.
        if (isMissingRotate){
            Rotate_panel.gameObject.SetActive(true);
        }
        else{
            GeneratorMap.GetInstance().ShadowMap(false);
        }
		
		Shop_panel.PanelHide();
		if(this.Menu_panel.gameObject.activeSelf)
			this.Menu_panel.PanelButtonShow();
	}

	//Покупки в магазине
	public void ShopBuy(int _buyRotation)
	{
		// A purchase starts only if a BuyData entry has exactly this rotation count; for any other
		// count the call does nothing.
		var _p_id = Payments_getIdByRotations(_buyRotation);
		
		if(!string.IsNullOrEmpty(_p_id)){
			GoogleBillingManager.purchase(_p_id);
		}
	}
	
	public void ShopBuySuccess(string _p_id)
	{
		// Unknown IDs map to 0 rotations, so the count and the GUI stay unchanged.
		int _rotations = Payments_getRotationsById(_p_id);
		if(_rotations > 0){
			rotation_cnt += _rotations;
			plus.gameObject.SetActive(false);
			SaveManager.GetInstance().SM_setRotations(rotation_cnt);
			UpdateRotationGUI();
		}
	}

	//Missing Rotations
	public void MissingRotations()
	{
        isMissingRotate = true;
		Rotate_panel.gameObject.SetActive(true);
        SaveManager.GetInstance().SM_setMapReserv(true);
        SaveManager.GetInstance().SM_setFigureReserv(true);
        GeneratorMap.GetInstance().ShadowMap(true);
	}

	public void UpdateGameScoreGUI ()
	{
		// The best score is saved on every refresh, and the score effect plays only when the score
		// is nonzero.
		score_label.text = string.Empty + score;
		best_score_label.text = string.Empty + best_score;
		SaveManager.GetInstance().SM_setBestScore(best_score);
		if(score != 0){
			EffectsScore.instance.ScoreUpdate();
		}
	}

	public void UpdatePanelScoreGUI ()
	{
		gm_score_label.text = string.Empty + score;
		gm_best_score_label.text = string.Empty + best_score;
		SaveManager.GetInstance().SM_setBestScore(best_score);
	}

	public void UpdateMenuScoreGUI ()
	{
		menu_best_score_label.text = string.Empty + best_score;
	}

	public void UpdateRotationGUI()
	{
        // This toggle mirrors the one in PlayAfterFinishAnim: plus is shown only when no rotations
        // are left.
        if (rotation_cnt <= 0)
        {
            this.plus.gameObject.SetActive(true);
            this.pls_rot.gameObject.SetActive(false);
        }
        else
        {
            this.plus.gameObject.SetActive(false);
            this.pls_rot.gameObject.SetActive(true);
        }
		// Counts of 9999 or more hide the number label and show the infinity sign instead.
		if(rotation_cnt < 9999){
			rotate_score_label.text = string.Empty + rotation_cnt;
		}else {
			InfinitySign.gameObject.SetActive(true);
			rotate_score_label.gameObject.SetActive(false);
		}
		SaveManager.GetInstance().SM_setRotations(rotation_cnt);
	}

	//Payments
	public int Payments_getRotationsById(string _p_id)
	{
		// Linear scan returning the rotations of the first entry whose ID matches, or 0 when no
		// entry matches.
		foreach (BuyData _element in listPaymentsId) {
			if(_element.id_Payment == _p_id)
			{
				return _element.bayRotation;
			}
		}
		
		return 0;
	}
	
	public string Payments_getIdByRotations(int rotations)
	{
		foreach (BuyData _element in listPaymentsId) {
			if(_element.bayRotation == rotations)
			{
				return _element.id_Payment;
			}
		}
		
		return string.Empty;
	}
}
