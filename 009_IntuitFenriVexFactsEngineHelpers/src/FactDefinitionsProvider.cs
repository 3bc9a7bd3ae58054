/*
 * Reads the fact definitions from the XML file and turns them into FactDefinition objects. The
 * list stays empty and Version null until ReloadDefinitions runs, and each reload replaces both of
 * them.
 */
namespace Intuit.FenriVex.FactsEngine.Helpers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using Intuit.FenriVex.FactsEngine.Interfaces;

    /// <summary>
    /// Reads the fact definitions from an XML file:
    /// &lt;FactDefinitions Version="..."&gt;&lt;Fact Identifier="..." SourceType="..." Context="..." Group="..."
    /// Description="..."&gt;query&lt;/Fact&gt;...&lt;/FactDefinitions&gt;
    /// </summary>
    internal class FactDefinitionsProvider : IFactDefinitionsProvider
    {
        private readonly string definitionsFile;

        public FactDefinitionsProvider(string definitionsFile)
        {
            this.definitionsFile = definitionsFile;
            // An empty list, so FactDefinitionsList is never null before the first reload.
            this.FactDefinitionsList = new List<FactDefinition>();
        }

        public IEnumerable<FactDefinition> FactDefinitionsList { get; private set; }

        public string Version { get; private set; }

        public void ReloadDefinitions()
        {
            // Load runs before either property is assigned, so if it throws on a missing or
            // malformed file, the previous list and version stay as they were.
            XElement root = XDocument.Load(this.definitionsFile).Root;
            this.Version = (string)root.Attribute("Version");
            // A missing Description or Group becomes an empty string, while a missing Identifier,
            // SourceType or Context stays null. The element's trimmed text is the query. ToList
            // reads the XML once, so enumerating the list later does not rebuild the definitions.
            this.FactDefinitionsList = root.Elements("Fact").Select(fact => new FactDefinition(
                (string)fact.Attribute("Identifier"),
                (string)fact.Attribute("SourceType"),
                (string)fact.Attribute("Description") ?? string.Empty,
                (string)fact.Attribute("Group") ?? string.Empty,
                (string)fact.Attribute("Context"),
                fact.Value.Trim())).ToList();
        }
    }
}
