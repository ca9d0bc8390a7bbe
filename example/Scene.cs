/*
 * Builds in code the game scene that an editor would otherwise hold, and hands Engine.Run its
 * root. Build creates two inactive parents: the root, which carries every live object, and a
 * separate prefab holder that is never put under the root, so the templates in it stay inactive
 * when the root starts. Small helpers (Node, Text, Button, IconButton, Toggle, Hidden, Menu) each
 * make one child node and attach the components a script expects. BuildPrefabs, SetLevelData and
 * SetBall then fill the level controller and the ball with templates, tuning values and stage and
 * skin lists. Build wires the UI manager's cross references last, once every object they point to
 * exists.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Does the Unity editor's part: builds, under one inactive root, the objects that the scripts look
/// up, with the fields the Inspector would hold and blank placeholder art, and keeps the prefabs
/// under an inactive holder of their own, registering with Resources those the scripts load by path.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Shared accent colour: the text colour of a pressed text button, the selected page marker's
    /// colour and the active skin tab's text.
    /// </summary>
    static readonly Color Highlight = new Color(1f, 0.8f, 0.2f);

    // The goals that stages and challenges share; each pair is met by 14 of the 70 stages.
    static readonly (WinCondition winCond, PlayType playType)[] Goals =
    {
        (WinCondition.GetPointNumber, PlayType.NormalMode),
        (WinCondition.DontMissAnyDiamonds, PlayType.MovingPlats),
        (WinCondition.DontTouchAnyDiamonds, PlayType.FastMode),
        (WinCondition.DontMissAnyPointBonus, PlayType.SlowMode),
        (WinCondition.DontTouchAnyPointBonus, PlayType.NormalMode),
    };

    /// <summary>
    /// StagePages times StagesPerPage gives the 70 stages of SetLevelData. BallSkins and PlatSkins
    /// set the prefab count, the skin list and the menu item count together, and Challenges sets
    /// both the challenge slots and ChallengeCondList, so a change to one of these changes all of
    /// its uses at once.
    /// </summary>
    const int StagePages = 7, StagesPerPage = 10, BallSkins = 5, PlatSkins = 4, Challenges = 3;

    /// <summary>Builds the scene and returns its root, still inactive: Engine.Run starts it.</summary>
    public static GameObject Build()
    {
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject root = new GameObject("Scene");
        root.SetActive(false);

        // The settings object is tagged so it can be found by tag; the UI manager also gets it by
        // reference at the end of Build.
        GameObject database = Node("Database", root);
        database.tag = "Database";
        Database settings = database.AddComponent<Database>();

        GameObject controller = Node("Level Controller", root);
        LevelController level = controller.AddComponent<LevelController>();
        // The ads and play-services scripts share the level controller's object; only the ads
        // script is kept, to be handed to the UI manager at the end.
        GoogleMobileAdsScript ads = controller.AddComponent<GoogleMobileAdsScript>();
        controller.AddComponent<GooglePlayGamesScript>();
        UIManager ui = Node("UI Manager", root).AddComponent<UIManager>();

        GameObject mainCamera = Node("Main Camera", root);
        mainCamera.tag = "MainCamera";
        // camFollow takes its offset in Start from this position minus the target's, so with the
        // player at the origin the camera keeps a (0, 8, -10) offset behind and above it.
        mainCamera.transform.position = new Vector3(0, 8, -10);
        mainCamera.AddComponent<Camera>();
        camFollow follow = mainCamera.AddComponent<camFollow>();
        // Three extra cameras hang under the main camera, and the level controller keeps each of
        // them in its own field.
        level.camNormal = CameraNode("Cam Normal", mainCamera);
        level.camInvert = CameraNode("Cam Invert", mainCamera);
        level.camOrtho = CameraNode("Cam Ortho", mainCamera);
        GameObject cameraMove = CameraNode("Camera Move", root);
        cameraMove.tag = "CameraMove";
        cameraMove.transform.position = new Vector3(0, 0, -10);
        level.lighting = Node("Directional Light", root);

        level.Env = Node("Env", root);
        GameObject envList = Node("Env List", root);
        level.EventLobj = Node("Events", envList);
        // Scene i sits at x = -40 × (i + 1), so at -40, -80 and -120, 20 units ahead. Each starts
        // inactive, and Scenes and ScenesStat grow in step, so index i of one list always matches
        // index i of the other.
        for (int i = 0; i < 3; i++)
        {
            GameObject scene = Node("Scene " + (i + 1), root);
            scene.transform.position = new Vector3(-40 * (i + 1), 0, 20);
            scene.SetActive(false);
            level.Scenes.Add(scene);
            level.ScenesStat.Add(new SceneStats());
        }

        // A marker that follows a one-finger drag on a phone.
        Node("Touch Follower", root).AddComponent<TestMove>();

        // Node sets no position, so the player sits at the origin; camFollow's offset depends on
        // that.
        GameObject player = Node("Player", root);
        Node("Ball Model", player);
        BallController ball = player.AddComponent<BallController>();
        // The target must be set here, before the root is started, because camFollow reads it in
        // Start to fix the offset.
        follow.target = player.transform;
        level.playerPrefab = player;

        // BuildPrefabs runs before SetLevelData and the UI: it registers the platform template and
        // then loads it back by path, and it fills the level controller's template fields.
        BuildPrefabs(prefabs, level);
        SetLevelData(level);
        SetBall(ball, player, ui);

        // The canvas and everything under it are made with the ui flag, so each gets a
        // RectTransform from the start.
        GameObject canvas = Node("Canvas", root, true);
        ui.Bg = Node("Bg", canvas, true);
        ui.Bg.AddComponent<Image>();
        ui.Bg.AddComponent<CanvasGroup>();

        // Menu makes each menu both inactive and fully transparent, the home menu too, so none of
        // them shows until the UI manager brings it up.
        ui.HomeMenu = Menu("Home Menu", canvas);
        TextButton("Endless", ui.HomeMenu, ui.ShowEndlessGame);
        TextButton("Stages", ui.HomeMenu, ui.ShowStageMenu);
        TextButton("Challenges", ui.HomeMenu, ui.ShowChallengesMenu);
        TextButton("Skins", ui.HomeMenu, ui.ShowSkinMenu);
        IconButton("Rate", ui.HomeMenu, ui.ClickRateButton);
        IconButton("More Games", ui.HomeMenu, ui.MoreGameButton);
        ui.RewardButton = Hidden(IconButton("Reward", ui.HomeMenu, ui.ShowDailyReward));
        // The two switches are children of the settings icon, so they show and hide with it.
        // Toggle starts each one inactive.
        GameObject menuSettings = IconButton("Menu Settings", ui.HomeMenu, ui.ShowHideMenuSettingMenu);
        // The bool picks the setting: true makes a music switch, false a vibration switch, never
        // both.
        ui.MenuMusicButton = Toggle("Menu Music", menuSettings, true);
        ui.MenuVibrateButton = Toggle("Menu Vibrate", menuSettings, false);

        ui.GameMenu = Menu("Game Menu", canvas);
        // The start button is a text button that calls the ball's StartGame, and the level
        // controller keeps a reference to it as well.
        level.StartButton = TextButton("Start", ui.GameMenu, ball.StartGame);
        // The upgrade button gets its children in the order icon, cost text, ready mark before
        // UpgradeButtonUI is attached.
        GameObject upgrade = IconButton("Upgrade", ui.GameMenu, level.UpgradeScene);
        Node("Upgrade Icon", upgrade, true).AddComponent<Image>();
        Text("Upgrade Cost", upgrade, "");
        Node("Upgrade Ready", upgrade, true).AddComponent<Image>();
        upgrade.AddComponent<UpgradeButtonUI>();
        GameObject hand = Node("Hand", ui.GameMenu, true);
        // The tutorial hand sits at (-320, -300) inside the game menu, with an Image and a
        // CanvasGroup beside its TutorialUI.
        hand.transform.localPosition = new Vector3(-320, -300, 0);
        hand.AddComponent<Image>();
        hand.AddComponent<CanvasGroup>();
        hand.AddComponent<TutorialUI>();
        level.scoreTxt = Text("Score", ui.GameMenu, "0");
        // The level controller and the ball both point at this one score label: the level
        // controller holds the text component, the ball its object.
        ball.Score = level.scoreTxt.gameObject;
        TextMeshProUGUI fps = Text("FPS", ui.GameMenu, "");
        // ShowFPS is given the label it sits on as its output.
        fps.gameObject.AddComponent<ShowFPS>().fpsText = fps;
        ui.SkinButton = IconButton("Game Skins", ui.GameMenu, ui.ShowSkinMenu);

        // The settings and home buttons hang on the canvas rather than on a menu, so hiding a menu
        // leaves them alone. Hidden starts them transparent and inactive.
        ui.SettingButton = Hidden(IconButton("Settings", canvas, ui.ShowHideSettingMenu));
        ui.MusicButton = Toggle("Music", ui.SettingButton, true);
        ui.VibrateButton = Toggle("Vibrate", ui.SettingButton, false);
        ui.HomeButton = Hidden(IconButton("Home", canvas, ui.ShowHomeMenu));
        // The diamond bar is not hidden: it gets a CanvasGroup but stays active with a visible
        // alpha.
        ui.DiamondBar = Node("Diamond Bar", canvas, true);
        ui.DiamondBar.AddComponent<CanvasGroup>();
        level.diamondTxt = Text("Diamonds", ui.DiamondBar, "0");

        ui.StageMenu = Menu("Stage Menu", canvas);
        BuildStageMenu(ui.StageMenu);
        ui.ChallengerMenu = Menu("Challenge Menu", canvas);
        BuildChallengeMenu(ui.ChallengerMenu, level);
        ui.SkinMenu = Menu("Skin Menu", canvas);
        // Inside the skin menu: HideAllMenu hides the menu, and with it the button.
        ui.BackGameButton = Hidden(IconButton("Back To Game", ui.SkinMenu, ui.ChecktoShowEnlessGame));
        BuildSkinMenu(ui);

        ball.HightScore = TwoTexts("High Score", canvas);
        ball.SuccessBg = TwoTexts("Success Bg", canvas);
        // The revive button starts inactive. Its fill image holds the countdown text, which the
        // ball keeps as CountStart.
        GameObject revive = Button("Revive", canvas, ball.RevivePlayer);
        revive.SetActive(false);
        GameObject fill = Node("Revive Fill", revive, true);
        fill.AddComponent<Image>();
        ball.CountStart = Text("Count Start", fill, "").gameObject;
        // The button is labelled "Skip" but calls ClickReplayButton. It starts inactive.
        ball.ReplayButton = TextButton("Skip", canvas, ball.ClickReplayButton);
        ball.ReplayButton.SetActive(false);
        ball.FadeScreen = Node("Fade Screen", canvas, true);
        // A white image with zero alpha, so the fade screen is invisible until its colour changes.
        // It is inactive as well.
        ball.FadeScreen.AddComponent<Image>().color = new Color(1, 1, 1, 0);
        FadeOutScript fade = ball.FadeScreen.AddComponent<FadeOutScript>();
        fade.duration = 0.25f;
        // The fade runs for a quarter of a second and points back to the ball.
        fade.ballController = ball;
        ball.FadeScreen.SetActive(false);

        // These references are set last because they point at objects made throughout Build: the
        // player, the environment nodes, the settings, the level controller and the ads script.
        ui.Player = player;
        ui.Env = level.Env;
        ui.EnvlistObj = envList;
        ui.database = settings;
        ui.lController = level;
        ui.AdManager = ads;
        return root;
    }

    static GameObject Node(string name, GameObject parent, bool ui = false)
    {
        // The ui flag adds a RectTransform at creation, which canvas children need. Other nodes
        // get a plain Transform.
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // Passing false keeps the child's local position at zero, so a new node sits exactly on
        // its parent until a position is set.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static GameObject CameraNode(string name, GameObject parent)
    {
        GameObject go = Node(name, parent);
        go.AddComponent<Camera>();
        return go;
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text)
    {
        // Every label is a TextMeshProUGUI on its own UI node.
        TextMeshProUGUI label = Node(name, parent, true).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static GameObject Hidden(GameObject go)
    {
        // A zero-alpha CanvasGroup and an inactive object together: activating the object alone
        // still leaves it invisible until its alpha is raised.
        go.AddComponent<CanvasGroup>().alpha = 0;
        go.SetActive(false);
        return go;
    }

    static GameObject Menu(string name, GameObject parent) => Hidden(Node(name, parent, true));

    static GameObject Button(string name, GameObject parent, UnityAction onClick)
    {
        // The Image comes first, so the button has a graphic. The click listener is attached at
        // creation.
        GameObject go = Node(name, parent, true);
        go.AddComponent<Image>();
        go.AddComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    static GameObject TextButton(string name, GameObject parent, UnityAction onClick)
    {
        GameObject go = Button(name, parent, onClick);
        ButtonEventClick click = go.AddComponent<ButtonEventClick>();
        // For a button named "Start" this makes "Start Highlight" and "Start Press", both
        // inactive, and "Start Text" showing "Start".
        click.hightlightButton = Node(name + " Highlight", go, true);
        click.hightlightButton.SetActive(false);
        click.pressButton = Node(name + " Press", go, true);
        click.pressButton.SetActive(false);
        click.txtscript = Text(name + " Text", go, name);
        click.textColor = Highlight;
        return go;
    }

    static GameObject IconButton(string name, GameObject parent, UnityAction onClick)
    {
        GameObject go = Button(name, parent, onClick);
        ButtonEventClick2 click = go.AddComponent<ButtonEventClick2>();
        click.targetGraphic = go.GetComponent<Image>();
        // The normal icon is the very sprite that the Image shows. The pressed icon is a second
        // sprite named after the button plus " pressed".
        click.normalIcon = click.targetGraphic.sprite = new Sprite(name);
        click.pressIcon = new Sprite(name + " pressed");
        return go;
    }

    // A music or vibration switch, hidden until its settings button slides it out.
    static GameObject Toggle(string name, GameObject parent, bool music)
    {
        GameObject go = Node(name, parent, true);
        // The one Image serves as the switch's icon, with separate on and off sprites.
        ButtonEventClick3 toggle = go.AddComponent<ButtonEventClick3>();
        toggle.icon = go.AddComponent<Image>();
        toggle.On = new Sprite(name + " on");
        toggle.Off = new Sprite(name + " off");
        toggle.Music = music;
        toggle.Vibrate = !music;
        go.SetActive(false);
        return go;
    }

    static GameObject TwoTexts(string name, GameObject parent)
    {
        // The title and value labels start empty, and the panel starts inactive.
        GameObject go = Node(name, parent, true);
        Text(name + " Title", go, "");
        Text(name + " Value", go, "");
        go.SetActive(false);
        return go;
    }

    static void BuildStageMenu(GameObject menu)
    {
        GameObject scroll = Node("Stage Scroll", menu, true);
        GameObject content = Node("Stage Content", scroll, true);
        // The snap component sits on the scrolling content, while the ScrollRect sits on its
        // parent scroll node.
        SnapScrolling snap = content.AddComponent<SnapScrolling>();
        snap.snapSpeed = 10;
        snap.scrollRect = scroll.AddComponent<ScrollRect>();
        GameObject pageRow = Node("Stage Pages", menu, true);
        // The row of page markers sits below the pages, at y = -500, and serves as the snap
        // component's page row.
        pageRow.transform.localPosition = new Vector3(0, -500, 0);
        snap.scrollPage = (RectTransform)pageRow.transform;
        for (int p = 1; p <= StagePages; p++)
        {
            GameObject page = Node("Stage Page " + p, content, true);
            // Pages are spaced 380 apart: page 1 at x = 0, page 7 at x = 2280.
            page.transform.localPosition = new Vector3(380 * (p - 1), 0, 0);
            for (int i = 1; i <= StagesPerPage; i++)
            {
                // Stage numbers run across pages: page 3, slot 4 gives (3 - 1) × 10 + 4 = 24. Each
                // number is nested as "Stage Item N" over "Stage N", which carries the number
                // label and a lock image.
                int number = (p - 1) * StagesPerPage + i;
                GameObject slot = Node("Stage " + number, Node("Stage Item " + number, page, true), true);
                Text("Stage " + number + " Number", slot, "");
                Node("Stage " + number + " Lock", slot, true).AddComponent<Image>();
            }
            // The page number is 1-based, matching the loop.
            page.AddComponent<StageInv>().pageNumber = p;

            GameObject indicator = Node("Page " + p, pageRow, true);
            indicator.AddComponent<Image>();
            Text("Page " + p + " Number", indicator, "");
            // Each page marker shares the same snap component and switches between a white normal
            // look and the accent colour with its selected sprite.
            StagePageSlot pageSlot = indicator.AddComponent<StagePageSlot>();
            pageSlot.snapScroll = snap;
            pageSlot.cNormal = Color.white;
            pageSlot.cSelect = Highlight;
            pageSlot.sNormal = new Sprite("page");
            pageSlot.sSelect = new Sprite("page selected");
        }
        // StagePageInv is added only after every marker is under the row.
        pageRow.AddComponent<StagePageInv>();
        IconButton("Next Page", menu, snap.NextPage);
        IconButton("Previous Page", menu, snap.PreviousPage);
    }

    static void BuildChallengeMenu(GameObject menu, LevelController level)
    {
        GameObject list = Node("Challenge List", menu, true);
        for (int k = 1; k <= Challenges; k++)
        {
            // Each challenge slot is nested Item over slot, with a goal label, an icon, a reward
            // label and a percent label.
            GameObject slot = Node("Challenge " + k, Node("Challenge Item " + k, list, true), true);
            Text("Challenge " + k + " Goal", slot, "");
            Node("Challenge " + k + " Icon", slot, true).AddComponent<Image>();
            Text("Challenge " + k + " Reward", slot, "");
            Text("Challenge " + k + " Percent", slot, "");
        }
        ChallengeInv challenges = list.AddComponent<ChallengeInv>();
        challenges.lController = level;
        // randomPosArray holds one index per challenge slot, 0 to 2.
        challenges.randomPosArray = new List<int> { 0, 1, 2 };
        // Nineteen entries cycle through the five goals by i % 5, so goals 0 to 3 appear four
        // times each (for example goal 0 at i = 0, 5, 10, 15) and goal 4 three times (i = 4, 9,
        // 14).
        for (int i = 0; i < 19; i++)
            challenges.challengeList.Add(new LevelStage { winCond = Goals[i % Goals.Length].winCond, playType = Goals[i % Goals.Length].playType });
    }

    static void BuildSkinMenu(UIManager ui)
    {
        GameObject ballTab = Button("Ball Tab", ui.SkinMenu, ui.ShowBallSkin);
        GameObject platTab = Button("Plat Tab", ui.SkinMenu, ui.ShowPlatSkin);
        TextMeshProUGUI ballText = Text("Ball Tab Text", ballTab, "Ball");
        TextMeshProUGUI platText = Text("Plat Tab Text", platTab, "Plat");
        // The ball tab starts highlighted, matching the ball list being the one left active
        // further down.
        ballText.color = Highlight;
        // Each tab's ButtonEventClick4 gets its own label and the other tab's label, so clicking
        // one can recolour both.
        foreach (var (tab, own, other) in new[] { (ballTab, ballText, platText), (platTab, platText, ballText) })
        {
            ButtonEventClick4 click = tab.AddComponent<ButtonEventClick4>();
            click.HightlighttextColor = Highlight;
            click.NormaltextColor = Color.white;
            click.txtscript = own;
            click.Othertxtscript = other;
        }

        ui.BallList = Node("Ball List", ui.SkinMenu, true);
        ui.BallList.AddComponent<CanvasGroup>();
        GameObject panel = Node("Ball Panel", ui.BallList, true);
        var balls = new RectTransform[BallSkins];
        for (int i = 0; i < BallSkins; i++)
        {
            balls[i] = (RectTransform)Node("Ball " + (i + 1), panel, true).transform;
            // Ball skins are laid 380 apart: x = 0, 380, 760, 1140, 1520.
            balls[i].anchoredPosition = new Vector2(380 * i, 0);
            balls[i].gameObject.AddComponent<Image>();
        }
        ScrollRectSnap carousel = ui.BallList.AddComponent<ScrollRectSnap>();
        carousel.panel = (RectTransform)panel.transform;
        carousel.bttn = balls;
        carousel.center = (RectTransform)Node("Ball Center", ui.BallList, true).transform;
        // Integer arithmetic: 380 × 5 / 2 = 1900 / 2 = 950, exactly half of the five slots' 1900
        // total width.
        carousel.offSet = 380 * BallSkins / 2;
        IconButton("Next Ball", ui.BallList, carousel.NextPage);
        IconButton("Previous Ball", ui.BallList, carousel.PreviousPage);

        ui.PlatList = Node("Plat List", ui.SkinMenu, true);
        ui.PlatList.AddComponent<CanvasGroup>();
        for (int i = 0; i < PlatSkins; i++)
        {
            // Each plat item holds an icon, a cost image with its price label, and the PlatsSlot
            // node with pressed and normal sprites.
            GameObject item = Node("Plat Item " + i, ui.PlatList, true);
            item.AddComponent<Image>();
            Node("Plat " + i + " Icon", item, true).AddComponent<Image>();
            GameObject cost = Node("Plat " + i + " Cost", item, true);
            cost.AddComponent<Image>();
            Text("Plat " + i + " Price", cost, "");
            PlatsSlot slot = Node("Plat " + i, item, true).AddComponent<PlatsSlot>();
            slot.pressIcon = new Sprite("plat pressed");
            slot.normalIcon = new Sprite("plat");
        }
        ui.PlatList.AddComponent<PlatsInv>();
        // The plat list starts inactive, so the ball list is the one showing when the skin menu
        // opens.
        ui.PlatList.SetActive(false);
    }

    static GameObject Prefab(string name, GameObject holder, string path = null, bool ui = false)
    {
        GameObject go = Node(name, holder, ui);
        // Only templates given a path are registered, so only those can be fetched through
        // Resources.Load. The others are reached through the level controller's fields.
        if (path != null)
            Resources.Register(path, go);
        return go;
    }

    static GameObject Effect(string name, GameObject holder)
    {
        GameObject go = Prefab(name, holder);
        // Effect templates carry a TimelifeObj with a Timelife of 1.
        go.AddComponent<TimelifeObj>().Timelife = 1;
        return go;
    }

    static GameObject PopUpButton(string name, GameObject popup, string text)
    {
        GameObject button = Node(name, popup, true);
        button.AddComponent<Image>();
        // Unlike Button, no click listener is attached here.
        button.AddComponent<Button>();
        Text(name + " Text", button, text);
        return button;
    }

    static GameObject PopUpRoot(string name, GameObject holder, bool tagged)
    {
        GameObject popup = Prefab(name, holder, null, true);
        // Only tagged pop-ups get the "Pop Up" tag. The result panel is built untagged.
        if (tagged)
            popup.tag = "Pop Up";
        popup.AddComponent<CanvasGroup>();
        // The background is always child 0, which is why the child lists in BuildPrefabs count
        // from 1.
        Node(name + " Background", popup, true).AddComponent<Image>();
        return popup;
    }

    static void BuildPrefabs(GameObject holder, LevelController level)
    {
        for (int i = 0; i < PlatSkins; i++)
        {
            // Platform i is registered as "Plat Models/i", its model scaled by 100, and its sprite
            // as "Plats/i". Ids 0 to 3 match the platList ids in SetLevelData.
            GameObject plat = Prefab("Platform " + i, holder, "Plat Models/" + i);
            Node("Platform " + i + " Model", plat).transform.localScale = new Vector3(100, 100, 100);
            plat.AddComponent<PlatController>();
            Resources.Register("Plats/" + i, new Sprite("plat " + i));
        }
        // The load works only because the loop above has already registered "Plat Models/0", so it
        // returns the Platform 0 template.
        level.platPrefab = Resources.Load<GameObject>("Plat Models/0");
        // Ball models are numbered from 1 to match the ball skin ids 1 to 5.
        for (int i = 1; i <= BallSkins; i++)
            Prefab("Ball " + i + " Model", holder, "Ball Models/" + i);
        Resources.Register("Lock icon/lock icon", new Sprite("lock icon"));
        Resources.Register("Lock icon/lock enable", new Sprite("lock enable"));

        level.platTxtObj = Prefab("Score Text", holder);
        level.platTxtObj.AddComponent<TextMeshPro>();
        level.platTxtObj.AddComponent<platScoreText>();
        level.DiamondObj = Prefab("Diamond", holder);
        level.TrapObj = Prefab("Trap", holder);
        level.ScoreCircle = Prefab("Score Circle", holder);
        level.ColorCircle = Prefab("Color Circle", holder);
        level.ExplosiveColor = Effect("Color Explosion", holder);
        // The three bursts start inactive and are in place before RandomEffectsChild is attached.
        for (int i = 1; i <= 3; i++)
            Node("Color Burst " + i, level.ExplosiveColor).SetActive(false);
        level.ExplosiveColor.AddComponent<RandomEffectsChild>();
        level.ExplosiveDiamond = Effect("Diamond Explosion", holder);
        level.pulseEff = Effect("Pulse", holder);

        // PopUp: 1 title, 2 message, 3 Yes, 4 No, 5 camera label, 6 close (inactive).
        level.PopUp = PopUpRoot("PopUp", holder, true);
        Text("PopUp Title", level.PopUp, "");
        Text("PopUp Message", level.PopUp, "");
        PopUpButton("Yes", level.PopUp, "Yes");
        PopUpButton("No", level.PopUp, "No");
        Text("PopUp Camera", level.PopUp, "");
        PopUpButton("Close", level.PopUp, "Close").SetActive(false);

        // PopUp2, the result panel: 1 images, 2 infos, 3 buttons, each child inactive. It carries no
        // "Pop Up" tag, so that a slot's pop-up can open while the panel fades out.
        level.PopUp2 = PopUpRoot("Result", holder, false);
        GameObject images = Node("Result Images", level.PopUp2, true);
        GameObject infos = Node("Result Infos", level.PopUp2, true);
        GameObject buttons = Node("Result Buttons", level.PopUp2, true);
        foreach (string name in new[] { "Win Image", "Lose Image", "Challenge Image" })
            Node(name, images, true).AddComponent<Image>();
        foreach (string name in new[] { "Best Label", "Score Label", "Diamonds Label", "Best", "Score Value", "Diamonds Won", "Result Message", "Lose Reason" })
            Text(name, infos, name.EndsWith("Label") ? name.Replace(" Label", "").ToUpperInvariant() : "");
        foreach (string name in new[] { "Popup Rate", "Popup Menu", "Popup Replay", "Popup Next", "Popup Challenges" })
            PopUpButton(name, buttons, name.Substring(6));
        // Children are deactivated only after all three groups are filled, so every image, info
        // and button starts hidden.
        foreach (GameObject group in new[] { images, infos, buttons })
            for (int i = 0; i < group.transform.childCount; i++)
                group.transform.GetChild(i).gameObject.SetActive(false);

        // PopUpRating: 3 later, 4 rate.
        level.PopUpRating = PopUpRoot("Rating", holder, true);
        Text("Rating Title", level.PopUpRating, "Rate us");
        Text("Rating Message", level.PopUpRating, "Do you enjoy the game?");
        PopUpButton("Later", level.PopUpRating, "Later");
        PopUpButton("Rate Now", level.PopUpRating, "Rate");

        // PopUpBuy: 1 icon, 2 price, 3 close, 4 buy, 5 "not enough" message (inactive).
        level.PopUpBuy = PopUpRoot("Buy PopUp", holder, true);
        Node("Buy Icon", level.PopUpBuy, true).AddComponent<Image>();
        Text("Buy Price", level.PopUpBuy, "");
        PopUpButton("Buy Close", level.PopUpBuy, "Close");
        PopUpButton("Buy", level.PopUpBuy, "Buy");
        // The "not enough" message is child 5, inactive from the start.
        Text("Not Enough", level.PopUpBuy, "You don't have enough Diamond").gameObject.SetActive(false);
    }

    static void SetLevelData(LevelController level)
    {
        level.rateLink = "https://example.com/rate";
        level.moregameLink = "https://example.com/more-games";
        level.costUpgrade = 50;
        level.costIntPercent = 1;
        level.costPlat = 30;
        level.costUnlockStage = 20;

        level.percentSpeedBonusEndless = 0.1f;
        level.haveMovingPlatformCount = 10;
        level.percentNormal1 = 70;
        level.haveDifYPlatformCount = 20;
        level.percentNormal2 = 60;
        level.percentdifY = 20;
        level.EndlessDiamondpercent = 10;
        level.EndlessScoreBonuspercent = 15;
        level.EndlessColorCirclepercent = 5;
        level.percentDiamond = 40;
        level.percentScoreBonus = 40;
        level.percentColorCircle = 10;

        level.percentSpeedBonusNormal = 0.1f;
        level.percentSpeedBonusMoving = 0.1f;
        level.percentNormal = 40;
        level.percentSpeedBonusFast = 0.5f;
        level.percentSpeedBonusSlow = -0.3f;
        // All four play types get the same two trap ranges: 40 to 100 at 10 and 100 to 100000 at
        // 20.
        foreach (List<TrapPercent> traps in new[] { level.percentTrapListinNormal, level.percentTrapListinMoving, level.percentTrapListinFast, level.percentTrapListinSlow })
        {
            traps.Add(new TrapPercent { start = 40, end = 100, percent = 10 });
            traps.Add(new TrapPercent { start = 100, end = 100000, percent = 20 });
        }

        level.minScale = 60;
        level.minxOffset = -3;
        level.maxxOffset = 3;
        level.minyOffset = -3;
        level.maxyOffset = 3;
        level.minzOffset = 4;
        level.maxzOffset = 7;

        // Stage k (0-based) gets id k + 1 and goal k % 5. Its camera type is (k / 5) % 3, so
        // stages 1 to 5 use type 0, 6 to 10 type 1, 11 to 15 type 2, and 16 to 20 type 0 again.
        // WinPoint grows by one per stage, from 5 for stage 1 to 74 for stage 70.
        for (int k = 0; k < StagePages * StagesPerPage; k++)
            level.levelStages.Add(new LevelStage
            {
                id = k + 1,
                winCond = Goals[k % Goals.Length].winCond,
                playType = Goals[k % Goals.Length].playType,
                camType = (CameraType)(k / Goals.Length % 3),
                WinPoint = 5 + k,
            });
        // The three challenge conditions take the first three goals in order.
        for (int i = 0; i < Challenges; i++)
            level.ChallengeCondList.Add(new LevelStage { winCond = Goals[i].winCond, playType = Goals[i].playType });
        // Every skin costs the same, and only the first of each list starts unlocked: ball id 1
        // and plat id 0.
        for (int i = 0; i < BallSkins; i++)
            level.ballList.Add(new SkinStat { id = i + 1, cost = 50, isUnlock = i == 0 });
        for (int i = 0; i < PlatSkins; i++)
            level.platList.Add(new SkinStat { id = i, cost = 30, isUnlock = i == 0 });
    }

    /// <summary>
    /// Mono at 44100 samples a second, with the length truncated to whole samples: 0.1 s gives 4410
    /// samples.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);

    static void SetBall(BallController ball, GameObject player, UIManager ui)
    {
        ball.uiManager = ui;
        // moveTime and curmoveTime start equal.
        ball.moveTime = ball.curmoveTime = 0.6f;
        ball.distancetoJump = 3;
        ball.timetoJumpUp = 0.5f;
        // Both jump curves run from 0 to 1 over time 0 to 1, but at the midpoint the up curve is
        // already at 0.75 and the down curve only at 0.25.
        ball.jumpUp = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.75f), new Keyframe(1, 1));
        ball.jumpDown = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.25f), new Keyframe(1, 1));
        ball.distanceOfPlatform = 1.5f;
        ball.distanceOfDiamond = 0.5f;
        ball.distanceOfScoreBonus = 0.3f;
        ball.distanceOfTrap = 0.5f;
        ball.distanceOfColorCircle = 0.5f;
        ball.sound = player.AddComponent<AudioSource>();
        ball.bounceSound = Clip("bounce", 0.1f);
        ball.diamondSound = Clip("diamond", 0.2f);
        ball.pointBonusSound = Clip("perfect", 0.2f);
        ball.colorCircleSound = Clip("color circle", 0.3f);
        ball.loseSound = Clip("lose", 0.5f);
    }
}
