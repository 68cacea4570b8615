// Stand-in for the JSONObject Unity asset: a JSON object or array built field by field and written out by ToString().
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
    /// <summary>
    /// The asset's Type also has a BOOL kind, which this stub lacks, so no value built here can
    /// hold true or false.
    /// </summary>
    public enum Type
    {
        NULL,
        STRING,
        NUMBER,
        OBJECT,
        ARRAY,
    }

    private static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public Type type;

    public List<string> keys = new List<string>();

    public List<JSONObject> list = new List<JSONObject>();

    private string value;

    public JSONObject(Type t)
    {
        type = t;
    }

    private JSONObject(Type t, string val)
    {
        type = val == null ? Type.NULL : t;
        value = val;
    }

    public void Add(JSONObject obj)
    {
        list.Add(obj);
    }

    public void AddField(string name, string val)
    {
        AddField(name, new JSONObject(Type.STRING, val));
    }

    public void AddField(string name, int val)
    {
        AddField(name, new JSONObject(Type.NUMBER, val.ToString(CultureInfo.InvariantCulture)));
    }

    public void AddField(string name, float val)
    {
        AddField(name, new JSONObject(Type.NUMBER, val.ToString("R", CultureInfo.InvariantCulture)));
    }

    /// <summary>
    /// This stub leaves type as it is, whereas the asset's AddField first turns a NULL or ARRAY
    /// object into an OBJECT.
    /// </summary>
    public void AddField(string name, JSONObject obj)
    {
        keys.Add(name);
        list.Add(obj);
    }

    public override string ToString()
    {
        StringBuilder text = new StringBuilder();
        Write(text);
        return text.ToString();
    }

    private void Write(StringBuilder text)
    {
        switch (type)
        {
            case Type.STRING:
                text.Append(JsonSerializer.Serialize(value, Plain));
                break;
            case Type.NUMBER:
                text.Append(value);
                break;
            case Type.OBJECT:
                text.Append('{');
                for (int i = 0; i < keys.Count; i++)
                {
                    if (i > 0)
                    {
                        text.Append(',');
                    }
                    text.Append(JsonSerializer.Serialize(keys[i], Plain)).Append(':');
                    list[i].Write(text);
                }
                text.Append('}');
                break;
            case Type.ARRAY:
                text.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0)
                    {
                        text.Append(',');
                    }
                    list[i].Write(text);
                }
                text.Append(']');
                break;
            default:
                text.Append("null");
                break;
        }
    }
}
