/*
 * Turns the ordered stream of search rows into Lucene documents in a folder beside the company
 * file. Consecutive rows with the same entity type and id are concatenated into one accumulated
 * string, each part prefixed with @@@. When a row of a different entity arrives, the previous
 * entity is written and a new accumulation starts. Each written document carries searchable fields
 * plus an encrypted stored record built from the first row's text. The expected order is
 * InitializeIndexer, IndexData for every row, then FinishIndexing, which writes the last entity
 * and a refresh-time marker and commits.
 */
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers;
using Lucene.Net.Store;
using QBSearchIndexer.DataModel;
using System;
using System.Globalization;
using System.IO;

namespace QBSearchIndexer
{
    internal class SearchDataIndexer : IDataIndexer
    {
        /// <summary>
        /// For company file Shop.qbw in folder D the index folder becomes D\Shop.qbw.SearchIndex.
        /// The formatted path overwrites this template, so a second InitializeIndexer call on the
        /// same instance keeps the first path.
        /// </summary>
        string _indexDirectoryLocation = @"{0}\{1}.SearchIndex";

        Analyzer _analyzer = null;
        public Analyzer Analyzer
        {
            get
            {
                if (_analyzer == null)
                {
                    _analyzer = new StandardAnalyzer(Lucene.Net.Util.Version.LUCENE_30);
                }
                return _analyzer;
            }
            set
            {
                _analyzer = value;
            }
        }

        IndexWriter _indexWriter = null;
        public IndexWriter Writer
        {
            get
            {
                if (_indexWriter == null)
                {
                    // create is true, so opening the writer replaces any index previously in the
                    // folder. The writer uses _indexDirectory and therefore needs
                    // InitializeIndexer first.
                    _indexWriter = new IndexWriter(_indexDirectory, Analyzer, true, IndexWriter.MaxFieldLength.UNLIMITED);                  
                }
                return _indexWriter;
            }
            set
            {
                _indexWriter = value;
            }
        }

        /// <summary>
        /// oldDoc is the entity whose rows are being accumulated and newDoc the row just received.
        /// _cumulativeSearchData holds those rows' search text, each part preceded by @@@.
        /// </summary>
        DocumentData oldDoc = null, newDoc = null;
        string _cumulativeSearchData = string.Empty;

        Lucene.Net.Store.Directory _indexDirectory = null;
      
        /// <summary>
        /// Also loads the encryption key and IV; a failure to read them is rethrown, which stops
        /// initialization before any row is indexed.
        /// </summary>
        public void InitializeIndexer(string companyFileLocation)
        {
            oldDoc = new DocumentData();
            newDoc = new DocumentData();

            FileInfo f = new FileInfo(companyFileLocation);
           
            _indexDirectoryLocation = string.Format(_indexDirectoryLocation, f.DirectoryName, f.Name);

            DirectoryInfo indexDirectoryInfo = new DirectoryInfo(_indexDirectoryLocation);
            _indexDirectory = FSDirectory.Open(indexDirectoryInfo);

            DataSecurity.Instance.InitializeDataSecurity();
        }

        bool PrepareForIndex(DocumentData docData)
        {
            newDoc = (DocumentData)docData.Clone();

            if ( oldDoc.entity_type == EntityTypes.NONE ||
                (oldDoc.entity_type == newDoc.entity_type && oldDoc.entity_id == newDoc.entity_id))
            {
                _cumulativeSearchData = _cumulativeSearchData + "@@@" + newDoc.search_data;
                oldDoc = (DocumentData)newDoc.Clone();
                return false;
            }
            return true;
        }

        /// <summary>
        /// The accumulation starts with @@@, so words[0] is empty and words[1] is the first row's
        /// text, which becomes the stored data. Name entities split that text on '^' and write one
        /// document per non-empty prepared name, indexing only that name. All other entities write
        /// a single document that indexes the whole accumulation.
        /// </summary>
        void AddDocumentToLuceneDataStore()
        {
            string[] words = _cumulativeSearchData.Split(new string[] { "@@@" }, StringSplitOptions.None);

            if (oldDoc.entity_type == EntityTypes.CUSTOMER ||
                oldDoc.entity_type == EntityTypes.VENDOR ||
                oldDoc.entity_type == EntityTypes.EMPLOYEE ||
                oldDoc.entity_type == EntityTypes.OTHER_NAMES)
            {
                INameData nameData = DataModelFactory.GetNameDataType(oldDoc.entity_type);
                if (nameData != null)
                {
                    nameData.SearchData = words[1].Split('^');
                    foreach (string entityName in nameData.PrepareNameForIndex())
                    {
                        if (entityName.Length > 0) // avoid blank name
                        {
                            WriteDocument(entityName, words[1]);
                        }
                    }
                }
            }
            else
            {
                WriteDocument(_cumulativeSearchData, words[1]);
            }
        }

