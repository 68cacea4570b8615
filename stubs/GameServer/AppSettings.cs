// Part of the game server stand-in: the app configuration answer (50) and the values it shares with the shop.
namespace GameServer
{
    public static class AppSettings
    {
        public const string HotLine = "1900 0000";
        public const string HeadLine = "Chào mừng bạn đến với Game Bài!";
        public const string HelpUrl = "http://127.0.0.1:8282/help";
        public const string Currency = "Gold";
        // whether the client offers cashing out and transfers; a test may turn it off
        public static int CashOut = 1;
        public const string GameIds = "1#2#3#4#7#8#10#12#13#17#18";
        public const string EventMessage = "Khuyến mãi 10% khi nạp thẻ.";
        public const double EventPercent = 10;

        // {"0":50,"9":1,"a":hot line,"b":headline,"c":help URL,"d":currency,"e":cash out,"f":game ids,"g":event message,"h":event percent}
        public static Reply AppConfig()
        {
            return Reply.Ok(50)
                .Set("a", HotLine)
                .Set("b", HeadLine)
                .Set("c", HelpUrl)
                .Set("d", Currency)
                .Set("e", CashOut)
                .Set("f", GameIds)
                .Set("g", EventMessage)
                .Set("h", EventPercent);
        }
    }
}
