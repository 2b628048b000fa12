/*
 * Follows the flow between scenes: the splash chase that covers the first load, loading levels by
 * number while the furthest one is kept, next, retry and start, the triple-reward ad count that
 * runs across scenes, the side scenes with their button events, the banner, and level states
 * unlocking levels and secretaries. Scene indices here are 0 for the splash, 1 for the office, 2
 * for the secretary scene, level n + 2 for level n, and the last build index for level select.
 * Load calls a GameManager method and waits one second for the scene to finish loading.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LevelFlowTests : GameTest
    {
        [Fact]
        public void J1_SplashChasesWhileTheLevelLoadsThenHitsTheBossThenOpensIt()
        {
            // There is no Open here, so the splash runs from its start. Components are fetched
            // before any waiting.
            var boss = Get<APRController>("Boss");
            var player = Get<APRController>("Player");
            Wait(0.1f);
            Assert.Equal("BossMovement", player.motion);
            Assert.True(boss.transform.position.x > -10 && boss.transform.position.x < 4);
            // Steps of 1/30 second until the boss leaves BossMovement, capped at 30 steps (one
            // second) so the loop always ends.
            for (int i = 0; i < 30 && boss.motion == "BossMovement"; i++) Wait(1 / 30f);
            // Each step's tween lasts as long as the step, so the chase ends with the load.
            Assert.Equal(4, boss.transform.position.x, 2);
            // The loading bar is full, yet the splash is still scene 0: the level is only shown
            // after the hit.
            Assert.Equal(1, Get<SizeBar>("LoadingBar").progress);
            Assert.Equal(0, Scene);
            // After 1.5 seconds the player is dead, the pot is handed to physics (no longer
            // kinematic) and the hit sound plays. One more second opens scene 3, level 1.
            Wait(1.5f);
            Assert.Equal("Dead", player.motion);
            Assert.False(Get<Rigidbody>("Pot").isKinematic);
            Assert.True(Get<AudioSource>("HitSound").isPlaying);
            Assert.Equal(0, Scene);
            Wait(1);
            Assert.Equal(3, Scene);
        }

        [Fact]
        public void J2_LevelFlowKeepsTheFurthestLevelAndEveryFifthNextOrRetryPlaysTheAd()
        {
            Open();
            Assert.Equal(3, Scene);
            // LoadLevel 5 gives scene 7 and LoadLevel 2 gives scene 4, yet LevelNum stays 7.
            // LevelNum holds the furthest scene index reached, not the last one loaded.
            Load("LoadLevel", 5);
            Assert.Equal(7, Scene);
            Load("LoadLevel", 2);
            Assert.Equal(4, Scene);
            Assert.Equal(7, Get<LoadScenes>("GameManager").LevelNum);
            // Next from level 2 gives scene 5, retry stays on scene 5, and GameStart goes to scene
            // 3.
            Load("LoadNextLevel");
            Assert.Equal(5, Scene);
            Load("RetryLevel");
            Assert.Equal(5, Scene);
            Load("GameStart");
            Assert.Equal(3, Scene);

            // The count outlives the scenes: after one triple-reward ad, the fifth next or retry plays the next.
            var ads = new List<int>();
            // Even steps retry and odd steps go next, and each step that added a TripleReward ad
            // is recorded. Exactly two ads, five steps apart, are expected. The five next calls
            // move scene 3 to scene 3 + 5 = 8.
            for (int i = 0; i < 10; i++)
            {
                int before = Ads.Played.Count(p => p == AdsPos.TripleReward);
                Load(i % 2 == 0 ? "RetryLevel" : "LoadNextLevel");
                if (Ads.Played.Count(p => p == AdsPos.TripleReward) > before) ads.Add(i);
            }
            Assert.Equal(2, ads.Count);
            Assert.Equal(5, ads[1] - ads[0]);
            Assert.Equal(8, Scene);
        }

        [Fact]
        public void J3_SideScenesAndBackToTheFurthestLevelWithAFirstClickEvent()
        {
            Open();
            Load("LoadLevel", 2);
            var ads = Ads;
            Load("SwitchToOfficeScene");
            Assert.Equal(1, Scene);
            // The AdsManager survives the scene change, so it is the same instance.
            Assert.Same(ads, Get<AdsManager>("AdsManager"));
            // The return leads to scene 4, the level loaded before leaving, not to the furthest
            // scene 7.
            Load("OfficeSceneReturnToBattleScene");
            Assert.Equal(4, Scene);
            Load("SwitchToOfficeScene");
            Load("OfficeSceneReturnToBattleScene");
            // Over two office visits, the first-time event is sent once and the plain click event
            // is sent twice.
            Assert.Single(Umeng.Analytics.Calls, "Event OnBtnFirstTime_OfficeBtn");
            Assert.Equal(2, Umeng.Analytics.Calls.Count(c => c == "Event OnBtn_OfficeBtn"));
            Load("SwitchToLadyAndBossScene");
            Assert.Equal(2, Scene);
            Load("LadySceneReturnToBattleScene");
            Assert.Equal(4, Scene);
            Assert.Contains("Event OnBtnFirstTime_SecretaryBtn", Umeng.Analytics.Calls);
            Load("SwitchToSelectLevelScene");
            Assert.Equal(SceneCount - 1, Scene);
            Load("SelectSceneReturnToBattleScene");
            Assert.Equal(4, Scene);
            // The banner shows in every scene but the first level's.
            Load("LoadLevel", 1);
            // Banners are counted from level 1. Moving to level 2 must add exactly one.
            int banners = Ads.Played.Count(p => p == AdsPos.Banner);
            Load("LoadNextLevel");
            Assert.Equal(banners + 1, Ads.Played.Count(p => p == AdsPos.Banner));
        }

        static int SceneCount => UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings;

        /// <summary>
        /// Level states are saved as a JSON string and parsed here with JsonUtility.
        /// </summary>
        static List<LevelState> States() => JsonUtility.FromJson<LevelStates>(ES3.LoadString("LevelStates")).levels;

        [Fact]
        public void J4_LevelStatesRiseUnlockTheNextLevelAndSecretaries()
        {
            Open();
            // Played on level 1 gives [Played]. Passed raises it to Passed and appends Unlocked
            // for level 2.
            Call("GameManager", "ChangeSceneStates_Played");
            Assert.Equal(new[] { LevelState.Played }, States());
            Call("GameManager", "ChangeSceneStates_Passed");
            Assert.Equal(new[] { LevelState.Passed, LevelState.Unlocked }, States());
            // Levels 2 to 5 are loaded and passed in turn, and the membership of secretary 5 is
            // checked after each pass.
            for (int level = 2; level <= 5; level++)
            {
                Load("LoadNextLevel");
                Call("GameManager", "ChangeSceneStates_Passed");
                // Passing level 3 wins secretary 5.
                Assert.Equal(level >= 3, ES3.Load("UnlockedGirlList", new List<int>()).Contains(5));
            }
            // Level 6 needs one cleared level; none is yet.
            Assert.Equal(5, States().Count);
            // Clearing the current level 5 sets index 4 to Cleared. The Played call after it does
            // not lower that state, and index 5 becomes Unlocked.
            Call("GameManager", "ChangeSceneStates_Cleared");
            Call("GameManager", "ChangeSceneStates_Played");
            Assert.Equal(LevelState.Cleared, States()[4]);
            Assert.Equal(LevelState.Unlocked, States()[5]);
            // Level 7 has no entry yet, and GetLevelStates reports it as Locked. By the end,
            // secretary 6 has been added after 5.
            Assert.Equal(LevelState.Locked, Get<LoadScenes>("GameManager").GetLevelStates(7));
            Assert.Equal(new List<int> { 5, 6 }, ES3.Load<List<int>>("UnlockedGirlList"));
        }
    }
}