        /// <summary>
        /// searchIndexData is indexed but not stored. The stored search_data field holds only the
        /// encrypted record 'type,id,yyyyMMddHHmmss.fff,amount,text', with the amount in invariant
        /// culture, e.g. '3,7,&lt;timestamp&gt;,12.50,a'. Type, date and amount are indexed for
        /// filtering, with the date as an int in yyyyMMdd form. If building any field throws,
        /// nothing is added for this document.
        /// </summary>
        void WriteDocument(string searchIndexData, string searchStoreData)
        {
            Document doc = new Document();
            Int32 eType = (Int32)oldDoc.entity_type;
            string plainText = eType.ToString() + "," + oldDoc.entity_id.ToString() + "," + oldDoc.transaction_date.ToString("yyyyMMddHHmmss.fff") + "," + oldDoc.amount_amt.ToString(CultureInfo.InvariantCulture) + "," + searchStoreData;
            try
            {
                Int32 n;
                bool isNumeric = Int32.TryParse(oldDoc.transaction_date.ToString("yyyyMMdd"), out n);
                if(!isNumeric)
                {
                    n = 19010101;  // to be safe in  cases where somehow the date format gets garbled
                }
                doc.Add(new Field("entity_type", eType.ToString(), Field.Store.NO, Field.Index.NOT_ANALYZED));
                NumericField transDate = new NumericField("transaction_date", Field.Store.NO, true);
                transDate.SetIntValue(n);
                doc.Add(transDate);
                NumericField amount = new Lucene.Net.Documents.NumericField("amount_amt", Field.Store.NO, true);
                amount.SetFloatValue((float)oldDoc.amount_amt);
                doc.Add(amount);
                doc.Add(new Field("cumulative_search_data", searchIndexData, Field.Store.NO, Field.Index.ANALYZED));
                doc.Add(new Field("search_data", DataSecurity.Instance.Encrypt(plainText), Field.Store.YES, Field.Index.NO));
            }
            catch (ParseException ex)
            {
                Logger.Log("Parse exception raised in WriteDocument of SearchDataIndexer");
                Logger.Log(ex);
                return;
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in WriteDocument");
                Logger.Log(ex);
                return;
            }
            Writer.AddDocument(doc);
        }

        /// <summary>
        /// Adds a separate marker document whose only field records when this index was built.
        /// </summary>
        void WriteIndexingTime()
        {
            Document doc = new Document();            
            try
            {
                doc.Add(new Field("SearchDataRefreshTime", "LastIndexTime=" + DateTime.Now.ToString(), Field.Store.YES, Field.Index.ANALYZED));
            }
            catch(Exception ex)
            {
                Logger.Log("Exception raised in WriteIndexingTime");
                Logger.Log(ex);
                return;
            }
            Writer.AddDocument(doc);
        }

        /// <summary>
        /// Attached documents never merge with neighbouring rows: each one flushes the pending
        /// entity and starts its own accumulation. Other rows are merged by PrepareForIndex; when
        /// it reports a new entity, the pending one is written and the new row begins the next
        /// accumulation. Errors are logged and not rethrown, so indexing continues with the next
        /// row.
        /// </summary>
        public void IndexData(object obj)
        {
            try
            {
                DocumentData docData = (DocumentData)obj;

                if (docData.entity_type == EntityTypes.ATTACHED_DOC)
                {
                    AddDocumentToLuceneDataStore();
                    oldDoc = (DocumentData)docData.Clone();
                    _cumulativeSearchData = "@@@" + oldDoc.search_data;
                }
                else
                {
                    if (PrepareForIndex(docData))
                    {
                        AddDocumentToLuceneDataStore();
                        oldDoc = (DocumentData)newDoc.Clone();
                        _cumulativeSearchData = string.Empty;
                        _cumulativeSearchData = _cumulativeSearchData + "@@@" + newDoc.search_data;
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.Log("Exception raised in IndexData");
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Writes the entity still pending, since IndexData writes only on a change of entity, then
        /// the time marker. It then optimizes, commits and releases the writer, analyzer and
        /// directory. Errors are logged, not thrown.
        /// </summary>
        public void FinishIndexing()
        {
            try
            {
                AddDocumentToLuceneDataStore();
                WriteIndexingTime();
                Writer.Optimize();
                Writer.Commit();
                // release all held resources
                Writer.Dispose();
                Writer = null;
                Analyzer.Close();
                _indexDirectory.Dispose();
            }
            catch(Exception ex)
            {
                Logger.Log("Exception raised in FinishIndexing");
                Logger.Log(ex);
            }
        }
    }
}
