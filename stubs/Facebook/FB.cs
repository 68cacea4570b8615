// Stand-in for the Facebook SDK for Unity: sign-in is not rebuilt. The setting FB_USER ("id:First Last") names the
// user who signs in; without it every login is cancelled.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public sealed class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        // the signed-in user's "First Last"
        private static string userName;

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            onInitComplete();
        }

        /// <summary>
        /// Does nothing in this stub, unlike the SDK, which logs an app activation event.
        /// </summary>
        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string user = Environment.GetEnvironmentVariable("FB_USER");
            int colon = user == null ? -1 : user.IndexOf(':');
            if (colon <= 0)
            {
                AccessToken.CurrentAccessToken = null;
                callback(new Result(null, new Dictionary<string, object> { { "cancelled", true } }));
                return;
            }
            userName = user.Substring(colon + 1).Trim();
            AccessToken.CurrentAccessToken = new AccessToken(user.Substring(0, colon), new List<string>(permissions));
            callback(new Result(null, new Dictionary<string, object> { { "user_id", AccessToken.CurrentAccessToken.UserId } }));
        }

        /// <summary>
        /// This stub ignores the query and method: a signed-in caller always gets id, first_name
        /// and last_name, unlike the SDK, which sends the query to the Graph API.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            if (!IsLoggedIn)
            {
                callback(new Result("Not logged in", null));
                return;
            }
            string name = userName;
            int space = name.IndexOf(' ');
            Dictionary<string, object> me = new Dictionary<string, object>();
            me["id"] = AccessToken.CurrentAccessToken.UserId;
            me["first_name"] = space < 0 ? name : name.Substring(0, space);
            me["last_name"] = space < 0 ? string.Empty : name.Substring(space + 1);
            callback(new Result(null, me));
        }

        private sealed class Result : ILoginResult, IGraphResult
        {
            public Result(string error, IDictionary<string, object> resultDictionary)
            {
                Error = error;
                ResultDictionary = resultDictionary;
            }

            public string Error { get; private set; }

            public IDictionary<string, object> ResultDictionary { get; private set; }
        }
    }
}
