/*
 * Covers three level-select views and the config lookups behind them: a scrolling list that
 * recycles LevelBar rows, a grid of LevelSelectBtn buttons with unlock and replay tips, and a
 * tower of LevelBtn floors. Select writes the furthest level, coins and level states, opens the
 * select scene (build index 23) and waits a second for the views to build. Spec addresses a copy
 * as name#k, k being its 1-based place among the active copies. Taps on a level either load it,
 * charge its replay price or are refused, and taps during a drag are ignored.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SelectTests : GameTest
    {
        const LevelState C = LevelState.Cleared, P = LevelState.Passed, U = LevelState.Unlocked;

        static void Select(int furthestLevel, int coin, params LevelState[] states)
        {
            Open();
            // LevelNum holds the scene index, which is the level + 2.
            Save("LevelNum", furthestLevel + 2);
            Save("Coin", coin);
            Save("LevelStates", JsonUtility.ToJson(new LevelStates { levels = states.ToList() }));
            Load("SwitchToSelectLevelScene");
            Assert.Equal(23, Scene);
            Wait(1);
        }

        /// <summary>
        /// Only copies active in the hierarchy count, so hidden recycled rows are skipped.
        /// </summary>
        static IEnumerable<T> All<T>(string name) => Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>());

        /// <summary>How a command names the active copy that shows this level.</summary>
        static string Spec<T>(string name, int level, System.Func<T, LevelConfig> config) =>
            name + "#" + (All<T>(name).ToList().FindIndex(x => config(x).index == level) + 1);
        /// <summary>
        /// FindIndex gives -1 when no active copy shows the level, which becomes #0.
        /// </summary>
        static string BarSpec(int level) => Spec<LevelBar>("LevelBar(Clone)", level, b => b.levelConfig);
        /// <summary>
        /// Single throws unless exactly one active row shows the level.
        /// </summary>
        static LevelBar Bar(int level) => All<LevelBar>("LevelBar(Clone)").Single(b => b.levelConfig.index == level);

        [Fact]
        public void J19_TheScrollingListRecyclesRowsAndOpensReplaysOrRefuses()
        {
            // With furthest level 4, the list opens on rows 3 to 12. Level 3 is Passed and can be
            // entered, and level 4 has no saved state and is locked with a tip.
            Select(4, 150, C, P, P);
            Assert.Equal(Enumerable.Range(3, 10), All<LevelBar>("LevelBar(Clone)").Select(b => b.levelConfig.index).OrderBy(i => i));
            Assert.Equal((P, true), (Bar(3).levelState, Bar(3).enter.gameObject.activeSelf));
            Assert.True(Bar(4).lockedPanel.activeSelf && Bar(4).unlockTip.gameObject.activeSelf);
            // Level 11 needs 2 cleared levels. The states hold one Cleared.
            Assert.Equal(("2", "1"), (Bar(11).unlockCondNum.text, Bar(11).clearedNum.text));
            // A full drag brings rows 11 to 20. The highest row on screen is Level-20, so the list
            // runs upward.
            Host.Run("drag LoopScroller 1");
            Wait(0.1f);
            Assert.Equal(Enumerable.Range(11, 10), All<LevelBar>("LevelBar(Clone)").Select(b => b.levelConfig.index).OrderBy(i => i));
            Assert.Equal("Level-20", All<LevelBar>("LevelBar(Clone)").OrderByDescending(b => b.transform.localPosition.y).First().title.text);
            Host.Run("drag LoopScroller -1");
            Wait(0.1f);
            // Level 1 is Cleared and shows its replay price of 100.
            Assert.Equal((C, "100", true), (Bar(1).levelState, Bar(1).price.text, Bar(1).price.gameObject.activeSelf));
            // Ignored while the view moves.
            Host.Tap(BarSpec(1));
            Host.Run("release");
            Wait(1);
            Assert.Equal((23, 150), (Scene, ES3.Load<int>("Coin")));

            // Level 5 is locked, so the tap stays on scene 23.
            Host.Tap(BarSpec(5));
            Wait(1);
            Assert.Equal(23, Scene);
            // Replaying level 1 costs 100: 150 - 100 = 50, and scene 3 opens.
            Call("SelectLevelPanel", "OnLevelBtn", "@" + BarSpec(1));
            Wait(1);
            Assert.Equal((3, 50), (Scene, ES3.Load<int>("Coin")));

            // The furthest level, locked, opens once enough bosses are cleared.
            Load("SwitchToSelectLevelScene");
            Wait(1);
            // Locked level 4 opens as scene 6.
            Call("SelectLevelPanel", "OnLevelBtn", "@" + BarSpec(4));
            Wait(1);
            Assert.Equal(6, Scene);
        }

        static string Btn(int level) => Spec<LevelSelectBtn>("LevelSelectBtn(Clone)", level, b => b.levelConfig);
        static SelectLevelPanelV2 V2 => Get<SelectLevelPanelV2>("SelectLevelPanelV2");

        [Fact]
        public void J20_TheButtonsHighlightTheCurrentLevelAndShowTheTips()
        {
            // Furthest level 15 with states Cleared, Passed, Unlocked gives 20 buttons. Button 15
            // (index 14) uses the selected sprite, level 1 shows its clear mark, and level 11
            // shows its unlock condition.
            Select(15, 50, C, P, U);
            var btns = All<LevelSelectBtn>("LevelSelectBtn(Clone)").ToList();
            Assert.Equal(20, btns.Count);
            Assert.Equal("BtnSelected1", btns[14].bg.sprite.name);
            Assert.Equal(("BtnUnlocked0", "BtnLocked1", true), (btns[2].bg.sprite.name, btns[4].bg.sprite.name, btns[0].clearMark.gameObject.activeSelf));
            Assert.True(btns[10].unlockCond.activeSelf);
            Assert.False(btns[5].unlockCond.activeSelf || btns[3].title.gameObject.activeSelf);
            // Scrolled so that the current level stands in view.
            Assert.Equal(0.3f, V2.scroller.verticalNormalizedPosition, 3);
            // A tap while dragging opens nothing. After the release the same tap goes through.
            Host.Run("drag LevelButtons 0.1");
            Host.Tap(Btn(6));
            Assert.False(V2.unlockPanel.activeSelf);
            Host.Run("release");
            Wait(0.1f);

            // Level 6 is locked without a condition. Level 11 shows 2 needed and 1 cleared.
            Host.Tap(Btn(6));
            Assert.True(V2.unlockPanel.activeSelf && V2.unlockTip.gameObject.activeSelf && !V2.unlockCond.activeSelf);
            Host.Tap("CloseLockTipBtn");
            Host.Tap(Btn(11));
            Assert.Equal(("2", "1", true), (V2.unlockCondNum.text, V2.clearedNum.text, V2.unlockCond.activeSelf));
            Host.Tap("CloseLockTipBtn");
            Assert.False(V2.unlockPanel.activeSelf);
            // Level 1's replay costs 100 against 50 coins, so the price is red and the replay
            // button disabled. Tapping it only leaves the tip to be closed.
            Host.Tap(Btn(1));
            Assert.Equal(("100", Color.red, false), (V2.replayPrice.text, V2.replayPrice.color, V2.replayBtn.interactable));
            Host.Tap("ReplayBtn");
            Host.Tap("CloseReplayTipBtn");
            Assert.False(V2.replayPanel.activeSelf);
            // Passed level 2 opens for free as scene 4, with the coins still at 50.
            Host.Tap(Btn(2));
            Wait(1);
            Assert.Equal((4, 50), (Scene, ES3.Load<int>("Coin")));

            // At 120 coins the replay is enabled and takes 100, leaving 20, then opens scene 3.
            Save("Coin", 120);
            Load("SwitchToSelectLevelScene");
            Host.Tap(Btn(1));
            Assert.True(V2.replayBtn.interactable);
            Host.Tap("ReplayBtn");
            Wait(1);
            Assert.Equal((3, 20), (Scene, ES3.Load<int>("Coin")));
        }

        static string Floor(int level) => Spec<LevelBtn>("LevelBtn(Clone)", level, b => b.levelConfig);

        [Fact]
        public void J21_OneFloorALevelLoadsOrReplaysIt()
        {
            // Furthest level 3 with three states gives 20 floors. Their materials are Cleared,
            // Passed and Locked, both labels of floor 8 are set, and floor 12 has a price of 200.
            Select(3, 150, C, P, U);
            var floors = All<LevelBtn>("LevelBtn(Clone)").ToList();
            Assert.Equal(20, floors.Count);
            Assert.Equal(("Cleared", "Passed", "Locked"), (floors[0].floor.material.name, floors[1].floor.material.name, floors[7].floor.material.name));
            Assert.Equal(("第8层", "第8层", "200"), (floors[7].labels[0].text, floors[7].labels[1].text, floors[11].price.text));
            // Only the cleared floor shows a price.
            Assert.Equal((true, false), (floors[0].price.gameObject.activeSelf, floors[1].price.gameObject.activeSelf));
            Assert.Equal(16, floors[7].floor.transform.localEulerAngles.y, 3);
            Assert.Equal(1.4f, floors[7].transform.position.y, 3);

            // Ignored while the view moves.
            Host.Run("drag FloorScroll 0.2");
            // OnMouseDown during the drag is ignored. After the release, floor 1 replays for 100:
            // 150 - 100 = 50, then scene 3.
            Call(Floor(1), "OnMouseDown");
            Wait(1);
            Assert.Equal(23, Scene);
            Host.Run("release");
            Wait(1);
            Call(Floor(1), "OnMouseDown");
            Wait(1);
            Assert.Equal((3, 50), (Scene, ES3.Load<int>("Coin")));
            Load("SwitchToSelectLevelScene");
            // A locked floor is refused, but the furthest one opens once enough bosses are cleared.
            Call(Floor(8), "OnMouseDown");
            // Locked floor 8 is refused.
            Wait(1);
            Assert.Equal(23, Scene);
            // With states Cleared and Passed, floor 3 has no entry. Floor 1's replay costs 100
            // against 50 coins, so it is refused and the coins stay at 50.
            Save("LevelStates", JsonUtility.ToJson(new LevelStates { levels = new List<LevelState> { C, P } }));
            Load("SwitchToSelectLevelScene");
            // Floor 3, the furthest level, opens as scene 5 because one boss is cleared.
            Call(Floor(1), "OnMouseDown");
            Call(Floor(3), "OnMouseDown");
            Wait(1);
            Assert.Equal((5, 50), (Scene, ES3.Load<int>("Coin")));
        }

        [Fact]
        public void J24_ConfigLookUpsAndTheEditorMenus()
        {
            Open();
            var chapter = Get<ChapterConfig>("ChapterConfig");
            Assert.Equal(20, chapter.levels.Count);
            // There are 20 levels and level 10 is a boss. Replay prices are 100 for level 9, 200
            // for level 10 and 300 for level 20.
            Assert.Equal((LevelType.Normal, LevelType.Boss, "Level10"), (chapter.GetLevelConfig(4).type, chapter.GetLevelConfig(10).type, chapter.GetLevelConfig(10).name));
            Assert.Equal((12, 100, 200, 300), (chapter.GetLevelConfig(12).index, chapter.GetLevelConfig(9).replayPrice, chapter.GetLevelConfig(10).replayPrice, chapter.GetLevelConfig(20).replayPrice));

            var secretaries = Get<SecretaryConfig>("SecretaryConfig");
            // Passing level 3 wins secretary 5, level 4 wins nobody, and secretary 2 is unlocked
            // with coins.
            Assert.Equal(5, secretaries.GetPassLevelConfig(3).index);
            Assert.Null(secretaries.GetPassLevelConfig(4));
            Assert.Equal(UnlockCond.SpendCoin, secretaries.GetConfig(2).unlockCond);
            // The inspector's menu item runs the method its attribute names.
            Call("SecretaryConfig", "FillIndex");
            // After FillIndex, config 3 is unlocked by 3 ads with index 3, and level 3 no longer
            // gives a secretary.
            Assert.Equal((UnlockCond.WatchAd, 6, 3), (secretaries.GetConfig(3).unlockCond, secretaries.GetConfig(3).num, secretaries.GetConfig(3).index));
            Assert.Null(secretaries.GetPassLevelConfig(3));

            // The sign config's first week, then its other week (twice the coins) over and over.
            DailyReward Reward(int day) => (DailyReward)Call("DailySignConfig", "GetReward", day);
            // Day 14 falls in the repeating part: 14 - 7 = 7, the other week's first day, so 2 ×
            // 100 = 200. Day 9 of that week gives 400.
            Assert.Equal((100, DailyRewardType.Girl, 400, 200), (Reward(0).num, Reward(6).type, Reward(9).num, Reward(14).num));
        }
    }
}
