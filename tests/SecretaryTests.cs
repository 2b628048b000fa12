/*
 * Covers the secretary scene: head icons, the model on screen, skills, each girl's unlock route
 * (coins, ads or passing a level), the popup for a girl won since the last visit, dancing, and
 * buying, watching ads for or equipping girls. Secretaries saves the unlocked list before loading,
 * so the scene builds from it. Reset reads the GirlReset component that holds the screen's parts,
 * and White treats a white head icon as unlocked.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SecretaryTests : GameTest
    {
        static GirlReset Reset => Get<GirlReset>("_OL_Girl_Change_Manager");

        static void Secretaries(params int[] unlocked)
        {
            Open();
            // With no arguments, the list stays as Open left it.
            if (unlocked.Length > 0) Save("UnlockedGirlList", unlocked.ToList());
            Load("SwitchToLadyAndBossScene");
            Assert.Equal(2, Scene);
        }

        static bool White(int girl) => Reset.girlHeadIcons[girl].GetComponent<Image>().color == Color.white;

        [Fact]
        public void J17_TheScreenShowsHeadsModelSkillsAndEachGirlsWayToUnlock()
        {
            // With no girl saved as equipped, girl 0's model is on screen with its daily rewards
            // info and its head framed as selected.
            Secretaries();
            var r = Reset;
            Assert.Equal("GirlWenHao(Clone)", r.currentGirl.name);
            Assert.True(r.lockedGirlSkills[0].activeSelf && r.dailyRewardsInfo.activeSelf);
            Assert.Equal("HeadSelectBg", r.girlHeadIcons[0].transform.parent.GetComponent<Image>().sprite.name);

            // Girl 2 costs 1000 against 200 coins, so the count is red and only the buy button
            // shows. Girl 0's head loses the selected frame.
            Call("_OL_Girl_Change_Manager", "GirlSwitch", 2);
            Assert.Equal(("1000", Color.red), (r.coinCount.text, r.coinCount.color));
            Assert.True(r.bugGirlButton.activeSelf);
            Assert.False(r.watchAdButton.activeSelf || r.lockedGirlSkills[0].activeSelf || r.dailyRewardsInfo.activeSelf);
            Assert.Equal("HeadBg", r.girlHeadIcons[0].transform.parent.GetComponent<Image>().sprite.name);
            // Girl 4 is unlocked by ads, 0 of 3 watched so far. Girl 6 is won by a level, so only
            // that text shows.
            Call("_OL_Girl_Change_Manager", "GirlSwitch", 4);
            Assert.Equal("0/3", r.adCount.text);
            Assert.True(r.watchAdButton.activeSelf && !r.bugGirlButton.activeSelf && r.lockedGirlSkills[4].activeSelf);
            Call("_OL_Girl_Change_Manager", "GirlSwitch", 6);
            Assert.Equal("通过第5关后免费获得", r.levelToLockInfo.text);
            Assert.True(r.levelToLockInfo.gameObject.activeSelf && !r.watchAdButton.activeSelf);
            Call("_OL_Girl_Change_Manager", "GirlSwitch", 0);
            Assert.True(r.dailyRewardsInfo.activeSelf && !r.levelToLockInfo.gameObject.activeSelf);
        }

        [Fact]
        public void J17_UnlockedGirlsShowTheEquippedModelThePopupAndDance()
        {
            // Equipped girl 1 with 1 and 5 unlocked: both heads are white and girl 1's model,
            // skills and equipped info show.
            Save("GirlIndex", 1);
            Secretaries(1, 5);
            var r = Reset;
            Assert.True(White(1) && White(5) && !White(2));
            Assert.Equal("Girl1(Clone)", r.currentGirl.name);
            Assert.True(r.girlSkills[1].activeSelf && r.danceButton.activeSelf && r.equipedInfo.activeSelf);
            // Girl 5 was won by passing a level since the last visit.
            Assert.True(r.unlockPanel.activeSelf);
            Assert.Equal("GirlHead5", r.unlockedHead.sprite.name);
            // The popup closes by itself within 3 seconds. A later visit does not show it again.
            Wait(3);
            Assert.False(r.unlockPanel.activeSelf);

            Call("_OL_Girl_Change_Manager", "GirlSwitch", 5);
            Assert.Equal("Girl5(Clone)", r.currentGirl.name);
            Assert.True(r.equipGirlButton.activeSelf && !r.equipedInfo.activeSelf && !r.girlSkills[1].activeSelf);
            // The dance is sent to the girl's FSM as the GirlDance event.
            Call("_OL_Girl_Change_Manager", "GirlDanceTrigger");
            Wait(0.1f);
            Assert.Equal(new List<string> { "GirlDance" }, Get<PlayMakerFSM>("GirlFSM").sentEvents);

            Load("LadySceneReturnToBattleScene");
            Load("SwitchToLadyAndBossScene");
            Assert.False(Reset.unlockPanel.activeSelf);
        }

        [Fact]
        public void J18_BuyWatchAdsOrEquipTheGirlOnScreen()
        {
            // Girl 2's price of 1000 exceeds the 600 coins, so nothing is spent.
            Save("Coin", 600);
            Secretaries();
            var r = Reset;
            Call("_OL_Girl_Change_Manager", "GirlSwitch", 2);
            Call("PlayerAndEnemyAttributes", "PurchaseSecretary");
            Assert.Equal(600, ES3.Load<int>("Coin"));
            Call("_OL_Girl_Change_Manager", "GirlSwitch", 1);
            // Girl 1 costs 500: 600 - 500 = 100. Buying both unlocks and equips her.
            Call("PlayerAndEnemyAttributes", "PurchaseSecretary");
            Assert.Equal((100, 1), (ES3.Load<int>("Coin"), ES3.Load<int>("GirlIndex")));
            Assert.Equal(new List<int> { 1 }, ES3.Load<List<int>>("UnlockedGirlList"));
            Assert.True(White(1) && r.equipedInfo.activeSelf && !r.bugGirlButton.activeSelf);
            Assert.Equal("Girl1(Clone)", r.currentGirl.name);

            // Girl 3 needs two ads. After one the count reads 1/2 and she is still locked. The
            // second unlocks and equips her, and the ad button goes away.
            Call("_OL_Girl_Change_Manager", "GirlSwitch", 3);
            Call("PlayerAndEnemyAttributes", "PlayAdToGetSecretary");
            Assert.Equal("1/2", r.adCount.text);
            Assert.DoesNotContain(3, ES3.Load<List<int>>("UnlockedGirlList"));
            Call("PlayerAndEnemyAttributes", "PlayAdToGetSecretary");
            Assert.Equal(new List<int> { 1, 3 }, ES3.Load<List<int>>("UnlockedGirlList"));
            Assert.False(r.watchAdButton.activeSelf);
            Assert.Equal(3, ES3.Load<int>("GirlIndex"));

            // Girl 1 is owned but not equipped, so BuyGirl only equips her.
            Call("_OL_Girl_Change_Manager", "GirlSwitch", 1);
            Assert.True(r.equipGirlButton.activeSelf);
            Call("PlayerAndEnemyAttributes", "BuyGirl");
            Assert.Equal(1, ES3.Load<int>("GirlIndex"));
            Assert.True(r.equipedInfo.activeSelf && !r.equipGirlButton.activeSelf);
            // With no equipped girl saved, girl 0 counts as equipped.
            Call("PlayerAndEnemyAttributes", "ClearData");
            Call("_OL_Girl_Change_Manager", "GirlSwitch", 3);
            Assert.True(r.equipGirlButton.activeSelf);
        }
    }
}
