using System;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class XocDiaBauCuaTests : IDisposable
    {
        public XocDiaBauCuaTests()
        {
            BowlGame.ResultMillis = 3000;
            BowlGame.BettingMillis = 3000;
            BowlGame.BauCuaBettingMillis = 3000;
            BowlGame.ClosedMillis = 1500;
            BowlGame.DealerMillis = 1500;
        }

        public void Dispose()
        {
            BowlGame.ResultMillis = 5000;
            BowlGame.BettingMillis = 20000;
            BowlGame.BauCuaBettingMillis = 25000;
            BowlGame.ClosedMillis = 5000;
            BowlGame.DealerMillis = 10000;
        }

        // The house deals: my bets, cancelled, doubled, then the coins pay chẵn or lẻ and the pot of their reds.
        [Fact]
        public void XocDiaBetCancelDoubleThenTheCoinsPayTheWinningPots()
        {
            using (Session session = new Session())
            {
                Account me = TableTests.SitAt(session, "XOCDIA", "RoomScene PlayNowAction", "XocDiaScene");
                Said("Mời chọn cửa để đặt");
                Player.Execute("ChipViews SelectChip 2");
                Player.Execute("XocDiaScene DatCuaAction 1");
                Player.Execute("XocDiaScene DatCuaAction 3");
                Assert.True(Player.RunUntil(() => Text("ListPotUI[2]/MyMoney") == "3.000", 2));
                Assert.Equal(44000, Money("ListPlayerUI[0]"));
                Player.Execute("XocDiaScene DoubleBetAction");
                Assert.True(Player.RunUntil(() => Text("ListPotUI[0]/TotalMoney") == "6.000", 2));
                Assert.Equal(38000, Money("ListPlayerUI[0]"));
                Player.Execute("XocDiaScene CancelBetAction");
                Assert.True(Player.RunUntil(() => Text("ListPotUI[0]/TotalMoney") == "0", 2));
                Assert.Equal(50000, Money("ListPlayerUI[0]"));

                Player.Execute("XocDiaScene DatCuaAction 1");
                Player.Execute("ChipViews SelectChip 1");
                Player.Execute("XocDiaScene DatCuaAction 5");
                Appears("HistoryList/ItemHistoryXD(Clone)", 6);
                int red = Enumerable.Range(0, 4).Count(i => Sprite("Coins[" + i + "]") == "coin1");
                long money = 46000 + (red % 2 == 0 ? 6000 : 0) + (red == 1 ? 4000 : 0);
                Assert.Equal(money, Money("ListPlayerUI[0]"));
                Assert.Equal(red % 2 == 0, GameObject.Find("ListPotUI[0]/WinLight") != null);
                Assert.Equal(red == 1, GameObject.Find("ListPotUI[4]/WinLight") != null);
                Assert.Equal(red % 2 == 0 ? "Chẵn" : "Lẻ", Text("ItemHistoryXD(Clone)/TxtResult"));
                Assert.DoesNotContain("Exception", session.Output);
            }
        }

        // I deal; binh bets on chẵn and lẻ and buys chẵn when I sell it, so only lẻ is between us. I give up the seat.
        [Fact]
        public void XocDiaDealSellChanToAPlayerAndGiveUp()
        {
            using (Session session = new Session())
            {
                Account me = TableTests.SitAt(session, "XOCDIA", "RoomScene PlayNowAction", "XocDiaScene");
                Account binh = Joins(session, "binh", me);
                Player.Execute("XocDiaScene CallBossAction");
                Appears("PlayerDealer/UserUI/PlayerName", 3);
                Assert.Equal("an", Text("PlayerDealer/UserUI/PlayerName"));
                Said("Mời chọn cửa để đặt");
                Assert.Null(Do(session, me, g => g.Bet(binh, 6)));
                Assert.Null(Do(session, me, g => g.Bet(binh, 1)));
                Assert.True(Player.RunUntil(() => On("ButtonActions[1]"), 5));
                Player.Execute("XocDiaScene DealerAction 2");
                Toast("Nhà cái bán cửa chẵn.");
                Assert.Null(Do(session, me, g => g.Buy(binh, 2)));
                Toast("binh mua cửa chẵn.");

                Appears("HistoryList/ItemHistoryXD(Clone)", 5);
                int red = Enumerable.Range(0, 4).Count(i => Sprite("Coins[" + i + "]") == "coin1");
                long money = red % 2 == 0 ? 51000 : 49000;
                Assert.Equal(100000 - money, binh.Money);
                Assert.Equal(money, Money("PlayerDealer"));

                Player.Execute("XocDiaScene DealerAction -1");
                Assert.True(Player.RunUntil(() => GameObject.Find("PlayerDealer") == null, 3));
                Assert.Equal("an", Text("ListPlayerUI[0]/UserUI/PlayerName"));
                Assert.DoesNotContain("Exception", session.Output);
            }
        }

        // binh deals; I bet on Cá and Bầu and double, buy Cá when he sells it, and the three dice pay Bầu.
        [Fact]
        public void BauCuaBetDoubleBuyThePotTheDealerSellsThenTheDicePay()
        {
            using (Session session = new Session())
            {
                Account me = TableTests.SitAt(session, "BAUCUA", "RoomScene PlayNowAction", "BauCuaScene");
                Account binh = Joins(session, "binh", me);
                Assert.Null(Do(session, me, g => g.CallBoss(binh, false)));
                Appears("PlayerDealer/UserUI/PlayerName", 3);
                Assert.Equal("binh", Text("PlayerDealer/UserUI/PlayerName"));
                Said("Mời chọn cửa để đặt");
                Player.Execute("BauCuaScene DatCuaAction 1");
                Player.Execute("BauCuaScene DatCuaAction 6");
                Assert.True(Player.RunUntil(() => Text("ListPotUI[5]/MyMoney") == "1.000", 2));
                Player.Execute("BauCuaScene DoubleBetAction");
                Assert.True(Player.RunUntil(() => Text("ListPotUI[0]/TotalMoney") == "2.000", 2));
                Assert.Equal(46000, Money("ListPlayerUI[0]"));

                Toast("Kết thúc đặt cược, chờ nhà cái thực hiện hành động.");
                Assert.Null(Do(session, me, g => g.Sell(binh, 1)));
                Appears("ListPotUI[0]/PopupSell", 2);
                Player.Execute("ListPotUI[0] BuyPotAction");
                Assert.True(Player.RunUntil(() => Text("ListPotUI[0]/TxtSell") == "an mua cửa Cá.", 2));

                Assert.True(Player.RunUntil(() => Sprite("ImgHis3").StartsWith("ListImgBC"), 5));
                int[] counts = Dice();
                long money = 48000 + (counts[5] > 0 ? 2000 + 2000 * counts[5] : 0);
                Assert.Equal(100000 - money, binh.Money);
                Assert.Equal(money, Money("ListPlayerUI[0]"));
                Assert.Equal(counts[5] > 0, GameObject.Find("ListPotUI[5]/WinLight") != null);
                Assert.Equal(counts.Select(c => c.ToString()), Enumerable.Range(0, 6).Select(i => Text("HisText[" + i + "]")));
                Assert.DoesNotContain("Exception", session.Output);
            }
        }

        // I deal Bầu cua: after binh's bets I sell Cá and Cua and cover the rest; the three actions spend the buttons.
        [Fact]
        public void BauCuaDealerSellsTwoPotsCoversAndIsPaid()
        {
            using (Session session = new Session())
            {
                Account me = TableTests.SitAt(session, "BAUCUA", "RoomScene PlayNowAction", "BauCuaScene");
                Account binh = Joins(session, "binh", me);
                Player.Execute("BauCuaScene CallBossAction");
                Appears("DealerActionUI", 3);
                Said("Mời chọn cửa để đặt");
                Assert.Null(Do(session, me, g => g.Bet(binh, 0)));
                Assert.Null(Do(session, me, g => g.Bet(binh, 1)));
                Assert.Null(Do(session, me, g => g.Bet(binh, 10)));
                Assert.True(Player.RunUntil(() => On("ButtonActions[0]"), 5));
                Player.Execute("BauCuaScene DealerAction 1");
                Player.Execute("BauCuaScene DealerAction 2");
                Player.Execute("BauCuaScene DealerAction 7");
                Toast("Nhà cái bán cửa Cua.");
                Said("Nhà cái cân hết.");
                Assert.All(Enumerable.Range(0, 7), i => Assert.False(On("ButtonActions[" + i + "]")));

                Assert.True(Player.RunUntil(() => Sprite("ImgHis3").StartsWith("ListImgBC"), 5));
                int[] counts = Dice();
                long won = new[] { 1000L, 1000L, 3000L }.Select((stake, pot) => counts[pot] > 0 ? stake * counts[pot] : -stake).Sum();
                Assert.Equal(50000 - won, Money("PlayerDealer"));
                Assert.Equal(50000 + won, binh.Money);

                new TableHandlers(session.Server).Leave(binh);
                Assert.True(Player.RunUntil(() => GameObject.Find("ListPlayerUI[1]/UserUI") == null, 3));
                Player.Run(0.5f);
                Assert.Equal("an", Text("PlayerDealer/UserUI/PlayerName"));
                Assert.DoesNotContain("Exception", session.Output);
            }
        }

        // Bets over my money, after the close or by the dealer; the dealer's seat with too little money or taken; a
        // dealer's action by a player; a buy of a pot not on sale. A dealer who left and sat again bets.
        [Fact]
        public void RefusedByTheServer()
        {
            using (Session session = new Session())
            {
                Account me = TableTests.SitAt(session, "XOCDIA", "RoomScene PlayNowAction", "XocDiaScene");
                me.Money = 2500;
                Said("Mời chọn cửa để đặt");
                Player.Execute("ChipViews SelectChip 2");
                Player.Execute("XocDiaScene DatCuaAction 1");
                Toast(BowlGame.NotEnoughMoney);
                Said("Kết thúc đặt cược, chờ mở bát.");
                Player.Execute("ChipViews SelectChip 1");
                Player.Execute("XocDiaScene DatCuaAction 1");
                Toast(BowlGame.BettingClosed);
                Assert.Equal(2500, me.Money);

                Player.Execute("XocDiaScene CallBossAction");
                Assert.Equal(BowlGame.TooLittleToDeal, Session.TakeNotification());
                Account binh = Joins(session, "binh", me);
                Assert.Null(Do(session, me, g => g.CallBoss(binh, false)));
                Player.Execute("XocDiaScene CallBossAction");
                Assert.Equal(BowlGame.DealerTaken, Session.TakeNotification());
                Player.Execute("XocDiaScene DealerAction 1");
                Assert.Equal(BowlGame.NotDealer, Session.TakeNotification());
                Player.Execute("XocDiaScene BuyPotAction 1");
                Assert.Equal(BowlGame.NotForSale, Session.TakeNotification());
                Assert.Equal(BowlGame.DealerDoesNotBet, Do(session, me, g => g.Bet(binh, 0)).Get("2"));
                new TableHandlers(session.Server).Leave(binh);
                lock (session.Server.Tables)
                {
                    Assert.Null(session.Server.Tables.Join(binh, session.Server.Tables.TableOf(me)));
                }
                Assert.NotEqual(BowlGame.DealerDoesNotBet, Do(session, me, g => g.Bet(binh, 0))?.Get("2"));
            }
        }

        // an in-game toast, or the dealer's bubble, comes up with the text
        private static void Toast(string text)
        {
            Assert.True(Player.RunUntil(() => Shown("notification(Clone)", text), 6), text);
        }

        private static void Said(string text)
        {
            Assert.True(Player.RunUntil(() => Shown("DealerText(Clone)", text), 6), text);
        }

        // Another player sits at my table, as the lobby seats them, and I am told.
        private static Account Joins(Session session, string name, Account me)
        {
            Table table = session.Server.Tables.TableOf(me);
            Account account = RoomTests.Seat(session, name, table);
            TableHandlers.Tell(session.Server, table, TableHandlers.Joined(account), account);
            Appears("ListPlayerUI[1]/UserUI", 3);
            return account;
        }

        private static void Appears(string name, float seconds)
        {
            Assert.True(Player.RunUntil(() => GameObject.Find(name) != null, seconds), name + " did not appear");
        }

        private static bool On(string button)
        {
            return Session.Find<Button>(button).interactable;
        }

        private static string Text(string name)
        {
            return Session.Find<Text>(name).text;
        }

        private static long Money(string seat)
        {
            return long.Parse(Text(seat + "/UserUI/PlayerMoney").Replace(".", ""));
        }

        private static string Sprite(string name)
        {
            return Session.Find<Image>(name).sprite.name;
        }

        // how many of the three dice show each face
        private static int[] Dice()
        {
            return Enumerable.Range(0, 6).Select(face => new[] { "Dice1", "Dice2", "Dice3" }.Count(d => Sprite(d) == "ListImgBC[" + face + "]")).ToArray();
        }

        // what the game at my table answers another player
        private static Reply Do(Session session, Account me, Func<BowlGame, Reply> action)
        {
            lock (session.Server.Tables)
            {
                return action(BowlGame.Of(session.Server, session.Server.Tables.TableOf(me)));
            }
        }

        private static bool Shown(string copy, string text)
        {
            return BaseGameController.topController.transform.Cast<Transform>()
                .Any(child => child.name == copy && child.gameObject.activeSelf && child.GetComponentInChildren<Text>().text == text);
        }
    }
}
