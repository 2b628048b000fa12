/*
 * Drives the battle scene's player and enemy attributes through the game host: first-run defaults,
 * stats scaled by level and upgrades, upgrades paid with coins or an ad, rewards with their
 * delayed coin effect, the retry price, name entry, analytics events, data wiping, the missile and
 * the following camera. Each test starts with Open, which waits through the splash to the furthest
 * level. It then invokes component methods by object name through Call. Results are read both from
 * the live Attributes component and from ES3 save keys, and comparing the two shows which changes
 * are saved at once and which the component only shows later.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Example;
using Xunit;

namespace Tests
{
    public class BattleTests : GameTest
    {
        [Fact]
        public void J5_FirstRunDefaultsAndStatsByLevelAndUpgrades()
        {
            Open();
            // The base class gives each test an empty save folder, so these are the values the
            // game writes when no key exists yet.
            Assert.Equal(100, ES3.Load<float>("PlayerHP"));
            Assert.Equal(200, Attributes.Coin);
            Assert.Equal(3, Attributes.StarCoin);
            Assert.Equal(-15, Attributes.PlayerBombDamage);
            // The level is saved before the scene loads, so the new scene reads level 2. LoadLevel
            // 3 lands on scene 5 because level n is scene n + 2 in these tests.
            Save("PlayerHPLevel", 2);
            Load("LoadLevel", 3);
            // Read after the load, because a loaded scene has its own Attributes instance (J8
            // checks NotSame).
            var a = Attributes;
            Assert.Equal(5, Scene);
            Assert.Equal((86f, 200f, 204f, -18), (a.EnemyHP, a.S_Battle_EnemyHP, a.BossHP, a.EnemyBombDamage));
            // At PlayerHPLevel 2 the HP upgrade costs 300. J6 gives 200 at level 1, so the cost
            // rises by 100 per level.
            Assert.Equal((300, 100, 100), (a.HPUpgradeCost, a.DmgUpgradeCost, a.ExtraCoinUpgradeCost));
        }

        [Fact]
        public void J6_UpgradesPayCoinsOrTheAdWhenShort()
        {
            Open();
            var a = Attributes;
            // Starting from 200 coins, this upgrade takes 100, leaving 100 saved. HP goes from 100
            // to 130, and the next HP upgrade costs 200.
            Call("PlayerAndEnemyAttributes", "PlayerHPAdd");
            Assert.Equal((130f, 1, 200, 100), (a.PlayerHP, a.PlayerHPLevel, a.HPUpgradeCost, ES3.Load<int>("Coin")));
            // The remaining 100 coins go on damage: 100 - 100 = 0, and bomb damage goes from -15
            // to -20.
            Call("PlayerAndEnemyAttributes", "PlayerBombDamageAdd");
            Assert.Equal((-20, 1, 200, 0), (a.PlayerBombDamage, a.PlayerBombLevel, a.DmgUpgradeCost, ES3.Load<int>("Coin")));
            // Coins are 0 against a cost of 100, so the FreeItem ad is played and the upgrade is
            // granted with the saved coins left at 0.
            Call("PlayerAndEnemyAttributes", "ExtraCoinAdd");
            Assert.Equal(AdsPos.FreeItem, Ads.Played.Last());
            Assert.Equal((1, 25, 200, 0), (a.ExtraCoinLevel, a.ExtraCoin, a.ExtraCoinUpgradeCost, ES3.Load<int>("Coin")));
            // Coins are again 0, now against a cost of 200, so this is the short case too. The
            // saved HP still rises by 30 to 160, and the cost moves to 300.
            Call("PlayerAndEnemyAttributes", "PlayerHPAdd");
            Assert.Equal((160f, 300), (ES3.Load<float>("PlayerHP"), a.HPUpgradeCost));
        }

        [Fact]
        public void J7_StageRewardsAndTheEffectBeforeTheTotalRefreshes()
        {
            Open();
            var a = Attributes;
            // The stage reward is 110 coins (the PassStage amount in J10): 200 + 110 = 310. The
            // star reward then adds 3: 3 + 3 = 6.
            Call("PlayerAndEnemyAttributes", "Reward");
            Assert.Equal(310, a.Coin);
            Call("PlayerAndEnemyAttributes", "StarCoinReward");
            Assert.Equal(6, a.StarCoin);

            // AddCoin writes the new total (310 + 50 = 360) to the save at once. The component
            // keeps 310 until the coin effect has flown to its target and hidden itself, one
            // second later.
            Call("AttributeManager", "AddCoin", 50, "DailySign");
            var effect = Get<GetCoinVfx>("GetCoinVfx");
            Assert.Equal("+50", effect.num.text);
            Assert.Equal((310, 360), (a.Coin, ES3.Load<int>("Coin")));
            Wait(1);
            Assert.False(effect.gameObject.activeSelf);
            Assert.Equal(effect.target.position, effect.transform.position);
            Assert.Equal(360, a.Coin);

            // Stars follow the same order: the shown count stays at 6 during the effect and
            // becomes 8 after it.
            Call("AttributeManager", "AddStar", 2, "DailySign");
            Assert.Equal(6, a.StarCoin);
            Wait(1);
            Assert.Equal(8, a.StarCoin);

            // Triple reward adds three times the stage reward: 360 + 3 × 110 = 690. After a second
            // the game moves to scene 4, which is level 2.
            Call("PlayerAndEnemyAttributes", "Three_Reward_Coin");
            Assert.Equal(690, ES3.Load<int>("Coin"));
            Wait(1);
            Assert.Equal(4, Scene);
        }

        [Fact]
        public void J8_RetryPaysTheReplayPriceOrDoesNothingWhenShort()
        {
            Open();
            // Level 12 is scene 14. Its replay price is 200 (J24 prices levels 10 to 19 at 200),
            // so 250 - 200 = 50 is saved at once.
            Load("LoadLevel", 12);
            Save("Coin", 250);
            var before = Attributes;
            Call("PlayerAndEnemyAttributes", "RetryLevel_Cost");
            Assert.Equal(50, ES3.Load<int>("Coin"));
            Wait(1);
            // The retry reloads the scene, so a new Attributes instance appears and reads the
            // saved 50.
            Assert.NotSame(before, Attributes);
            Assert.Equal((14, 50), (Scene, Attributes.Coin));
            // With 50 coins against a price of 200, the second retry changes nothing.
            Call("PlayerAndEnemyAttributes", "RetryLevel_Cost");
            Assert.Equal(50, ES3.Load<int>("Coin"));
        }

        [Fact]
        public void J9_TypingTheNameSavesIt()
        {
            Open();
            // Setting InputField.text runs its value-changed listeners. That alone saves the name
            // and updates Attributes, with no submit step.
            Get<InputField>("NameInputField").text = "Ann";
            Assert.Equal("Ann", ES3.Load<string>("PlayerName"));
            Assert.Equal("Ann", Attributes.PlayerName);
        }

        [Fact]
        public void J10_AnalyticsReachTheServiceAndTheLifeCycleIsReported()
        {
            // Checked before Open because the analytics start runs in Host.Start, inside the base
            // constructor that clears the call list first.
            Assert.Contains("Start YOUR_UMENG_APP_KEY ", Umeng.Analytics.Calls);
            Open();
            Call("PlayerAndEnemyAttributes", "OnBattleStart", 1);
            Call("PlayerAndEnemyAttributes", "OnVictory", 1);
            Call("PlayerAndEnemyAttributes", "OnLose", 2);
            Call("PlayerAndEnemyAttributes", "PlayerHPAdd");
            Call("PlayerAndEnemyAttributes", "Reward");
            Call("UmengAndroidLifeCycleCallBack", "OnApplicationPause", true);
            Call("UmengAndroidLifeCycleCallBack", "OnApplicationPause", false);
            Example.Host.Run("quit");
            var user = SystemInfo.deviceUniqueIdentifier;
            // SkipWhile drops every call made before the first StartLevel, so startup events stay
            // out of the comparison. One HP upgrade yields three events (spend, HPAdd, button).
            // The pause flag maps true to onPause and false to onResume, and quitting reports
            // onKillProcess.
            Assert.Equal(new[]
            {
                "StartLevel Level-1", "FinishLevel Level-1", "FailLevel Level-2",
                $"Event OnSpend reason=UpgradeHP,amount=100,unit=Coin,user={user}", "Event HPAdd", "Event OnBtn_HPAdd",
                $"Event OnReward reason=PassStage,amount=110,unit=Coin,user={user}",
                "onPause", "onResume", "onKillProcess",
            }, Umeng.Analytics.Calls.SkipWhile(c => !c.StartsWith("StartLevel")));
        }

        [Fact]
        public void J11_ClearDataWipesTheSave()
        {
            Open();
            // Open has already saved Coin, so the key exists. ClearData deletes saved keys,
            // including LevelNum.
            Assert.True(ES3.KeyExists("Coin"));
            Call("PlayerAndEnemyAttributes", "ClearData");
            Assert.False(ES3.KeyExists("Coin"));
            Assert.False(ES3.KeyExists("LevelNum"));
        }

        [Fact]
        public void J22_TheMissileSteersToTheEnemyOrOnEveryFifthLevelThePlayer()
        {
            Open();
            // On level 1 the missile aims at a fixed point. Once it arrives it is destroyed, and
            // Unity's == operator then compares a destroyed object equal to null, while its
            // managed fields such as isArravel can still be read.
            var missile = Get<Missile_Bomb_Move>("Missile");
            Assert.Equal(new Vector3(0, 0, 4.8f), missile.m_TargetPos);
            Wait(2);
            Assert.True(missile.isArravel);
            Assert.True(missile == null);
            // On level 5 the new missile aims at the player's position instead. The 0.1 second
            // wait lets the scene spawn it.
            Load("LoadLevel", 5);
            Wait(0.1f);
            Assert.Equal(Host.Find("Player").transform.position, Get<Missile_Bomb_Move>("Missile").m_TargetPos);
        }

        [Fact]
        public void J23_PlayerStepsAndTheCameraAndBackdropFollow()
        {
            Open();
            var player = Host.Find("Player").transform;
            var backdrop = Host.Find("Backdrop").transform;
            var backdropStart = backdrop.position;
            // The move puts the player at (2, 0, -2) immediately. After 3 seconds the camera sits
            // at (0, 5, 5) from the player and the backdrop has shifted 1 along x, both checked
            // within Near's 0.01 tolerance.
            Call("Player", "Translate", 0.3f, 0, -7);
            Assert.Equal(new Vector3(2, 0, -2), player.position);
            Wait(3);
            Near(player.position + new Vector3(0, 5, 5), Host.Find("MainCamera").transform.position);
            Near(backdropStart + new Vector3(1, 0, 0), backdrop.position);
        }
    }
}
