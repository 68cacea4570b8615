// Part of the game server stand-in: one request from the client, its keys and values as text (the last of a repeated key wins).
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace GameServer
{
    public class Request
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        // The command code ("0"), or -1 when it is missing or not a number.
        public int Code
        {
            get
            {
                int code;
                return GetInt("0", out code) ? code : -1;
            }
        }

        public void Set(string key, string value)
        {
            values[key] = value;
        }

        public bool Has(string key)
        {
            return values.ContainsKey(key);
        }

        // The value as text ("" for a missing key); numbers keep their JSON text.
        public string Get(string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : string.Empty;
        }

        public bool GetInt(string key, out int result)
        {
            return int.TryParse(Get(key).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
        }

        public int GetInt(string key, int fallback)
        {
            int result;
            return GetInt(key, out result) ? result : fallback;
        }

        // A JSON object of the TCP request array; a repeated key keeps its last value.
        public static Request FromJson(JsonElement element)
        {
            Request request = new Request();
            foreach (JsonProperty property in element.EnumerateObject())
            {
                JsonElement value = property.Value;
                switch (value.ValueKind)
                {
                    case JsonValueKind.String:
                        request.Set(property.Name, value.GetString());
                        break;
                    case JsonValueKind.Null:
                        request.Set(property.Name, string.Empty);
                        break;
                    default:
                        request.Set(property.Name, value.GetRawText());
                        break;
                }
            }
            return request;
        }

        // An HTTP query string "key=value&key=value", not URL-encoded by the client.
        public static Request FromQuery(string query)
        {
            Request request = new Request();
            if (query.StartsWith("?"))
            {
                query = query.Substring(1);
            }
            foreach (string pair in query.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int equals = pair.IndexOf('=');
                string key = equals < 0 ? pair : pair.Substring(0, equals);
                string value = equals < 0 ? string.Empty : pair.Substring(equals + 1);
                request.Set(Unescape(key), Unescape(value));
            }
            return request;
        }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in values)
            {
                if (text.Length > 0)
                {
                    text.Append(' ');
                }
                text.Append(pair.Key).Append('=').Append(pair.Value);
            }
            return text.ToString();
        }

        // The client does not encode, but an HTTP library on the way may turn a space into %20.
        private static string Unescape(string text)
        {
            return System.Uri.UnescapeDataString(text);
        }
    }
}
