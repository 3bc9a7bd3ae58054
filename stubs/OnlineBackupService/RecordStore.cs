// Stand-in for the platform client of the online-backup service's remote record store (QuickBase-style tables of
// records whose fields are numbered; field 3 is the record ID the store assigns). The store is a folder on this
// machine: one XML file per table, holding what was added and edited, read back by queries. A table's name begins with
// the account (the DBid that activation gives): one with no account before the table's alias reaches no account, so
// nothing is stored in it and queries find nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Intuit.Platform.Client.Core
{
    /// <summary>A session with the record store kept in a folder.</summary>
    public sealed class PlatformSessionContext
    {
        private const string RecordIdFieldId = "3";
        private static readonly object s_lock = new object();
        private readonly string m_folder;

        public PlatformSessionContext(string storeFolder)
        {
            m_folder = storeFolder;
        }

        /// <summary>The records of a table whose field equals the value, with the given fields only (in record ID order).</summary>
        public RecordSet Query(string table, string fieldId, string value, params string[] fieldIds)
        {
            lock (s_lock)
            {
                return new RecordSet(Load(table).Where(r => r.GetFieldValueById(fieldId) == value)
                    .Select(r => new Record(r.Fields.Where(f => fieldIds.Contains(f.Key)))).ToList());
            }
        }

        /// <summary>Stores the fields of a record over those of the table's record with the same ID; false when there is none.</summary>
        public bool Edit(string table, Record record)
        {
            lock (s_lock)
            {
                List<Record> records = Load(table);
                Record stored = records.FirstOrDefault(r => r.GetFieldValueById(RecordIdFieldId) == record.GetFieldValueById(RecordIdFieldId));
                if (stored == null)
                    return false;
                foreach (KeyValuePair<string, string> field in record.Fields)
                    stored.SetFieldValueById(field.Key, field.Value);
                Save(table, records);
                return true;
            }
        }

        /// <summary>Adds a record to the table under the next record ID; false when the table names no account.</summary>
        public bool Add(string table, Record record)
        {
            if (table.StartsWith("/"))
                return false;
            lock (s_lock)
            {
                List<Record> records = Load(table);
                int id = records.Select(r => int.Parse(r.GetFieldValueById(RecordIdFieldId))).DefaultIfEmpty(0).Max() + 1;
                record.SetFieldValueById(RecordIdFieldId, id.ToString());
                records.Add(record);
                Save(table, records);
                return true;
            }
        }

        private string TableFile(string table)
        {
            return Path.Combine(m_folder, Regex.Replace(table, @"[^\w-]", "_") + ".xml");
        }

        private List<Record> Load(string table)
        {
            string path = TableFile(table);
            if (!File.Exists(path))
                return new List<Record>();
            return XElement.Load(path).Elements("record")
                .Select(r => new Record(r.Elements("field").Select(f => new KeyValuePair<string, string>((string)f.Attribute("id"), f.Value))))
                .ToList();
        }

        private void Save(string table, List<Record> records)
        {
            Directory.CreateDirectory(m_folder);
            new XElement("records", records.Select(r => new XElement("record",
                r.Fields.Select(f => new XElement("field", new XAttribute("id", f.Key), f.Value))))).Save(TableFile(table));
        }
    }

    /// <summary>One record: field values by field ID.</summary>
    public sealed class Record
    {
        private readonly Dictionary<string, string> m_fields = new Dictionary<string, string>();

        public Record()
        {
        }

        internal Record(IEnumerable<KeyValuePair<string, string>> fields)
        {
            foreach (KeyValuePair<string, string> field in fields)
                m_fields[field.Key] = field.Value;
        }

        internal IEnumerable<KeyValuePair<string, string>> Fields
        {
            get { return m_fields; }
        }

        /// <summary>The field's value; null when the record has no such field.</summary>
        public string GetFieldValueById(string fieldId)
        {
            string value;
            return m_fields.TryGetValue(fieldId, out value) ? value : null;
        }

        public void SetFieldValueById(string fieldId, string value)
        {
            m_fields[fieldId] = value;
        }
    }

    /// <summary>The records a query returned.</summary>
    public sealed class RecordSet : System.Collections.ObjectModel.ReadOnlyCollection<Record>
    {
        internal RecordSet(IList<Record> records) : base(records)
        {
        }
    }
}
