// Stand-in for the engine's part (example/): the scenes "Loader", "MainMenu" and "Main", built in code.
using System.Collections.Generic;
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>
/// What the scene files "Loader", "MainMenu" and "Main" would hold, built in code.
/// </summary>
static class Scenes
{
    /// <summary>
    /// Program loads "Loader" first. These names must match the ones passed to
    /// SceneManager.LoadScene.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene("Loader", Loader);
        EngineHost.RegisterScene("MainMenu", MainMenu);
        EngineHost.RegisterScene("Main", GameScene);
    }

    #region Loader
    /// <summary>
    /// The first scene: the persistent managers and shared panels, then the loader opens the menu.
    /// </summary>
    static void Loader()
    {
        // The strings given to Set are the component's own field names, as the [SerializeField]
        // fields of BallSelectionPanel show. A renamed field must be renamed here too.
        Go("GameLoader").AddComponent<GameLoader>();
        Go("ConsoleProRemoteServer").AddComponent<FlyingWormConsole3.ConsoleProRemoteServer>();
        Go("GameManager").AddComponent<GameManager>();
        // This same SoundSetting instance is handed to ResourceManager below.
        var soundSetting = Go("SoundSetting").AddComponent<SoundSetting>()
            .Set("_bgAudioClips", new[] { Clip("game-music-1"), Clip("game-music-2") })
            .Set("_bgMenuClip", Clip("menu-music"))
            .Set("_startTheMusicAtGameStart", true)
            .Set("_stopTheMusicAtGameOver", true);
        // ResourceManager is built before SharedUI. BallSelectionPanel still waits for
        // ResourceManager.Inilized, so its setup does not depend on this order.
        Go("ResourceManager").AddComponent<ResourceManager>()
            .Set("_soundSetting", soundSetting)
            .Set("_levelList", Resources.Load<Levels.LevelList>("LevelList"));
        Go("AudioManager").AddComponent<AudioManager>()
            .Set("clickClip", Clip("click"))
            .Set("bgMusic", Clip("menu-music"));
        Go("AdsManager").AddComponent<AdsManager>();
        Go("FirebaseManager").AddComponent<FirebaseManager>();
        SharedUI();
    }

    /// <summary>
    /// The SharedUIManager on this root is added last and is given every panel built here.
    /// </summary>
    static void SharedUI()
    {
        var root = Go("SharedUIManager").transform;

        var loading = Go("LoadingPanel", root, false).AddComponent<LoadingPanel>();
        Label(loading.transform, "Text", "Loading...");

        var ballTile = Go("BallTile");
        ballTile.AddComponent<BallTileUI>()
            .Set("img", ballTile.AddComponent<Image>())
            .Set("lockGO", Label(ballTile.transform, "Lock", "Locked").gameObject)
            .Set("priceTxt", Label(ballTile.transform, "Price"))
            .Set("selectedEffectGO", Label(ballTile.transform, "Selected", "Selected", false).gameObject)
            .Set("soundEffectsAtUnlock", Clip("unlock"));
        Prefab(ballTile);
        var balls = Go("BallSelectionPanel", root, false);
        balls.AddComponent<BallSelectionPanel>()
            .Set("ballTilePrefab", ballTile.GetComponent<BallTileUI>())
            .Set("contentPanel", Go("Content", balls.transform).AddComponent<RectTransform>());
        // The back button is bound to this panel instance's OnClickBack, which hides the panel.
        Back(balls.transform, balls.GetComponent<BallSelectionPanel>().OnClickBack);

        var barTile = Go("BarTile");
        // The bar tile's price text sits one level down, under "Price", and that object is also
        // handed over as priceGO.
        var priceGO = Go("Price", barTile.transform);
        barTile.AddComponent<BarTileUI>()
            .Set("img", barTile.AddComponent<Image>())
            .Set("lockGO", Label(barTile.transform, "Lock", "Locked").gameObject)
            .Set("priceGO", priceGO)
            .Set("priceTxt", Label(priceGO.transform, "PriceText"))
            .Set("selectedEffectGO", Label(barTile.transform, "Selected", "Selected", false).gameObject);
        Prefab(barTile);
        var bars = Go("BarSelectionPanel", root, false);
        bars.AddComponent<BarSelectionPanel>()
            .Set("barTilePrefab", barTile.GetComponent<BarTileUI>())
            .Set("contentPanel", Go("Content", bars.transform).AddComponent<RectTransform>());
        Back(bars.transform, bars.GetComponent<BarSelectionPanel>().OnClickBack);

        var leaders = Go("LeaderBoardPanel", root, false);
        leaders.AddComponent<LeaderBoardPanel>().Set("leadersTxt", Label(leaders.transform, "Leaders"));
        Back(leaders.transform, leaders.GetComponent<LeaderBoardPanel>().OnClickBack);

        var credits = Go("CreditsPanel", root, false).AddComponent<CreditsPanel>();
        Label(credits.transform, "Text", "Credits");
        Back(credits.transform, credits.OnClickBackButton);

        var help = Go("HelpPanel", root, false).AddComponent<HelpPanel>();
        Label(help.transform, "Text", "Tap the left or right half of the screen to tilt the bar.");
        Back(help.transform, help.OnClickBackButton);

        var levelTile = Go("LevelTile");
        levelTile.AddComponent<LevelTileUI>()
            .Set("nameTxt", Label(levelTile.transform, "Name"))
            .Set("lockGO", Label(levelTile.transform, "Lock", "Locked").gameObject);
        Prefab(levelTile);
        var levels = Go("LevelsPanel", root, false);
        levels.AddComponent<LevelsPanel>()
            .Set("_levelButtonPrefab", levelTile.GetComponent<LevelTileUI>())
            .Set("_levelGrid", Go("Grid", levels.transform));
        Back(levels.transform, levels.GetComponent<LevelsPanel>().OnClickBackButton);

        var dailyRewards = Go("DailyRewards", root).AddComponent<DailyRewards>();
        dailyRewards.rewards = new[] { 10, 20, 30, 40, 50 };
        dailyRewards.continuedReward = 100;
        var dayTile = Go("DayTile");
        dayTile.AddComponent<Image>();
        dayTile.AddComponent<DailyRewardTileUI>()
            .Set("dayText", Label(dayTile.transform, "Day"))
            .Set("rewardText", Label(dayTile.transform, "Reward"))
            .Set("rewardedColor", Color.green)
            .Set("otherColor", Color.white);
        Prefab(dayTile);
        var daily = Go("DailyRewardsPanel", root, false);
        daily.AddComponent<DailyRewardsPanel>()
            .Set("dailyRewardManager", dailyRewards)
            .Set("dailyRewardTilePrefab", dayTile.GetComponent<DailyRewardTileUI>())
            .Set("contentPanel", Go("Content", daily.transform).AddComponent<RectTransform>());
        Back(daily.transform, daily.GetComponent<DailyRewardsPanel>().OnClickBackButton);

        var notification = Go("NotificationPanel", root, false);
        var panel = notification.AddComponent<NotificationPanel>();
        // The label is left empty here. GetComponentInChildren with true also finds the button's
        // Text when it is inactive.
        var button = Btn(notification.transform, "NotificationButton", "", panel.OnNotificationButtonClick);
        panel.Set("notificationTitle", Label(notification.transform, "Title"))
            .Set("notificationText", Label(notification.transform, "Text"))
            .Set("notificationButton", button)
            .Set("notificationButtonText", button.GetComponentInChildren<Text>(true));
        Back(notification.transform, panel.OnClickBackButton);

        // Field names are given exactly as declared, "_notifciationPanel" included.
        root.gameObject.AddComponent<SharedUIManager>()
            .Set("_loadingPanel", loading)
            .Set("_ballSelectionPanel", balls.GetComponent<BallSelectionPanel>())
            .Set("_barSelectionPanel", bars.GetComponent<BarSelectionPanel>())
            .Set("_leaderBoardPanel", leaders.GetComponent<LeaderBoardPanel>())
            .Set("_creditsPanel", credits)
            .Set("_helpPanel", help)
            .Set("_levelsPanel", levels.GetComponent<LevelsPanel>())
            .Set("_dailyRewardPanel", daily.GetComponent<DailyRewardsPanel>())
            .Set("_notifciationPanel", panel);
    }
    #endregion

    #region MainMenu
    static void MainMenu()
    {
        Camera("Main Camera");
        Go("EventSystem").AddComponent<EventSystem>();
        var menuSound = Go("MenuSound");
        menuSound.AddComponent<AudioSource>();
        menuSound.AddComponent<MenuSound>();

        var ui = Go("UI");
        var menu = Go("MenuPanel", ui.transform).AddComponent<MainMenu.MenuPanel>();
        menu.gameObject.AddComponent<PlaySoundAtClick>();
        var t = menu.transform;
        Btn(t, "RandomGameButton", "Play", menu.OnClickLoadRandomGame);
        Btn(t, "PredefinedGameButton", "Classic", menu.OnClickLoadPredefinedGame);
        Btn(t, "LevelsButton", "Levels", menu.OnClickLevelsButton);
        Btn(t, "BallsButton", "Balls", menu.OnClickCharacterButton);
        Btn(t, "BarsButton", "Bars", menu.OnClickBarsButton);
        Btn(t, "LeadersBoardButton", "Leaderboard", menu.OnClickLeadersBoardButton);
        Btn(t, "CreditsButton", "Credits", menu.OnClickCreditsButton);
        Btn(t, "HelpButton", "Help", menu.OnClickHelpButton);
        // RatingButton is static, one of the GeneralButtons handlers that Press can reach.
        Btn(t, "RateButton", "Rate", GeneralButtons.RatingButton);
        // The store's purchase button: billing answers unpaid, so it never reaches AdsManager.FulfillNoAds.
        menu.Set("noAdsButton", Btn(t, "NoAdsButton", "No Ads"));
        Coins(ui.transform);

        var setting = Go("SettingPanel", ui.transform).AddComponent<MainMenu.SettingPanel>();
        Btn(setting.transform, "MusicButton", "Music", setting.OnClickMusicBtn);
        Btn(setting.transform, "SoundButton", "Sound", setting.OnClickSoundEffectsBtn);
        var allAudioButton = Btn(setting.transform, "AllAudioButton", "All Audio", setting.OnClickAllAudioBtn);
        Btn(setting.transform, "ControlButton", "Controls", setting.OnClickControlModeBtn);
        setting.Set("musicBtn", allAudioButton)
            .Set("musicOnAndOffSprites", new[] { Sprite("music-on"), Sprite("music-off") })
            .Set("menuSound", menuSound.GetComponent<MenuSound>());

        ui.AddComponent<MainMenu.UIManager>().Set("_menuPanel", menu).Set("_settingPanel", setting);
    }

    static void Camera(string name, Transform parent = null)
    {
        var go = Go(name, parent);
        // Tagged MainCamera so that Camera.main finds it.
        go.tag = "MainCamera";
        // At z -10 the camera looks toward +z, at sprites lying at z 0.
        go.transform.localPosition = new Vector3(0, 0, -10);
        go.AddComponent<Camera>();
    }

    static CoinPanel Coins(Transform parent)
    {
        var coins = Go("Coins", parent).AddComponent<CoinPanel>();
        return coins.Set("m_CoinText", Label(coins.transform, "CoinText")).Set("m_Curve", new AnimationCurve());
    }
    #endregion

    #region Main
    static void GameScene()
    {
        var player = Player();
        var rig = Go("CameraRig");
        Camera("Main Camera", rig.transform);
        // The camera is the rig's only child, so index 0 finds it.
        var camera = rig.transform.GetChild(0).gameObject;
        camera.AddComponent<AutoCameraSizer>().Set("mode", AutoCameraSizer.Mode.HORIZONTAL_FIT);
        camera.AddComponent<EZCameraShake.CameraShaker>();
        camera.AddComponent<ShakeOnKeyPress>();
        // The follower moves the rig while the shake components act on the camera beneath it, so
        // following and shaking don't write the same transform. The offset keeps the view 3 world
        // units above the player.
        var follower = rig.AddComponent<CameraFollower>()
            .Set("_target", player.transform)
            .Set("offset", new CameraFollower.Offset { offSetType = CameraFollower.OffSetType.WORLD, offset = new Vector3(0, 3, 0) });
        Go("EventSystem").AddComponent<EventSystem>();

        var background = Go("Background");
        background.AddComponent<SpriteRenderer>().sprite = Sprite("background");
        background.AddComponent<Follower>().target = camera.transform;
        var music = Go("BackgroundSound");
        music.AddComponent<AudioSource>();
        music.AddComponent<BackgroundSound>();

        var ruler = Go("Ruler").AddComponent<Ruler>();
        ruler.unitLength = 1;
        var rulerTile = Go("RulerTile", ruler.transform, true, -2.5f);
        var rulerSprite = Go("RulerSprite", rulerTile.transform).AddComponent<SpriteRenderer>();
        rulerSprite.sprite = Sprite("ruler");
        rulerTile.AddComponent<RulerTile>()
            .Set("spRender", rulerSprite)
            .Set("startValueTxt", rulerTile.AddComponent<TextMesh>());

        var levelManager = Go("LevelManager").AddComponent<LevelManager>()
            .Set("player", player)
            .Set("levelCreator", LevelCreator())
            .Set("ruler", ruler)
            .Set("cameraFollower", follower);

        Effects(player.gameObject);
        GameUI(levelManager);
    }

    static Player Player()
    {
        var go = Go("Player");
        // Game.Player.TAG is used so that the game's tag checks find this object.
        go.tag = Game.Player.TAG;
        go.AddComponent<BoxCollider2D>();
        // Both box colliders are needed, because 2D and 3D physics never interact and the
        // ShakeZone below uses a 3D BoxCollider.
        go.AddComponent<BoxCollider>();
        var moveSound = Go("MoveSound", go.transform).AddComponent<AudioSource>();
        moveSound.clip = Clip("move");
        var tiltSound = Go("TiltSound", go.transform).AddComponent<AudioSource>();
        tiltSound.clip = Clip("tilt");
        var player = go.AddComponent<Player>()
            .Set("leftPivot", new Vector2(-1.2f, 0))
            .Set("rightPivot", new Vector2(1.2f, 0))
            .Set("startMoveSpeed", 1f)
            .Set("moveSpeedInc", .05f)
            .Set("rotationSpeed", 40f)
            .Set("maxAbsoluteAngle", 30f)
            .Set("audioSourceForMove", moveSound)
            .Set("audioSourceForTilt", tiltSound);

        var ball = Go("Ball", go.transform, true, 0, .35f);
        ball.AddComponent<SpriteRenderer>();
        Collider<CircleCollider2D>(ball, false);
        ball.AddComponent<Ball>().Set("typeSprites", new[] { Sprite("ball-type-0"), Sprite("ball-type-1") });
        ball.AddComponent<StopRotation>();
        return player;
    }

    /// <summary>
    /// The level creator with its hole-group templates.
    /// </summary>
    static LevelCreator LevelCreator()
    {
        var creator = Go("LevelCreator");
        var hole = Go("Hole");
        // Ball.HOLE_TAG is used so that the ball recognises holes by tag.
        hole.tag = Ball.HOLE_TAG;
        hole.AddComponent<SpriteRenderer>().sprite = Sprite("hole");
        Collider<CircleCollider2D>(hole, true);
        Prefab(hole);

        var random = Tile("RandomTiles", 6, hole);
        random.GetComponent<RandPrefabCreator>()
            .Set("_prefabSize", new Vector2(.6f, .6f))
            .Set("_maxCount", 3)
            .Set("_minDistance", 1.5f)
            .Set("_offsets", new Vector2(.2f, .5f));
        Coin(random.transform, 1.2f, 2.5f);
        Spike(random, -1.8f, 5.5f);

        var easy = Tile("EasyTiles", 6, hole);
        Coin(easy.transform, -1, 2);
        Coin(easy.transform, 1, 4);
        Diamond(easy.transform, 0, 5);

        var normal = Tile("Tiles", 6, hole, new Vector2(-1.5f, 2), new Vector2(1.5f, 4.5f));
        Coin(normal.transform, 1.5f, 2);
        Spike(normal, -1.5f, 5.5f);
        Go("MovingHazard", normal.transform, true, 0, 3).AddComponent<MovingHazard>().Set("m_Direction", Vector2.right);
        Go("RotatingHazard", normal.transform, true, 0, 1).AddComponent<RotatingHazard>().Set("m_AngularSpeed", 90f);

        var fast = Tile("FastTiles", 6, hole, new Vector2(-1.8f, 1.5f), new Vector2(0, 3), new Vector2(1.8f, 4.5f));
        Coin(fast.transform, 0, 5.5f);

        var levels = new[]
        {
            Tile("Level1", 6, hole, new Vector2(0, 3)),
            Tile("Level2", 8, hole, new Vector2(-1.5f, 2), new Vector2(1.5f, 5)),
            Tile("Level3", 10, hole, new Vector2(-1.5f, 2), new Vector2(1.5f, 5), new Vector2(0, 8)),
        };
        // Each level template gets one coin at (1.5, 1), near its start.
        foreach (var level in levels)
        {
            Coin(level.transform, 1.5f, 1);
        }
        var finish = Tile("Finish", 1, hole);
        Collider<BoxCollider2D>(Go("LevelFinish", finish.transform, true, 0, .5f), true).gameObject.AddComponent<LevelFinish>();
        // This runs after every coin, spike and hazard is attached, so each template includes
        // them. The level templates are made prefabs too.
        foreach (var template in new[] { random, easy, normal, fast, finish }.Concat(levels))
        {
            Prefab(template.gameObject);
        }

        return creator.AddComponent<LevelCreator>()
            .Set("_coverage", 12f)
            .Set("levels", levels)
            .Set("finish", finish)
            .Set("easyThreshold", 5f)
            .Set("fastThreshold", 40f)
            .Set("startPointTrans", Go("StartPoint", creator.transform, true, 0, 1).transform)
            .Set("randomHoleGroups", new[] { random })
            .Set("predefinedHoleGroupsZero", new[] { easy })
            .Set("predefinedHoleGroups", new[] { normal })
            .Set("predefinedHoleGroupsFast", new[] { fast });
    }

    /// <summary>
    /// A hole-group template of the given height; the holes of a predefined one are laid out already,
    /// as the creator's editor run would have saved them.
    /// </summary>
    static HoleGroup Tile(string name, float height, GameObject hole, params Vector2[] holes)
    {
        var go = Go(name);
        var creator = go.AddComponent<RandPrefabCreator>();
        var laidOut = new List<GameObject>();
        foreach (var position in holes)
        {
            // Object.Instantiate appends "(Clone)" to the name, so the hole's own name is put
            // back.
            var instance = Object.Instantiate(hole, go.transform);
            instance.name = hole.name;
            instance.transform.localPosition = position;
            laidOut.Add(instance);
        }
        creator.prefab = hole;
        creator.prefabInstanceList = laidOut;
        var group = go.AddComponent<HoleGroup>();
        group.startPointLocalPosition = Vector3.zero;
        // The template spans from its origin to height units up: "Level3" covers 10 units, with
        // holes at y 2, 5 and 8 inside it.
        group.endPointLocalPosition = new Vector3(0, height, 0);
        return group;
    }

    static void Coin(Transform parent, float x, float y)
    {
        var coin = Go("Coin", parent, true, x, y);
        Collider<CircleCollider2D>(coin, true);
        coin.AddComponent<Coin>().Set("consumeAudioClip", Clip("coin"));
    }

    static void Spike(HoleGroup group, float x, float y)
    {
        var spike = Go("Spike", group.transform, true, x, y);
        Collider<BoxCollider2D>(spike, false);
        spike.AddComponent<Spike>().Set("consumeAudioClip", Clip("spike"));
        ((List<GameObject>)typeof(HoleGroup).GetField("otherObstacles", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(group)).Add(spike);
    }

    static void Diamond(Transform parent, float x, float y)
    {
        var diamond = Go("Diamond", parent, true, x, y);
        Collider<CircleCollider2D>(diamond, true);
        diamond.AddComponent<Diamond>().Set("typeId", 1).Set("pickupAudioClip", Clip("diamond"));
        diamond.AddComponent<MysticArsenal.MysticRotation>().rotateVector = new Vector3(0, 0, 45);
    }

    /// <summary>
    /// The effects and camera-shake sources placed on the board.
    /// </summary>
    static void Effects(GameObject player)
    {
        var effects = Go("Effects").transform;
        var flash = Go("LightFlash", effects);
        flash.AddComponent<Light>().intensity = 1;
        flash.AddComponent<MysticArsenal.MysticLightFade>().life = .5f;
        var sparkle = Go("Sparkle");
        sparkle.AddComponent<SpriteRenderer>().sprite = Sprite("sparkle");
        Prefab(sparkle);
        var loop = Go("LoopEffect", effects).AddComponent<MysticArsenal.MysticLoopScript>();
        loop.chosenEffect = sparkle;
        loop.loopTimeLimit = 1;
        Go("Quake", effects, true, 0, 40).AddComponent<ShakeByDistance>().Player = player;
        var zone = Go("ShakeZone", effects, true, 0, 20);
        // A 3D BoxCollider, so it meets the player's BoxCollider rather than the player's 2D
        // collider.
        zone.AddComponent<BoxCollider>();
        zone.AddComponent<ShakeOnTrigger>();
    }

    static void GameUI(LevelManager levelManager)
    {
        var ui = Go("Canvas");
        var t = ui.transform;

        var gamePlay = Go("GamePlayPanel", t).AddComponent<GamePlayPanel>();
        gamePlay.Set("tabToStartBtn", Btn(gamePlay.transform, "TapToStartButton", "Tap to Start", gamePlay.OnClickTabToStart));
        // Pause and continue are wired to LevelManager, not to the panels.
        Btn(gamePlay.transform, "PauseButton", "Pause", levelManager.OnPauseClicked);
        Coins(gamePlay.transform);

        var pause = Go("PausePanel", t, false).AddComponent<PausePanel>();
        Btn(pause.transform, "ContinueButton", "Continue", levelManager.OnContinueClicked);

        var gameOver = Go("GameOverPanel", t, false).AddComponent<GameOverPanel>();
        var g = gameOver.transform;
        gameOver.Set("scoreTxt", Label(g, "Score"))
            .Set("bestTxt", Label(g, "Best"))
            .Set("continueBtn", Btn(g, "ContinueButton", "Continue", gameOver.OnClickContinue));
        Btn(g, "ReplayButton", "Replay", gameOver.OnClickReplayButton);
        Btn(g, "MenuButton", "Menu", gameOver.OnClickMainMenuButton);
        Btn(g, "ShareButton", "Share", gameOver.OnClickShareButton);

        var enterName = Go("EnterNamePanel", t, false).AddComponent<EnterNamePanel>();
        var nameInput = Go("NameInput", enterName.transform);
        nameInput.AddComponent<Image>();
        enterName.Set("nameIF", nameInput.AddComponent<InputField>())
            .Set("positiveBtn", Btn(enterName.transform, "OkButton", "OK", enterName.OnClickPositive));
        Btn(enterName.transform, "CancelButton", "Cancel", enterName.OnClickNegative);

        var failed = Go("LevelFailedPanel", t, false).AddComponent<LevelFailedPanel>();
        var skip = Btn(failed.transform, "SkipButton", "Skip", failed.OnClickSkipButton);
        // The skip cost label is a child of the skip button.
        failed.Set("skipButton", skip).Set("skipCostText", Label(skip.transform, "SkipCost"));
        Btn(failed.transform, "ReplayButton", "Replay", failed.OnClickReplayButton);
        Btn(failed.transform, "MenuButton", "Menu", failed.OnClickMainMenuButton);

        var success = Go("LevelSuccessPanel", t, false).AddComponent<LevelSuccessPanel>();
        Btn(success.transform, "ContinueButton", "Continue", success.OnClickContinue);
        Btn(success.transform, "MenuButton", "Menu", success.OnClickMainMenuButton);

        // This is MainGame.UIManager, a different type from the MainMenu.UIManager of the menu
        // scene.
        ui.AddComponent<MainGame.UIManager>()
            .Set("_gamePlayPanel", gamePlay)
            .Set("_gameOverPanel", gameOver)
            .Set("_enterNamePanel", enterName)
            .Set("_pausePanel", pause)
            .Set("_levelFailedPanel", failed)
            .Set("_levelSuccessPanel", success);
    }
    #endregion
}
