// The example's scene: built in code as the engine's scene file would hold it, with every serialized field wired and
// the data set before loading. Art is blank placeholders.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Scene.Build must run before the engine loads. It creates every root, sets serialized fields
/// directly or through Wire, and names objects so Commands.Find paths reach them.
/// </summary>
public static class Scene
{
    /// <summary>
    /// One player holder plus fifteen bots, named Bot1 to Bot15.
    /// </summary>
    public const int UnitCount = 16;
    /// <summary>
    /// Each collectible is created here and placed in the arena by CollectiblePool.Start.
    /// </summary>
    public const int CollectibleCount = 150;

    /// <summary>
    /// With ui true the object is created with a RectTransform, which is what makes
    /// Commands.OnScreen test its position. The active flag is applied after parenting, so objects
    /// can start inactive.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool ui = false, bool active = true)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Always creates a UI object, then adds the one component asked for.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component =>
        Make(name, parent, true, active).AddComponent<T>();

    static TextMeshProUGUI Label(string name, Transform parent, string text = "")
    {
        var label = Add<TextMeshProUGUI>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Adds an Image as the button's graphic. When text is given, a child label named "Text" is
    /// added, so its path is e.g. MenuScreen/PlayButton/Text.
    /// </summary>
    static Button MakeButton(string name, Transform parent, string text = null, bool active = true)
    {
        var button = Add<Button>(name, parent, active);
        button.gameObject.AddComponent<Image>();
        if (text != null) Label("Text", button.transform, text);
        return button;
    }

    static Slider MakeSlider(string name, Transform parent) => Add<Slider>(name, parent);

    /// <summary>
    /// A sprite covering a fresh size by size texture with a centred pivot.
    /// </summary>
    static Sprite Blank(int size = 64) => Sprite.Create(new Texture2D(size, size), new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f));

    /// <summary>
    /// Sets a field by name through Engine.Set. This is how the private serialized m_ fields get
    /// their references.
    /// </summary>
    static void Wire(object target, string field, object value) => Engine.Set(target, field, value);

    static Vector3 At(float x, float y) => new Vector3(x, y, 0);

