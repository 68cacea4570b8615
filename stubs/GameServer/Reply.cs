// Part of the game server stand-in: one JSON object sent to the client, keys in the order they were set.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameServer
{
    public class Reply
    {
        private static readonly JsonWriterOptions WriterOptions = new JsonWriterOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        private readonly List<KeyValuePair<string, object>> fields = new List<KeyValuePair<string, object>>();

        // Values may be string, int, long, double, bool, Reply, or a list of those.
        public Reply Set(string key, object value)
        {
            for (int i = 0; i < fields.Count; i++)
            {
                if (fields[i].Key == key)
                {
                    fields[i] = new KeyValuePair<string, object>(key, value);
                    return this;
                }
            }
            fields.Add(new KeyValuePair<string, object>(key, value));
            return this;
        }

        public object Get(string key)
        {
            foreach (KeyValuePair<string, object> field in fields)
            {
                if (field.Key == key)
                {
                    return field.Value;
                }
            }
            return null;
        }

        // {"0":code,"9":1}
        public static Reply Ok(int code)
        {
            return new Reply().Set("0", code).Set("9", 1);
        }

        // {"0":code,"9":0,"2":text}
        public static Reply Refused(int code, string text)
        {
            return new Reply().Set("0", code).Set("9", 0).Set("2", text);
        }

        public string ToJson()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, WriterOptions))
                {
                    Write(writer, this);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public override string ToString()
        {
            return ToJson();
        }

        private static void Write(Utf8JsonWriter writer, object value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
            }
            else if (value is string)
            {
                writer.WriteStringValue((string)value);
            }
            else if (value is int)
            {
                writer.WriteNumberValue((int)value);
            }
            else if (value is long)
            {
                writer.WriteNumberValue((long)value);
            }
            else if (value is double)
            {
                writer.WriteNumberValue((double)value);
            }
            else if (value is bool)
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (value is Reply)
            {
                writer.WriteStartObject();
                foreach (KeyValuePair<string, object> field in ((Reply)value).fields)
                {
                    writer.WritePropertyName(field.Key);
                    Write(writer, field.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is IEnumerable)
            {
                writer.WriteStartArray();
                foreach (object item in (IEnumerable)value)
                {
                    Write(writer, item);
                }
                writer.WriteEndArray();
            }
            else
            {
                writer.WriteStringValue(value.ToString());
            }
        }
    }
}
