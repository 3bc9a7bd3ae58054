/*
 * Keeps an in-memory map of string values keyed by a context and identifier pair, compared without
 * regard to case, and moves that map to and from XML. AddEntry, AddEntryWithSameKey and
 * TryGetEntry each run the one-time Initialize hook first, which subclasses may override. Load
 * reads matching elements and feeds each one through AddEntry. DumpToStream writes every entry
 * back as Context, Identifier and Value children under a new root element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;

namespace Intuit.FenriVex.EventUploader
{
    /// <summary>
    /// Common operations between the diagnostic persisters and the context persister, namely
    /// reading from and writing to XML
    /// </summary>
    class ContextPersist
    {
        #region Constructors

        /// <summary>
        /// Both names must be non-empty because they form the XPath used by Load and the element
        /// names written by DumpToStream. The private EnsureNotNull below rejects empty strings as
        /// well as null.
        /// </summary>
        public ContextPersist(string rootNodeName, string elementRootName)
        {
            EnsureNotNull(rootNodeName, "rootNodeName");
            EnsureNotNull(elementRootName, "elementRootName");

            this.rootNodeName = rootNodeName;
            this.elementRootName = elementRootName;

            // The comparer makes keys match regardless of case, so ("Ui", "Save") and ("UI",
            // "SAVE") share one slot.
            entries = new Dictionary<DiagnosticsKey, string>(new DiagnosticEntryKeyComparer());

            isInitialized = false;
        }

        #endregion

        #region Methods

        public void AddEntry(string context, string identifier, string value)
        {
            CommonUtils.EnsureNotNull(context, "context");
            CommonUtils.EnsureNotNull(identifier, "identifier");

            EnsureInitialized();

            DiagnosticsKey key = new DiagnosticsKey(context, identifier);
            // Indexer assignment overwrites any existing value for the key, and a null value is
            // accepted.
            entries[key] = value;
        }

        public void AddEntryWithSameKey(string context, string identifier, string value)
        {
            CommonUtils.EnsureNotNull(context, "context");
            CommonUtils.EnsureNotNull(identifier, "identifier");

            EnsureInitialized();

            DiagnosticsKey key = new DiagnosticsKey(context, identifier);
            string origValue = string.Empty;
            // The new value is appended only when the key already exists and the new value is
            // non-empty. With "x" stored, adding "y" leaves "xy". Adding "" or null replaces the
            // stored value with that value.
            if ((TryGetEntry(context, identifier, out origValue)) && (!string.IsNullOrEmpty(value)))
            {
                origValue += value;
                entries[key] = origValue;
            }
            else
                entries[key] = value;
        }

        public bool TryGetEntry(string context, string identifier, out string value)
        {
            EnsureInitialized();

            var key = new DiagnosticsKey(context, identifier);
            // When no entry matches, this returns false and sets value to null.
            return entries.TryGetValue(key, out value);
        }

        public void Load(Stream stream)
        {
            var document = new XmlDocument();
            // Clearing the resolver stops the loaded document from fetching external DTDs or
            // entities.
            document.XmlResolver = null;
            document.Load(stream);

            // The path is relative to the document, so only elementRootName elements directly
            // under a root element named rootNodeName are read.
            var nodes = document.SelectNodes(string.Format("{0}/{1}", rootNodeName, elementRootName));
            foreach(XmlNode node in nodes)
            {
                string context = GetElementText("Context", node);
                string identifier = GetElementText("Identifier", node);

                // Entries without a Context or an Identifier are skipped. A missing Value element
                // gives a null value.
                if (!string.IsNullOrEmpty(context) && !string.IsNullOrEmpty(identifier))
                {
                    string value = GetElementText("Value", node);
                    AddEntry(context, identifier, value);
                }
            }
        }

        public void DumpToStream(Stream stream)
        {
            var document = new XmlDocument();

            var rootNode = document.CreateElement(rootNodeName);
            document.AppendChild(rootNode);

            // Entries are written in the dictionary's enumeration order, and this method does not
            // trigger Initialize.
            foreach(var entry in entries)
            {
                var entryNode = document.CreateElement(elementRootName);

                var contextNode = document.CreateElement("Context");
                contextNode.InnerText = entry.Key.Context;

                var identifierNode = document.CreateElement("Identifier");
                identifierNode.InnerText = entry.Key.Identifier;

                var valueNode = document.CreateElement("Value");
                valueNode.InnerText = entry.Value;

                entryNode.AppendChild(contextNode);
                entryNode.AppendChild(identifierNode);
                entryNode.AppendChild(valueNode);

                rootNode.AppendChild(entryNode);
            }

            document.Save(stream);
        }

        private void EnsureInitialized()
        {
            if (isInitialized)
            {
                return;
            }

            // The flag is set before Initialize runs, so an override that adds entries does not
            // re-enter it.
            isInitialized = true;
            Initialize();
        }

        protected virtual void Initialize()
        {
        }

        private string GetElementText(string childElementName, XmlNode containingNode)
        {
            string result = null;

            var childNode = containingNode.SelectSingleNode(childElementName);
            if (childNode != null)
            {
                result = childNode.InnerText;
            }

            return result;
        }

        private void EnsureNotNull(string elementRootName, string p)
        {
            if (string.IsNullOrEmpty(elementRootName))
            {
                throw new ArgumentException(string.Format("Parameter {0} is null or empty", p));
            }
        }


        #endregion

        class DiagnosticsKey
        {
            #region Properties

            public string Context { get; private set; }
            public string Identifier { get; private set; }

            #endregion

            #region Constructors

            public DiagnosticsKey(string context, string identifier)
            {
                Context = context;
                Identifier = identifier;
            }

            #endregion

            public override string ToString()
            {
                return string.Format("{0}.{1}", Context, Identifier);
            }
        }

        class DiagnosticEntryKeyComparer : IEqualityComparer<DiagnosticsKey>
        {
            public bool Equals(DiagnosticsKey x, DiagnosticsKey y)
            {
                if (x == null && y == null)
                {
                    return true;
                }

                if ((x == null && y != null) || (x != null && y == null))
                {
                    return false;
                }

                // Both parts are upper-cased with the invariant culture before comparing, so
                // equality ignores case without depending on the current culture.
                return (string.Compare(x.Context.ToUpperInvariant(), y.Context.ToUpperInvariant()) == 0) &&
                        (string.Compare(x.Identifier.ToUpperInvariant(), y.Identifier.ToUpperInvariant()) == 0);
            }

            public int GetHashCode(DiagnosticsKey obj)
            {
                // The hash uses the same upper-cased form as Equals, so equal keys hash alike.
                // ("A.B", "C") and ("A", "B.C") share a hash, but Equals still tells them apart.
                string key = string.Format("{0}.{1}", obj.Context.ToUpperInvariant(), obj.Identifier.ToUpperInvariant());
                return key.GetHashCode();
            }
        }

        private string rootNodeName;
        private string elementRootName;

        private IDictionary<DiagnosticsKey, string> entries;
        private bool isInitialized;
    }
}
