// Replacement for the JSONObject class of the Unity Socket.IO client: a JSON tree read with
// System.Text.Json. As in that library, a string field read with f is 0 and a number read with str
// is null, and ToString() gives JSON text (a string keeps its quotes).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
    public enum Type
    {
        NULL,
        STRING,
        NUMBER,
        OBJECT,
        ARRAY,
        BOOL
    }

    public Type type = Type.NULL;
    public string str;
    public float n;
    public bool b;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    string mRawNumber;

    public float f
    {
        get { return n; }
    }

    public JSONObject(string json)
    {
        using (JsonDocument doc = JsonDocument.Parse(json))
        {
            Read(doc.RootElement);
        }
    }

    public JSONObject(Dictionary<string, string> dic)
    {
        type = Type.OBJECT;
        foreach (KeyValuePair<string, string> pair in dic)
        {
            keys.Add(pair.Key);
            list.Add(new JSONObject(JsonElementOf(pair.Value)));
        }
    }

    JSONObject(JsonElement element)
    {
        Read(element);
    }

    static JsonElement JsonElementOf(string value)
    {
        return JsonSerializer.SerializeToElement(value);
    }

    void Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.String:
                type = Type.STRING;
                str = e.GetString();
                break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                mRawNumber = e.GetRawText();
                n = (float)e.GetDouble();
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                type = Type.BOOL;
                b = e.GetBoolean();
                break;
            case JsonValueKind.Object:
                type = Type.OBJECT;
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    keys.Add(p.Name);
                    list.Add(new JSONObject(p.Value));
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                list.AddRange(e.EnumerateArray().Select(item => new JSONObject(item)));
                break;
        }
    }

    public bool HasField(string name)
    {
        return keys.Contains(name);
    }

    public JSONObject GetField(string name)
    {
        int index = keys.IndexOf(name);
        return index < 0 ? null : list[index];
    }

    public override string ToString()
    {
        switch (type)
        {
            case Type.STRING:
                return JsonSerializer.Serialize(str);
            case Type.NUMBER:
                return mRawNumber ?? n.ToString(CultureInfo.InvariantCulture);
            case Type.BOOL:
                return b ? "true" : "false";
            case Type.OBJECT:
                return "{" + string.Join(",", keys.Select((k, i) => JsonSerializer.Serialize(k) + ":" + list[i])) + "}";
            case Type.ARRAY:
                return "[" + string.Join(",", list) + "]";
            default:
                return "null";
        }
    }
}
