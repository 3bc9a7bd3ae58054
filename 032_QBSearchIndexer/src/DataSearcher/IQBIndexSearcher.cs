/*
 * Contracts for index searchers, enumerable over their results, and for disposable result
 * enumerators with an explicit InitializeEnumerator step.
 */
using System;
using System.Collections;

namespace QBSearchIndexer.DataSearcher
{
    internal interface IIndexSearcher : IEnumerable
    {
        bool IsIndexValid();
        void InitializeComponents();
        void ReleaseComponents();
    }

    internal interface IGeneralResultSet : IEnumerator, IDisposable
    {
        void InitializeEnumerator();
    }

}
