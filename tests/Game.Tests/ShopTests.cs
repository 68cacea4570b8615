using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        [Fact]
        public void OpenTheShopAndPickATab()
        {
            using (Session session = new Session())
            {
                OpenShop(session, "an");
                // The card tab starts selected: it has no Background object while SMS still has
                // one.
                Assert.True(Session.Find<Toggle>("Card").isOn);
                Assert.False(GameObject.Find("Card/Background") != null);
                Assert.True(GameObject.Find("SMS/Background") != null);
                Player.Execute("Thecao ShowHideMenhGia");
                // Card rates give 110% in GEM, e.g. 10.000 VNĐ → 11.000 GEM.
                Assert.Equal("10.000 VNĐ → 11.000 GEM, 20.000 VNĐ → 22.000 GEM, 50.000 VNĐ → 55.000 GEM, 100.000 VNĐ → 110.000 GEM", Cells("ListMenhGia"));

                PickTab("SMS");
                // SMS gives 80%, e.g. 10.000 VNĐ → 8.000 GEM. The ChuY notice shows on this tab
                // only, and the card form (Thecao) is gone.
                Assert.Equal("10.000 VNĐ → 8.000 GEM, 15.000 VNĐ → 12.000 GEM, 20.000 VNĐ → 16.000 GEM", Cells("ListShopUI"));
                Assert.True(GameObject.Find("ChuY") != null);
                Assert.False(GameObject.Find("Thecao") != null);

                PickTab("IAP");
                // IAP packs give a little less GEM than they cost, e.g. 22.000 VNĐ → 20.000 GEM.
                Assert.Equal("22.000 VNĐ → 20.000 GEM, 45.000 VNĐ → 42.000 GEM, 109.000 VNĐ → 105.000 GEM", Cells("ListShopUI"));
                Assert.False(GameObject.Find("ChuY") != null);

                // a shop with SMS items only opens on that tab and hides the others, from another scene too
                BaseGameController.ListShop.RemoveAll(shop => shop.Type != 1);
                Player.Execute("click PopUpMoney(Clone)/Dialog/btn1");
                // The scene is loaded directly rather than through the UI. The same money tag then
                // opens the shop from LuckySpinScene's own OutGameAction.
                SceneManager.LoadScene("LuckySpinScene");
                session.WaitForScene("LuckySpinScene");
                Player.Execute("LuckySpinScene OutGameAction " + (int)GameTagAction.TagMoney);
                Player.Run(0.2f);
                Assert.True(Session.Find<Toggle>("SMS").isOn);
                Assert.False(GameObject.Find("Card") != null);
                Assert.False(GameObject.Find("IAP") != null);
                // The three SMS cells remain.
                Assert.Equal(3, GameObject.Find("ListShopUI").transform.childCount);
            }
        }

        [Fact]
        public void BuyBySms()
        {
            using (Session session = new Session())
            {
                int uid = OpenShop(session, "binh").Uid;
                PickTab("SMS");
                // Find returns one matching cell. Answering yes (btn1) and closing the question
                // (btnClose) send different bodies, GOLD and GOLD NAP, to the same number.
                Player.Execute("click ShopCell(Clone)");
                Assert.Equal("SIM bạn có phải mạng Viettel không?", Session.Find<Text>("PopUp(Clone)/Dialog/contentText").text);
                Player.Execute("click PopUp(Clone)/Dialog/btn1");
                // The SMS call is only visible in the console text that the Session captures.
                Assert.Contains("com.sysaza.plugin.CommonHelper.sendSMS(8798 , GOLD " + uid + ")", session.Output);

                Player.Execute("click ShopCell(Clone)");
                Player.Execute("click PopUp(Clone)/Dialog/btnClose");
                Assert.Contains("com.sysaza.plugin.CommonHelper.sendSMS(8798 , GOLD NAP " + uid + ")", session.Output);
                Player.Run(0.5f);
                // No credit follows the SMS: the label still shows the starting 50.000.
                Assert.Equal("50.000", Session.Find<Text>("PlayerMoney").text);
            }
        }

        [Fact]
        public void TopUpWithAScratchCard()
        {
            using (Session session = new Session())
            {
                GameServer.Account account = OpenShop(session, "chi");
                Player.Execute("Thecao SelectItemList 2");
                Player.Execute("TxtSerial = 10001234");
                Player.Execute("TxtPin = 55556666");
                // The serial must be marked paid for 20.000 before btn2 submits it. Otherwise the
                // server refuses it, as in RefusedTopUps.
                session.Server.Shop.MarkCardPaid("10001234", 20000);
                Player.Execute("click PopUpCard(Clone)/Dialog/btn2");
                // 20.000 at the 110% card rate gives 22.000, and 50.000 + 22.000 = 72.000 on both
                // the account and the label.
                Assert.Equal("Nạp thẻ thành công, bạn nhận được 22.000 Gold.", Session.TakeNotification());
                Assert.Equal(72000, account.Money);
                Assert.Equal("72.000", Session.Find<Text>("PlayerMoney").text);
                Assert.True(GameObject.Find("PopUpNotification(Clone)/CoinGroup(Clone)") != null);
                Player.Run(0.2f);
                // The card popup closes a little after the notification.
                Assert.False(GameObject.Find("PopUpCard(Clone)") != null);
            }
        }

        [Fact]
        public void BuyInApp()
        {
            using (Session session = new Session())
            {
                GameServer.Account account = OpenShop(session, "dung");
                PickTab("IAP");
                StandInStore.PayNextPurchase();
                Player.Execute("click ShopCell(Clone)");
                // The first IAP cell is the 22.000 VNĐ pack worth 20.000, so 50.000 becomes
                // 70.000.
                Assert.Equal("Mua Gói 22.000 thành công, bạn nhận được 20.000 Gold.", Session.TakeNotification());
                Assert.Equal(70000, account.Money);
                Assert.Equal("70.000", Session.Find<Text>("PlayerMoney").text);
            }
        }

        // The card form refuses an empty PIN or serial, the server an unpaid card, and the store an unpaid purchase.
        [Fact]
        public void RefusedTopUps()
        {
            using (Session session = new Session())
            {
                GameServer.Account account = OpenShop(session, "giang");
                Player.Execute("Thecao SelectItemList 2");
                // With both fields empty the PIN message comes first, so the PIN is checked before
                // the serial.
                Player.Execute("click PopUpCard(Clone)/Dialog/btn2");
                Assert.Equal("Mã thẻ không hợp lệ", Session.TakeNotification());
                Player.Execute("TxtPin = 55556666");
                Player.Execute("click PopUpCard(Clone)/Dialog/btn2");
                Assert.Equal("Số serial thẻ không hợp lệ", Session.TakeNotification());
                Player.Execute("TxtSerial = 10001234");
                Player.Execute("click PopUpCard(Clone)/Dialog/btn2");
                // Both fields are filled but the serial was never marked paid, so the server
                // refuses it and the card popup stays open.
                Assert.Equal(GameServer.ShopHandlers.CardRefused, Session.TakeNotification());
                Assert.True(GameObject.Find("PopUpCard(Clone)") != null);

                PickTab("IAP");
                // Without PayNextPurchase the store declines. The failure is only logged, and the
                // money stays at 50.000.
                Player.Execute("click ShopCell(Clone)");
                Player.Run(0.5f);
                Assert.Contains("Buy productID:301 failed: PaymentDeclined", session.Output);
                Assert.Equal(50000, account.Money);
                Assert.Equal("50.000", Session.Find<Text>("PlayerMoney").text);
            }
        }

        // Logs in, waits for the shop list and opens the shop with the header's money button.
        private static GameServer.Account OpenShop(Session session, string name)
        {
            GameServer.Account account = session.LogInToHome(name);
            // The shop list arrives from the server after login; the tab checks assume its three
            // entries.
            Assert.True(Player.RunUntil(() => BaseGameController.ListShop.Count == 3, 5));
            // The money tag of OutGameAction opens the shop popup, which gets 0.2 s to build.
            Player.Execute("HomeScene OutGameAction " + (int)GameTagAction.TagMoney);
            Player.Run(0.2f);
            return account;
        }

        // The toggle is switched on and, as it is wired, tells the shop.
        private static void PickTab(string tab)
        {
            Player.Execute("click " + tab);
            // After the click switches the toggle, SelectType is called on the object named after
            // the tab, with the tab name as its argument. The 0.2 s lets the cells rebuild.
            Player.Execute(tab + " SelectType " + tab);
            Player.Run(0.2f);
        }

        private static string Cells(string list)
        {
            List<string> cells = new List<string>();
            // Cells are read in hierarchy order, each as its "the" text, an arrow and its
            // "menhGia" text, then joined by commas, e.g. "10.000 VNĐ → 8.000 GEM, 15.000 VNĐ →
            // 12.000 GEM".
            foreach (Transform cell in GameObject.Find(list).transform)
            {
                cells.Add(cell.Find("the").GetComponent<Text>().text + " → " + cell.Find("menhGia").GetComponent<Text>().text);
            }
            return string.Join(", ", cells);
        }
    }
}
