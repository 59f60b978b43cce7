// The start: does the engine's part that Unity's scene and input system do. It builds the scene the
// scripts expect (objects, components, serialized fields, tags, buttons wired to their handlers),
// registers blank placeholder prefabs Prefab/Stage0..16, and runs the typed commands of a player.
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Root of every UI screen. Build sets it before any screen is made, because Scene&lt;T&gt;
    /// parents each screen here.
    /// </summary>
    static Transform canvas;
    /// <summary>
    /// Set by Build. Drag reads it to check that the Game screen is showing and to reach its circle
    /// and drag handlers.
    /// </summary>
    static GameScene game;

    // A new start: the scene loaded as Unity loads it, then the first frames (GameManager.Start opens the title).
    public static void Start()
    {
        EngineLoop.Reset();
        // Registers 17 placeholder prefabs, Prefab/Stage0 to Prefab/Stage16, before the scene
        // loads, so a load of them during the first frames finds them.
        for (int i = 0; i < 17; i++)
        {
            Resources.Register("Prefab/Stage" + i, StagePrefab(i));
        }
        // Build is handed over as the scene's construction step rather than called here.
        EngineLoop.LoadScene(Build);
        // Run takes seconds of game time, as the wait command shows by passing its number straight
        // to it.
        EngineLoop.Run(0.25f);
    }

    /// <summary>
    /// Makes a UI object under parent. Objects created inactive stay hidden until something
    /// activates them, which is how screens start closed.
    /// </summary>
    static GameObject Go(string name, Transform parent, bool active = true)
    {
        // The RectTransform lets UI components sit on the object and keeps the cast to
        // RectTransform in Build valid.
        GameObject go = new GameObject(name, typeof(RectTransform));
        // Passing false keeps the local position, rotation and scale instead of preserving the
        // world position.
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds a child holding a Text. Show lists it as parent/name: text whenever its text is not
    /// empty.
    /// </summary>
    static Text Label(Transform parent, string name, string text)
    {
        Text t = Go(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Creates a clickable object: an Image, a Button whose onClick calls click, and an optional
    /// child Text named Text.
    /// </summary>
    static GameObject Btn(Transform parent, string name, string label, UnityAction click)
    {
        GameObject go = Go(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<Button>().onClick.AddListener(click);
        // A null label leaves the button without text. This is used for icon buttons and where the
        // caller adds its own Text.
        if (label != null) Label(go.transform, "Text", label);
        return go;
    }

    /// <summary>
    /// Makes a Text that ShowGameData keeps updated with the value of type. The object is named
    /// after the enum value, e.g. Gold.
    /// </summary>
    static void Data(Transform parent, GameManager.DataType type)
    {
        GameObject go = Go(type.ToString(), parent);
        // The Text is added before ShowGameData because ShowGameData.Awake looks it up on the same
        // object.
        go.AddComponent<Text>();
        go.AddComponent<ShowGameData>().Type = type;
    }

    /// <summary>
    /// Blank sprites named name plus index; e.g. Sprites("skin", 28) gives skin0 to skin27.
    /// </summary>
    static Sprite[] Sprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = name + i };
        return sprites;
    }

    /// <summary>
    /// Creates screen T inactive under the canvas and stores it at its SceneName index. This keeps
    /// SceneManager.Scenes in the enum order that OpenScene indexes by.
    /// </summary>
    static T Scene<T>(SceneCtrl[] scenes, SceneManager.SceneName name) where T : SceneCtrl
    {
        T scene = Go(name.ToString(), canvas, false).AddComponent<T>();
        scenes[(int)name] = scene;
        return scene;
    }

    /// <summary>
    /// Builds the camera, the managers, the inactive game world and all nine screens. Every slot of
    /// the scenes array gets filled, which ChangeTo and Show rely on since they visit each slot.
    /// </summary>
    static void Build()
    {
        GameObject cam = new GameObject("Main Camera");
        // Camera.main finds the camera by this tag; Drag uses it to convert between world and
        // screen points.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>().orthographicSize = 6.4f;

        GameObject world = new GameObject("GameObj");
        // The world starts inactive and is handed to GameManager through GameObj.
        world.SetActive(false);
        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.GameObj = world;
        new GameObject("AudioManager").AddComponent<AudioManager>().AudioCp = new[] { new AudioClip { name = "bgm" } };
        GameObject config = new GameObject("Config");
        config.AddComponent<LevelsConfig>();
        config.AddComponent<RiseProgressControler>();
        // The one particle system lives on the Config object itself, so
        // ParticleSystemControler.Play plays just that one.
        config.AddComponent<ParticleSystemControler>().Particles = new[] { config.AddComponent<ParticleSystem>() };

        canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        // Nine slots, one per SceneName member. SceneManager holds this same array instance, so
        // screens stored into it below are visible there.
        SceneCtrl[] scenes = new SceneCtrl[9];
        new GameObject("SceneManager").AddComponent<SceneManager>().Scenes = scenes;
        // The sprites bgm0 and bgm1, shared by the Title and Game music buttons.
        Sprite[] bgm = Sprites("bgm", 2);

        // 世界：气球、圆、游戏控制
        Balloon balloon = new GameObject("Balloon").AddComponent<Balloon>();
        balloon.tag = "Player";
        balloon.transform.SetParent(world.transform);
        balloon.transform.position = new Vector3(0, -4, 0);
        // Skins has 28 sprites, one per skin item built for the title and the skin shop.
        // Balloon.CheckSkin indexes it by GameManager.BalloonSkinID.
        balloon.Skin = balloon.gameObject.AddComponent<SpriteRenderer>();
        balloon.Skins = Sprites("skin", 28);
        Circle circle = new GameObject("Circle").AddComponent<Circle>();
        circle.tag = "Circle";
        circle.transform.SetParent(world.transform);
        circle.transform.position = new Vector3(0, -2, 0);
        circle.Tjoint = circle.gameObject.AddComponent<TargetJoint2D>();
        // The loading overlay is a canvas child outside the scenes array, so ChangeTo never closes
        // it. Show reports it through GameCtrl.instance.loadingObj instead.
        GameObject loading = Go("Loading", canvas, false);
        Loading load = loading.AddComponent<Loading>();
        load.canvasGroup = loading.AddComponent<CanvasGroup>();
        load.loadParent = Go("LoadParent", loading.transform);
        load.loadimg = Go("LoadImg", load.loadParent.transform).AddComponent<Image>();
        // The cast holds because Go always creates a RectTransform.
        load.ballImg = (RectTransform)Go("Ball", loading.transform).transform;
        GameObject ctrl = new GameObject("GameCtrl");
        ctrl.transform.SetParent(world.transform);
        ctrl.AddComponent<GameCtrl>().loadingObj = loading;

        // 主界面
        TitleScene title = Scene<TitleScene>(scenes, SceneManager.SceneName.Title);
        Transform t = title.transform;
        title.BgmSprite = bgm;
        Btn(t, "BgmBtn", null, title.BgmSwitch);
        title.TitleMenu = Go("TitleMenu", t);
        Transform menu = title.TitleMenu.transform;
        Label(menu, "Name", "气球飞飞");
        Btn(menu, "EndLessModeBtn", "无尽模式", title.EndLessModeBtnClick);
        Btn(menu, "LevelModeBtn", "关卡模式", title.LevelModeBtnClick);
        Btn(menu, "CrazyModeBtn", "疯狂模式", title.CrazyModeBtnClick);
        Btn(menu, "ChallengeModeBtn", "挑战模式", title.ChallengeModeBtnClick);
        Btn(menu, "SkinShopBtn", "皮肤", title.OpenSkinShop);
        Btn(menu, "GoldShopBtn", "商店", title.OpenGoldShop);
        Btn(menu, "GiftBtn", "礼包", title.OpenGift);
        Btn(menu, "ExplanationBtn", "说明", title.OpenExplanation);
        title.ShopBtn = Btn(menu, "ShopBtn", "商店", title.OpenGoldShop);
        title.ShareBtn = Btn(menu, "ShareBtn", "分享", title.ShareGame);
        Data(menu, GameManager.DataType.Gold);
        GameObject over = Go("GameOverPanel", t, false);
        title.Objs = new[] { title.TitleMenu, over };
        title.GameTitle = Label(over.transform, "GameTitle", "");
        title.titelScoreTxt = Label(over.transform, "ScoreText", "");
        Data(over.transform, GameManager.DataType.ScoreRecord);
        Btn(over.transform, "ShareGameBtn", "分享", title.ShareGame);
        title.WatchAdBtn = Btn(t, "TitleWatchAdBtn", "看广告", title.WatchAdBtnClick);
        title.WatchAdText = Label(t, "WatchAdText", "");
        title.LeftTimeText = Label(t, "LeftTimeText", "");
        title.TitleScrollRect = Go("TitleScrollRect", t);
        for (int i = 0; i < 28; i++)
        {
            // Copies the loop variable. A C# for loop has a single i, so lambdas capturing it
            // would all see 28 once the loop ends.
            int id = i;
            SkinItem<UIBalloonSkinTitleItem>(title.TitleScrollRect.transform, "TitleSkin", i, () => title.CheckBtn(id));
        }
        // Six level images, each with an empty Text child.
        LevelActiveUI active = Go("LevelActiveUI", t).AddComponent<LevelActiveUI>();
        active.levelImgs = new Image[6];
        for (int i = 0; i < 6; i++)
        {
            active.levelImgs[i] = Go("ActiveLevel" + i, active.transform).AddComponent<Image>();
            Label(active.levelImgs[i].transform, "Text", "");
        }
        title.levelActiveUI = active;

        // 游戏界面
        game = Scene<GameScene>(scenes, SceneManager.SceneName.Game);
        t = game.transform;
        game.BgmSprite = bgm;
        Btn(t, "BgmBtn", null, game.BgmSwitch);
        // The Game screen shares the world's Circle, and Drag starts from its position.
        game.TargetCircle = circle;
        game.WhiteShine = Go("WhiteShine", t).AddComponent<Image>();
        game.WhiteShine.enabled = false;
        game.ScoreObj = Go("ScoreObj", t, false);
        Data(game.ScoreObj.transform, GameManager.DataType.Score);
        game.LevelSliderProgress = Go("LevelSlider", t).AddComponent<Slider>();
        game.LeftText = Label(game.LevelSliderProgress.transform, "LeftText", "");
        game.RightText = Label(game.LevelSliderProgress.transform, "RightText", "");
        game.ChallengePassLevelPanel = Go("ChallengePassLevelPanel", t, false);
        Label(game.ChallengePassLevelPanel.transform, "Text", "恭喜过关");
        game.ChallengePassFinishPanel = Go("ChallengePassFinishPanel", t, false);
        Btn(game.ChallengePassFinishPanel.transform, "HomeBtn", "下一关", game.HomeBtnClick);
        Btn(game.ChallengePassFinishPanel.transform, "GoBackHomeBtn", "返回主页", game.GoBackHomeBtn);
        game.Hand = Go("Hand", game.ChallengePassFinishPanel.transform);
        game.ChallengePassAllLevelPanel = Go("ChallengePassAllLevelPanel", t, false);
        Label(game.ChallengePassAllLevelPanel.transform, "Text", "全部通关");
        Btn(game.ChallengePassAllLevelPanel.transform, "AllPassHomeBtn", "返回主页", game.GoBackHomeBtn);

        // 复活
        ReviveScene revive = Scene<ReviveScene>(scenes, SceneManager.SceneName.Revive);
        t = revive.transform;
        Label(t, "Text", "是否复活");
        revive.TimeText = Label(t, "TimeText", "");
        revive.TimeCircle = Go("TimeCircle", t).AddComponent<Image>();
        // Keeps the Image that Btn added to the continue button.
        revive.continueImg = Btn(t, "ContinueBtn", "继续", revive.Continue).GetComponent<Image>();
        revive.NoObj = Btn(t, "NoBtn", "不了", revive.No);

        // 皮肤商城
        SkinShopScene skin = Scene<SkinShopScene>(scenes, SceneManager.SceneName.SkinShop);
        t = skin.transform;
        Label(t, "Text", "皮肤商城");
        Data(t, GameManager.DataType.Gold);
        // Created without a label so that the next line adds the Text that BtnText points to.
        skin.BtnObj = Btn(t, "SelectBtn", null, skin.Select);
        skin.BtnText = Label(skin.BtnObj.transform, "Text", "");
        skin.PriceObj = Go("Price", t);
        Label(skin.PriceObj.transform, "Text", "60");
        skin.WatchAdBtn = Btn(t, "ShopWatchAdBtn", "看广告", skin.WatchAdBtnClick);
        skin.WatchAdText = Label(t, "WatchAdText", "");
        skin.LeftTimeText = Label(t, "LeftTimeText", "");
        Btn(t, "SkinShopCloseBtn", "关闭", skin.Close);
        for (int i = 0; i < 28; i++)
        {
            int id = i;
            SkinItem<UIBalloonSkin>(t, "Skin", i, () => skin.CheckBtn(id));
        }

        // 金币商城
        GoldShopScene gold = Scene<GoldShopScene>(scenes, SceneManager.SceneName.GoldShop);
        t = gold.transform;
        gold.bg = Go("Bg", t).AddComponent<Image>();
        Label(t, "Text", "金币商城");
        gold.LimitText = Label(t, "LimitText", "");
        Btn(t, "Buy1Btn", "60金币", gold.Buy1);
        Btn(t, "Buy6Btn", "90金币", gold.Buy6);
        Btn(t, "Buy12Btn", "210金币", gold.Buy12);
        Btn(t, "Buy18Btn", "360金币", gold.Buy18);
        gold.romaveAdGo = Btn(t, "RemoveAdBtn", "移除广告", gold.BuyRemoveAd);
        Btn(t, "GoldShopCloseBtn", "关闭", gold.Close);

        // 礼包
        GiftScene gift = Scene<GiftScene>(scenes, SceneManager.SceneName.Gift);
        t = gift.transform;
        Label(t, "Text", "兑换码");
        gift.Tip = Label(t, "Tip", "");
        gift.inputText = Go("CodeInput", t).AddComponent<InputField>();
        // The type command fills this field and then invokes this event itself.
        gift.inputText.onEndEdit.AddListener(gift.EndEdit);
        Btn(t, "SureBtn", "确定", gift.Sure);
        Btn(t, "GiftCloseBtn", "关闭", gift.Close);

        // 说明
        SceneCtrl help = Scene<SceneCtrl>(scenes, SceneManager.SceneName.Explanation);
        Label(help.transform, "Text", "拖动圆圈吸走碎块，保护气球");
        // The help screen is a plain SceneCtrl, so its close button calls CloseScene directly.
        Btn(help.transform, "ExplanationCloseBtn", "关闭", help.CloseScene);

        // 选关
        SelectLevelScene level = Scene<SelectLevelScene>(scenes, SceneManager.SceneName.SelectLevelPanel);
        // These lock sprites are shared by both select screens.
        level.LockImage = new Sprite { name = "lock" };
        level.UnLockImage = new Sprite { name = "unlock" };
        level.LevelItemFatherGameObject = Items<LevelItemClick>(level.transform, "Level");
        Btn(level.transform, "LevelBackBtn", "返回", level.BackBtnClick);
        SelectCrazyScene crazy = Scene<SelectCrazyScene>(scenes, SceneManager.SceneName.SelectCrazyPanel);
        crazy.LockImage = level.LockImage;
        crazy.UnLockImage = level.UnLockImage;
        crazy.LevelItemFatherGameObject = Items<CrazyItemClick>(crazy.transform, "Crazy");
        Btn(crazy.transform, "CrazyBackBtn", "返回", crazy.BackBtnClick);

        // 编辑器中设置本地化ID（LanguageManager.CheckLanguageCtrl），其日志属于编辑器
        TextWriter output = Console.Out;
        Console.SetOut(TextWriter.Null);
        canvas.gameObject.AddComponent<LanguageManager>().CheckLanguageCtrl();
        Console.SetOut(output);
    }

    /// <summary>
    /// One skin button. T sits on the button object with its ID and with Lock and Chosen children,
    /// and a click calls the given handler.
    /// </summary>
    static void SkinItem<T>(Transform parent, string name, int id, UnityAction click) where T : UIBalloonSkin
    {
        T item = Btn(parent, name + id, null, click).AddComponent<T>();
        item.ID = id;
        item.LockObj = Go("Lock", item.transform);
        item.ChosenObj = Go("Chosen", item.transform);
    }

    /// <summary>
    /// Six items named name plus 1 to 6 (e.g. Level1 to Level6) under a parent named name plus
    /// Items. That parent is returned for LevelItemFatherGameObject.
    /// </summary>
    static Transform Items<T>(Transform parent, string name) where T : LevelItemClick
    {
        Transform items = Go(name + "Items", parent).transform;
        for (int i = 0; i < 6; i++)
        {
            T item = Go(name + (i + 1), items).AddComponent<T>();
            item.LockImage = item.gameObject.AddComponent<Image>();
            item.LevelText = Label(item.transform, "Text", "0");
            // The listener is item.Click, which is virtual, so crazy items run
            // CrazyItemClick.Click.
            item.gameObject.AddComponent<Button>().onClick.AddListener(item.Click);
        }
        return items;
    }

    // 场景段预制体：Stage、BG、ChildBG；第0段有一个可切分的障碍物，第1到15段有切好的碎块，第5段还有发射器
    static GameObject StagePrefab(int id)
    {
        GameObject root = new GameObject("Stage" + id);
        // The template stays inactive so that it takes no part in frames itself.
        root.SetActive(false);
        Stage stage = root.AddComponent<Stage>();
        stage.BG = new GameObject("BG");
        stage.BG.transform.SetParent(root.transform);
        new GameObject("ChildBG").transform.SetParent(root.transform);
        // Stage hands over once BG has fallen Height, so the first stage runs 35 units and the
        // others 25.
        stage.Height = id == 0 ? 35 : 25;
        if (id == 0)
        {
            GameObject block = new GameObject("Block");
            block.transform.SetParent(stage.BG.transform);
            block.transform.localPosition = new Vector3(0, 6, 0);
            block.transform.localScale = new Vector3(2, 1, 1);
            block.AddComponent<SpriteRenderer>();
            block.AddComponent<BoxCollider2D>();
            block.AddComponent<Rigidbody2D>();
            block.AddComponent<Enemy>();
            SliceNew slice = block.AddComponent<SliceNew>();
            // 碰撞体子物体由D2dPolygonCollider在切分时启用
            Piece(block.transform).SetActive(false);
            GameObject parent = new GameObject("SliceParent");
            parent.transform.SetParent(root.transform);
            parent.AddComponent<SliceParent>().sliceNews = new[] { slice };
        }
        else if (id < 16)
        {
            // 已切好的碎块：父物体带CheckParentNew，每块一个碰撞体子物体
            GameObject pieces = new GameObject("BlockPARENT");
            pieces.transform.SetParent(stage.BG.transform);
            pieces.transform.localPosition = new Vector3(0, 10, 0);
            pieces.AddComponent<CheckParentNew>();
            // Four pieces at local x -0.45, -0.15, 0.15 and 0.45, spaced 0.3 apart and centred on
            // the parent.
            for (int i = 0; i < 4; i++)
            {
                GameObject piece = new GameObject("Piece" + i);
                piece.transform.SetParent(pieces.transform);
                piece.transform.localPosition = new Vector3(-0.45f + 0.3f * i, 0, 0);
                piece.AddComponent<SpriteRenderer>();
                Piece(piece.transform);
            }
        }
        // Stage 5 gets a launcher in addition to its pieces. Stage16 matches none of these
        // branches and has only BG and ChildBG.
        if (id == 5)
        {
            GameObject launcher = new GameObject("Launcher");
            launcher.transform.SetParent(stage.BG.transform);
            launcher.transform.localPosition = new Vector3(2, 12, 0);
            Launcher l = launcher.AddComponent<Launcher>();
            l.Delay = 1;
            l.RepeatRate = 2;
            l.Bullet = new GameObject("Bullet");
            l.Bullet.transform.SetParent(launcher.transform, false);
            // The bullet starts inactive under the launcher.
            l.Bullet.SetActive(false);
            l.Bullet.AddComponent<SpriteRenderer>();
        }
        return root;
    }

    static GameObject Piece(Transform parent)
    {
        GameObject collider = new GameObject("Collider");
        collider.transform.SetParent(parent, false);
        collider.AddComponent<PolygonCollider2D>();
        collider.AddComponent<SliceSpriteCtrlNew>();
        return collider;
    }

    /// <summary>
    /// Printed for an unknown command, and by Program when a command throws one of the exceptions
    /// it catches.
    /// </summary>
    public const string Usage = "commands: click NAME, type NAME TEXT, drag X Y, key NAME, wait SECONDS, show, quit";

    // 玩家的一条命令；quit 或退出游戏时返回 false
    public static bool Do(string line)
    {
        // Splits into at most three words, so TEXT keeps its spaces: "type CodeInput ab cd" gives
        // type, CodeInput and "ab cd".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // A blank line runs no frames.
        if (words.Length == 0) return !EngineLoop.QuitRequested;
        switch (words[0])
        {
            case "click":
                // The press happens inside Clickable. Frames run either way, so whatever follows a
                // click can play out.
                if (Clickable(words[1]) == null) Console.WriteLine("not clickable: " + words[1]);
                EngineLoop.Run(0.4f);
                break;
            case "type":
                InputField field = GameObject.Find(words[1]).GetComponent<InputField>();
                field.text = words.Length > 2 ? words[2] : "";
                // Invoking onEndEdit acts as finishing the edit and reaches handlers such as
                // GiftScene.EndEdit.
                field.onEndEdit.Invoke(field.text);
                EngineLoop.Run(0.25f);
                break;
            case "drag":
                // A missing word throws IndexOutOfRangeException and a bad number throws
                // FormatException. Program catches both and prints Usage.
                Drag(new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0));
                break;
            case "key":
                // An unknown key name makes Enum.Parse throw ArgumentException.
                Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                EngineLoop.Run(0.25f);
                break;
            case "wait":
                EngineLoop.Run(float.Parse(words[1]));
                break;
            case "show":
                Console.Write(Show());
                break;
            case "quit":
                // quit stops at once, without running any frames.
                return false;
            default:
                Console.WriteLine(Usage);
                break;
        }
        // Returns false once the game has requested quitting, which ends Program's read loop.
        return !EngineLoop.QuitRequested;
    }

    // 名为NAME、可以点击的按钮（Button.Press 检查是否可见、可交互、所在界面已完全显示）
    static Button Clickable(string name)
    {
        // Array.Find stops at the first button where both tests hold, and && calls Press only on
        // name matches. Of the two BgmBtn buttons, a hidden one returns false and the search moves
        // on.
        return Array.Find(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.name == name && b.Press());
    }

    // 从圆的位置拖到世界坐标 (x, y)，用时约0.2秒
    static void Drag(Vector3 to)
    {
        // Drag needs the Game screen to be active; anywhere else it only prints a message.
        if (!game.gameObject.activeInHierarchy)
        {
            Console.WriteLine("the drag area is in the game screen");
            return;
        }
        Camera cam = Camera.main;
        Vector3 from = cam.WorldToScreenPoint(game.TargetCircle.transform.position);
        Input.mousePosition = from;
        // The mouse is placed on the circle before BeginDrag so that the drag starts there.
        game.BeginDrag();
        // Twelve steps at fractions 1/12 to 12/12, one frame each, so the last step lands exactly
        // on the target.
        for (int i = 1; i <= 12; i++)
        {
            Input.mousePosition = Vector3.Lerp(from, cam.WorldToScreenPoint(to), i / 12f);
            game.Drag();
            EngineLoop.Frame();
        }
        // EndDrag is called without running a further frame.
        game.EndDrag();
    }

    // 打开的界面及其可见的文字
    public static string Show()
    {
        // An example line under [Title] is "  EndLessModeBtn/Text: 无尽模式".
        StringBuilder sb = new StringBuilder();
        foreach (SceneCtrl scene in SceneManager.instance.Scenes)
        {
            // Screens are visited in SceneName order, and inactive ones are skipped.
            if (!scene.gameObject.activeInHierarchy) continue;
            sb.AppendLine("[" + scene.name + "]");
            foreach (Text text in scene.GetComponentsInChildren<Text>())
            {
                if (text.text != "") sb.AppendLine("  " + text.transform.parent.name + "/" + text.name + ": " + text.text);
            }
        }
        // The instance check lets Show work when no GameCtrl has registered.
        if (GameCtrl.instance != null && GameCtrl.instance.loadingObj.activeSelf) sb.AppendLine("[Loading]");
        return sb.ToString();
    }
}