    public static void Build()
    {
        // Matches the CanvasScaler reference resolution set below. Commands.OnScreen bounds UI
        // positions by these two values.
        Screen.width = 1920;
        Screen.height = 1080;

        // The root holding the shared tuning values read through Values.Instance.
        Make("Values", null).AddComponent<Values>();

        // Units: child 0 the player's holder, then the bots
        var gameManagerObject = Make("GameManager", null);
        var gameManager = gameManagerObject.AddComponent<GameManager>();
        var units = Make("Units", gameManagerObject.transform);
        PlayerUnit player = null;
        // With 16 units: i = 0 makes PlayerHolder with a PlayerUnit, and i = 1..15 make
        // Bot1..Bot15 with a plain Unit.
        for (int i = 0; i < UnitCount; i++)
        {
            var holder = Make(i == 0 ? "PlayerHolder" : "Bot" + i, units.transform);
            var body = Make("Unit", holder.transform);
            body.layer = GameLayers.Unit.Value;
            // The assignment inside the conditional keeps the player reference for the camera, the
            // GameManager and the game screen.
            Unit unit = i == 0 ? player = body.AddComponent<PlayerUnit>() : body.AddComponent<Unit>();
            var collider = body.AddComponent<CircleCollider2D>();
            Wire(unit, "m_CircleCollider", collider);
            Wire(unit, "m_Rigidbody", body.AddComponent<Rigidbody2D>());
            Wire(unit, "m_Skin", Make("Skin", body.transform).AddComponent<SpriteRenderer>());
            Wire(unit, "m_Outline", Make("Outline", body.transform).AddComponent<SpriteRenderer>());
            var nameText = Make("Name", body.transform);
            nameText.AddComponent<MeshRenderer>();
            Wire(unit, "m_NameText", nameText.AddComponent<TextMesh>());
            // The boost ring sits on the body and starts inactive. The area ring sits on the
            // holder and starts active.
            Wire(unit, "m_CircularMesh", Ring("Boost", body.transform, false));
            Wire(unit, "m_Area", Ring("Area", holder.transform, true));
        }

        var skinStore = Make("SkinStore", null).AddComponent<SkinStore>();
        // The skin list must exist before the skin items below, which read names from
        // skinStore.Skins[5..10].
        skinStore.Skins = Skins();
        gameManager.SkinStore = skinStore;
        Wire(gameManager, "m_UnitContainer", units.transform);
        // The same PlayerUnit that sits at child 0 of Units.
        Wire(gameManager, "m_PlayerUnit", player);

        var cameraObject = Make("Main Camera", null);
        // The camera sits at z = -10, matching the follow offset. Its orthographic size 8 equals
        // Values.InitialCameraSize.
        cameraObject.transform.position = At(0, 0) + new Vector3(0, 0, -10);
        cameraObject.AddComponent<Camera>().orthographicSize = 8;
        var camera = cameraObject.AddComponent<FollowingCamera>();
        camera.player = player.gameObject;
        camera.offset = new Vector3(0, 0, -10);
        camera.follow_x = camera.follow_y = true;

        var poolObject = Make("Collectibles", null);
        var pool = poolObject.AddComponent<CollectiblePool>();
        var collectibles = new Collectible[CollectibleCount];
        for (int i = 0; i < CollectibleCount; i++)
        {
            var go = Make("Collectible" + i, poolObject.transform);
            go.layer = GameLayers.Collectible.Value;
            // Collectibles are scaled to 0.4, given a random colour and a trigger collider.
            // CollectiblePool.ReturnCollectible later resets alpha and position.
            go.transform.localScale = Vector3.one * 0.4f;
            var sprite = go.AddComponent<SpriteRenderer>();
            sprite.color = new Color(Random.value, Random.value, Random.value);
            go.AddComponent<CircleCollider2D>().isTrigger = true;
            collectibles[i] = go.AddComponent<Collectible>();
            collectibles[i].CSprite = sprite;
        }
        // The pool gets all 150, in creation order.
        Wire(pool, "m_Collectibles", collectibles);

        // Screens, all inactive at start
        var controllerObject = Make("UIScreenController", null, true);
        var controller = controllerObject.AddComponent<UIScreenController>();
        var scaler = controllerObject.AddComponent<CanvasScaler>();
        scaler.referenceResolution = new Vector2(1920, 1080);

        // Each screen is an inactive root whose GameObject is handed to the controller.
        var first = Add<FirstScreen>("FirstScreen", null, false);
        first.playButton = MakeButton("PlayButton", first.transform, "Play");
        controller.firstScreen = first.gameObject;

        var menu = Add<MenuScreen>("MenuScreen", null, false);
        var m = menu.transform;
        // Commands.Click refuses any menu button while this group is not interactable.
        menu.canvasGroup = menu.gameObject.AddComponent<CanvasGroup>();
        menu.nameInput = Add<InputField>("NameInput", m);
        menu.playButton = MakeButton("PlayButton", m, "Play");
        menu.leaderboardButton = MakeButton("LeaderboardButton", m, "Leaderboard");
        menu.skinsButton = MakeButton("SkinsButton", m, "Skins");
        menu.tutorialButton = MakeButton("TutorialButton", m, "Tutorial");
        menu.controllerToggleButton = MakeButton("ControllerToggle", m);
        // The toggle button was made without text, so its "Text" label is made here and kept for
        // the menu to set.
        menu.controllerToggleText = Label("Text", menu.controllerToggleButton.transform);
        menu.bestScoreText = Label("BestScore", m);
        menu.bestKillText = Label("BestKill", m);
        menu.bestLevelText = Label("BestLevel", m);
        menu.notSoDirty = Make("NotSoDirty", m, true).transform;
        menu.notDirty = Make("NotDirty", m, true).transform;
        // These three buttons are kept in locals and given to Utils near the end of Build.
        var shareButton = MakeButton("ShareButton", m, "Share");
        var facebookButton = MakeButton("FacebookButton", m, "Facebook");
        var twitterButton = MakeButton("TwitterButton", m, "Twitter");
        // Starts inactive and is given to RatePopup as rateButtonAtMenu.
        var rateButtonAtMenu = MakeButton("RateButton", m, "Rate", false);
        var crossPromotion = Add<CrossPromotionButton>("CrossPromotion", m);
        crossPromotion.button = MakeButton("Button", crossPromotion.transform);
        // Placed at (-220, 400) at a size of 200 by 200.
        crossPromotion.button.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
        crossPromotion.button.GetComponent<RectTransform>().anchoredPosition = new Vector2(-220, 400);
        crossPromotion.appIcon = Add<Image>("Icon", crossPromotion.button.transform);
        crossPromotion.appName = Add<Text>("AppName", crossPromotion.button.transform);
        controller.menuScreen = menu.gameObject;

        var game = Add<GameScreen>("GameScreen", null, false);
        var g = game.transform;
        // The same PlayerUnit the GameManager holds.
        game.PlayerUnit = player;
        game.takeScreenshot = MakeButton("ScreenshotButton", g, "Screenshot");
        game.takeScreenshot.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200, 900);
        Wire(game, "m_Slider", MakeSlider("BoostBar", g));
        var boost = Add<BoostButton>("BoostButton", g);
        // The BoostButton is placed at local (1700, 250) and is also wired into the player's
        // private m_BoostButton.
        boost.transform.localPosition = At(1700, 250);
        game.boostButton = boost.gameObject;
        Wire(player, "m_BoostButton", boost);
        Wire(player, "m_LevelUpAnimator", Add<Animator>("LevelUp", g));
        // The countdown area starts inactive, with its text label inside it.
        game.CountDownArea = Make("CountDown", g, true, false);
        game.countDownText = Label("Text", game.CountDownArea.transform);
        var experience = Add<ExperianceBar>("ExperienceBar", g);
        Wire(experience, "m_SliderBar", MakeSlider("Bar", experience.transform));
        Wire(experience, "m_InfoText", Label("Info", experience.transform));
        var board = Add<ScoreBoard>("ScoreBoard", g);
        // Five rows, Row1..Row5, each holding a Name Text plus Level and Mass labels. Index i of
        // each array is row i + 1.
        board.Names = new Text[5];
        board.Levels = new TextMeshProUGUI[5];
        board.Masses = new TextMeshProUGUI[5];
        for (int i = 0; i < 5; i++)
        {
            var row = Make("Row" + (i + 1), board.transform, true);
            board.Names[i] = Add<Text>("Name", row.transform);
            board.Levels[i] = Label("Level", row.transform);
            board.Masses[i] = Label("Mass", row.transform);
        }
        board.pLevel = Label("PlayerLevel", board.transform);
        board.pScore = Label("PlayerScore", board.transform);
        board.pKill = Label("PlayerKills", board.transform);
        gameManager.ScoreBoard = board;

