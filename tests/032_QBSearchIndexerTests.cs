/*
 * Builds one company file and its search index in a fixture that every test of the class shares.
 * The tests then check the index folder, keyword search with date and amount filters, suggestions
 * and the refresh time through SearchIndexerCommands. All building happens in the fixture's
 * constructor, so the tests only read. The whole folder is deleted when the fixture is disposed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Host.Commands;
using QBSearchIndexer.DataSearcher;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One company file (032's sample rows) indexed once, as the Host does it; the searchers then read its index.
    /// </summary>
    public sealed class SearchIndexFixture : IDisposable
    {
        /// <summary>
        /// Named with a Guid, so no two fixtures share files. Dispose deletes the folder
        /// recursively.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "qbsearch-" + Guid.NewGuid().ToString("N"));
        public readonly string CompanyFile;
        /// <summary>
        /// Taken before the index is built, so it serves as the lower bound for the refresh time.
        /// </summary>
        public readonly DateTime Started = DateTime.Now;
        /// <summary>
        /// The result of the build. Its Error is checked to be null.
        /// </summary>
        public readonly RunWorkerCompletedEventArgs Completed;

        public SearchIndexFixture()
        {
            Directory.CreateDirectory(Folder);
            CompanyFile = Path.Combine(Folder, "Harbor Lights.qbw");
            // The sample rows are read from the test output folder.
            SearchIndexerCommands.CreateCompanyFile(CompanyFile, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "032_QBSearchIndexer", "SearchData.sample.tsv"));
            Completed = SearchIndexerCommands.BuildIndex(CompanyFile);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("QBHOST_DBConnectionString", null);
            Directory.Delete(Folder, true);
        }
    }

    [Collection("NativeHost")]
    public class QBSearchIndexerTests : IClassFixture<SearchIndexFixture>
    {
        private readonly SearchIndexFixture m_index;

        public QBSearchIndexerTests(SearchIndexFixture index)
        {
            m_index = index;
        }

        private string[] Found(string keyword, FilterData filter = null)
        {
            // Maps each hit to its entity_id in search order, so the tests compare ordered arrays.
            return SearchIndexerCommands.Search(m_index.CompanyFile, keyword, filter).Select(item => (string)item["entity_id"]).ToArray();
        }

        [Fact]
        public void RefreshBuildsBothIndexesBesideTheFileAndRemovesTheLock()
        {
            Assert.Null(m_index.Completed.Error);
            // The index sits in a folder named after the company file plus ".SearchIndex".
            Assert.True(Directory.Exists(m_index.CompanyFile + ".SearchIndex"));
            Assert.True(new QBIndexSearcher(m_index.CompanyFile).IsIndexValid());
            Assert.True(new QBSuggestionSearcher(m_index.CompanyFile).IsIndexValid());
            // A finished build leaves no refresh lock rows.
            Assert.Equal(0, SearchIndexerCommands.RefreshLockRows(m_index.CompanyFile));
        }

        [Fact]
        public void KeywordSearchGivesDecryptedEntitiesByType()
        {
            var found = SearchIndexerCommands.Search(m_index.CompanyFile, "bakery", null);
            // Each entity comes back once, in the order 1, 1001, 1002.
            Assert.Equal(new[] { "1", "1001", "1002" }, found.Select(item => (string)item["entity_id"]));
            Hashtable invoice = found[1];
            // The values come back decrypted and typed: the date as a DateTime, the amount as
            // text, and search_data joined with ^.
            Assert.Equal(new object[] { "21", new DateTime(2024, 3, 5), "125.5", "Invoice 1001^Harbor Lights Bakery^Sourdough loaves" },
                new[] { invoice["entity_type"], invoice["transaction_date"], invoice["amount_amt"], invoice["search_data"] });
            // the rows of one entity are searched together and stored as its first row
            Assert.Equal("Invoice 1002^Harbor Lights Bakery^Wedding cake", SearchIndexerCommands.Search(m_index.CompanyFile, "stand", null).Single()["search_data"]);
            // a name is indexed in parts (name, full name, phone, e-mail, the rest), each found on its own
            Assert.Equal(new[] { "1" }, Found("555-0100"));
            Assert.Equal(new[] { "1" }, Found("marialopez"));
        }

        [Fact]
        public void DateAndAmountFiltersNarrowTheMatches()
        {
            // A from date keeps only entries on or after it, so entity 1 drops out.
            Assert.Equal(new[] { "1001", "1002" }, Found("bakery", new FilterData("20240301", "", FilterType.None, 0, 0)));
            // The invoice dated on the to date itself is kept, so that bound is inclusive.
            Assert.Equal(new[] { "1", "1001" }, Found("bakery", new FilterData("", "20240305", FilterType.None, 0, 0)));
            Assert.Equal(new[] { "2001" }, Found("flour", new FilterData("20240301", "20240331", FilterType.None, 0, 0)));
            // GreaterThan is strict, so the 125.5 invoice itself is left out.
            Assert.Equal(new[] { "1002" }, Found("bakery", new FilterData("", "", FilterType.GreaterThan, 0, 125.5f)));
            Assert.Equal(new[] { "7", "2001" }, Found("flour", new FilterData("", "", FilterType.LesserThan, 0, 310.75f)));
            Assert.Equal(new[] { "3001" }, Found("flour", new FilterData("", "", FilterType.EqualTo, 0, 310.75f)));
            // InBetween takes both amounts as bounds and keeps the upper one, 310.75, as 3001
            // shows.
            Assert.Equal(new[] { "2001", "3001" }, Found("flour", new FilterData("", "", FilterType.InBetween, 45, 310.75f)));
            // A from date that is not in yyyyMMdd form throws FormatException rather than being
            // ignored.
            Assert.Throws<FormatException>(() => Found("bakery", new FilterData("March", "", FilterType.None, 0, 0)));
        }

        [Fact]
        public void SuggestionsAreIndexedWordsWithThePrefix()
        {
            // The words are sorted here only because their order is not part of the check.
            Assert.Equal(new[] { "bakery", "bayshore" }, SearchIndexerCommands.Suggest(m_index.CompanyFile, "ba", 10).OrderBy(word => word));
            // The count argument caps the results, so a count of 1 gives exactly one word.
            Assert.Single(SearchIndexerCommands.Suggest(m_index.CompanyFile, "ba", 1));

            // type-ahead on one searcher: each search gives its own words, whatever was read of the last one
            var searcher = new QBSuggestionSearcher(m_index.CompanyFile);
            // InitializeComponents must run before searching, and ReleaseComponents runs in
            // finally even if an assert fails.
            searcher.InitializeComponents();
            try
            {
                Assert.True(searcher.SearchSuggestions("ba*", 10));
                Assert.True(searcher.GetEnumerator().MoveNext());
                Assert.True(searcher.SearchSuggestions("fl*", 10));
                // The second search's words replace the first's, even though the first enumerator
                // had already moved.
                Assert.Equal(new[] { "flour" }, searcher.Cast<string>().ToArray());
            }
            finally
            {
                searcher.ReleaseComponents();
            }
        }

        [Fact]
        public void LastRefreshTimeIsWhenTheIndexWasBuilt()
        {
            DateTime refreshed = DateTime.Parse(SearchIndexerCommands.LastRefreshTime(m_index.CompanyFile));
            // The range starts one second before the fixture began, so it still admits a time
            // stored in whole seconds.
            Assert.InRange(refreshed, m_index.Started.AddSeconds(-1), DateTime.Now);
        }
    }
}
