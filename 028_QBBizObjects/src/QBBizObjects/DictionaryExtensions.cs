using System.Collections.Generic;
using Newtonsoft.Json;

namespace QBBizObjects
{
    public static class DictionaryExtensions
    {
        /// <summary>The dictionary as one JSON object, key by key.</summary>
        public static string ToJsonString<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            return JsonConvert.SerializeObject(dictionary);
        }
    }
}