        // static joystick: the background stays; dynamic: it jumps to where a touch begins on the field
        var staticPad = Add<Image>("StaticController", g, false);
        staticPad.transform.localPosition = At(250, 250);
        staticPad.rectTransform.sizeDelta = new Vector2(200, 200);
        var staticStick = Add<AnalogController>("Stick", staticPad.transform);
        Wire(staticStick, "jsBackground", staticPad);
        Wire(staticStick, "analogstick", staticStick.gameObject.AddComponent<Image>());
        game.staticController = staticPad.gameObject;

        var dynamicController = Make("DynamicController", g, true, false);
        var field = Add<AnalogField>("Field", dynamicController.transform);
        field.GetComponent<RectTransform>().sizeDelta = new Vector2(960, 640);
        var dynamicPad = Add<Image>("Joystick", dynamicController.transform);
        // Starts at local (10000, 10000), far outside the 1920 by 1080 screen, so Commands treats
        // the joystick as off screen there.
        dynamicPad.transform.localPosition = At(10000, 10000);
        dynamicPad.rectTransform.sizeDelta = new Vector2(200, 200);
        var dynamicStick = Add<DynamicAnalogController>("Stick", dynamicPad.transform);
        Wire(dynamicStick, "jsBackground", dynamicPad);
        Wire(dynamicStick, "analogstick", dynamicStick.gameObject.AddComponent<Image>());
        // The field drives the dynamic stick; both sit under the inactive DynamicController root.
        field.analogController = dynamicStick;
        game.dynamicController = dynamicController;
        controller.gameScreen = game.gameObject;

