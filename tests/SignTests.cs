/*
 * Tests the daily sign panel by driving the game host: it opens scenes, taps buttons by name,
 * seeds saved values, and then checks the panel's icons, its buttons, the ES3 saves, the coins and
 * the played ads. Each test calls Open first. The panel is then reached either through a level
 * load or by tapping OpenSignPanelBtn. Panel looks the panel up afresh by name, so the tests see
 * its state as it is after each reopen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SignTests : GameTest
    {
        static SignPanel Panel => Get<SignPanel>("SignPanel");
        /// <summary>
        /// The index of the first icon whose frame shows its own selected sprite, or -1 when none
        /// does, which is how FindIndex reports no match.
        /// </summary>
        static int Selected => Panel.icons.ToList().FindIndex(i => i.frame.sprite == i.selected);

        [Fact]
        public void J12_DailySignOpensOnceOnLevelTwoPaysThenSignsAgainAfterAnAd()
        {
            Open();
            // Before the next level loads, no SignPanel is in the scene, so the lookup throws.
            Assert.Throws<ArgumentException>(() => Host.Find("SignPanel"));
            Load("LoadNextLevel");
            var panel = Panel;
            Assert.Equal(0, Selected);
            Assert.Equal("GirlHead0", panel.icons[6].head.sprite.name);
            Assert.False(panel.icons[6].valPanel.activeSelf);
            Assert.Equal(("Coin", "100"), (panel.icons[0].icon.sprite.name, panel.icons[0].num.text));
            Assert.Equal("Star", panel.icons[1].icon.sprite.name);
            Assert.True(panel.signBtn.gameObject.activeSelf);
            Assert.False(panel.adBtn.gameObject.activeSelf);

            // Signing pays slot 0's 100 coins, and the saved total is expected to be exactly 300
            // straight after.
            Host.Tap("SignBtn");
            Assert.Equal(300, ES3.Load<int>("Coin"));
            Assert.True(Host.Find("GetCoinVfx2D").activeSelf);
            Assert.Equal(1, Selected);
            Assert.True(panel.icons[0].completeMark.gameObject.activeSelf);
            Assert.False(panel.signBtn.gameObject.activeSelf);
            Assert.True(panel.adBtn.gameObject.activeSelf);
            // After one wait, the live Attributes.Coin value matches the saved value.
            Wait(1);
            Assert.Equal(300, Attributes.Coin);

            // The ad is logged at the DailySign position and signs again, so StarCoin reaches 5,
            // the count reaches 2, and the selection moves to slot 2.
            Host.Tap("AdBtn");
            Assert.Equal(AdsPos.DailySign, Ads.Played.Last());
            Assert.Equal((5, 2), (ES3.Load<int>("StarCoin"), ES3.Load<int>("signedDaysCount")));
            Assert.Equal(2, Selected);
            Host.Tap("CloseBtn");
            Assert.False(panel.gameObject.activeSelf);

            // Retrying after the next level gives scene 5, and loading level 2 again does not
            // reopen the panel.
            Load("LoadNextLevel");
            Load("RetryLevel");
            Assert.Equal(5, Scene);
            Load("LoadLevel", 2);
            Assert.Throws<ArgumentException>(() => Host.Find("SignPanel"));
        }

        [Fact]
        public void J12_TheSeventhSignWinsTheSecretaryWithTheHeadEffect()
        {
            Open();
            // Six signed days with yesterday as the last date make slot 6 today's slot.
            Save("signedDaysCount", 6);
            Save("LastSignedDate", DateTime.Now.AddDays(-1));
            Host.Tap("OpenSignPanelBtn");
            Assert.Equal(6, Selected);
            Host.Tap("SignBtn");
            // The seventh sign unlocks girl 0.
            Assert.Equal(new List<int> { 0 }, ES3.Load<List<int>>("UnlockedGirlList"));
            var vfx = Get<GirlHeadVfx>("GirlHeadVfx");
            Assert.Equal("GirlHead0", vfx.head.sprite.name);
            Assert.True(vfx.particles.isPlaying);
            // Two waits later, the effect is hidden and its particles have stopped.
            Wait(2);
            Assert.False(vfx.gameObject.activeSelf);
            Assert.False(vfx.particles.isPlaying);
            // In later weeks the seventh sign wins the girl from GirlNum.
            Save("signedDaysCount", 13);
            Save("LastSignedDate", DateTime.Now.AddDays(-1));
            Host.Tap("CloseBtn");
            Host.Tap("OpenSignPanelBtn");
            Host.Tap("SignBtn");
            Assert.Equal(new List<int> { 0, 1 }, ES3.Load<List<int>>("UnlockedGirlList"));
        }

        [Fact]
        public void TodaysSlotWhenSigningIsAllowedAndTheWeekSwitch()
        {
            Open();
            // Before the first sign the date does not count.
            Save("LastSignedDate", DateTime.Now);
            Host.Tap("OpenSignPanelBtn");
            Assert.True(Panel.CanSign());
            Host.Tap("CloseBtn");

            // Signed today: only the ad signs again; any earlier day allows a sign.
            Save("signedDaysCount", 9);
            Host.Tap("OpenSignPanelBtn");
            Assert.False(Panel.CanSign());
            Assert.True(Panel.adBtn.gameObject.activeSelf);
            // With 9 signed days, 9 mod 7 = 2, so slot 2 is selected and only slots 0 and 1 show
            // complete marks.
            Assert.Equal(2, Selected);
            Assert.Equal(new[] { true, true, false, false, false, false, false }, Panel.icons.Select(i => i.completeMark.gameObject.activeSelf));
            Save("LastSignedDate", DateTime.Now.AddDays(-3));
            Assert.True(Panel.CanSign());

            // After the first week the last slot is the character from GirlNum.
            Assert.Equal("GirlHead1", Panel.icons[6].head.sprite.name);
            // GirlNum is read when the panel opens, so the head changes only after a close and
            // reopen.
            Save("GirlNum", 4);
            Host.Tap("CloseBtn");
            Host.Tap("OpenSignPanelBtn");
            Assert.Equal("GirlHead4", Panel.icons[6].head.sprite.name);
        }
    }
}
