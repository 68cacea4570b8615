// Stand-in for the Unity engine: UnityEngine.WWW, as this project calls it.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    // A real HTTP GET, started at construction on a worker thread. A coroutine that yields it waits until
    // it is done.
    public class WWW
    {
        private static readonly HttpClient s_Client = new HttpClient();

        private volatile bool m_IsDone;

        private string m_Error;

        private string m_Text = "";

        private Texture2D m_Texture;

        public WWW(string url)
        {
            Task.Run(() => Get(url));
        }

        private async Task Get(string url)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.GetAsync(url).ConfigureAwait(false))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    m_Text = Encoding.UTF8.GetString(body);
                    if (!response.IsSuccessStatusCode)
                    {
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
            finally
            {
                m_IsDone = true;
            }
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        // Null on success.
        public string error
        {
            get { return m_IsDone ? m_Error : null; }
        }

        public string text
        {
            get { return m_IsDone ? m_Text : ""; }
        }

        // A blank texture: nothing is decoded.
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D(8, 8);
                }
                return m_Texture;
            }
        }
    }
}
