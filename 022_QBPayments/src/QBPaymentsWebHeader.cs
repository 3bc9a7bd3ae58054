using System.Data.EntityClient;
using QBPayments.DataAccess;
using ROAHelper.Model;

namespace QBPayments
{
    /// <summary>
    /// The payments sign-in's session as the sign-in library keeps it (through QBPaymentsWebHeaderStorageProvider),
    /// and its row in the company database, which the company's users share.
    /// </summary>
    public class QBPaymentsWebHeader
    {
        private const string KEY = "Intuit:NetworkAdapter:PaymentsWebHeaderData";

        /// <summary>The session's data; null when there is none.</summary>
        public string Data { get; set; }

        public void ReadWebTokenFromStorage(EntityConnection connection)
        {
            Data = PrefData.Read(connection.StoreConnection, KEY);
        }

        public void WriteWebTokenToStorage(EntityConnection connection)
        {
            PrefData.Write(connection.StoreConnection, KEY, Data);
        }

        /// <summary>No session, here or in the database.</summary>
        public void ResetWebTokenToStorage(EntityConnection connection)
        {
            Data = null;
            PrefData.Delete(connection.StoreConnection, KEY);
        }
    }

    /// <summary>Where the sign-in library keeps the payments session: the web header object.</summary>
    public class QBPaymentsWebHeaderStorageProvider : ISecureStorage
    {
        private readonly QBPaymentsWebHeader m_webHeader;

        public QBPaymentsWebHeaderStorageProvider(QBPaymentsWebHeader webHeader)
        {
            m_webHeader = webHeader;
        }

        public void SaveData(string data)
        {
            m_webHeader.Data = data;
        }

        public string ReadData()
        {
            return m_webHeader.Data;
        }

        public void DeleteData()
        {
            m_webHeader.Data = null;
        }
    }
}
