// Replacement for the JSONObject class of the Unity Socket.IO client: a JSON tree read with
// System.Text.Json. As in that library, a string field read with f is 0 and a number read with str
// is null, and ToString() gives JSON text (a string keeps its quotes).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
    enum Type
    {
        NULL,
        STRING,
        NUMBER,
        OBJECT,
        ARRAY,
        BOOL
    }

    public string str;
    public bool b;
    public List<JSONObject> list = new List<JSONObject>();
    Type mType = Type.NULL;
    float mfNumber;
    List<string> mKeys = new List<string>();
    string mRawNumber;

    public float f
    {
        get { return mfNumber; }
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
        mType = Type.OBJECT;
        foreach (KeyValuePair<string, string> pair in dic)
        {
            mKeys.Add(pair.Key);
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
                mType = Type.STRING;
                str = e.GetString();
                break;
            case JsonValueKind.Number:
                mType = Type.NUMBER;
                mRawNumber = e.GetRawText();
                mfNumber = (float)e.GetDouble();
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                mType = Type.BOOL;
                b = e.GetBoolean();
                break;
            case JsonValueKind.Object:
                mType = Type.OBJECT;
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    mKeys.Add(p.Name);
                    list.Add(new JSONObject(p.Value));
                }
                break;
            case JsonValueKind.Array:
                mType = Type.ARRAY;
                list.AddRange(e.EnumerateArray().Select(item => new JSONObject(item)));
                break;
        }
    }

    public bool HasField(string name)
    {
        return mKeys.Contains(name);
    }

    public JSONObject GetField(string name)
    {
        int index = mKeys.IndexOf(name);
        return index < 0 ? null : list[index];
    }

    public override string ToString()
    {
        switch (mType)
        {
            case Type.STRING:
                return JsonSerializer.Serialize(str);
            case Type.NUMBER:
                return mRawNumber ?? mfNumber.ToString(CultureInfo.InvariantCulture);
            case Type.BOOL:
                return b ? "true" : "false";
            case Type.OBJECT:
                return "{" + string.Join(",", mKeys.Select((k, i) => JsonSerializer.Serialize(k) + ":" + list[i])) + "}";
            case Type.ARRAY:
                return "[" + string.Join(",", list) + "]";
            default:
                return "null";
        }
    }
}
