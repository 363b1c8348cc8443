using Newtonsoft.Json;

namespace Frame.Utilities.Helper
{
    /// <summary>
    /// JSON text of objects.
    /// </summary>
    public static class JsonHelper
    {
        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
