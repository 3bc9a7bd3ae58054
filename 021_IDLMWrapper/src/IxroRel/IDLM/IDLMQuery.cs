/*
 * Carries a query string together with named variables whose values may be of any type.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using System.Dynamic;


namespace IxroRel.IDLM
{
    public class IDLMQuery
    {
        public string query { get; set; }
        public Dictionary<string, object> variables { get; set; }

    }

}