        // One inactive root serves as the dead screen and as GameManager's death animator, with
        // its Message label.
        var die = Add<Animator>("DieAnimation", null, false);
        gameManager.DieAnim = die;
        gameManager.DieMessageLabel = Label("Message", die.transform);
        controller.deadScreen = die.gameObject;

        var revive = Add<ReviveScreen>("ReviveScreen", null, false);
        revive.PanelAnim = revive.gameObject.AddComponent<Animator>();
        revive.MessageText = Label("Message", revive.transform);
        revive.WatchButton = MakeButton("WatchButton", revive.transform, "Watch");
        // A CanvasGroup on the watch button, so the button's own group can block Commands.Click.
        revive.WatchButtonRenderer = revive.WatchButton.gameObject.AddComponent<CanvasGroup>();
        revive.CloseButton = MakeButton("CloseButton", revive.transform);
        revive.CloseButtonText = Label("Text", revive.CloseButton.transform);
        revive.WaitText = Label("Wait", revive.transform);
        // The OfferExpired label's GameObject is what ReviveScreen receives.
        revive.OfferExpiredText = Label("OfferExpired", revive.transform, "Offer expired").gameObject;
        controller.reviveScreen = revive.gameObject;

        var offer = Add<StartOfferScreen>("StartOfferScreen", null, false);
        offer.PanelAnim = offer.gameObject.AddComponent<Animator>();
        offer.WatchButton = MakeButton("WatchButton", offer.transform, "Start bigger");
        offer.CloseButton = MakeButton("CloseButton", offer.transform, "Close");
        offer.LevelText = Label("Level", offer.transform);
        offer.PercentageText = Label("Percentage", offer.transform);
        controller.startOfferScreen = offer.gameObject;

        var skins = Add<SkinsScreen>("SkinsScreen", null, false);
        skins.playButton = MakeButton("PlayButton", skins.transform, "Play");
        skins.closeButton = MakeButton("CloseButton", skins.transform, "Close");
        var items = Make("Items", skins.transform, true);
        var itemList = new List<SkinItem>();
        // itemIndex comes from list order and skinIndex from the skin list. Color is item 0 for
        // skin 0, Multiple is item 1 for skin 1, and the loops below add items 2..7.
        var color = Item<ColorSkinItem>("Color", items.transform, SkinType.Color, 0, itemList);
        color.nextButton = MakeButton("Next", color.transform, ">");
        color.prevButton = MakeButton("Prev", color.transform, "<");
        var multiple = Item<MultipleSkinItem>("Multiple", items.transform, SkinType.Multiple, 1, itemList);
        // The multiple item covers skins 1 to 4: Stripes, Dots, Stars and Waves.
        multiple.startSkinIndex = 1;
        multiple.endSkinIndex = 4;
        multiple.nextButton = MakeButton("Next", multiple.transform, ">");
        multiple.prevButton = MakeButton("Prev", multiple.transform, "<");
        // Skins 5..8 are the Condition skins (Hunter, Veteran, Survivor, Reaper), and each item is
        // named after its skin.
        for (int i = 5; i <= 8; i++)
        {
            var condition = Item<ConditionSkinItem>(skinStore.Skins[i].name, items.transform, SkinType.Condition, i, itemList);
            // The condition area and the mobile-only area start inactive, each with its own
            // children.
            condition.conditionArea = Make("Condition", condition.transform, true, false);
            condition.conditionText = Label("Text", condition.conditionArea.transform);
            condition.conditionRemaining = Label("Remaining", condition.conditionArea.transform);
            condition.onlyInMobile = Make("OnlyInMobile", condition.transform, true, false);
            condition.googlePlayButton = MakeButton("GooglePlay", condition.onlyInMobile.transform);
            condition.appStoreButton = MakeButton("AppStore", condition.onlyInMobile.transform);
        }
        var shareable = new ShareableSkinItem[2];
        for (int i = 0; i < 2; i++)
        {
            // shareable[0] is skin 9, Facebook, and shareable[1] is skin 10, Twitter, as Utils
            // expects.
            shareable[i] = Item<ShareableSkinItem>(skinStore.Skins[9 + i].name, items.transform, SkinType.Shareable, 9 + i, itemList);
            shareable[i].openButton = MakeButton("OpenButton", shareable[i].transform, "Open");
        }
        controller.skinsScreen = skins.gameObject;

