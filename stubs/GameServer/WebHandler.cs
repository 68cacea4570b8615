// Part of the game server stand-in: the HTTP side, GET http://127.0.0.1:8282/webhandler?key=value&key=value.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class WebHandler
    {
        private readonly Server server;
        private HttpListener listener;

        public WebHandler(Server server)
        {
            this.server = server;
        }

        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread thread = new Thread(Loop);
            thread.IsBackground = true;
            thread.Name = "GameServer http";
            thread.Start(listener);
        }

        public void Stop()
        {
            HttpListener current = listener;
            listener = null;
            if (current == null)
            {
                return;
            }
            try
            {
                current.Stop();
                current.Close();
            }
            catch (ObjectDisposedException)
            {
                // already closed
            }
        }

        private void Loop(object state)
        {
            HttpListener current = (HttpListener)state;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = current.GetContext();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            try
            {
                string raw = context.Request.RawUrl ?? string.Empty;
                int question = raw.IndexOf('?');
                string path = question < 0 ? raw : raw.Substring(0, question);
                string query = question < 0 ? string.Empty : raw.Substring(question + 1);
                if (path == "/webhandler")
                {
                    Request request = Request.FromQuery(query);
                    Server.Log("http <- " + request);
                    Reply reply = server.HandleHttp(request);
                    if (reply == null)
                    {
                        reply = Reply.Refused(-1, "Thiếu mã lệnh.");
                    }
                    Write(context, 200, "application/json; charset=utf-8", reply.ToJson());
                }
                else if (path == "/help")
                {
                    Write(context, 200, "text/plain; charset=utf-8", "Trợ giúp: game server stand-in.\n");
                }
                else
                {
                    Write(context, 404, "text/plain; charset=utf-8", "not found\n");
                }
            }
            catch (Exception ex)
            {
                Server.Log("http failed: " + ex.Message);
            }
        }

        private static void Write(HttpListenerContext context, int status, string contentType, string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.OutputStream.Close();
        }
    }
}
