// The example host's scenes: each builder creates the objects that a scene of the game holds,
// wired as the scene would be, in an Awake order that works. Art is a named blank placeholder.
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>Sets the PlayMaker globals PlayerPos and EnemyPos from the Player and Enemy, as the battle's state machines do.</summary>
    public class PlayMakerGlobals : MonoBehaviour
    {
        /// <summary>
        /// Battle assigns both right after adding this component and before any frame runs; Update
        /// dereferences them without a null check.
        /// </summary>
        public Transform player, enemy;

        void Update()
        {
            // Copies the current positions every frame, so the two global vectors follow the
            // objects as they move.
            FsmVariables.GlobalVariables.GetFsmVector3("PlayerPos").Value = player.position;
            FsmVariables.GlobalVariables.GetFsmVector3("EnemyPos").Value = enemy.position;
        }
    }

    /// <summary>
    /// Each builder runs when the engine loads its scene and creates that scene's objects.
    /// References are wired by plain assignment, so the order of the calls inside a builder decides
    /// which objects exist when each field is set.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Battle is registered once per level, which gives 3 + 20 + 1 = 24 scenes: levels 1 to 20
        /// at indexes 3 to 22, and the level select at 23.
        /// </summary>
        public const int Levels = 20;
        /// <summary>
        /// Sets both the office and hire-position counts in the office scene and the coin config's
        /// maxLevel.
        /// </summary>
        public const int Offices = 5;
        /// <summary>
        /// Matches the seven entries of SecretaryConfig, indexes 0 to 6.
        /// </summary>
        public const int Girls = 7;

        /// <summary>0 splash, 1 office, 2 secretary, one battle scene a level (level n at n + 2), last level select.</summary>
        public static void Register()
        {
            // Registration order fixes every scene index, so inserting a scene here shifts all
            // later indexes, including the level select.
            Engine.RegisterScene(Splash);
            Engine.RegisterScene(Office);
            Engine.RegisterScene(Secretary);
            // The same builder is registered for every level, so all battle scenes start with
            // identical objects.
            for (int i = 0; i < Levels; i++) Engine.RegisterScene(Battle);
            Engine.RegisterScene(SelectLevelScene);
        }

        /// <summary>
        /// UI objects get a RectTransform at construction. Parenting passes false, so the object
        /// keeps its local coordinates under the new parent. Active state is set before Add
        /// attaches any component.
        /// </summary>
        static GameObject Obj(string name, Transform parent = null, bool active = true, bool ui = false)
        {
            var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        static T Add<T>(string name, Transform parent = null, bool active = true, bool ui = false) where T : Component =>
            Obj(name, parent, active, ui).AddComponent<T>();

        static T UI<T>(string name, Transform parent, bool active = true) where T : Component => Add<T>(name, parent, active, true);

        static Text Label(string name, Transform parent, bool active = true) => UI<Text>(name, parent, active);

        /// <summary>
        /// Blank sprites named by index, for example "GirlHead0" to "GirlHead6" for a count of 7.
        /// </summary>
        static Sprite[] Art(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite(name + i)).ToArray();

        /// <summary>
        /// Gives the button an Image and one persistent click call to target.method with the
        /// optional argument; Host.Tap invokes that call.
        /// </summary>
        static Button Btn(string name, Transform parent, Object target, string method, object argument = null, bool active = true)
        {
            var btn = UI<Button>(name, parent, active);
            btn.gameObject.AddComponent<Image>();
            btn.onClick.AddPersistentCall(target, method, argument);
            return btn;
        }

        /// <summary>
        /// Each scene builds its own root canvas, and every one is named "Canvas".
        /// </summary>
        static RectTransform Canvas() => Obj("Canvas", null, true, true).transform as RectTransform;

        /// <summary>Prefabs stay under an inactive holder, out of play; their copies are active.</summary>
        static Transform Prefabs() => Obj("Prefabs", null, false).transform;

        /// <summary>
        /// Only the splash scene's service objects receive this marker.
        /// </summary>
        static void NotDestroyed(GameObject go) => go.AddComponent<NotDestroyThis>();

        /// <summary>
        /// levels and signPanel may be null. The loading panel and bar are built only when a canvas
        /// is given; every caller shown passes one.
        /// </summary>
        static LoadScenes GameManager(ChapterConfig levels = null, RectTransform canvas = null, SignPanel signPanel = null)
        {
            var loader = Add<LoadScenes>("GameManager");
            loader.levelsConfig = levels;
            loader.signPanel = signPanel;
            if (canvas != null)
            {
                // The loading panel starts inactive under the canvas.
                loader.loadingPanel = Obj("LoadingPanel", canvas, false, true);
                loader.loadingBar = UI<SizeBar>("LoadingBar", loader.loadingPanel.transform);
                // The bar resizes its own RectTransform.
                loader.loadingBar.bar = loader.loadingBar.transform as RectTransform;
            }
            return loader;
        }

        /// <summary>
        /// maxLevel and the level template are set before Generate runs, and then the loop edits
        /// the levels list it produced.
        /// </summary>
        static ChapterConfig Chapter()
        {
            var chapter = Add<ChapterConfig>("ChapterConfig");
            chapter.maxLevel = Levels;
            // The level template is an inactive child, so it never plays on its own.
            chapter.level = Add<LevelConfig>("Level", chapter.transform, false);
            chapter.Generate();
            // The unlock conditions set by hand on the generated levels: the level after each boss
            // level needs every boss before it cleared.
            foreach (var level in chapter.levels.Where(l => l.index > 1 && l.index % 5 == 1)) level.unlockCondBosses = level.index / 5;
            // With 20 levels, the loop touches indexes 6, 11 and 16, setting 1, 2 and 3 bosses;
            // index 1 is excluded by the index > 1 test.
            return chapter;
        }

        static SecretaryConfig SecretaryConfig()
        {
            // A scene component rather than a shared asset, so every scene that needs it builds
            // its own copy with the same seven entries.
            var config = Add<SecretaryConfig>("SecretaryConfig");
            // Girl 0 is won by the daily sign only.
            config.secretaries = new[]
            {
                new Secretary { index = 0, unlockCond = UnlockCond.SpendCoin, num = 0 },
                new Secretary { index = 1, unlockCond = UnlockCond.SpendCoin, num = 500 },
                new Secretary { index = 2, unlockCond = UnlockCond.SpendCoin, num = 1000 },
                new Secretary { index = 3, unlockCond = UnlockCond.WatchAd, num = 2 },
                new Secretary { index = 4, unlockCond = UnlockCond.WatchAd, num = 3 },
                new Secretary { index = 5, unlockCond = UnlockCond.PassLevel, num = 3 },
                new Secretary { index = 6, unlockCond = UnlockCond.PassLevel, num = 5 },
            };
            // num is read together with unlockCond; entry 0's num is zero.
            return config;
        }

        /// <summary>
        /// levels is the chapter's GameObject, not the ChapterConfig component. The office and
        /// secretary scenes pass null here, and the secretary scene also passes no coin config.
        /// </summary>
        static Attributes Attributes(GameObject levels, SecretaryConfig secretaries, CoinGenerateConfig coins)
        {
            var attributes = Add<Attributes>("PlayerAndEnemyAttributes");
            attributes.LevelConfig = levels;
            attributes.unlockSecretaryConfig = secretaries;
            attributes.coinGenerateConfig = coins;
            return attributes;
        }

        static CoinGenerateConfig CoinConfig()
        {
            var config = Add<CoinGenerateConfig>("CoinGenerateConfig");
            // Ties the coin config's top level to the five offices.
            config.maxLevel = Offices;
            return config;
        }

        /// <summary>
        /// The manager holds the same Attributes instance the scene built.
        /// </summary>
        static void AttributeManager(Attributes attributes) => Add<AttributeManager>("AttributeManager").attributes = attributes;

        static VfxManager Vfx(RectTransform canvas)
        {
            var vfx = Add<VfxManager>("VfxManager");
            var coinIcon = UI<Image>("CoinIcon", canvas);
            // The coin icon sits top left at (-300, 600) and the star icon top right at (300,
            // 600).
            coinIcon.transform.localPosition = new Vector3(-300, 600, 0);
            var starIcon = UI<Image>("StarIcon", canvas);
            starIcon.transform.localPosition = new Vector3(300, 600, 0);
            // Each effect starts inactive under the canvas, aimed at an icon and given its own Num
            // label. The 2D and non-2D effects of a kind share the same target icon.
            GetCoinVfx Effect(string name, Image target)
            {
                var effect = UI<GetCoinVfx>(name, canvas, false);
                effect.target = target.transform;
                effect.num = Label("Num", effect.transform);
                return effect;
            }
            vfx.getCoinVfx = Effect("GetCoinVfx", coinIcon);
            vfx.getStarVfx = Effect("GetStarVfx", starIcon);
            vfx.getCoinVfx2D = Effect("GetCoinVfx2D", coinIcon);
            vfx.getStarVfx2D = Effect("GetStarVfx2D", starIcon);
            vfx.buildVfx = Add<ParticleSystem>("BuildVfx");
            vfx.buyGrilVfx = Add<ParticleSystem>("BuyGirlVfx");
            return vfx;
        }

        static void Splash()
        {
            // The splash is the only scene that builds these service objects and marks them with
            // NotDestroyed.
            NotDestroyed(Add<AdsManager>("AdsManager").gameObject);
            var analytics = Add<UmengAnalyzer>("AnalyzeManager");
            analytics.gameObject.AddComponent<AnalyzeManager>();
            NotDestroyed(analytics.gameObject);
            NotDestroyed(Add<UmengAndroidLifeCycleCallBack>("UmengAndroidLifeCycleCallBack").gameObject);
            // The splash loader has no level config and no sign panel.
            var loader = GameManager(null, Canvas());
            var splash = Add<Splash>("Splash");
            splash.loader = loader;
            // Each character gets an empty Root child.
            APRController Character(string name, Vector3 position)
            {
                var character = Add<APRController>(name);
                character.transform.position = position;
                character.Root = Obj("Root", character.transform);
                return character;
            }
            // The boss is placed at x = -10, the same as BossStartPos. BossEndPos is at x = 4, one
            // unit short of the player at x = 5.
            splash.boss = Character("Boss", new Vector3(-10, 0, 0));
            splash.player = Character("Player", new Vector3(5, 0, 0));
            splash.bossStartPos = Obj("BossStartPos").transform;
            splash.bossStartPos.position = new Vector3(-10, 0, 0);
            splash.bossEndPos = Obj("BossEndPos").transform;
            splash.bossEndPos.position = new Vector3(4, 0, 0);
            splash.pot = Add<Rigidbody>("Pot");
            splash.aus = Add<AudioSource>("HitSound");
        }

        static void Battle()
        {
            // The sign panel is built before GameManager because the loader is handed it.
            var canvas = Canvas();
            var chapter = Chapter();
            var secretaries = SecretaryConfig();
            var heads = Add<IconManager>("IconManager");
            // Seven blank head sprites, shared through the IconManager with the sign panel's
            // icons.
            heads.girlHeads = Art("GirlHead", Girls);
            var signPanel = SignPanel(canvas, heads);
            // The click calls SetActive(true) on the panel's GameObject, so tapping this button
            // shows the panel that starts hidden.
            Btn("OpenSignPanelBtn", canvas, signPanel.gameObject, "SetActive", true);
            GameManager(chapter, canvas, signPanel);
            // The shared systems come before the player, camera and missile.
            var attributes = Attributes(chapter.gameObject, secretaries, CoinConfig());
            AttributeManager(attributes);
            Vfx(canvas);
            UI<InputField>("NameInputField", canvas).gameObject.AddComponent<PN_InputFieldManager>();
            var player = Add<PlayerTranslator>("Player").transform;
            var enemy = Obj("Enemy").transform;
            // The enemy is 4.8 units ahead of the player on z, and the camera is 5 up and 5 back.
            enemy.position = new Vector3(0, 0, 4.8f);
            var camera = Add<Camera>("MainCamera");
            camera.transform.position = new Vector3(0, 5, -5);
            camera.gameObject.AddComponent<Beside>().target = player;
            var backdrop = Add<UnitFollower>("Backdrop");
            backdrop.followTarget = player;
            // The backdrop follows the player with a percent of 0.5.
            backdrop.percent = 0.5f;
            var globals = Add<PlayMakerGlobals>("PlayMakerGlobals");
            globals.player = player;
            globals.enemy = enemy;
            // The missile starts at (0, 1, -5).
            Add<Missile_Bomb_Move>("Missile").transform.position = new Vector3(0, 1, -5);
        }

        static SignPanel SignPanel(RectTransform canvas, IconManager heads)
        {
            var panel = UI<SignPanel>("SignPanel", canvas, false);
            // The config is created as a ScriptableObject and named, since Host's asset lookup
            // matches by name.
            var config = ScriptableObject.CreateInstance<DailySignConfig>();
            config.name = "DailySignConfig";
            // A week of rewards, coins and stars times scale, and a girl on the last day.
            DailyReward[] Week(int scale) => new[]
            {
                new DailyReward { type = DailyRewardType.Coin, num = 100 * scale },
                new DailyReward { type = DailyRewardType.Star, num = 2 * scale },
                new DailyReward { type = DailyRewardType.Coin, num = 200 * scale },
                new DailyReward { type = DailyRewardType.Star, num = 3 * scale },
                new DailyReward { type = DailyRewardType.Coin, num = 300 * scale },
                new DailyReward { type = DailyRewardType.Star, num = 5 * scale },
                new DailyReward { type = DailyRewardType.Girl, num = 0 },
            };
            // weekRewards and firstWeek are separate arrays with equal content. otherWeek doubles
            // the coins and stars, for example 200 coins on day 1 and 10 stars on day 6. The girl
            // day stays 0.
            config.weekRewards = Week(1);
            config.firstWeek = Week(1);
            config.otherWeek = Week(2);
            panel.config = config;
            panel.heads = heads;
            var frame = Art("Frame", 2);
            // Seven icons at x = i * 120 - 360, running from -360 to 360 and centred on the panel.
            panel.icons = Enumerable.Range(0, 7).Select(i =>
            {
                var icon = UI<RewardIcon>("RewardIcon", panel.transform);
                icon.transform.localPosition = new Vector3(i * 120 - 360, 0, 0);
                icon.frame = icon.gameObject.AddComponent<Image>();
                // frame[1] is used as selected and frame[0] as unselected.
                icon.selected = frame[1];
                icon.unselected = frame[0];
                icon.valPanel = Obj("ValPanel", icon.transform, true, true);
                icon.icon = UI<Image>("Icon", icon.valPanel.transform);
                // Each icon gets its own new coin and star sprites.
                icon.coin = new Sprite("Coin");
                icon.star = new Sprite("Star");
                icon.num = Label("Num", icon.valPanel.transform);
                icon.head = UI<Image>("Head", icon.transform);
                icon.completeMark = UI<Image>("CompleteMark", icon.transform);
                return icon;
            }).ToArray();
            // The sign and ad buttons are stored on the panel; the close button is only wired.
            panel.signBtn = Btn("SignBtn", panel.transform, panel, "OnSignBtn");
            panel.adBtn = Btn("AdBtn", panel.transform, panel, "OnAdBtn");
            Btn("CloseBtn", panel.transform, panel, "OnCloseBtn");
            // The girl-head effect sits under the canvas, not the panel, and starts inactive.
            panel.girlVfx = UI<GirlHeadVfx>("GirlHeadVfx", canvas, false);
            panel.girlVfx.head = UI<Image>("Head", panel.girlVfx.transform);
            panel.girlVfx.particles = panel.girlVfx.gameObject.AddComponent<ParticleSystem>();
            // girlTargetPos is an empty UI object named SecretaryBtn at (400, -600), not a button.
            panel.girlTargetPos = Obj("SecretaryBtn", canvas, true, true).transform;
            panel.girlTargetPos.localPosition = new Vector3(400, -600, 0);
            return panel;
        }

        static void Office()
        {
            var canvas = Canvas();
            var prefabs = Prefabs();
            var manager = Add<OfficeManager>("OfficeManager");
            var coinConfig = CoinConfig();
            manager.coinGenerateSys = Add<CoinGenerateSys>("CoinGenerateSys");
            manager.coinGenerateSys.config = coinConfig;
            // Five offices and hire positions, matched by index.
            manager.offices = Enumerable.Range(0, Offices).Select(i => Add<Office>("Office" + (i + 1)).transform).ToArray();
            manager.hirePoses = Enumerable.Range(0, Offices).Select(i => Obj("HirePos" + (i + 1)).transform).ToArray();
            for (int i = 0; i < Offices; i++)
            {
                // The offices stand 8 units apart down z, from Office1 at -8 to Office5 at -40.
                // Each hire position is 1 unit to the right.
                manager.offices[i].position = new Vector3(0, 0, -8 * (i + 1));
                manager.hirePoses[i].position = new Vector3(1, 0, -8 * (i + 1));
            }
            // The employee template lives under the inactive prefab holder.
            manager.employee = Add<APRController>("Employee", prefabs);
            manager.employee.Root = Obj("Root", manager.employee.transform);
            // The follower is bound to the canvas as its range and to the button's own rect.
            FollowRect Follower(Button btn)
            {
                var follow = btn.gameObject.AddComponent<FollowRect>();
                follow.range = canvas;
                follow.rect = btn.transform as RectTransform;
                return follow;
            }
            // The button cannot be Btn's argument before it exists, so it is built with null and
            // its own reference is patched into the call afterwards. The click then passes the
            // button itself.
            manager.hireBtn = Btn("HireBtn", canvas, manager, "OnHireBtn", null, false);
            manager.hireBtn.onClick.persistentCalls[0].argument = manager.hireBtn;
            Follower(manager.hireBtn);
            manager.coinBtn = Btn("CoinBtn", canvas, manager, "OnCoinBtn", null, false);
            manager.coinBtn.onClick.persistentCalls[0].argument = manager.coinBtn;
            Follower(manager.coinBtn);
            UI<Image>("CoinEffect", manager.coinBtn.transform);
            manager.collectable = new Sprite("Collectable");
            manager.full = new Sprite("Full");
            manager.hirePanel = Obj("HirePanel", canvas, false, true);
            var hirePanel = manager.hirePanel.transform;
            manager.hireDesc = Label("HireDesc", hirePanel);
            manager.hireBtnDesc = Label("HireBtnDesc", hirePanel);
            manager.hirePrice = Label("HirePrice", hirePanel);
            manager.hireAdIcon = UI<Image>("HireAdIcon", hirePanel);
            manager.confirmHireBtn = Btn("ConfirmHireBtn", hirePanel, manager, "OnConfirmHireBtn");
            Btn("CloseHirePanelBtn", hirePanel, manager, "OnCloseHirePanelBtn");
            manager.upgradeAdIcon = UI<Image>("UpgradeAdIcon", canvas);

            // This Attributes has no level config and shares coinConfig with CoinGenerateSys.
            var attributes = Attributes(null, SecretaryConfig(), coinConfig);
            // Six buildings (indexes 0 to 5) are created inactive at the root.
            attributes.OfficeBuildings = Enumerable.Range(0, Offices + 1).Select(i => Obj("Building" + i, null, false)).ToArray();
            // The click calls OfficeUpdate on Attributes directly.
            Btn("OfficeUpdateBtn", canvas, attributes, "OfficeUpdate");
            GameManager(null, canvas);
            AttributeManager(attributes);
            Vfx(canvas);
            var camera = Add<Camera>("MainCamera");
            camera.transform.position = new Vector3(0, 5, -5);
            // The camera is tilted 45 degrees down.
            camera.transform.rotation = Quaternion.Euler(45, 0, 0);
            camera.gameObject.AddComponent<CameraTouchController>();
            var elevator = Add<ElevatorFollower>("Elevator");
            elevator.scrollor = UI<ScrollRect>("OfficeScrollView", canvas);
            // The elevator is bound to the office scroll view with a maxHeight of 40.
            elevator.maxHeight = 40;
        }

        static void Secretary()
        {
            var canvas = Canvas();
            var prefabs = Prefabs();
            GameManager(null, canvas);
            // This scene builds Attributes without a coin config and adds no AttributeManager.
            Attributes(null, SecretaryConfig(), null);
            var reset = Add<GirlReset>("_OL_Girl_Change_Manager");
            Obj("Girl_Model_List");
            // Each girl model is a prefab with a PlayMakerFSM child.
            reset.girlModels = Enumerable.Range(0, Girls).Select(i =>
            {
                var model = Obj("Girl" + i, prefabs);
                Add<PlayMakerFSM>("GirlFSM", model.transform);
                return model;
            }).ToArray();
            // Skill and locked-skill panels, one of each per girl, all start inactive.
            reset.girlSkills = Enumerable.Range(0, Girls).Select(i => Obj("GirlSkill" + i, canvas, false, true)).ToArray();
            reset.lockedGirlSkills = Enumerable.Range(0, Girls).Select(i => Obj("LockedGirlSkill" + i, canvas, false, true)).ToArray();
            var heads = Art("GirlHead", Girls);
            reset.girlHeadIcons = Enumerable.Range(0, Girls).Select(i =>
            {
                var frame = UI<Image>("HeadFrame" + i, canvas);
                var head = UI<Image>("GirlHead" + i, frame.transform);
                head.sprite = heads[i];
                // Every head starts dimmed to grey at 0.3.
                head.color = new Color(0.3f, 0.3f, 0.3f);
                return head.gameObject;
            }).ToArray();
            reset.girlHeadIconBg = new Sprite("HeadBg");
            reset.girlHeadIconSelectBg = new Sprite("HeadSelectBg");
            reset.girlWenHao = Obj("GirlWenHao", prefabs);
            reset.Effect_DanceMusic = Obj("Effect_DanceMusic", prefabs);
            reset.effect_Girl_Unlcok = Obj("Effect_Girl_Unlock", prefabs);
            // The four action buttons and the info objects are plain UI objects that start
            // inactive.
            reset.danceButton = Obj("DanceButton", canvas, false, true);
            reset.watchAdButton = Obj("WatchAdButton", canvas, false, true);
            reset.bugGirlButton = Obj("BuyGirlButton", canvas, false, true);
            reset.equipGirlButton = Obj("EquipGirlButton", canvas, false, true);
            reset.equipedInfo = Obj("EquipedInfo", canvas, false, true);
            reset.dailyRewardsInfo = Obj("DailyRewardsInfo", canvas, false, true);
            reset.levelToLockInfo = Label("LevelToLockInfo", canvas, false);
            // The ad and coin counters are children of their buttons.
            reset.adCount = Label("AdCount", reset.watchAdButton.transform);
            reset.coinCount = Label("CoinCount", reset.bugGirlButton.transform);
            reset.unlockPanel = Obj("UnlockPanel", canvas, false, true);
            reset.unlockedHead = UI<Image>("UnlockedHead", reset.unlockPanel.transform);
            // unlockTrans is the unlocked head's own transform.
            reset.unlockTrans = reset.unlockedHead.transform;
        }

        static void SelectLevelScene()
        {
            // The chapter, loader and Attributes are shared by the three level pickers built
            // below, and each picker also gets config and loader.
            var canvas = Canvas();
            var chapter = Chapter();
            var loader = GameManager(chapter, canvas);
            var attributes = Attributes(chapter.gameObject, SecretaryConfig(), CoinConfig());
            AttributeManager(attributes);

            // The scrolling list, last level on top.
            var panel = UI<SelectLevelPanel>("SelectLevelPanel", canvas);
            panel.config = chapter;
            panel.loader = loader;
            panel.scroller = UI<LoopScroller>("LoopScroller", panel.transform);
            panel.scroller.scroller = panel.scroller.gameObject.AddComponent<ScrollRect>();
            // The bar template starts inactive under the scroller. Its click passes the bar itself
            // to the panel's OnLevelBtn.
            var bar = UI<LevelBar>("LevelBar", panel.scroller.transform, false);
            bar.gameObject.AddComponent<Button>().onClick.AddPersistentCall(panel, "OnLevelBtn", bar);
            bar.bg = bar.gameObject.AddComponent<Image>();
            // Six locked and six unlocked bar sprites.
            bar.locked = Art("BarLocked", 6);
            bar.unlocked = Art("BarUnlocked", 6);
            bar.title = Label("Title", bar.transform);
            bar.price = Label("Price", bar.transform);
            bar.enter = Label("Enter", bar.transform);
            bar.clearMark = UI<Image>("ClearMark", bar.transform);
            bar.cleared = new Sprite("Cleared");
            bar.uncleared = new Sprite("Uncleared");
            bar.unlockedPanel = Obj("UnlockedPanel", bar.transform, true, true);
            bar.lockedPanel = Obj("LockedPanel", bar.transform, true, true);
            bar.unlockTip = Label("UnlockTip", bar.lockedPanel.transform);
            bar.unlockCond = Obj("UnlockCond", bar.lockedPanel.transform, true, true);
            bar.unlockCondNum = Label("UnlockCondNum", bar.unlockCond.transform);
            bar.clearedNum = Label("ClearedNum", bar.unlockCond.transform);
            // The scroller's item is the inactive bar template.
            panel.scroller.item = bar.transform as RectTransform;
            // Each scroller event is wired to the panel method of the same name, with no argument.
            foreach (var e in new[] { (panel.scroller.onInitialized, "OnInitialized"), (panel.scroller.onInsertTop, "OnInsertTop"), (panel.scroller.onInsertBottom, "OnInsertBottom") })
                e.Item1.AddPersistentCall(panel, e.Item2);

            // The buttons.
            var v2 = UI<SelectLevelPanelV2>("SelectLevelPanelV2", canvas);
            v2.config = chapter;
            v2.loader = loader;
            v2.scroller = UI<ScrollRect>("LevelButtons", v2.transform);
            // The button template starts inactive under the scroll view, and its click passes the
            // button to OnLevelBtn.
            var btn = UI<LevelSelectBtn>("LevelSelectBtn", v2.scroller.transform, false);
            btn.gameObject.AddComponent<Button>().onClick.AddPersistentCall(v2, "OnLevelBtn", btn);
            btn.bg = btn.gameObject.AddComponent<Image>();
            // Three sprites each for the locked, unlocked and selected states.
            btn.locked = Art("BtnLocked", 3);
            btn.unlocked = Art("BtnUnlocked", 3);
            btn.selecteded = Art("BtnSelected", 3);
            btn.title = Label("Title", btn.transform);
            btn.clearMark = UI<Image>("ClearMark", btn.transform);
            btn.unlockCond = Obj("UnlockCond", btn.transform, true, true);
            v2.levelbtn = btn;
            // The unlock and replay panels start inactive, each with its own close button.
            v2.unlockPanel = Obj("UnlockPanel", v2.transform, false, true);
            v2.unlockTip = Label("UnlockTip", v2.unlockPanel.transform);
            v2.unlockCond = Obj("UnlockCond", v2.unlockPanel.transform, true, true);
            v2.unlockCondNum = Label("UnlockCondNum", v2.unlockCond.transform);
            v2.clearedNum = Label("ClearedNum", v2.unlockCond.transform);
            Btn("CloseLockTipBtn", v2.unlockPanel.transform, v2, "OnCloseLockTipBtn");
            v2.replayPanel = Obj("ReplayPanel", v2.transform, false, true);
            v2.replayPrice = Label("ReplayPrice", v2.replayPanel.transform);
            v2.replayBtn = Btn("ReplayBtn", v2.replayPanel.transform, v2, "OnReplayBtn");
            Btn("CloseReplayTipBtn", v2.replayPanel.transform, v2, "OnCloseReplayTipBtn");

            // The 3D floors.
            var select = Add<SelectLevel>("SelectLevel");
            select.config = chapter;
            select.loader = loader;
            select.scrollRect = UI<ScrollRect>("FloorScroll", canvas);
            select.basePos = Obj("BasePos").transform;
            // The floor template lives under a new inactive Prefabs holder. Its onBtn call passes
            // the floor itself to OnLevelBtn.
            var floor = Add<LevelBtn>("LevelBtn", Prefabs());
            floor.onBtn.AddPersistentCall(select, "OnLevelBtn", floor);
            floor.cld = floor.gameObject.AddComponent<Collider>();
            floor.floor = Add<MeshRenderer>("Floor", floor.transform);
            // Five materials in this fixed order, from Locked to Cleared.
            floor.stateMats = new[] { "Locked", "Unlocked", "Played", "Passed", "Cleared" }.Select(s => new Material(s)).ToArray();
            // Two TextMesh children, both named "Label".
            floor.labels = new[] { Add<TextMesh>("Label", floor.transform), Add<TextMesh>("Label", floor.transform) };
            floor.price = Add<TextMesh>("Price", floor.transform);
            select.level = floor;
        }
    }
}
