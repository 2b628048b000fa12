/*
 * Holds the player's persistent game state (HP, bomb damage, coins, star coins, office level,
 * hired employees and unlocked girls) as fields mirrored to ES3 save keys. Awake seeds any missing
 * keys with defaults, loads them, and derives level-scaled enemy stats and upgrade costs from the
 * current scene index. Public methods called from UI perform coin, ad-funded or star-funded
 * upgrades; each writes the save, then reloads the field from it. Spending and rewards go through
 * SpendCoin/AddCoin/SpendStar/AddStar, which re-read the saved balance first. Analytics calls are
 * wrapped in empty catches so a failing analytics call never interrupts a purchase.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Attributes : MonoBehaviour
{
	/// <summary>
	/// Scene build index minus 2, set in Awake; the stat formulas, the reward and the retry-price
	/// lookup all scale with it.
	/// </summary>
	public int currentLevel;
	
	public string[] ChatContent;
	
	/// <summary>
	/// Persisted under "UnlockedGirlList"; the loaded list is used as the fallback value when the
	/// key is absent.
	/// </summary>
	public System.Collections.Generic.List<int> UnlockedGirlList;

	
	
	public float PlayerHP;

	public int PlayerHPLevel;

	public float EnemyHP;

	public float S_Battle_EnemyHP;

	public float BossHP;

	/// <summary>
	/// Stored as a negative number and made more negative by each upgrade, matching the negative
	/// enemy default.
	/// </summary>
	public int PlayerBombDamage;

	public int PlayerBombLevel;

	public int EnemyBombDamage;

	public int PlayerMoveSpeed;

	public int HPUpgradeCost;

	public int DmgUpgradeCost;

	public int ExtraCoinUpgradeCost;

	public int Coin;

	public int RewardCoin;

	public int RewardStarCoin;

	public int ExtraCoin;

	public int ExtraCoinLevel;

	public int OfficeLevel;

	/// <summary>
	/// One character per employee slot, '1' for hired and '0' for empty, saved under
	/// "HireEmployees"; its length comes from the coin config's maxLevel.
	/// </summary>
	public string hireEmployees;

	public int StarCoin;

	public int OfficeUpdateStarCost;
	/// <summary>
	/// Ordered by office level; buildings 0 through OfficeLevel are the ones shown as built.
	/// </summary>
	public GameObject[] OfficeBuildings;
	public int OfficeBuildingMakeingCoinPerSecond;
	private GameObject currentActivateOfficeBuilding;

	/// <summary>
	/// Read from "EnterOfficeScene"; only the value 1 runs the office setup at the end of Awake.
	/// </summary>
	private int isEnterOfficeScene;

	// Name setting
	public string PlayerName;

	public string[] EnemyNameList;

	public int isPlayerSetName;

	public bool isSetName;

	public GameObject girl_change_manager;
	public CoinGenerateConfig coinGenerateConfig;
	
	

	private float PlayerHPDefault = 100;

	private float EnemyHPDefault = 50;

	private int EnemyBombDamageDefault = -15;

	private int PlayerBombDamageDefault = -15;

	private float BossHPDefault = 150f;

	private int CoinDefault = 200;

	private int StarCoinDefault = 3;

	private GameObject girlsList;

	public GameObject LevelConfig;

	public GameObject gameManager;

	public SecretaryConfig unlockSecretaryConfig;

    public int GirlIndex;

    private void Awake()
	{
		
		girl_change_manager = GameObject.Find("_OL_Girl_Change_Manager");
		girlsList = GameObject.Find("Girl_Model_List");
		gameManager = GameObject.Find("GameManager");

		
		// Fixed set of chat lines; nothing in this class reads it after assignment.
		ChatContent = new string[]
		{
			"这锅我不背！",
			"都是你的错！",
			"不是我干的！",
			"从来没听过！",
			"我不记得了…",
			"还有这种事？",
			"从来没听过。",
			"这事不归我！",
			"不是你做的？",
			"难道不是你？",
			"真的冤枉啊！",
			"还有天理吗？",
			"还有王法吗？",
			"我懒得解释。",
			"有苦说不出…",
			"我太委屈了…",
			"要我咋解释？",
			"你不要乱说！",
			"别得寸进尺！",
			"别欺人太甚！",
			"宝宝心里苦…",
			"你有证据么？",
			"我太难受了！",
			"你有完没完",
			"你好自为之",
			"你不讲武德",
			"不能搞偷袭",
			"不要搞复仇",
			"你不懂规矩",
			"要以和为贵"
		};
		
		EnemyNameList = new string[]
		{
			"我最牛",
			"让你一只手",
			"天下第一",
			"从没输过",
			"独孤求败",
			"输了喊爹",
			"从没怂过",
			"你强你先来",
			"哎呀妈呀",
			"俺滴神呀",
			"就是倔强",
			"撩汉大牛",
			"帅的一比",
			"安静的人",
			"农夫三拳",
			"也取你狗命",
			"含笑九拳",
			"耐我如何",
			"人间冷暖",
			"你要我怎样",
			"别太善良",
			"Evina.纯洁",
			"Years.加肥",
			"Azure",
			"Noone.",
			"Insana安",
			"无情Less",
			"Only你",
			"初晴Ring",
			"liu年si水",
			"",
			"泛黄的情书",
			"拔刀为nǐ战",
			"低沈的華麗",
			"红酒〃琴殇",
			"刀下论成败",
			"浮生醉清风",
			"玍銹的英雄",
			"OO種·LiKE",
			"剑歌踏天下",
			"沐浴〃樱花",
			"↘清醒依旧",
			"切尸红魔",
			"奢魂奇-",
			"沐偶亽°",
			"俄罗方Kuai",
			"☆刀霸※离伤",
			"芝士力量ら",
			"冰泪紫茉",
			"患得患失",
			"久戦帝王",
			"雨巷°",
			"追风★樵客",
			"森林有鹿",
			"洒沾伊缕わ",
			"果宝特攻°",
			"爱慕的尐囡",
			"半島舊夢℅",
			"當妳的杀手",
			"轮獄道",
			"香烟吥离手",
			"〤冷瞳",
			"烟花巷陌ヾ",
			"大雪满弖刀",
			"纷舞〃妖姬",
			"Thenecro",
			"悸末の 残花",
			"深夏夜未眠",
			"谢谢nǐ的爱",
			"┢┦aΡpy√",
			"少囡带炸弹",
			"好莱污影帝",
			"征服与占有",
			"深度袭击",
			"定军乾坤",
			"走散在风中",
			"梦醉为红颜",
			"漫天蒲公英",
			"彼岸星光ぐ",
			"小仙囡□",
			"孤刃野爹",
			"剧烈失控",
			"梦落轻寻",
			"倾城花音",
			"浅淡时光〆",
			"梦之★情缘",
			"ー座城池つ",
			"狂饮风中血",
			"小三狠难做",
			"天涯嘯西風",
			"欲劫无渡",
			"全能仙囡",
			"思想在裸奔",
			"ー把江湖刀",
			"封刀令",
			"发条怪~ぐ",
			"玩家L-",
			"耳边情话",
			"⌒落花飞絮",
			"獄門ヾ戰",
			"挥剑战天地",
			"ゝ九夜°",
			"画眉如黛〃",
			"云末清廊",
			"符咒devil",
			"剑指天下",
			"御剑遠行客",
			"恶魔`造梦者",
			"落絮染轻愁",
			"∫逝水无痕∫",
			"踏为尘メ",
			"ら樱雪之城",
			"梦お肆意い",
			"大魔王丶卍",
			"拢一蓑烟雨",
			"恍如夢境",
			"十三姨ら",
			"∫浪客之道",
			"白衣影眠梦",
			"慕以枫ゞ",
			"仴茪〃淒媄",
			"Σ虚儗治療師`",
			"若是未习惯",
			"源裂妹",
			"╭君孑╮剑",
			"仙聚王者贵族",
			"nǐwǒ的天空",
			"软妹粉红枪",
			"森里伊人",
			"笑颜百景",
			"冷風如刀",
			"Janice王者",
			"当了一世王",
			"斗魂如焚",
			"兲使〃雪",
			"ポ嫙嵂",
			"非神勿妖",
			"ヤ瞳殇ゞ",
			"狐狸想成精",
			"萬物不相爭",
			"╭ァ残い",
			"虎霸三界",
			"指名的幸福丶",
			"Re＿Star·彅",
			"樱桃☆小丸子",
			"青烟离歌",
			"ぐ温柔行凶者",
			"空大萌妹",
			"北①丿战魂",
			"狂迷Silence◆",
			"顛峰战犯",
			"轻熟杀无赦",
			"背叛者の眼睛",
			"撒旦的表妹",
			"兔牙战士",
			"\uE781笑容囡王·",
			"夏的綠色",
			"虫児灰(⊙o⊙)",
			"斯人独憔悴",
			"雨润静荷",
			"Top丶彪悍丿",
			"一抹丶溫柔香゜",
			"羽逸之光",
			"阝上辈孑灬Team",
			"爷丶出口成脏",
			"ぐ一射一个准兒",
			"ジ花香醉人う",
			"青竹暖回阳",
			"貌似ヽ心已伤",
			"山涧晴岚",
			"执笔写离殇",
			"握刀稳情场",
			"成熟性猎杀",
			"弹弹堂",
			"七颜初夏",
			"醉酒夢紅顏",
			"时光恰如",
			"俄只茬呼nǐ℡",
			"剑拭锋芒",
			"嫒→茬啭裑",
			"倾城的美丽",
			"浅夏淡忆",
			"恣意踏江山",
			"烈性枭雄",
			"退役小学生",
			"风清淡雅",
			"吾心给谁人",
			"染指ぃ華",
			"威龙丶断魂",
			"孤亡灵の梦",
			"光环刀客",
			"雨巷",
			"暖南绿倾i",
			"謫仙",
			"ㄟ`保护wǒ",
			"轮獄道",
			"眉蹙秋波",
			"さ飄洳ご夏婲",
			"悠然若雪",
			"听腻了谎话",
			"患得患失的劫",
			"Drag∷Racing",
			"爷有爷的范",
			"╰つ倾倾城",
			"满山星光垂",
			"顾北清歌寒",
			"光辉终结",
			"旧城孤影ぃ",
			"醒掌铩人权",
			"〆〃轩小陌",
			"战场将军さ",
			"风过了无痕",
			"一骑当十千",
			"一抹浅念丶",
			"刀尖萝莉!",
			"素笺淡墨",
			"niny〃柒",
			"帝王抚佳人",
			"杀戮浪者",
			"柠檬の妹纸",
			"全网最萌",
			"緈鍢的承诺",
			"刀戟声无边",
			"无心殇℡",
			"森屿友人",
			"卑微的小丑〃",
			"花の物语",
			"坦克之怒",
			"隻恋ミ生杀",
			"少囡游戏↙",
			"帝王不怀旧",
			"半暮未凉",
			"随梦而飞",
			"星辰美景",
			"上分大魔王",
			"恶魔囡狱长",
			"魔神Z*◢",
			"柚夏",
			"οo潴窩窩ゞ",
			"南蔷北薇",
			"尸骨磨成刀",
			"訫@慯透嘞",
			"清風挽離人",
			"柠檬没wǒ萌",
			"倾城一笑",
			"染指徒留",
			"樱花葬礼",
			"冰川英雄",
			"恶魔造梦者",
			"單刀血杀",
			"捅万刀",
			"征战┈妖精",
			"单纯的孩纸",
			"战前黎明",
			"帅到被人砍",
			"盖世英雄",
			"長槍戰八方",
			"灵魂检察官",
			"廾丨Wudi灬",
			"提刀战情场",
			"·turbine",
			"丨珠峰丨",
			"夏沫の浅散",
			"官方爸爸",
			"今生共相伴",
			"圣诞节奏~",
			"噬梦罪犯",
			"nǐ可爱",
			"冷眼观世界",
			"热情喂狂风",
			"猫溺怀歌者",
			"完美国际",
			"╅幸福の兎",
			"〥為nǐ流乾",
			"深蓝梦境°",
			"梦中旧人",
			"千城墨白",
			"傲世万物",
			"王者＊杀起",
			"坑神一号",
			"二次呼吸℡",
			"隐退的王",
			"努力↗幸福",
			"九级浪~",
			"醉迹满青衫",
			"緈鍢de承諾",
			"天使的诱惑",
			"ψ`战意如潮",
			"很酷的殺手",
			"小熊给wǒ",
			"星星滴蓝天",
			"走在冷风中",
			"d调〃樱花╰つ",
			"ㄣ乀赌神",
			"高级教官",
			"执念那座城",
			"纯情小污婆",
			"眼眸深似海",
			"wǒ们都有错",
			"狂影秋风",
			"┊夏雨潇潇┊",
			"′芈妖℡",
			"海岛奇兵",
			"不成魔`Ψ",
			"ㄣ一缕阳光",
			"寒颜冷若霜",
			"倾城光",
			"撸鹿七连杀",
			"不好混啊！",
			"逼′vip°",
			"战场英雄袍",
			"混沌与秩序",
			"尐囡杀人魔",
			"一把行者刀",
			"小小帝国",
			"港逼镶金钻",
			"╭草编の",
			"藏剑七杀",
			"三千妖杀",
			"人生佛魔见",
			"殘蒛の涙",
			"黄花大小伙",
			"旧颜浅时光",
			"≮々夛遹々≯",
			"甜心小蜜糖",
			"自在仙",
			"今听雨×",
			"敷衍已成伤",
			"￡语絮↘滨",
			"可遇不可求",
			"执刀野浪囡",
			"狂☆神",
			"鸳鸯戏氺",
			"花醉染瞳",
			"寂寞的烟圈",
			"夏有森光",
			"狩獵少囡",
			"毁坏世界",
			"神鬼未生",
			"波克斗地主",
			"独霸怡荭院",
			"吃人肉嘛",
			"獵杀浪人",
			"盾破⌒千軍",
			"离别相思苦",
			"〆天荒地老",
			"底特律间谍",
			"仗剑放光芒",
			"無極卍盜",
			"微凉的夏ゝ",
			"呐殇太刺眼",
			"柚绿时光!",
			"丶棒棒糖",
			"南薇",
			"巴黎小夜曲",
			"nǐ画wǒ猜",
			"北斗星",
			"一生守護°",
			"迷乱花海",
			"千娇百媚↗Ψ",
			"霸气nán爵",
			"致命ID",
			"狂野夜晚",
			"夜梦萧寒",
			"白衬杉格子",
			"★蝶舞╮",
			"`╲βαbゾ&",
			"电竞书生",
			"°黑山老妖",
			"FlappyBird",
			"￡殘殺者",
			"也许ai！",
			"浮生醉清风",
			"う审核官",
			"几近狂妄",
			"清醒睡づ",
			"▼魔方小南",
			"Δ扛刀萝莉",
			"英雄的欲望",
			"君王",
			"稳場枪手·●",
			"夺掵書珄╄",
			"独奏奈何桥",
			"⑤彩環",
			"静若繁花",
			"☆天使",
			"雨の儿",
			"懶懶旳訫情",
			"依旧潇洒",
			"路尽隐香",
			"夜雨飘雪",
			"小迷妹づ",
			"窝仔〃",
			"天亮说晚安",
			"剑舞天涯",
			"仟嗗℅`",
			"浅蓝铯爱",
			"雷射战机",
			"ぃ大雪满",
			"小菂噯",
			"南风吹北巷",
			"剑起苍穹",
			"望断江南岸",
			"wǒ亦王者",
			"ご夕阳★鬼",
			"醉清风丶",
			"握不住的沙",
			"坏坏惹人爱",
			"浅场≠呐",
			"Roar&咆哮",
			"咒语┆ko-",
			"浪荡王者",
			"未成★面包",
			"浪漫的杀手",
			"浪漫☆樱花",
			"い星づ鈅い",
			"斗龙战士",
			"绿蕊★紫蓝",
			"神逼摇妹er",
			"暗然╪魂",
			"萝莉の梦",
			"仙囡不成魔",
			"殺敵立",
			"愁梦相伴",
			"叫烏鸦的少",
			"笑傲江湖ol"
		};
		
		Debug.Log(ES3.KeyExists("PlayerHP"));
		
		// Each key is seeded only when absent, so existing progress is never overwritten and the
		// Load calls below always find a value.
		if (!ES3.KeyExists("PlayerHP"))
		{
			ES3.Save("PlayerHP", PlayerHPDefault);
		}

		if (!ES3.KeyExists("PlayerBombDamage"))
		{
			ES3.Save("PlayerBombDamage", PlayerBombDamageDefault);
		}

		if (!ES3.KeyExists("PlayerHPLevel"))
		{
			ES3.Save("PlayerHPLevel", 0);
		}

		if (!ES3.KeyExists("PlayerBombLevel"))
		{
			ES3.Save("PlayerBombLevel", 0);
		}

		if (!ES3.KeyExists("Coin"))
		{
			ES3.Save("Coin", CoinDefault);
		}

		//ADD StarCoin
		if (!ES3.KeyExists("StarCoin"))
		{
			ES3.Save("StarCoin", StarCoinDefault);
		}

		if (!ES3.KeyExists("OfficeLevel"))
		{
			ES3.Save("OfficeLevel", 0);
		}
		
		if (!ES3.KeyExists("GirlIndex"))
		{
			ES3.Save("GirlIndex", 0);
		}

		if (!ES3.KeyExists("ExtraCoinLevel"))
		{
			ES3.Save("ExtraCoinLevel", 0);
		}

		if (ES3.KeyExists("HireEmployees"))
		{
			hireEmployees = ES3.Load<string>("HireEmployees");
		}
		PlayerHP = ES3.Load("PlayerHP", PlayerHPDefault);
		PlayerHPLevel = ES3.Load("PlayerHPLevel", 0);
		PlayerBombDamage = ES3.Load("PlayerBombDamage", PlayerBombDamageDefault);
		PlayerBombLevel = ES3.Load("PlayerBombLevel", 0);
		ExtraCoinLevel = ES3.Load("ExtraCoinLevel", 0);
		Coin = ES3.Load("Coin", CoinDefault);
		GirlIndex = ES3.Load("GirlIndex", GirlIndex);
		// No default is given here; the key was seeded to 0 above if missing.
		OfficeLevel = ES3.Load<int>("OfficeLevel");
		StarCoin = ES3.Load("StarCoin", StarCoinDefault);
		// Star cost grows by 3 per level: level 0 costs 3, level 2 costs 9. DoUpgradeOffice keeps
		// this in step by adding 3.
		OfficeUpdateStarCost = (OfficeLevel + 1) * 3;

		// For example, scene index 3 gives level 1, so EnemyHP = 62, S_Battle_EnemyHP = 100 and
		// BossHP = 168.
		currentLevel = Application.loadedLevel - 2;
		EnemyHP = currentLevel * 12 + EnemyHPDefault;
		S_Battle_EnemyHP = currentLevel * 50 + EnemyHPDefault;
		BossHP = currentLevel * 18 + BossHPDefault;


		

		// Costs follow 100 + 100 × level, so level 2 costs 300; the upgrade methods add 100 after
		// each purchase to stay on this line without recomputing.
		HPUpgradeCost = 100 + 100 * PlayerHPLevel;
		DmgUpgradeCost = 100 + 100 * PlayerBombLevel;
		ExtraCoinUpgradeCost = 100 + 100 * ExtraCoinLevel;
		ExtraCoin = 25 * ExtraCoinLevel;
		// -currentLevel / 2 is integer division before Mathf.Round, truncating toward zero: level
		// 5 gives -2, times 3 is -6, plus -15 gives -21.
		EnemyBombDamage = (int) (Mathf.Round(-currentLevel / 2) * 3 + EnemyBombDamageDefault);
		
		
		isEnterOfficeScene = ES3.Load("EnterOfficeScene", 0);
		if (isEnterOfficeScene == 1)
		{
			// Hide every building first, then show the first OfficeLevel + 1; this requires
			// OfficeBuildings.Length to exceed OfficeLevel.
			for (int i = 0; i < OfficeBuildings.Length; i++)
			{
				currentActivateOfficeBuilding = (GameObject) OfficeBuildings.GetValue(i);
				currentActivateOfficeBuilding.SetActive(false);
			}

			for (int i = 0; i < (OfficeLevel + 1); i++)
			{
				currentActivateOfficeBuilding = (GameObject) OfficeBuildings.GetValue(i);
				currentActivateOfficeBuilding.SetActive(true);
			}

			if (ES3.KeyExists("HireEmployees"))
			{
				hireEmployees = ES3.Load<string>("HireEmployees");
			}
			else
			{
				hireEmployees = "";
			}

			// A missing or empty hire string is rebuilt as all zeros, one per config level, and
			// saved so later reads find the full-length string.
			if (string.IsNullOrEmpty(hireEmployees))
			{
				for (int i = 0; i < OfficeManager.inst.coinGenerateSys.config.maxLevel; i++)
				{
					hireEmployees += "0";
				}
			}
			
			ES3.Save("HireEmployees", hireEmployees);
			Debug.Log("hireEmployees = " + hireEmployees);
			
			// The ad marker is shown when stars are short of the next office upgrade.
			OfficeManager.inst.ToggleUpgradeAdMark(StarCoin < OfficeUpdateStarCost);
		}
	}

	private void Start()
	{
		RewardStarCoin = 3;
	}

	public void PlayerHPAdd()
	{
		
		// Reloads the saved balance so the check uses the persisted coins, not a stale field.
		Coin = ES3.Load<int>("Coin");
		if(Coin >= HPUpgradeCost)
		{
			// Each upgrade adds 30 HP; values are written to the save and then read back so fields
			// and save agree.
			ES3.Save("PlayerHP", PlayerHP + 30f);
			ES3.Save("PlayerHPLevel", PlayerHPLevel + 1);
			PlayerHP = ES3.Load<float>("PlayerHP");
			PlayerHPLevel = ES3.Load<int>("PlayerHPLevel");
			SpendCoin(HPUpgradeCost, SpendReason.UpgradeHP);

			
			try
			{
				AnalyzeManager.inst.OnEvent("HPAdd");
			}
			catch (Exception)
			{
			}
			
			// HPUpgradeCost is bumped in both branches, so an ad-funded upgrade also raises the
			// next coin price.
			HPUpgradeCost += 100;
		}
		else
		{
			// Without enough coins an ad grants the same upgrade for free; the callback spends
			// nothing.
			AdsManager.inst.PlayAds(AdsPos.FreeItem, () =>
			{
				ES3.Save("PlayerHP", PlayerHP + 30f);
				ES3.Save("PlayerHPLevel", PlayerHPLevel + 1);
				PlayerHP = ES3.Load<float>("PlayerHP");
				PlayerHPLevel = ES3.Load<int>("PlayerHPLevel");
			
				
				try
				{
					AnalyzeManager.inst.OnEvent("HPAdd");
				}
				catch (Exception)
				{
				}
			
				HPUpgradeCost += 100;
			});
		}

		
		try
		{
			AnalyzeManager.inst.OnBtnClicked("HPAdd");
		}
		catch (Exception)
		{

		}
	}

	public void PlayerBombDamageAdd()
	{
		
		Coin = ES3.Load("Coin", Coin);
		if(Coin >= DmgUpgradeCost)
		{
			// Subtracting 5 makes the stored damage more negative: -15 becomes -20 after the first
			// upgrade.
			ES3.Save("PlayerBombDamage", PlayerBombDamage - 5);
			ES3.Save("PlayerBombLevel", PlayerBombLevel + 1);
			PlayerBombDamage = ES3.Load<int>("PlayerBombDamage");
			PlayerBombLevel = ES3.Load<int>("PlayerBombLevel");
			
			SpendCoin(DmgUpgradeCost, SpendReason.UpgradeDamage);

			try
			{
				AnalyzeManager.inst.OnEvent("BombDamageAdd");
			}
			catch (Exception)
			{
			}
			
			
			
			DmgUpgradeCost += 100;
		}
		else
		{
			AdsManager.inst.PlayAds(AdsPos.FreeItem, () =>
			{
				ES3.Save("PlayerBombDamage", PlayerBombDamage - 5);
				ES3.Save("PlayerBombLevel", PlayerBombLevel + 1);
				PlayerBombDamage = ES3.Load<int>("PlayerBombDamage");
				PlayerBombLevel = ES3.Load<int>("PlayerBombLevel");
				
				DmgUpgradeCost += 100;
			
				try
				{
					AnalyzeManager.inst.OnEvent("BombDamageAdd");
				}
				catch (Exception)
				{
				}
			});
		}

		
		try
		{
			AnalyzeManager.inst.OnBtnClicked("BombDamageAdd");
		}
		catch (Exception)
		{

		}
	}

	/// <summary>
	/// Same pattern as the HP and damage upgrades; each level adds 25 to the per-stage coin bonus.
	/// </summary>
	public void ExtraCoinAdd()
	{
		
		Coin = ES3.Load("Coin", Coin);
		if(Coin >= ExtraCoinUpgradeCost)
		{
			ES3.Save("ExtraCoinLevel", ExtraCoinLevel + 1);
			ExtraCoinLevel = ES3.Load<int>("ExtraCoinLevel");
			SpendCoin(ExtraCoinUpgradeCost, SpendReason.UpgradeExtraCoin);
			
			try
			{
				AnalyzeManager.inst.OnEvent("ExtraCoinAdd");
			}
			catch (Exception)
			{
			}
			
			
			ExtraCoin = 25 * ExtraCoinLevel;
			ExtraCoinUpgradeCost += 100;
		}
		else
		{
			AdsManager.inst.PlayAds(AdsPos.FreeItem, () =>
			{
				ES3.Save("ExtraCoinLevel", ExtraCoinLevel + 1);
				ExtraCoinLevel = ES3.Load<int>("ExtraCoinLevel");
				ExtraCoin = 25 * ExtraCoinLevel;
				ExtraCoinUpgradeCost += 100;
			});
		}

		
		try
		{
			AnalyzeManager.inst.OnBtnClicked("ExtraCoinAdd");
		}
		catch (Exception)
		{

		}
	}

	public void Reward()
	{
		// Stage reward is ExtraCoin + 10 per level + 100; with ExtraCoin 50 at level 3 this is
		// 180.
		RewardCoin = ExtraCoin + currentLevel * 10 + 100;
		Debug.Log("RewardCoin=" + RewardCoin);
		Debug.Log("ExtraCoin=" + ExtraCoin);
		Debug.Log("currentLevel=" + currentLevel);
		AddCoin(RewardCoin, RewardReason.PassStage, true);
	}

	public void Three_Reward_Coin()
	{
		// The tripled reward, 540 in the same example, is granted only in the ad callback, which
		// then loads the next level.
		AdsManager.inst.PlayAds(AdsPos.TripleReward, () =>
			{
				RewardCoin = ((ExtraCoin + currentLevel * 10) + 100) * 3;
				Debug.Log("3XRewardCoin=" + RewardCoin);
				Debug.Log("ExtraCoin=" + ExtraCoin);
				Debug.Log("currentLevel=" + currentLevel);
				AddCoin(RewardCoin, RewardReason.PassStage, true);
				gameManager.GetComponent<LoadScenes>().LoadNextLevel();
			});
	}
	
	public void StarCoinReward()
	{
		AddStar(RewardStarCoin, RewardReason.PassStage, true);
	}

	public void RefreshCoin()
	{
		Coin = ES3.Load<int>("Coin");
	}

	public void RefreshStar()
	{
		StarCoin = ES3.Load<int>("StarCoin");
	}

	/// <summary>
	/// With isRefreshUi true the Coin field is updated along with the save; with false only the
	/// saved balance changes and the field keeps its old value.
	/// </summary>
	public void AddCoin(int num, RewardReason reason, bool isRefreshUi = true)
	{
		if (isRefreshUi)
		{
			Coin = ES3.Load<int>("Coin");
			Coin += num;
			ES3.Save("Coin", Coin);
		}
		else
		{
			ES3.Save("Coin", ES3.Load<int>("Coin") + num);
		}

		try
		{
			AnalyzeManager.inst.OnReward(num, reason, "Coin");
		}
		catch (Exception)
		{
		}

		
		Debug.Log("Rewardcoin = " + Coin);
	}
	
	/// <summary>
	/// No balance check here; callers compare against the cost before calling.
	/// </summary>
	public void SpendCoin(int num, SpendReason reason)
	{
		Coin = ES3.Load<int>("Coin");
		Coin -= num;
		ES3.Save("Coin", Coin);

		try
		{
			AnalyzeManager.inst.OnSpend(num, reason, "Coin");
		}
		catch (Exception)
		{
		}
	}

	public void AddStar(int num, RewardReason reason, bool isRefreshUi = true)
	{
		if (isRefreshUi)
		{
			StarCoin = ES3.Load<int>("StarCoin");
		
			StarCoin += num;
			ES3.Save("StarCoin", StarCoin);
		}
		else
		{
			ES3.Save("StarCoin", ES3.Load<int>("StarCoin") + num);
		}

		try
		{
			AnalyzeManager.inst.OnReward(num, reason, "Star");
		}
		catch (Exception)
		{
		}
	}
	
	public void SpendStar(int num, SpendReason reason)
	{
		StarCoin = ES3.Load<int>("StarCoin");
		StarCoin -= num;
		ES3.Save("StarCoin", StarCoin);
		
		try
		{
			AnalyzeManager.inst.OnSpend(num, reason, "Star");
		}
		catch (Exception)
		{
		}
	}

	public void OfficeUpdate()
	{
		if (StarCoin >= OfficeUpdateStarCost)
		{
			// At the top level no stars are spent; OfficeLevel is clamped in memory to the last
			// building index, and the save is left unchanged.
			if (OfficeLevel + 1 >= OfficeBuildings.Length)
			{
				OfficeLevel = OfficeBuildings.Length - 1;
				Debug.LogWarning("Full Level");
			}
			else
			{
				SpendStar(OfficeUpdateStarCost, SpendReason.UpgradeOffice);
				DoUpgradeOffice();
			}
			
			OfficeManager.inst.ToggleUpgradeAdMark(StarCoin < OfficeUpdateStarCost);
			
			Debug.Log("OfficeLevel" + OfficeLevel);
			Debug.Log("StarCoin" + StarCoin);
			Debug.Log("OfficeUpdateStarCost" + OfficeUpdateStarCost);
		}
		else
		{
			Debug.LogWarning($"{StarCoin} StarCoin不足{OfficeUpdateStarCost}");
			
			if (OfficeLevel + 1 >= OfficeBuildings.Length)
			{
				OfficeLevel = OfficeBuildings.Length - 1;
				Debug.LogWarning("Full Level");
			}
			else
			{
				// Short on stars, an ad performs the upgrade with no star payment.
				AdsManager.inst.PlayAds(AdsPos.FreeEmployee, DoUpgradeOffice);
			}
		}

		
		try
		{
			AnalyzeManager.inst.OnBtnClicked("OfficeUpgrade");
		}
		catch (Exception)
		{

		}
	}

	/// <summary>
	/// Persists the level first, then activates the new building only after the camera finishes
	/// moving, so the build effect plays in view.
	/// </summary>
	private void DoUpgradeOffice()
	{
		ES3.Save("OfficeLevel", OfficeLevel + 1);
		
		OfficeLevel = ES3.Load<int>("OfficeLevel");
		// Adds 3 to stay equal to (OfficeLevel + 1) × 3 as computed in Awake.
		OfficeUpdateStarCost = OfficeUpdateStarCost + 3;
		currentActivateOfficeBuilding = (GameObject) OfficeBuildings.GetValue(OfficeLevel);
		
		// Office manager indices sit one below the building index: building OfficeLevel maps to
		// office OfficeLevel - 1.
		CameraTouchController.inst.MoveToObj(OfficeManager.inst.GetOffice(OfficeLevel - 1),
			Vector3.back * (2f + 5f * CameraTouchController.inst.GetViewScale()), () =>
			{
				currentActivateOfficeBuilding.SetActive(true);
				
				//UI
				OfficeManager.inst.GetHireBtn(OfficeLevel - 1).gameObject.SetActive(true);
				VfxManager.inst.PlayBuildVfx(OfficeManager.inst.GetOffice(OfficeLevel - 1));
			});

		try
		{
			AnalyzeManager.inst.OnEvent("OfficeUpgrade");
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Returns true when the hire happened or an ad was started, false when neither coins nor an ad
	/// were available.
	/// </summary>
	public bool OnHire(int index)
	{
		if (ES3.KeyExists("HireEmployees"))
		{
			hireEmployees = ES3.Load<string>("HireEmployees");
		}
		else
		{
			hireEmployees = "";
		}
		
		if (string.IsNullOrEmpty(hireEmployees))
		{
			for (int i = 0; i < OfficeManager.inst.coinGenerateSys.config.maxLevel; i++)
			{
				hireEmployees += "0";
			}
		}
			
		// Counts non-'0' characters: "0110" gives 2 hired, so the next hire costs 3 ×
		// baseHirePrice.
		int employeeCount = hireEmployees.Replace("0", "").Length;
		int cost = (employeeCount + 1) * OfficeManager.inst.coinGenerateSys.config.baseHirePrice;
		
		// Compares against the cached Coin field, not a fresh load from the save.
		if (Coin >= cost)
		{
			SpendCoin(cost, SpendReason.HireEmployee);
			DoHire(index, employeeCount);
			return true;
		}
		else if (AdsManager.inst.IsAdsReady(AdsPos.FreeEmployee))
		{
			Debug.LogWarning($"{Coin} Coin{cost}");
			
			AdsManager.inst.PlayAds(AdsPos.FreeEmployee, () =>
			{
				DoHire(index, employeeCount);
			});
			
			return true;
		}

		return false;
	}

	private void DoHire(int index, int employeeCount)
	{
		// Overwrites the character at index with '1'; index must be within the string's length or
		// Remove throws.
		hireEmployees = hireEmployees.Remove(index, 1);
		hireEmployees = hireEmployees.Insert(index, "1");
		ES3.Save("HireEmployees", hireEmployees);
			
		//add employee
		OfficeManager.inst.AddEmployee(index);
		//start coin timer
		if (employeeCount == 0)
		{
			// The coin timer key is written only for the first hire, using the hired slot's index
			// and the time stored as a file-time string.
			ES3.Save($"LastGetCoinTime{index}", DateTime.Now.ToFileTime().ToString());
		}
			
		try
		{
			AnalyzeManager.inst.OnEvent("HireEmployee");
		}
		catch (Exception)
		{
		}
	}

	public void PlayerNameSet(string str)
	{
		
		ES3.Save("PlayerName", str);
		PlayerName = ES3.Load("PlayerName", PlayerName);
		Debug.Log(PlayerName);
		ES3.Save("isPlayerSetName", isPlayerSetName);
		isPlayerSetName = ES3.Load("isPlayerSetName", isPlayerSetName);
		
	}

	/// <summary>
	/// Saves the selected GirlIndex, then unlocks that girl if needed, swapping the model and skill
	/// objects; the equipped UI is shown either way.
	/// </summary>
	public void BuyGirl()
	{
		ES3.Save("GirlIndex", GirlIndex);
		GirlIndex = ES3.Load<int>("GirlIndex");
		
		// The in-memory list is the fallback if nothing is saved, so it must be non-null before
		// this runs.
		UnlockedGirlList = ES3.Load("UnlockedGirlList", UnlockedGirlList);
		if (!UnlockedGirlList.Contains(GirlIndex)) {
			
			girl_change_manager.GetComponent<GirlReset>().girlHeadIcons[GirlIndex].GetComponent<Image>().color = Color.white;
			Destroy(girl_change_manager.GetComponent<GirlReset>().currentGirl);
			Instantiate(girl_change_manager.GetComponent<GirlReset>().effect_Girl_Unlcok, new Vector3(0, 0.1f, 0.5f), transform.rotation);
		
            GameObject nextGirlModel = (GameObject) girl_change_manager.GetComponent<GirlReset>().girlModels.GetValue(GirlIndex);
			girl_change_manager.GetComponent<GirlReset>().currentGirl =
				Instantiate(nextGirlModel, transform.position, transform.rotation);
			girl_change_manager.GetComponent<GirlReset>().currentGirl.transform.SetParent(girlsList.transform);
			
			girl_change_manager.GetComponent<GirlReset>().lockedGirlSkills[GirlIndex].SetActive(false);
			girl_change_manager.GetComponent<GirlReset>().girlSkills[GirlIndex].SetActive(true);
			girl_change_manager.GetComponent<GirlReset>().skill = girl_change_manager.GetComponent<GirlReset>().girlSkills[GirlIndex];
		
			girl_change_manager.GetComponent<GirlReset>().danceButton.SetActive(true);
			
			UnlockedGirlList.Add(GirlIndex);
		}

		// True after the block above adds the index, so the equipped state and effect appear both
		// on a new unlock and when an unlocked girl is chosen again.
		if (UnlockedGirlList.Contains(GirlIndex)) {
			girl_change_manager.GetComponent<GirlReset>().equipedInfo.SetActive(true);
			girl_change_manager.GetComponent<GirlReset>().equipGirlButton.SetActive(false);
			girl_change_manager.GetComponent<GirlReset>().bugGirlButton.SetActive(false);
			
			Instantiate(girl_change_manager.GetComponent<GirlReset>().effect_Girl_Unlcok, new Vector3(0, 0.1f, 0.5f), Quaternion.Euler(-90, 0, 0));
		}
		
		ES3.Save("UnlockedGirlList", UnlockedGirlList);
		
		try
		{
			AnalyzeManager.inst.OnEvent("BuyGirl");
		}
		catch (Exception)
		{
		}
	}

	public void PlayAdToGetSecretary()
	{
		AdsManager.inst.PlayAds(AdsPos.FreeSecretary, () =>
		{
			// A per-girl counter of watched ads; it is saved after each ad, and BuyGirl runs once
			// it reaches the configured count.
			int adProgress = ES3.Load($"Girl{GirlIndex}AdProgress", 0);
			adProgress++;
			
			if (adProgress >= unlockSecretaryConfig.GetConfig(GirlIndex).num)
			{
				BuyGirl();
			}

			ES3.Save($"Girl{GirlIndex}AdProgress", adProgress);

			girl_change_manager.GetComponent<GirlReset>().RefreshAdProgress();
		});
	}

	public void PurchaseSecretary()
	{
		// The config's num is used as the coin price here, and as the ad count above.
		int num = unlockSecretaryConfig.GetConfig(GirlIndex).num;
		
		if (Coin >= num)
		{
			SpendCoin(num, SpendReason.PurchaseSecretary);
			BuyGirl();
		}
	}

	public void TryToUnlockSecretary(int passedLevel)
	{
		// Looks up the config for the level after passedLevel; a null result means nothing unlocks
		// there.
		Secretary secretary = unlockSecretaryConfig.GetPassLevelConfig(passedLevel + 1);

		if (secretary != null)
		{
			UnlockedGirlList = ES3.Load("UnlockedGirlList", UnlockedGirlList);
			// The contains check keeps the index from being added twice.
			if (!UnlockedGirlList.Contains(secretary.index))
			{
				UnlockedGirlList.Add(secretary.index);
				ES3.Save("UnlockedGirlList", UnlockedGirlList);
				Debug.LogWarning("Unlocked Secretary " + secretary.index);
			}
		}
	}

	private void GirlCost()
	{
		
		
	}

	public void ClearData()
	{
		ES3.DeleteKey("hireEmployees");
		// Removes the default ES3 save file and all PlayerPrefs, dropping every key seeded in
		// Awake.
		ES3.DeleteFile();
		PlayerPrefs.DeleteAll();
	}

	public void OnBattleStart(int level)
	{
		try
		{
			AnalyzeManager.inst.OnBegin($"Level-{level}");
		}
		catch (Exception)
		{
		}
	}
	
	public void OnVictory(int level)
	{
		try
		{
			AnalyzeManager.inst.OnCompleted($"Level-{level}");
		}
		catch (Exception)
		{
		}
	}
	
	public void OnLose(int level)
	{
		try
		{
			AnalyzeManager.inst.OnFailed($"Level-{level}", "");
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// True when at least one employee is hired and some office index below the saved level has a
	/// stored timestamp older than generateInterval seconds.
	/// </summary>
	public bool HasEarnedCoinsToGet()
	{
		if (ES3.KeyExists("HireEmployees"))
		{
			var hireEmployees = ES3.Load<string>("HireEmployees");

			if (!hireEmployees.Contains("1"))
			{
				return false;
			}
		}
		else
		{
			return false;
		}

		
		int officeLevel = ES3.Load<int>("OfficeLevel", 0);
		for (int i = 0; i < officeLevel; i++)
		{
			
			string timeStr = "";
			if (ES3.KeyExists($"LastGetCoinTime{i}"))
			{
				timeStr = ES3.Load<string>($"LastGetCoinTime{i}");
			
				if (!string.IsNullOrEmpty(timeStr))
				{
					long temp = 0;
					// Unparseable or empty timestamps are skipped rather than treated as elapsed.
					if (long.TryParse(timeStr, out temp))
					{
						DateTime startTime = DateTime.FromFileTime(temp);
						if ((DateTime.Now - startTime).TotalSeconds > coinGenerateConfig.generateInterval)
						{
							return true;
						}
					}
				}
			}
		}
		
		return false;
	}


	public void RetryLevel_Cost()
	{
		// Level N reads levels[N - 1]; the balance is deducted straight in the save, bypassing
		// SpendCoin, so neither the Coin field nor spend analytics are updated.
		var memCost = LevelConfig.GetComponent<ChapterConfig>().levels[currentLevel - 1].replayPrice;
		var coin = ES3.Load<int>("Coin");

		if (coin >= memCost)
		{
			ES3.Save("Coin", coin - memCost);
			gameManager.GetComponent<LoadScenes>().RetryLevel();
		}
		
		Debug.Log("RetryLevelCostSuccess");
	}
}
