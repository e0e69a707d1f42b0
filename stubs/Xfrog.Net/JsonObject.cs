/*
 * Stand-in for the Xfrog.Net JSON library the print client uses: a JSON node read by key or
 * index, with its text Value and child Count, over Newtonsoft.Json.
 */
using Newtonsoft.Json.Linq;

namespace Xfrog.Net
{
    public class JsonObject
    {
        private readonly JToken token;

        public JsonObject(string json) : this(JToken.Parse(json)) { }

        private JsonObject(JToken token)
        {
            this.token = token;
        }

        public JsonObject this[string key]
        {
            get { return new JsonObject(token is JObject ? token[key] : null); }
        }

        public JsonObject this[int index]
        {
            get { return new JsonObject(token[index]); }
        }

        public string Value
        {
            get { return token == null || token.Type == JTokenType.Null ? null : token is JValue ? token.ToString() : token.ToString(Newtonsoft.Json.Formatting.None); }
        }

        public int Count
        {
            get { return token is JContainer ? ((JContainer)token).Count : 0; }
        }
    }
}
