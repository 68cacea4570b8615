/*
 * Drives the Home scene's header popups with Player commands and checks both the on-screen texts
 * and the server's Account objects reached through session.Server. Each test opens a Session in a
 * using block and logs in, either with LogInToHome or by filling the login scene's fields. It then
 * opens a popup with Open, waits for its list with Rows, and reads a row's children with TextOf.
 * Most money texts use a dot as the thousands separator (38000 shows as "38.000"), while the top
 * list abbreviates (900000 shows as "900K"). Refusals changes the static AppSettings.CashOut and
 * sets it back to 1 in its finally block.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The lobby's header popups, each opened through OutGameAction as the Home scene's buttons do.
    public class PopupTests
    {
        /// <summary>
        /// Sends the same command the Home scene's buttons send, with the enum's integer value as
        /// the argument. The number sent is whatever value GameTagAction gives the tag.
        /// </summary>
        private static void Open(GameTagAction tag)
        {
            Player.Execute("HomeScene OutGameAction " + (int)tag);
        }

        // Waits for that many rows in the list and returns the list.
        private static Transform Rows(string list, int count)
        {
            // Looks the list up again on each poll, because it may not exist until the popup is
            // built. The count must match exactly, so a list with too many rows fails after the
            // wait just like one that is still filling.
            Assert.True(Player.RunUntil(() => GameObject.Find(list) != null && GameObject.Find(list).transform.childCount == count, 5), list + " has not " + count + " rows");
            return GameObject.Find(list).transform;
        }

        /// <summary>
        /// Reads the row child's Text component. A misspelt child name makes Transform.Find return
        /// null, so the test throws instead of failing an assertion.
        /// </summary>
        private static string TextOf(Transform row, string child)
        {
            return row.Find(child).GetComponent<Text>().text;
        }

        [Fact]
        public void TopPlayersByMoney()
        {
            using (Session session = new Session())
            {
                // This account is only registered, never logged in, so it reaches the list purely
                // from server data, with the larger balance.
                session.Server.Accounts.Register("giau", "pw").Money = 900000;
                // LogInToHome returns the server account, so the balance can be lowered after
                // login; the list is only fetched when the popup opens.
                session.LogInToHome("ngheo").Money = 10;
                Open(GameTagAction.TagTop);
                // Expects four rows, with giau first and ngheo fourth; TxtRank is the 1-based
                // place.
                Transform rows = Rows("ListTopUI", 4);
                Assert.Equal("giau", TextOf(rows.GetChild(0), "UserName"));
                Assert.Equal("900K", TextOf(rows.GetChild(0), "Money"));
                Assert.Equal("ngheo", TextOf(rows.GetChild(3), "UserName"));
                Assert.Equal("4", TextOf(rows.GetChild(3), "TxtRank"));
            }
        }

        // A request is accepted, another player is asked, then the friend is removed.
        [Fact]
        public void AskAcceptAndRemoveFriends()
        {
            using (Session session = new Session())
            {
                GameServer.Account bo = session.Server.Accounts.Register("bo", "pw");
                GameServer.Account cu = session.Server.Accounts.Register("cu", "pw");
                cu.Money = 100000;
                GameServer.Account ha = session.Server.Accounts.Register("ha", "pw");
                // A pending request from bo, so the Friends tab starts with bo listed.
                ha.FriendRequests.Add(bo);
                session.StartAtLogin();
                Player.Execute("TxtUserName = ha");
                Player.Execute("TxtPass = pw");
                Player.Execute("LoginScene LoginAction");
                session.WaitForScene("HomeScene");
                Open(GameTagAction.TagFriends);
                Assert.Equal("bo", TextOf(Rows("ListFriendsUI", 1).GetChild(0), "UserName"));
                // The same UnFriend button does what the current tab needs: here it accepts the
                // request, on tab 2 it sends one, and on tab 0 it removes the friend.
                Player.Execute("FriendCell(Clone) UnFriend");
                Assert.Equal("Bạn và bo đã là bạn bè.", Session.TakeNotification());
                // Accepting links both accounts to each other.
                Assert.True(ha.Friends.Contains(bo) && bo.Friends.Contains(ha));
                // Once accepted, the row shows its UnFriends child.
                Assert.True(Rows("ListFriendsUI", 1).GetChild(0).Find("UnFriends").gameObject.activeSelf);

                Player.Execute("PopUpFriends(Clone)/Dialog SelectTab 2");
                // Tab 2 lists four players, and cu, the only account given money here, is expected
                // first.
                Assert.Equal("cu", TextOf(Rows("ListFriendsUI", 4).GetChild(0), "UserName"));
                Player.Execute("FriendCell(Clone) UnFriend");
                Assert.Equal("Đã gửi lời mời kết bạn tới cu.", Session.TakeNotification());
                // Sending a request puts ha into cu's pending requests.
                Assert.Contains(ha, cu.FriendRequests);

                Player.Execute("PopUpFriends(Clone)/Dialog SelectTab 0");
                Rows("ListFriendsUI", 1);
                Player.Execute("FriendCell(Clone) UnFriend");
                // Waits on bo's side because the server change lands after the click; ha's list is
                // checked after that.
                Assert.True(Player.RunUntil(() => !bo.Friends.Contains(ha), 5));
                Assert.Empty(ha.Friends);
            }
        }

        [Fact]
        public void ReadAMessage()
        {
            using (Session session = new Session())
            {
                GameServer.Account account = session.Server.Accounts.Register("thu", "pw");
                // Delivers a message through the server's console command and checks its reply
                // string. This happens before login, so the unread count is there at login.
                Assert.Equal("mail thu: delivered", new GameServer.ConsoleCommands(session.Server).Execute("mail thu Xin chào"));
                session.StartAtLogin();
                Player.Execute("TxtUserName = thu");
                Player.Execute("TxtPass = pw");
                Player.Execute("LoginScene LoginAction");
                session.WaitForScene("HomeScene");
                Assert.Equal("1", Session.Find<Text>("TxtUnReadMsg").text);
                Open(GameTagAction.TagMessages);
                Transform row = Rows("ListMsgUI", 1).GetChild(0);
                // The messages popup is expected not to show the friends panel.
                Assert.False(GameObject.Find("PanelFriends") != null);
                Assert.Equal("Hệ thống", TextOf(row, "TxtSender"));
                Player.Execute("click MsgCell(Clone)");
                // Opening the message shows its body as a notification and marks it read locally
                // (counter at 0, badge and the row's ImgNew hidden). It is also marked read on the
                // server, which is awaited because it follows later.
                Assert.Equal("Xin chào", Session.TakeNotification());
                Assert.Equal(0, BaseGameController.myPlayer.UnreadMsg);
                Assert.False(GameObject.Find("UnReadMsg") != null);
                Assert.False(row.Find("ImgNew").gameObject.activeSelf);
                Assert.True(Player.RunUntil(() => account.Unread == 0, 5));
            }
        }

        [Fact]
        public void ShowAnEvent()
        {
            using (Session session = new Session())
            {
                session.LogInToHome("su");
                Open(GameTagAction.TagEvent);
                // The list has one row per Events entry. An entry's [0] appears both as its row's
                // TxtComment and, once opened, as TxtTitle; its [2] appears as TxtContent.
                Transform row = Rows("ListEventUI", GameServer.PopupHandlers.Events.Length).GetChild(1);
                Assert.Equal(GameServer.PopupHandlers.Events[1][0], TextOf(row, "TxtComment"));
                // The checks below treat the cell this path finds as the first one, so they use
                // Events[0].
                Player.Execute("click ListEventUI/EventCell(Clone)");
                Assert.True(Player.RunUntil(() => Session.Find<Text>("TxtContent").text == GameServer.PopupHandlers.Events[0][2], 5));
                Assert.Equal(GameServer.PopupHandlers.Events[0][0], Session.Find<Text>("TxtTitle").text);
                // Opening the event clears the first row's new-mark.
                Assert.False(GameObject.Find("ListEventUI").transform.GetChild(0).Find("ImgNew").gameObject.activeSelf);
            }
        }

        [Fact]
        public void ShowAndUpdateMyProfile()
        {
            using (Session session = new Session())
            {
                GameServer.Account account = session.LogInToHome("tam");
                Open(GameTagAction.TagMyProfile);
                // Waits on the rank text because the profile fills in after the popup opens.
                Assert.True(Player.RunUntil(() => Session.Find<Text>("TxtRank").text == "3", 5));
                Assert.Equal("tam", Session.Find<Text>("TxtUserName").text);
                Assert.Equal(account.Uid.ToString(), Session.Find<Text>("TxtUid").text);
                Player.Execute("TxtFullName = Trần Tâm");
                Player.Execute("TxtPhone = 0912");
                Player.Execute("PopUpProfile(Clone)/Dialog UpdateInfoAction");
                Assert.Equal("Cập nhật thông tin thành công.", Session.TakeNotification());
                // The full name is stored under "n" of the server profile and the phone under "e".
                Assert.Equal("Trần Tâm", account.Profile["n"]);
                Assert.Equal("0912", account.Profile["e"]);
            }
        }

        [Fact]
        public void CashOutAnItem()
        {
            using (Session session = new Session())
            {
                GameServer.Account account = session.LogInToHome("vu");
                Open(GameTagAction.TagCashOut);
                Transform row = Rows("ListCashOutUI", GameServer.PopupHandlers.CashOutItems.Length).GetChild(0);
                Assert.Equal("12.000", TextOf(row, "Price"));
                Player.Execute("click CashOutCell(Clone)");
                Assert.Equal("Đổi thưởng Thẻ 10.000 thành công.", Session.TakeNotification());
                // 50000 (the login balance that RoomTests sees in the header) minus the first
                // item's 12000 price leaves 38000, both on the server and in the header.
                Assert.Equal(38000, account.Money);
                Assert.Equal("38.000", Session.Find<Text>("PlayerMoney").text);
            }
        }

        // A wrong OTP is caught, the right one moves the money (an amount past a float's exact whole numbers) with its
        // fee; the history then shows it.
        [Fact]
        public void TransferWithOtpThenItsHistory()
        {
            using (Session session = new Session())
            {
                GameServer.Account to = session.Server.Accounts.Register("xuan", "pw");
                GameServer.Account from = session.LogInToHome("yen");
                // Enough to cover the transfer plus its fee.
                from.Money = 20000000;
                Open(GameTagAction.TagMoveMoney);
                // Lets the popup come up before its fields are set.
                Player.Run(0.2f);
                Player.Execute("NguoiNhan = xuan");
                // 16777217 is 2^24 + 1, the first whole number a float cannot hold exactly, so a
                // float anywhere on the path would change the amount.
                Player.Execute("SoTienChuyen = 16777217");
                Player.Execute("PopUpMoveMoney(Clone)/Dialog SeclectVerifile");
                Assert.True(Player.RunUntil(() => Session.Find<Text>("IdOTP1").text.Length == 6, 5));
                // 2% of 16777217 is 335544.34; the expected fee is 335544.
                Assert.Equal("335.544", Session.Find<Text>("PhiGD").text);
                Assert.Equal("16.777.217", Session.Find<Text>("SoTienDaChuyen").text);
                // Seven characters that are not the code, so the wrong-code mark ImgFalse must
                // show.
                Player.Execute("IdOTP2 = 000000x");
                Player.Execute("PopUpMoveMoney(Clone)/Dialog SeclectComplete");
                Assert.True(GameObject.Find("ImgFalse") != null);
                // Copies the received code into the entry field.
                Player.Execute("IdOTP2 = " + Session.Find<Text>("IdOTP1").text);
                Player.Execute("PopUpMoveMoney(Clone)/Dialog SeclectComplete");
                Assert.Equal("Đã chuyển 16777217 tới xuan, phí 335544.", Session.TakeNotification());
                // 20000000 − 16777217 − 335544 = 2887239 is left to the sender. xuan gains only
                // the amount: 16827217 − 16777217 shows a starting balance of 50000.
                Assert.Equal(2887239, from.Money);
                Assert.Equal(16827217, to.Money);
                Assert.Equal("2.887.239", Session.Find<Text>("PlayerMoney").text);

                // Tab 3 of the same popup is the history, where outgoing amounts are negative.
                Player.Execute("\"Lich Su Giao Dich\" SelectTap 3");
                Transform row = Rows("ListHisUI", 1).GetChild(0);
                Assert.Equal("xuan", TextOf(row, "UserName"));
                Assert.Equal("-16.777.217", TextOf(row, "Money"));
            }
        }

        [Fact]
        public void AgentsToCallOrToPay()
        {
            using (Session session = new Session())
            {
                session.LogInToHome("anh");
                Open(GameTagAction.TagMoveMoney);
                Player.Execute("\"Dai Ly\" SelectTap 2");
                // Tab 2 lists the agents. Each Agents entry holds the name at [0], the phone at
                // [1] and the city at [2].
                Transform row = Rows("ListAgencyUI", GameServer.PopupHandlers.Agents.Length).GetChild(0);
                Assert.Equal(GameServer.PopupHandlers.Agents[0][2], TextOf(row, "City"));
                // The call button opens a tel: URL, captured in session.Output. The transfer
                // button fills NguoiNhan with the agent's name and closes the agent list;
                // Run(0.2f) lets both settle before the checks.
                Player.Execute("click AgencyCell(Clone)/btnCallPhone");
                Player.Execute("click AgencyCell(Clone)/btnChuyenGem");
                Player.Run(0.2f);
                Assert.Contains("OpenURL: tel://" + GameServer.PopupHandlers.Agents[0][1], session.Output);
                Assert.Equal(GameServer.PopupHandlers.Agents[0][0], Session.Find<InputField>("NguoiNhan").text);
                Assert.False(GameObject.Find("ListAgencyUI") != null);
            }
        }

        [Fact]
        public void LeftoverProfileAndTopScenes()
        {
            using (Session session = new Session())
            {
                session.LogInToHome("bach");
                // The TLMN and SAM buttons lead to the Profile and Top scenes, not to games.
                Player.Execute("TLMN SelectGame");
                session.WaitForScene("Profile");
                Assert.True(Player.RunUntil(() => Session.Find<Text>("TxtUserName").text == "bach", 5));
                Player.Execute("Profile BackAction");
                session.WaitForScene("HomeScene");
                Player.Execute("SAM SelectGame");
                session.WaitForScene("TopScene");
                // Three rows, one fewer than in TopPlayersByMoney, which registers one more
                // account.
                Rows("ListTopUI", 3);
            }
        }

        [Fact]
        public void Refusals()
        {
            // With the server flag at 0, opening the transfer popup is refused with a
            // notification.
            GameServer.AppSettings.CashOut = 0;
            try
            {
                using (Session session = new Session())
                {
                    GameServer.Account account = session.LogInToHome("dung");
                    Open(GameTagAction.TagMoveMoney);
                    Assert.Equal("Tính năng đang phát triển.", Session.TakeNotification());
                    // Turns on the client's flag so the popup opens anyway, letting the server's
                    // own refusal of each transfer be checked.
                    BaseGameController.appConfig.gameConFig.CashOut = true;
                    Open(GameTagAction.TagMoveMoney);
                    Player.Run(0.2f);
                    Player.Execute("PopUpMoveMoney(Clone)/Dialog SeclectVerifile");
                    // Empty fields are reported in the popup's ThongBao text, not as a
                    // notification.
                    Assert.Equal("Người nhận và số tiền chuyển không được để trống.", Session.Find<Text>("PopUpMoveMoney(Clone)/Dialog/ThongBao").text);
                    Player.Execute("NguoiNhan = khong_co");
                    Player.Execute("SoTienChuyen = 10");
                    Player.Execute("PopUpMoveMoney(Clone)/Dialog SeclectVerifile");
                    Assert.Equal(GameServer.SessionHandlers.UnknownUser, Session.TakeNotification());
                    // An agent's name is a recipient that exists, so the refusal of 50000, the
                    // whole login balance, comes from money.
                    Player.Execute("NguoiNhan = " + GameServer.PopupHandlers.Agents[0][0]);
                    Player.Execute("SoTienChuyen = 50000");
                    Player.Execute("PopUpMoveMoney(Clone)/Dialog SeclectVerifile");
                    Assert.Equal(GameServer.PopupHandlers.NotEnoughMoney, Session.TakeNotification());

                    // 100 is below the first item's 12000 price, and the refusal must leave the
                    // balance untouched.
                    account.Money = 100;
                    Open(GameTagAction.TagCashOut);
                    Rows("ListCashOutUI", GameServer.PopupHandlers.CashOutItems.Length);
                    Player.Execute("click ListCashOutUI/CashOutCell(Clone)");
                    Assert.Equal(GameServer.PopupHandlers.NotEnoughMoney, Session.TakeNotification());
                    Assert.Equal(100, account.Money);
                }
            }
            finally
            {
                GameServer.AppSettings.CashOut = 1;
            }
        }
    }
}
