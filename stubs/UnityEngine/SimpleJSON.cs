// Small replacement for the SimpleJSON library (no registry serves it here), handing on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement element;
        internal JSONNode(JsonElement element) => this.element = element;

        public JSONNode this[int index] =>
            element.ValueKind == JsonValueKind.Array && index < element.GetArrayLength() ? new JSONNode(element[index]) : new JSONNode(default);

        public JSONNode this[string key] =>
            element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out var value) ? new JSONNode(value) : new JSONNode(default);

        /// <summary>
        /// An object counts as 0 here, unlike SimpleJSON, where an object's Count is its number of
        /// keys.
        /// </summary>
        public int Count => element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0;

        public bool AsBool => bool.TryParse(this, out var b) && b;

        public static implicit operator string(JSONNode node) => node.element.ValueKind switch
        {
            JsonValueKind.String => node.element.GetString(),
            JsonValueKind.Undefined => "",
            _ => node.element.GetRawText()
        };

        public static implicit operator int(JSONNode node) => int.TryParse(node, out var i) ? i : 0;

        public override string ToString() => this;
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON) => new JSONNode(JsonDocument.Parse(aJSON).RootElement);
    }
}
