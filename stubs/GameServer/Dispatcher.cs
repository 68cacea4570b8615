// Part of the game server stand-in: finds the handler of a request's command code ("0").
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class Dispatcher
    {
        public const string Unsupported = "Chức năng chưa hỗ trợ.";

        private readonly Dictionary<int, Func<Connection, Request, Reply>> handlers = new Dictionary<int, Func<Connection, Request, Reply>>();

        // A handler gets the connection (null over HTTP) and the request, and returns the answer (null for none).
        public void Register(int code, Func<Connection, Request, Reply> handler)
        {
            handlers[code] = handler;
        }

        // The handler of the code, or one that refuses it as unsupported: for a handler that passes on what is not its own.
        public Func<Connection, Request, Reply> HandlerOf(int code)
        {
            Func<Connection, Request, Reply> handler;
            return handlers.TryGetValue(code, out handler) ? handler : (connection, request) => Reply.Refused(code, Unsupported);
        }

        public bool Handles(int code)
        {
            return handlers.ContainsKey(code);
        }

        public Reply Dispatch(Connection connection, Request request)
        {
            int code = request.Code;
            if (code < 0)
            {
                Server.Log("request without a command code: " + request);
                return null;
            }
            Func<Connection, Request, Reply> handler;
            if (!handlers.TryGetValue(code, out handler))
            {
                return Reply.Refused(code, Unsupported);
            }
            try
            {
                return handler(connection, request);
            }
            catch (Exception ex)
            {
                Server.Log("handler " + code + " failed: " + ex);
                return Reply.Refused(code, "Lỗi máy chủ.");
            }
        }
    }
}
