// Stand-in for SimpleJSON (JSON, JSONNode, JSONClass) as the DH SDK bridge uses it, over System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public class JSONNode
{
    readonly JsonElement element;
    readonly bool exists;
    internal JSONNode() { }
    internal JSONNode(JsonElement e) { element = e; exists = true; }

    public JSONNode this[string key]
    {
        get
        {
            JsonElement child;
            return exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out child) ? new JSONNode(child) : new JSONNode();
        }
    }

    public int AsInt
    {
        get
        {
            int v;
            if (!exists) return 0;
            if (element.ValueKind == JsonValueKind.Number) return (int)element.GetDouble();
            return element.ValueKind == JsonValueKind.String && int.TryParse(element.GetString(), out v) ? v : 0;
        }
    }

    public override string ToString() { return exists ? element.GetRawText() : ""; }
}

public class JSONClass : JSONNode
{
    readonly Dictionary<string, string> values = new Dictionary<string, string>();
    /// <summary>
    /// Added keys are only serialized: the inherited indexer never finds them, unlike SimpleJSON's
    /// JSONClass, where they read back.
    /// </summary>
    public void Add(string key, string value) { values[key] = value; }
    public override string ToString() { return JsonSerializer.Serialize(values); }
}

public static class JSON
{
    public static JSONNode Parse(string text) { return new JSONNode(JsonDocument.Parse(text).RootElement.Clone()); }
}
