// Stand-in for Lucene.Net 3.0.3 (stubs/Lucene30): index directories, handing on to Lucene.Net 4.8.
extern alias Lucene48;
using System;
using System.IO;

namespace Lucene.Net.Store
{
    public abstract class Directory : IDisposable
    {
        internal readonly Lucene48::Lucene.Net.Store.Directory Inner;

        internal Directory(Lucene48::Lucene.Net.Store.Directory inner)
        {
            Inner = inner;
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    /// <summary>
    /// An index in a folder of the file system.
    /// </summary>
    public class FSDirectory : Directory
    {
        private FSDirectory(Lucene48::Lucene.Net.Store.Directory inner)
            : base(inner)
        {
        }

        public static FSDirectory Open(DirectoryInfo path)
        {
            return new FSDirectory(Lucene48::Lucene.Net.Store.FSDirectory.Open(path));
        }

        public static FSDirectory Open(string path)
        {
            return Open(new DirectoryInfo(path));
        }
    }
}
