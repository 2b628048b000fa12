/*
 * Covers the office scene: upgrading the office with stars or an ad, the camera moving before the
 * new building appears, hiring employees with coins or an ad, coins that pile up per office up to
 * a cap and are collected, and the camera's pan, zoom and elevator scroll. Hired writes the save
 * keys the scene reads when it loads. Changes made while inside the office are therefore seen only
 * after leaving and re-entering, which is why the tests pair OfficeSceneReturnToBattleScene with
 * SwitchToOfficeScene.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class OfficeTests : GameTest
    {
        static OfficeManager Manager => OfficeManager.inst;

        static void Office()
        {
            Open();
            Load("SwitchToOfficeScene");
            Assert.Equal(1, Scene);
        }

        /// <summary>
        /// HireEmployees is a string with one 0 or 1 per employee slot. Hired must come before the
        /// office scene loads, or be followed by a re-entry.
        /// </summary>
        static void Hired(int offices, string hires, double minutesAgo)
        {
            Save("OfficeLevel", offices);
            Save("HireEmployees", hires);
            // Each office from 0 to offices - 1 gets a last-collect time minutesAgo in the past,
            // saved as a FileTime string. J15 checks that the game writes it back in that
            // parseable form.
            for (int i = 0; i < offices; i++) Save("LastGetCoinTime" + i, DateTime.Now.AddMinutes(-minutesAgo).ToFileTime().ToString());
        }

        [Fact]
        public void J13_UpgradingTheOfficeSpendsStarsMovesTheCameraThenBuilds()
        {
            Office();
            var a = Attributes;
            Assert.True(Host.Find("Building0").activeSelf);
            Assert.False(a.OfficeBuildings[1].activeSelf);
            // The fresh save has 3 stars. One tap moves OfficeLevel to 1, spends all 3 stars and
            // sets the next cost to 6. Because 0 < 6, the ad icon shows.
            Host.Tap("OfficeUpdateBtn");
            Assert.Equal((1, 0, 6), (ES3.Load<int>("OfficeLevel"), ES3.Load<int>("StarCoin"), a.OfficeUpdateStarCost));
            Assert.False(a.OfficeBuildings[1].activeSelf);
            Assert.True(Manager.upgradeAdIcon.gameObject.activeSelf);
            // Building 1 appears only after the camera arrives, 1.2 seconds later. The first hire
            // button and the build effect show up with it.
            Wait(1.2f);
            Near(new Vector3(0, 5, -12.5f), Camera.main.transform.position);
            Assert.True(a.OfficeBuildings[1].activeSelf);
            Assert.True(Manager.hireBtns[0].gameObject.activeSelf);
            Assert.True(Get<VfxManager>("VfxManager").buildVfx.isPlaying);

            // Short of stars, the ad upgrades; at the last building nothing more is spent.
            Host.Tap("OfficeUpdateBtn");
            // With 0 stars against a cost of 6, the FreeEmployee ad pays for the upgrade.
            Assert.Equal((2, AdsPos.FreeEmployee), (ES3.Load<int>("OfficeLevel"), Ads.Played.Last()));
            // Level 5 is saved and the office re-entered so every building is built. The next tap
            // leaves both the level and the 100 stars unchanged.
            Save("StarCoin", 100);
            Save("OfficeLevel", 5);
            Load("OfficeSceneReturnToBattleScene");
            Load("SwitchToOfficeScene");
            Assert.True(Attributes.OfficeBuildings.All(b => b.activeSelf));
            Host.Tap("OfficeUpdateBtn");
            Assert.Equal((5, 100), (ES3.Load<int>("OfficeLevel"), ES3.Load<int>("StarCoin")));
        }

        [Fact]
        public void J14_HiringShowsOutputAndPriceThenHiresWithCoinsOrTheAd()
        {
            Save("Coin", 1200);
            // With two offices and the string 01000, slot 1 is already hired: its button is
            // hidden, and employee 0 is not shown yet.
            Hired(2, "01000", 0);
            Office();
            Wait(0.1f);
            Assert.False(Manager.hireBtns[1].gameObject.activeSelf);
            Assert.False(Manager.employees[0].gameObject.activeSelf);
            // The tap opens the panel for slot 0 at a price of 1000. 1200 ≥ 1000, so the price is
            // white with no ad icon. Confirming leaves 1200 - 1000 = 200, sets slot 0 to 1, shows
            // the employee and closes the panel.
            Host.Tap("HireBtn(Clone)");
            Assert.Equal("每小时产出金币600 <color=#00FF22> (+600)</color>", Manager.hireDesc.text);
            Assert.Equal(("1000", Color.white, false), (Manager.hirePrice.text, Manager.hirePrice.color, Manager.hireAdIcon.gameObject.activeSelf));
            Host.Tap("ConfirmHireBtn");
            Assert.Equal((200, "11000"), (ES3.Load<int>("Coin"), ES3.Load<string>("HireEmployees")));
            Assert.True(Manager.employees[0].gameObject.activeSelf);
            Assert.False(Manager.hireBtns[0].gameObject.activeSelf);
            Assert.False(Manager.hirePanel.activeSelf);

            // Short of coins: red, the ad icon, and confirming only while an ad is ready.
            Save("OfficeLevel", 3);
            Load("OfficeSceneReturnToBattleScene");
            Load("SwitchToOfficeScene");
            Ads.IsReady = false;
            Host.Tap("HireBtn(Clone)");
            Assert.Equal(("1500", Color.red, false), (Manager.hirePrice.text, Manager.hirePrice.color, Manager.confirmHireBtn.interactable));
            // OnConfirmHireBtn is called directly, past the disabled button, and still hires
            // nothing: the button stays and the string is unchanged.
            Call("OfficeManager", "OnConfirmHireBtn");
            Assert.True(Manager.hireBtns[2].gameObject.activeSelf);
            Assert.Equal("11000", ES3.Load<string>("HireEmployees"));
            // Once an ad is ready the ad icon shows. Confirming then hires slot 2 with the coins
            // left at 200.
            Ads.IsReady = true;
            Host.Tap("HireBtn(Clone)");
            Assert.True(Manager.hireAdIcon.gameObject.activeSelf);
            Host.Tap("ConfirmHireBtn");
            Assert.Equal((200, "11100"), (ES3.Load<int>("Coin"), ES3.Load<string>("HireEmployees")));
            Assert.True(Manager.employees[2].gameObject.activeSelf);
        }

        [Fact]
        public void J15_OfficeCoinsPileUpToTheCapAndAreCollected()
        {
            Office();
            // A fresh save has no hires, so there is nothing to collect.
            Assert.False(Attributes.HasEarnedCoinsToGet());
            // Office 0 was collected 5 minutes ago and office 1, 30 minutes ago. Office 2 has no
            // hire.
            Hired(3, "11000", 5);
            Save("LastGetCoinTime1", DateTime.Now.AddMinutes(-30).ToFileTime().ToString());
            Assert.True(Attributes.HasEarnedCoinsToGet());
            Load("OfficeSceneReturnToBattleScene");
            Load("SwitchToOfficeScene");
            Wait(0.1f);
            var sys = Manager.coinGenerateSys;
            // Office 0 holds 50 coins. Office 1 stops at 100 despite its 30 minutes and shows the
            // Full sprite. Office 2 has nothing and its button is hidden.
            Assert.Equal(new[] { 50, 100, 0, 0, 0 }, sys.generateCoins);
            Assert.Equal(("Collectable", "Full"), (Manager.coinBtns[0].image.sprite.name, Manager.coinBtns[1].image.sprite.name));
            Assert.Equal("Full", Manager.coinBtns[1].transform.GetChild(0).GetComponent<Image>().sprite.name);
            Assert.False(Manager.coinBtns[2].gameObject.activeSelf);
            // The coin button stands over its employee.
            var follow = Manager.coinBtns[0].GetComponent<FollowRect>();
            // FollowRect places the button so that its anchored position plus the range offset
            // lands on the employee's screen point.
            Assert.Equal(RectTransformUtility.WorldToScreenPoint(Camera.main, Manager.employees[0].transform.position),
                ((RectTransform)follow.transform).anchoredPosition + (Vector2)follow.range.position);

            // #2 is the second active coin button, office 1's. Collecting adds its 100 to the 200
            // coins, making 300, and hides the button.
            Host.Tap("CoinBtn(Clone)#2");
            Assert.Equal(300, ES3.Load<int>("Coin"));
            Assert.False(Manager.coinBtns[1].gameObject.activeSelf);
            // An unreadable time restarts that office's timer.
            Save("LastGetCoinTime0", "soon");
            // After 60 seconds nothing is held. The unreadable time has been replaced by a
            // parseable one, and the coin total is unchanged.
            Wait(60);
            Assert.Equal(new[] { 0, 0, 0, 0, 0 }, sys.generateCoins);
            Assert.True(long.TryParse(ES3.Load<string>("LastGetCoinTime0"), out _));
            Assert.Equal(300, Attributes.Coin);
            Assert.Equal(40, sys.GetGenerateCoins(210));
            // Cleared data: no hire saved, the count goes on.
            Call("PlayerAndEnemyAttributes", "ClearData");
            Wait(60);
        }

        [Fact]
        public void J16_TheCameraPansAndZoomsWithinItsRanges()
        {
            Office();
            var cam = Camera.main.transform;
            // The drag runs from (100, 100) to (300, -100) and puts the camera at (-2, 5, -3).
            Example.Host.Run("touch 100 100");
            Call("MainCamera", "OnDragStart");
            Example.Host.Run("touch 300 -100");
            Wait(0.1f);
            Near(new Vector3(-2, 5, -3), cam.position);
            // A finger far up at y 5000 is held at the range edge, z -50. Its x equals the
            // starting touch's x, so x returns to 0.
            Example.Host.Run("touch 100 5000");
            Wait(0.1f);
            Near(new Vector3(0, 5, -50), cam.position);
            Example.Host.Run("release");
            Wait(1.2f);
            // After the release, a new touch without OnDragStart does not move the camera.
            Example.Host.Run("touch 300 300");
            Wait(0.1f);
            Near(new Vector3(0, 5, -50), cam.position);
            Example.Host.Run("release");

            // The wheel: one step along the camera's forward.
            Example.Host.Run("scroll 1");
            Wait(1.2f);
            Near(new Vector3(0, 5 - 3 / MathF.Sqrt(2), -50 + 3 / MathF.Sqrt(2)), cam.position);
            // A pinch zooms by the spread's change, then stops while the fingers stay spread.
            Example.Host.Run("touch 0 0 100 0");
            Wait(0.1f);
            // Spreading the fingers from 100 to 200 adds one more 3 unit step, 6 in all. Holding
            // the spread for 2 seconds adds nothing.
            Example.Host.Run("touch 0 0 200 0");
            Wait(2);
            Near(new Vector3(0, 5 - 6 / MathF.Sqrt(2), -50 + 6 / MathF.Sqrt(2)), cam.position);
            Example.Host.Run("release");

            // The @ prefix passes the Office3 object as the argument. The camera settles at x 0, z
            // -24.
            Call("MainCamera", "MoveToObj", "@Office3");
            Wait(1.2f);
            Assert.Equal((0, -24), (cam.position.x, cam.position.z));

            var elevator = Host.Find("Elevator").transform;
            // Dragging the scroll view by -0.75 puts the elevator at height 10 once released.
            Host.Run("drag OfficeScrollView -0.75");
            Host.Run("release");
            Wait(0.1f);
            Assert.Equal(10, elevator.position.y);
        }
    }
}
