/*
 * Builds the whole scene in code and wires each object and component into the fields of Core,
 * GeneratorMap and the panels. It also records every pressable button with its panel and its
 * action. Execute parses one typed command and turns it into a click, a drag over frames, a tap, a
 * key or a wait, then runs three seconds of frames after any command that ran. Screen reads the
 * panels, labels, board nodes, slots and live effects back as text. Build must come before the
 * first Engine.Run; Screen draws the board only once GeneratorMap has filled mapNodes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the game's scene in code with every field its scripts read, runs
/// frames, and turns commands into touches, keys and button presses. Sprites are blank placeholders.
/// </summary>
public class Scene
{
    /// <summary>
    /// A pressable button as Click sees it: its name, its object, the panel that must be on top for
    /// it to count, and the action run with the typed number.
    /// </summary>
    class Button
    {
        public string name;
        public GameObject obj;
        public GameObject panel;
        public Action<int> click;
    }

    public Core core;
    public GeneratorMap map;
    public FigureGroup left, bottom, right;
    public UnicornAnim unicorn;
    public Camera camera;
    public Menu_Panel menu;
    public Play_Panel play;
    public GameOver_Panel gameOver;
    public Rotation_Panel rotation;
    public Shop_Panel shop;
    public GoogleAdMobManager ads;
    public GameObject boardFrame;
    /// <summary>
    /// Every button made by AddButton, in creation order. Names repeat (shop, plus, banner), so
    /// Click also matches on panel and, for banners, on the image.
    /// </summary>
    readonly List<Button> buttons = new List<Button>();

    static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // Without a parent the object stays a root of the scene.
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// With a hideMethod, the animator gets a "hide" clip built by AddClipEnd from that method and
    /// length. With null it gets no clip, as the Buttons and Ads holders do.
    /// </summary>
    static Animator PanelAnimator(GameObject on, string hideMethod, float length)
    {
        Animator a = on.AddComponent<Animator>();
        if (hideMethod != null) a.AddClipEnd("hide", hideMethod, length);
        return a;
    }

    /// <summary>
    /// The panel's top animator on a grandchild, beside the DeactiveObject that its hide clip calls:
    /// DeactiveObject switches off its grandparent, the panel.
    /// </summary>
    static Animator TopAnimator(MonoBehaviour panel, string hideMethod)
    {
        GameObject top = Obj("Top anim", Obj("Top", panel.transform).transform);
        top.AddComponent<DeactiveObject>();
        // Top animators' hide clips last 0.5 seconds; the panels that animate themselves use 0.3.
        return PanelAnimator(top, hideMethod, 0.5f);
    }

    static ArrowAlphaEffect Fade(string name, Transform parent, float from, float to)
    {
        ArrowAlphaEffect fade = Obj(name, parent, typeof(RectTransform), typeof(Image)).AddComponent<ArrowAlphaEffect>();
        // The alpha curve runs from "from" at time 0 to "to" at time 1. The enter fade goes 1 to
        // 0, while the exit fade and the slots' colour panels go 0 to 1.
        fade.moveCurveA = new AnimationCurve(new Keyframe(0, from), new Keyframe(1, to));
        return fade;
    }

    /// <summary>
    /// panel decides when the button can be pressed, while parent may be a holder under it such as
    /// Buttons. The Image is returned so callers can keep banners and plus icons.
    /// </summary>
    Image AddButton(string name, GameObject panel, Transform parent, Action<int> click)
    {
        GameObject go = Obj(name, parent, typeof(RectTransform), typeof(Image), typeof(ButtonSize));
        buttons.Add(new Button { name = name, obj = go, panel = panel, click = click });
        return go.GetComponent<Image>();
    }

    /// <summary>Builds the scene on a clean engine; its Awake and Start run with the first frame.</summary>
    public static Scene Build()
    {
        Scene s = new Scene();
        s.BuildObjects();
        return s;
    }

    /// <summary>
    /// The order is needed: map must exist before BuildPanels, which hands the slots to it, and the
    /// prefab holder is switched off before the templates go under it.
    /// </summary>
    void BuildObjects()
    {
        camera = Add<Camera>("Main Camera");
        // The tag makes this camera Camera.main, which PreviewScreenUtil reads.
        camera.gameObject.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);

        Transform prefabs = Obj("Prefabs", null).transform;
        // With the holder inactive, the score effect, node and wall explosion templates under it
        // stay inactive in the hierarchy, so their scripts do not run.
        prefabs.gameObject.SetActive(false);

        core = Add<Core>("Core");
        Add<SaveManager>("SaveManager");
        SoundController sound = Add<SoundController>("Sound");
        sound.source = sound.gameObject.AddComponent<AudioSource>();
        // One clip per SingleType name, in enum order, so PlaySingle's index finds its clip.
        // EXPLOSION, the fifth name, gets clip "explosion" at index 4.
        sound.clips = Enum.GetNames(typeof(SoundController.SingleType)).Select(n => new AudioClip(n.ToLowerInvariant())).ToArray();
        ads = Add<GoogleAdMobManager>("Ads");
        Add<GoogleLiderboardManager>("Leaderboard");

        EffectsScore effects = Add<EffectsScore>("Score effects");
        effects.Effects = Obj("Score effect", prefabs);
        effects.Effects.AddComponent<ObjectDestroy>().HowMany = 1;

        BuildMap(prefabs);
        BuildPanels();

        unicorn = Add<UnicornAnim>("Unicorn");
        unicorn.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite("unicorn");
        // The collider is what lets a press at the unicorn's screen point reach its OnMouseDown.
        unicorn.gameObject.AddComponent<BoxCollider2D>();
        // The unicorn starts hidden; RandomUnicorn moves it and switches it on.
        unicorn.gameObject.SetActive(false);
        core.unicorn_class = unicorn;

        int[] packs = { 1, 5, 10, 25, 9999 };
        // Product i gets id pay_(i+1) and bayRotation packs[i]; for example, pay_4 gives 25.
        for (int i = 0; i < packs.Length; i++)
            core.listPaymentsId.Add(new BuyData { bayRotation = packs[i], id_Payment = "pay_" + (i + 1) });
    }

    void BuildMap(Transform prefabs)
    {
        map = Add<GeneratorMap>("Map");
        string[] colours = { "grey", "green", "purple", "yellow", "lime", "red", "blue", "orange" };
        foreach (string c in colours)
        {
            // Fields are found by name through reflection, so GeneratorMap needs
            // color_sprite_<colour> for all eight colours and a _small field for every colour but
            // grey. A missing field makes GetField return null and the SetValue call throw.
            typeof(GeneratorMap).GetField("color_sprite_" + c).SetValue(map, new Sprite(c, 0.5f, 0.5f));
            if (c != "grey") typeof(GeneratorMap).GetField("color_sprite_" + c + "_small").SetValue(map, new Sprite(c + " small", 0.25f, 0.25f));
        }
        map.color_green = new Color(0.3f, 0.8f, 0.3f);
        map.color_purple = new Color(0.6f, 0.3f, 0.8f);
        map.color_yellow = new Color(0.95f, 0.85f, 0.2f);
        map.color_lime = new Color(0.7f, 0.95f, 0.2f);
        map.color_red = new Color(0.9f, 0.2f, 0.2f);
        map.color_blue = new Color(0.2f, 0.4f, 0.9f);
        map.color_orange = new Color(0.95f, 0.55f, 0.1f);

        GameObject node = Obj("Node", prefabs);
        node.layer = 8;
        node.AddComponent<SpriteRenderer>();
        Animator nodeAnim = node.AddComponent<Animator>();
        node.AddComponent<BoxCollider2D>().size = new Vector2(0.519f, 0.519f);
        ShadowNode shadow = node.AddComponent<ShadowNode>();
        // Each name is both the child's name suffix and the ShadowNode field that receives its
        // renderer. All ten renderers start disabled.
        foreach (string side in new[] { "bottom_center", "right_center", "left_center", "top_center", "in_top_right_angle",
                                        "in_bottom_left_angle", "top_left_angle", "top_right_angle", "right_top_angle", "bottom_right_angle" })
        {
            SpriteRenderer r = Obj("shadow " + side, node.transform).AddComponent<SpriteRenderer>();
            r.sprite = new Sprite("shadow " + side);
            r.enabled = false;
            typeof(ShadowNode).GetField(side).SetValue(shadow, r);
        }
        node.AddComponent<NodeElement>().anim = nodeAnim;
        map.node_instance = node;
        map.effect_wall_expl = Obj("Wall explosion", prefabs);
        map.effect_wall_expl.AddComponent<ObjectDestroy>().HowMany = 0.5f;

        boardFrame = Obj("Board frame", null);
        // At z 1 the frame lies farther from the camera than the pieces at z 0 and the unicorn at
        // z -1.
        boardFrame.transform.position = new Vector3(0, 0.33f, 1);
        boardFrame.AddComponent<SpriteRenderer>().sprite = new Sprite("board frame", 5.4f, 5.4f);
        boardFrame.AddComponent<XScaleModifayer>().XMaxSize = 96;
    }

    /// <summary>
    /// A slot rests at hidePosition (y -7.5) and has initPosition at y -3.6 in the same column.
    /// Nine inactive element children form its buffer, and its colour panel, a 0-to-1 fade under
    /// the play panel, starts off.
    /// </summary>
    FigureGroup Slot(string name, float x, Transform panel)
    {
        FigureGroup g = Obj("Figure " + name, null, typeof(BoxCollider2D)).AddComponent<FigureGroup>();
        g.initPosition = new Vector3(x, -3.6f, 0);
        g.hidePosition = new Vector3(x, -7.5f, 0);
        g.transform.position = g.hidePosition;
        for (int i = 0; i < 9; i++)
        {
            GameObject el = Obj("element " + i, g.transform, typeof(SpriteRenderer), typeof(Animator));
            el.SetActive(false);
            g.listBufferElements.Add(el.transform);
        }
        g.ui_color_panel = Fade("Colour panel " + name, panel, 0, 1).GetComponent<Image>();
        g.ui_color_panel.gameObject.SetActive(false);
        return g;
    }

    Text Label(string name, Transform parent)
    {
        return Obj(name, parent, typeof(RectTransform)).AddComponent<Text>();
    }

    /// <summary>
    /// Each panel goes into Core's field for it. Every panel but the menu is switched off at the
    /// end of its block, so the menu is the top panel at start.
    /// </summary>
    void BuildPanels()
    {
        menu = Add<Menu_Panel>("Menu panel");
        core.Menu_panel = menu;
        menu.anim_top_panel = TopAnimator(menu, "AnimFinishForMenu_to_play");
        core.menu_best_score_label = Label("Best", menu.anim_top_panel.transform);
        GameObject menuButtons = Obj("Buttons", menu.transform);
        // The button and ad holders get animators with no hide clip.
        menu.anim_buttons = PanelAnimator(menuButtons, null, 0);
        GameObject menuAds = Obj("Ads", menu.transform);
        menu.anim_ads_buttons = PanelAnimator(menuAds, null, 0);
        AddButton("play", menu.gameObject, menuButtons.transform, n => core.Play());
        AddButton("shop", menu.gameObject, menuButtons.transform, n => core.ShopOpen());
        AddButton("noads", menu.gameObject, menuButtons.transform, n => core.RemoveAd_btn());
        AddButton("rating", menu.gameObject, menuButtons.transform, n => core.Rating_btn());
        AddButton("like", menu.gameObject, menuButtons.transform, n => core.Like_btn());
        AddButton("more", menu.gameObject, menuButtons.transform, n => core.MoreGame_btn());
        AddButton("share", menu.gameObject, menuButtons.transform, n => core.SocialShare());
        // The three banners share one name; Click picks the one by Image, and the typed 1 to 3
        // reaches ClickToAds as 0 to 2.
        menu.banner_1 = AddButton("banner", menu.gameObject, menuAds.transform, n => menu.ClickToAds(n - 1));
        menu.banner_2 = AddButton("banner", menu.gameObject, menuAds.transform, n => menu.ClickToAds(n - 1));
        menu.banner_3 = AddButton("banner", menu.gameObject, menuAds.transform, n => menu.ClickToAds(n - 1));
        for (int i = 1; i <= 5; i++)
            menu.listUrlsBuffer.Add(new AdsBanners { url = "https://example.com/game-" + i, name_img = new Sprite("game " + i) });

        // Play: the exit fade covers the panel while it hides.
        play = Add<Play_Panel>("Play panel");
        core.Play_panel = play;
        play.anim_top_panel = TopAnimator(play, "AnimFinishForPlay_to_menu");
        Transform playTop = play.anim_top_panel.transform;
        core.score_label = Label("Score", playTop);
        core.best_score_label = Label("Best", playTop);
        core.rotate_score_label = Label("Rotations", playTop);
        core.InfinitySign = Obj("Infinity sign", playTop, typeof(RectTransform)).AddComponent<Image>();
        // Hidden at start; while it is shown, Screen prints ∞ for the rotations.
        core.InfinitySign.gameObject.SetActive(false);
        GameObject playButtons = Obj("Buttons", play.transform);
        play.anim_buttons = PanelAnimator(playButtons, null, 0);
        AddButton("rotate", play.gameObject, playButtons.transform, n => map.RotateFigure());
        AddButton("menu", play.gameObject, playButtons.transform, n => core.BackToMenu());
        // Both plus buttons open the shop under one name, so Click takes the first active one,
        // core.plus before pls_rot.
        core.plus = AddButton("plus", play.gameObject, playButtons.transform, n => core.ShopOpen());
        core.pls_rot = AddButton("plus", play.gameObject, playButtons.transform, n => core.ShopOpen());
        play.alpha_effect = Fade("Enter fade", play.transform, 1, 0);
        play.alpha_effect_exit = Fade("Exit fade", play.transform, 0, 1);
        // Only the enter fade starts active; the exit fade waits switched off.
        play.alpha_effect_exit.gameObject.SetActive(false);
        left = Slot("left", -1.7f, play.transform);
        bottom = Slot("bottom", 0, play.transform);
        right = Slot("right", 1.7f, play.transform);
        map.figure_group_left = left;
        map.figure_group_bottom = bottom;
        map.figure_group_right = right;
        play.gameObject.SetActive(false);

        gameOver = Add<GameOver_Panel>("Game over panel");
        core.GameOver_panel = gameOver;
        // Game over, rotation and shop animate the panel object itself, so their hide clip calls
        // the panel's own HideAnimationFinish.
        gameOver.anim_top_panel = PanelAnimator(gameOver.gameObject, "HideAnimationFinish", 0.3f);
        core.gm_score_label = Label("Score", gameOver.transform);
        core.gm_best_score_label = Label("Best", gameOver.transform);
        AddButton("retry", gameOver.gameObject, gameOver.transform, n => core.RetryBtn_Click());
        gameOver.gameObject.SetActive(false);

        rotation = Add<Rotation_Panel>("Rotation panel");
        core.Rotate_panel = rotation;
        rotation.anim_top_panel = PanelAnimator(rotation.gameObject, "HideAnimationFinish", 0.3f);
        AddButton("shop", rotation.gameObject, rotation.transform, n => core.ShopOpen());
        AddButton("end", rotation.gameObject, rotation.transform, n => core.GameOver());
        rotation.gameObject.SetActive(false);

        shop = Add<Shop_Panel>("Shop panel");
        core.Shop_panel = shop;
        shop.anim_top_panel = PanelAnimator(shop.gameObject, "HideAnimationFinish", 0.3f);
        for (int i = 1; i <= 2; i++)
            shop.ghost_elements.Add(Obj("Ghost element " + i, shop.transform, typeof(RectTransform), typeof(Image)));
        AddButton("close", shop.gameObject, shop.transform, n => core.ShopClose());
        // The typed number goes to ShopBuy unchanged.
        AddButton("buy", shop.gameObject, shop.transform, n => core.ShopBuy(n));
        shop.gameObject.SetActive(false);
    }

    // ---- what the player does ----

    /// <summary>The panel on top, whose buttons can be pressed: shop, rotation, game over, play, menu.</summary>
    GameObject TopPanel()
    {
        // The list is the stacking order: the first active panel wins. With play and shop both
        // active, only shop's buttons count.
        foreach (MonoBehaviour p in new MonoBehaviour[] { shop, rotation, gameOver, play, menu })
            if (p.gameObject.activeSelf) return p.gameObject;
        return null;
    }

    /// <summary>Presses the button: pointer down and up on it, then the method its onClick names.</summary>
    public string Click(string name, int arg)
    {
        GameObject top = TopPanel();
        // The button must be active in the hierarchy and sit on the top panel. A banner must also
        // match the Image picked by the number, so "banner 4" matches none.
        Button b = buttons.FirstOrDefault(x => x.name == name && x.panel == top && x.obj.activeInHierarchy
                                               && (name != "banner" || x.obj.GetComponent<Image>() == Banner(arg)));
        if (b == null) return "no button '" + name + "' on screen";
        // Pointer down and up reach any handler on the button before the click runs.
        b.obj.GetComponent<IPointerDownHandler>()?.OnPointerDown(new PointerEventData());
        b.obj.GetComponent<IPointerUpHandler>()?.OnPointerUp(new PointerEventData());
        // With no number typed, arg is 0.
        b.click(arg);
        return null;
    }

    Image Banner(int n)
    {
        return n == 1 ? menu.banner_1 : n == 2 ? menu.banner_2 : n == 3 ? menu.banner_3 : null;
    }

    public FigureGroup SlotByName(string name)
    {
        return name == "left" ? left : name == "bottom" ? bottom : name == "right" ? right : null;
    }

    /// <summary>
    /// Presses on the piece, moves the pointer over frames until the lifted piece (drawn one unit above
    /// the pointer) is over cell (x, y), and releases.
    /// </summary>
    public string Drag(string slot, int x, int y)
    {
        FigureGroup g = SlotByName(slot);
        // Columns and rows outside 0 to 9 are refused before mapNodes is indexed.
        if (g == null || x < 0 || x > 9 || y < 0 || y > 9) return "drag takes left, bottom or right, then a column and a row from 0 to 9";
        // A null node means the board has not been made yet.
        if (map.mapNodes[x, y] == null) return "no board on screen";
        Vector3 from = camera.WorldToScreenPoint(g.transform.position);
        // The target is one unit below the cell because the lifted piece is drawn one unit above
        // the pointer. For a cell at world (0.5, 1.0), the pointer ends at (0.5, 0.0), taken to
        // screen pixels.
        Vector3 to = camera.WorldToScreenPoint(map.mapNodes[x, y].transform.position - new Vector3(0, 1, 0));
        Engine.PointerDown(from);
        Engine.Frame();
        // The i-th move goes i/10 of the way, so the tenth lands exactly on the target. Each move
        // gets its own frame.
        for (int i = 1; i <= 10; i++)
        {
            Engine.PointerMove(Vector3.Lerp(from, to, i / 10f));
            Engine.Frame();
        }
        // The release gets no frame here; Execute's three seconds follow it.
        Engine.PointerUp();
        return null;
    }

    public string TapUnicorn()
    {
        if (!unicorn.gameObject.activeInHierarchy) return "the unicorn is not on screen";
        Engine.PointerDown(camera.WorldToScreenPoint(unicorn.transform.position));
        // One frame between press and release lets the engine see the press on the collider.
        Engine.Frame();
        Engine.PointerUp();
        return null;
    }

    /// <summary>
    /// Runs one command; null when it ran, else what was wrong with it (and nothing changed). After a
    /// command that ran, three seconds of frames follow.
    /// </summary>
    public string Execute(string line)
    {
        // Empty entries are dropped, so repeated spaces between words do no harm.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "type a command";
        string error;
        // n stays 0 when click has no number.
        int n = 0;
        float seconds = 0;
        switch (w[0])
        {
            case "click":
                // A button name is needed, and a third word, if given, must be an integer.
                if (w.Length < 2 || (w.Length > 2 && !int.TryParse(w[2], out n))) return "click takes a button name and maybe a number";
                // buy and banner need their number, so "click buy" alone is refused.
                if ((w[1] == "buy" || w[1] == "banner") && w.Length != 3) return w[1] + " takes a number";
                error = Click(w[1], n);
                break;
            case "drag":
                if (w.Length != 4 || !int.TryParse(w[2], out int x) || !int.TryParse(w[3], out int y)) return "drag takes a slot, a column and a row";
                error = Drag(w[1], x, y);
                break;
            case "tap":
                error = w.Length == 2 && w[1] == "unicorn" ? TapUnicorn() : "only 'tap unicorn' is known";
                break;
            case "key":
                if (w.Length != 2 || w[1] != "back") return "only 'key back' is known";
                // The back key is sent as Escape.
                Engine.KeyDown(KeyCode.Escape);
                error = null;
                break;
            case "wait":
                // The invariant culture makes "0.5" parse in any locale; negative waits are
                // refused.
                if (w.Length != 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                    return "wait takes a number of seconds";
                Engine.Run(seconds);
                error = null;
                break;
            case "show":
                // show runs no frames, so the screen is printed as it already is.
                return null;
            default:
                return "unknown command '" + w[0] + "'";
        }
        // Frames run only after a command that ran, so an error leaves the game unchanged. "wait
        // 2" therefore advances five seconds in all.
        if (error == null) Engine.Run(3);
        return error;
    }

    // ---- what the screen shows ----

    public static char CellChar(GeneratorMap.ColorNode c)
    {
        // NONE gives '.', GREY gives '#', and any other value gives its name's first letter in
        // lower case; a value named RED would give 'r'.
        return c == GeneratorMap.ColorNode.NONE ? '.' : c == GeneratorMap.ColorNode.GREY ? '#' : char.ToLowerInvariant(c.ToString()[0]);
    }

    public string BoardRow(int y)
    {
        StringBuilder row = new StringBuilder();
        // Columns run 0 to 9 from left to right, matching the header Screen prints.
        for (int x = 0; x < 10; x++) row.Append(CellChar(map.mapNodes[x, y].colorNode));
        return row.ToString();
    }

    public string Screen()
    {
        StringBuilder s = new StringBuilder();
        // Every active panel is listed, in this order, unlike TopPanel, which finds only the
        // first.
        var open = new[] { ("menu", (MonoBehaviour)menu), ("play", play), ("game over", gameOver), ("rotation", rotation), ("shop", shop) }
            .Where(p => p.Item2.gameObject.activeSelf).Select(p => p.Item1);
        s.AppendLine("panels: " + string.Join(", ", open));
        if (menu.gameObject.activeSelf) s.AppendLine("menu best " + core.menu_best_score_label.text);
        if (shop.gameObject.activeSelf && shop.ghost_elements[0].activeSelf) s.AppendLine("shop ghost elements shown");
        if (play.gameObject.activeSelf)
        {
            // The rotations label is replaced by ∞ while the infinity sign is shown.
            string rotations = core.InfinitySign.gameObject.activeSelf ? "∞" : core.rotate_score_label.text;
            s.AppendLine("score " + core.score_label.text + "   best " + core.best_score_label.text + "   rotations " + rotations);
            // The board is drawn only once node (0, 0) exists.
            if (map.mapNodes[0, 0] != null)
            {
                s.AppendLine("   0123456789");
                // Rows run from 9 down to 0, so row 9 prints on top, each after its number.
                for (int y = 9; y >= 0; y--) s.AppendLine(" " + y + " " + BoardRow(y));
                // Dimming is judged from one renderer: the top_center shadow of cell (0, 0) with
                // alpha below 1.
                if (map.mapNodes[0, 0].GetComponent<ShadowNode>().top_center.color.a < 1) s.AppendLine("board dimmed");
            }
            s.AppendLine(string.Join("   ", new[] { ("left", left), ("bottom", bottom), ("right", right) }.Select(p =>
                p.Item1 + ": " + (p.Item2.current == FigureGroup.FigureForm.NONE ? "-" : p.Item2.current + " " + p.Item2.currentColorNode.ToString().ToLowerInvariant()))));
        }
        if (gameOver.gameObject.activeSelf) s.AppendLine("game over: score " + core.gm_score_label.text + "   best " + core.gm_best_score_label.text);
        // Live effects are grouped by object name with "(Clone)" removed, so two copies of the
        // score effect print "Score effect x2".
        var effects = UnityEngine.Object.FindObjectsOfType<ObjectDestroy>().GroupBy(e => e.name).Select(g => g.Key.Replace("(Clone)", "") + " x" + g.Count());
        if (effects.Any()) s.AppendLine("effects: " + string.Join(", ", effects));
        // The Vector2 cast drops z and prints only x and y.
        if (unicorn.gameObject.activeSelf) s.AppendLine("unicorn at " + (Vector2)unicorn.transform.position);
        // banner1 is null until the ad manager has made a banner.
        if (ads.banner1 != null && ads.banner1.IsOnScreen) s.AppendLine("ad banner on screen");
        return s.ToString();
    }
}