        var congrats = Add<CongratsScreen>("CongratsScreen", null, false);
        congrats.panel = Make("Panel", congrats.transform, true);
        congrats.skinImage = Add<RawImage>("SkinImage", congrats.transform);
        congrats.skinOutlineImage = Add<Image>("SkinOutline", congrats.transform);
        congrats.closeButton = MakeButton("CloseButton", congrats.transform, "Continue");
        congrats.fbButton = MakeButton("FacebookButton", congrats.transform, "Facebook");
        congrats.twButton = MakeButton("TwitterButton", congrats.transform, "Twitter");
        controller.congratsScreen = congrats.gameObject;

        var tutorial = Add<TutorialScreen>("TutorialScreen", null, false);
        tutorial.TutorialVideo = tutorial.gameObject.AddComponent<VideoPlayer>();
        tutorial.TutorialDuration = MakeSlider("Progress", tutorial.transform);
        tutorial.CloseButton = MakeButton("CloseButton", tutorial.transform);
        tutorial.CloseButtonText = Label("Text", tutorial.CloseButton.transform);
        controller.tutorialScreen = tutorial.gameObject;

        var screenshot = Add<ShareScreenshotScreen>("ScreenshotScreen", null, false);
        screenshot.ssImage = Add<RawImage>("Image", screenshot.transform);
        // 480 by 270 is a quarter of the 1920 by 1080 screen in each dimension.
        screenshot.ssImage.rectTransform.sizeDelta = new Vector2(480, 270);
        screenshot.tweetButton = MakeButton("TweetButton", screenshot.transform, "Tweet");
        screenshot.closeButton = MakeButton("CloseButton", screenshot.transform, "Close");
        controller.screenshotScreen = screenshot.gameObject;

        // The always-active managers
        var ads = Make("AdManager", null).AddComponent<AdManager>();
        // The ad timings go into private serialized fields by name.
        Wire(ads, "interstitialWaitTime", 30f);
        Wire(ads, "interstitialMinPlayTime", 20f);
        Wire(ads, "interstitialAdWaitIntervals", new[] { 5f, 10f, 20f });
        Wire(ads, "rewardedAdWaitIntervals", new[] { 3f, 10f, 20f });
        Wire(ads, "rewardedAdShowGaps", new[] { 1, 2 });
        Wire(ads, "showBannerWaitInterval", 5f);

        Make("SocialPlatformsManager", null).AddComponent<SocialPlatformsManager>();

        var utils = Make("Utils", null).AddComponent<Utils>();
        utils.shareButton = shareButton;
        utils.facebookButton = facebookButton;
        utils.twitterButton = twitterButton;
        utils.fbItem = shareable[0];
        utils.twItem = shareable[1];

        Make("CrossPromotionHandler", null).AddComponent<CrossPromotionHandler>();
        Make("FacebookAnalytic", null).AddComponent<FacebookAnalytic>();
        Make("NotificationHandler", null).AddComponent<NotificationHandler>();

        var collection = Make("SkinCollection", null).AddComponent<SkinCollection>();
        // The collection's container is the Items object that holds every skin item built above.
        collection.skinContainer = items.transform;

        var capture = Make("CaptureScreenshot", null).AddComponent<CaptureScreenshot>();
        // Gets the shared CanvasScaler, a blank 64 by 64 icon and 20 of padding on each axis.
        capture.cs = scaler;
        capture.iconTexture = new Texture2D(64, 64);
        capture.paddingX = capture.paddingY = 20;

