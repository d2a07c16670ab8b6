// Stands in for the JSONObject library that the scripts use; parsing and writing are handed on to System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public float n;
    public long i;
    public bool b;
    private bool isInteger;

    private static readonly JsonWriterOptions WriterOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public JSONObject()
    {
        type = Type.OBJECT;
    }

    public JSONObject(string json)
    {
        type = Type.NULL;
        if (string.IsNullOrWhiteSpace(json))
        {
            return;
        }
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                Load(doc.RootElement);
            }
        }
        catch (JsonException)
        {
            type = Type.NULL;
            list.Clear();
            keys.Clear();
        }
    }

    private JSONObject(Type t)
    {
        type = t;
    }

    private JSONObject(JsonElement e)
    {
        Load(e);
    }

    private void Load(JsonElement e)
    {
        switch (e.ValueKind)
        {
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
                foreach (JsonElement item in e.EnumerateArray())
                {
                    list.Add(new JSONObject(item));
                }
                break;
            case JsonValueKind.String:
                type = Type.STRING;
                str = e.GetString();
                break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                string raw = e.GetRawText();
                isInteger = raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out i);
                if (isInteger)
                {
                    n = i;
                }
                else
                {
                    n = float.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture);
                    i = (long)n;
                }
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                type = Type.BOOL;
                b = e.GetBoolean();
                break;
            default:
                type = Type.NULL;
                break;
        }
    }

    public void AddField(string name, string val) { Add(name, val == null ? new JSONObject(Type.NULL) : new JSONObject(Type.STRING) { str = val }); }
    public void AddField(string name, int val) { AddField(name, (long)val); }
    public void AddField(string name, long val) { Add(name, new JSONObject(Type.NUMBER) { i = val, n = val, isInteger = true }); }
    public void AddField(string name, float val) { Add(name, new JSONObject(Type.NUMBER) { n = val, i = (long)val }); }
    public void AddField(string name, bool val) { Add(name, new JSONObject(Type.BOOL) { b = val }); }
    /// <summary>
    /// A null obj is added here as a NULL field, whereas the JSONObject library adds nothing when
    /// the object is null.
    /// </summary>
    public void AddField(string name, JSONObject obj) { Add(name, obj ?? new JSONObject(Type.NULL)); }

    private void Add(string name, JSONObject value)
    {
        // On an ARRAY the value is appended and the name is dropped, whereas the library turns the
        // array into an OBJECT whose keys are the item indexes.
        if (type == Type.ARRAY)
        {
            list.Add(value);
            return;
        }
        if (type != Type.OBJECT)
        {
            type = Type.OBJECT;
            list.Clear();
            keys.Clear();
        }
        keys.Add(name ?? "");
        list.Add(value);
    }

    public JSONObject this[string key]
    {
        get
        {
            int idx = type == Type.OBJECT && key != null ? keys.IndexOf(key) : -1;
            return idx >= 0 ? list[idx] : null;
        }
    }

    public JSONObject this[int index] => list[index];

    public bool HasField(string name) => type == Type.OBJECT && name != null && keys.Contains(name);

    public int Count => list.Count;

    public bool IsNull => type == Type.NULL;

    public int ToInt()
    {
        if (type == Type.NUMBER)
        {
            return isInteger ? (int)i : (int)n;
        }
        if (type == Type.STRING)
        {
            if (int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v))
            {
                return v;
            }
            if (double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
            {
                return (int)d;
            }
        }
        return 0;
    }

    public float ToFloat()
    {
        if (type == Type.NUMBER)
        {
            return isInteger ? i : n;
        }
        if (type == Type.STRING && float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
        {
            return f;
        }
        return 0;
    }

    public override string ToString()
    {
        using (MemoryStream ms = new MemoryStream())
        {
            using (Utf8JsonWriter w = new Utf8JsonWriter(ms, WriterOptions))
            {
                Write(w, this);
            }
            return Encoding.UTF8.GetString(ms.ToArray());
        }
    }

    private static void Write(Utf8JsonWriter w, JSONObject o)
    {
        switch (o == null ? Type.NULL : o.type)
        {
            case Type.OBJECT:
                w.WriteStartObject();
                for (int k = 0; k < o.list.Count; k++)
                {
                    w.WritePropertyName(k < o.keys.Count ? o.keys[k] ?? "" : "");
                    Write(w, o.list[k]);
                }
                w.WriteEndObject();
                break;
            case Type.ARRAY:
                w.WriteStartArray();
                foreach (JSONObject item in o.list)
                {
                    Write(w, item);
                }
                w.WriteEndArray();
                break;
            case Type.STRING:
                w.WriteStringValue(o.str);
                break;
            case Type.NUMBER:
                if (o.isInteger)
                {
                    w.WriteNumberValue(o.i);
                }
                else if (float.IsFinite(o.n))
                {
                    w.WriteRawValue(o.n.ToString("R", CultureInfo.InvariantCulture), true);
                }
                else
                {
                    w.WriteNullValue();
                }
                break;
            case Type.BOOL:
                w.WriteBooleanValue(o.b);
                break;
            default:
                w.WriteNullValue();
                break;
        }
    }
}
