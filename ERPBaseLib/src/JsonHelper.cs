/*
 * Thin wrapper that turns JSON text into a T with Newtonsoft.Json's default settings.
 */
using Newtonsoft.Json;

namespace ERPBaseLib
{
    /// <summary>
    /// JSON转换
    /// </summary>
    public class JsonHelper
    {
        public static T parse<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
