/*
 * Runs a full index rebuild for one company file on a BackgroundWorker. The worker first builds
 * the search-data index from the search-user view, then the suggestions index; an exception from
 * either ends the run. On completion the static IndexingCompleted event is raised and the worker
 * handlers are removed. The refresh lock row is then deleted and the shared server connection
 * closed. The search-user connection is closed only by the finalizer.
 */
using QBSearchIndexer.DataIndexer;
using System;
using System.ComponentModel;

namespace QBSearchIndexer
{
    public class QBSearchIndexer
    {
        BackgroundWorker worker;
        DoWorkEventHandler backgroundWorkerDoWork;
        RunWorkerCompletedEventHandler backgroundWorkerCompleted;
        string companyFileLocation = string.Empty;

        /// <summary>
        /// Static, so subscribers hear about every instance. The sender is the instance, and the
        /// args are the RunWorkerCompletedEventArgs, whose Error carries any exception thrown
        /// during indexing.
        /// </summary>
        public static event EventHandler IndexingCompleted;

        /// <summary>
        /// Passes the company file path to ConnectionManager and wires the worker handlers, keeping
        /// the delegates so the same ones can be removed when the run ends.
        /// </summary>
        public QBSearchIndexer(string cfLocation)
        {
            companyFileLocation = cfLocation;            
            ConnectionManager.Instance.SetFileName(companyFileLocation);
            backgroundWorkerDoWork = new DoWorkEventHandler(CreateIndexInBackground);
            backgroundWorkerCompleted = new RunWorkerCompletedEventHandler(BackgroundIndexCreationCompleted);

            worker = new BackgroundWorker();
            worker.DoWork += backgroundWorkerDoWork;
            worker.RunWorkerCompleted += backgroundWorkerCompleted;
        }

        /// <summary>
        /// Runs on the finalizer thread at a time chosen by the garbage collector, so the
        /// search-user connection stays open after indexing until this instance is collected.
        /// </summary>
        ~QBSearchIndexer()
        {
            // close for the session
            ConnectionManager.Instance.CloseSearchIndexUserConnection();
        }

        public static void StartIndexer(string companyFileName)
        {
            QBSearchIndexer indexer = new QBSearchIndexer(companyFileName);

            if (!indexer.StartIndexingInBackground())
            {                
                Logger.Log("Indexing didn't start as Background Worker is busy");
            }
        }

        /// <summary>
        /// ReadData returns one row per call and null at the end, so the loop feeds every row to
        /// the indexer in query order; FinishIndexing then writes the last grouped entity. The
        /// adaptor is closed in finally even when initialization or reading fails, and the error is
        /// rethrown so the background run fails.
        /// </summary>
        void CreateSearchDataIndex()
        {
            IDataAdaptor adaptor = DataAdaptorFactory.GetAdaptorType(AdaptorTypes.SearchData);
            IDataIndexer indexer = SearchDataFactory.GetIndexerType(IndexerTypes.SearchData);
            try
            {
                indexer.InitializeIndexer(companyFileLocation);
                if (adaptor.ExecuteCommand())
                {
                    DocumentData documentData = null;
                    while ((documentData = (DocumentData)adaptor.ReadData()) != null)
                    {
                        indexer.IndexData(documentData);
                    }
                    indexer.FinishIndexing();
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in CreateSearchDataIndex of QBSearchIndexer");
                Logger.Log(ex);
                throw ex;
            }
            finally
            {
                adaptor.Close();
            }
        }

        /// <summary>
        /// The original exception is logged here and replaced with a generic one, so
        /// RunWorkerCompletedEventArgs.Error carries only that message.
        /// </summary>
        void CreateSuggestionsIndex()
        {
            try
            {
                IDataIndexer suggestionIndexer = SearchDataFactory.GetIndexerType(IndexerTypes.SuggestionData);
                suggestionIndexer.InitializeIndexer(companyFileLocation);
                suggestionIndexer.IndexData(null);
                suggestionIndexer.FinishIndexing();
            }
            catch(Exception ex)
            {
                Logger.Log("Exception raised in CreateSuggestionsIndex");
                Logger.Log(ex);
                throw new Exception("Exception raised while suggestions indexing");
            }
        }

        /// <summary>
        /// Returns false without queuing work when this instance's worker is already running.
        /// </summary>
        public bool StartIndexingInBackground()
        {
            if (!worker.IsBusy)
            {
                worker.RunWorkerAsync();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs on a thread-pool thread. The search index is built before the suggestions index; if
        /// it throws, the suggestions step and the timing log are skipped.
        /// </summary>
        void CreateIndexInBackground(object sender, DoWorkEventArgs e)
        {
            Logger.Log("Starting Indexer" + companyFileLocation);
            Timer.StartTimer();
          
            CreateSearchDataIndex();
            CreateSuggestionsIndex();
            Timer.EndTimer();
            Logger.Log("Total Time fetch and index = "+Timer.Timediff());
        }

        /// <summary>
        /// Runs after the work ends, whether it succeeded or threw. Subscribers are notified before
        /// cleanup, so the lock row and server connection are still in place while they run.
        /// </summary>
        void BackgroundIndexCreationCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (IndexingCompleted != null)
                {
                    IndexingCompleted(this, e);
                }
                worker.DoWork -= backgroundWorkerDoWork;
                worker.RunWorkerCompleted -= backgroundWorkerCompleted;

                int removedLocks = ClearIndexingLock();
                Logger.Log("Removed Indexing lock no " + removedLocks);                
                // close for the indexing process
                ConnectionManager.Instance.CloseSearchIndexDBConnection();
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Deletes the refresh lock rows over the server connection and returns how many were
        /// removed, or -1 if the delete failed.
        /// </summary>
        int ClearIndexingLock()
        {
            int retVal = -1;
            try
            {
                using (Sap.Data.SQLAnywhere.SACommand cmd = ConnectionManager.Instance.GetServerConnectionCommand())
                {
                    cmd.CommandText = "DELETE FROM QBAdminGroup.LOCKS WHERE lock_recval = 0 AND lock_key = 'QBSearch Refresh'";
                    retVal = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
            return retVal;
        }
    }
}