        var rate = Add<RatePopup>("RatePopup", null);
        // The popup root stays active while its panel starts inactive. The Animator sits on the
        // panel and goes into private m_Anim.
        rate.panel = Make("Panel", rate.transform, true, false);
        Wire(rate, "m_Anim", rate.panel.AddComponent<Animator>());
        rate.titleText = Label("Title", rate.panel.transform);
        rate.messageText = Label("Message", rate.panel.transform);
        rate.rateButton = MakeButton("RateButton", rate.panel.transform);
        // Each popup button gets a separate "Text" label, kept so RatePopup can set its wording.
        rate.rateText = Label("Text", rate.rateButton.transform);
        rate.laterButton = MakeButton("LaterButton", rate.panel.transform);
        rate.laterText = Label("Text", rate.laterButton.transform);
        rate.noButton = MakeButton("NoButton", rate.panel.transform);
        rate.noText = Label("Text", rate.noButton.transform);
        rate.rateButtonAtMenu = rateButtonAtMenu;

        var notifier = Add<Notifier>("Notifier", null);
        notifier.animator = notifier.gameObject.AddComponent<Animator>();
        notifier.label = Add<Text>("Label", notifier.transform);
    }

    /// <summary>
    /// A non-UI object, so Commands.OnScreen always counts it on screen. Its MeshFilter is wired
    /// into the private m_MeshFilter that CircularMesh fills.
    /// </summary>
    static CircularMesh Ring(string name, Transform parent, bool active)
    {
        var go = Make(name, parent, false, active);
        go.AddComponent<MeshRenderer>();
        var ring = go.AddComponent<CircularMesh>();
        Wire(ring, "m_MeshFilter", go.AddComponent<MeshFilter>());
        return ring;
    }

    static T Item<T>(string name, Transform container, SkinType type, int skinIndex, List<SkinItem> items) where T : SkinItem
    {
        // itemIndex is taken from items.Count before the item is added, so it equals the item's
        // position in the list.
        var item = Add<T>(name, container);
        var t = item.transform;
        item.skinType = type;
        item.itemIndex = items.Count;
        item.skinIndex = skinIndex;
        item.itemName = Label("Name", t);
        item.itemBackImage = Add<Image>("Back", t);
        item.itemBackSprite = Blank();
        item.itemBackHoverSprite = Blank();
        item.itemImage = Add<Image>("Image", t);
        item.itemOutlineImage = Add<Image>("Outline", t);
        item.selectButton = MakeButton("SelectButton", t, "Select");
        item.selectedPanel = Label("Selected", t, "Selected").gameObject;
        // The Selected label starts hidden.
        item.selectedPanel.SetActive(false);
        items.Add(item);
        return item;
    }

    static List<SkinStore.Skin> Skins()
    {
        // Index 0 is Basic, the Color skin.
        var skins = new List<SkinStore.Skin> { new SkinStore.Skin { name = "Basic", skinType = SkinType.Color } };
        foreach (string name in new[] { "Stripes", "Dots", "Stars", "Waves" })
            skins.Add(new SkinStore.Skin { name = name, skinType = SkinType.Multiple, outlineColor = new Color(0.2f, 0.2f, 0.2f) });
        // Indexes 5 to 8 are the Condition skins, each with its own limit: Kill 5, Level 10,
        // Survive 120, TotalKill 50.
        skins.Add(new SkinStore.Skin { name = "Hunter", skinType = SkinType.Condition, skinCondition = SkinCondition.Kill, limit = 5 });
        skins.Add(new SkinStore.Skin { name = "Veteran", skinType = SkinType.Condition, skinCondition = SkinCondition.Level, limit = 10 });
        skins.Add(new SkinStore.Skin { name = "Survivor", skinType = SkinType.Condition, skinCondition = SkinCondition.Survive, limit = 120 });
        skins.Add(new SkinStore.Skin { name = "Reaper", skinType = SkinType.Condition, skinCondition = SkinCondition.TotalKill, limit = 50 });
        // Indexes 9 and 10 are the Shareable skins, one for each SkinPlatform.
        skins.Add(new SkinStore.Skin { name = "Facebook", skinType = SkinType.Shareable, skinPlatform = SkinPlatform.Facebook });
        skins.Add(new SkinStore.Skin { name = "Twitter", skinType = SkinType.Shareable, skinPlatform = SkinPlatform.Twitter });
        foreach (var skin in skins)
            skin.skinSprite = Blank();
        return skins;
    }
}
