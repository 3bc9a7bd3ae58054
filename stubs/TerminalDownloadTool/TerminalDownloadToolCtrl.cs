// Stand-in for the TerminalDownloadTool ActiveX control of the native core. Under Mono there is no COM: this plain
// class is the control object the interop's event provider connects to. It is its own connection point container
// with one connection point, for the _ITerminalDownloadToolCtrlEvents interface; each data setter of the control
// raises the matching event on every sink advised there, and ProcessQBRequestData returns what the sinks answer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using Interop.TerminalDownloadTool;

namespace TerminalDownloadToolCtrl
{
    public sealed class TerminalDownloadToolCtrl : IConnectionPointContainer, IConnectionPoint
    {
        private readonly Dictionary<int, _ITerminalDownloadToolCtrlEvents> m_sinks = new Dictionary<int, _ITerminalDownloadToolCtrlEvents>();
        private int m_lastCookie;

        public void NotifyTransactionChanged(string bstrTransInfo) => Raise(s => s.TransactionChanged(bstrTransInfo));
        public void SetReconBatchData(string bstrBatchData) => Raise(s => s.ReconBatchData(bstrBatchData));
        public void SetReconFeeData(string bstrFeeData) => Raise(s => s.ReconFeeData(bstrFeeData));
        public void SetReconPaymentData(string paymentData, string undepFundsStartDate, bool isUndepFundsAccntDefault) =>
            Raise(s => s.ReconPaymentData(paymentData, undepFundsStartDate, isUndepFundsAccntDefault));
        public void SetTransactionID(string bstrTransactionID) => Raise(s => s.TransactionID(bstrTransactionID));
        public void setEInvoicedTransactionData(string bstrEInvoicedTransactionData) =>
            Raise(s => s.EInvoicedTransactionData(bstrEInvoicedTransactionData));
        public void SetCustomerListData(string bstrCustomerData) => Raise(s => s.CustomerListData(bstrCustomerData));
        public void SetItemListData(string bstrItemData) => Raise(s => s.ItemListData(bstrItemData));
        public void SetCustomerData(string bstrCustomerData) => Raise(s => s.CustomerData(bstrCustomerData));
        public void SetCustomerSearchResult(string bstrCustomerSearchResult) => Raise(s => s.CustomerSearchResult(bstrCustomerSearchResult));
        public void SetLineItemsSearchResult(string bstrLineItemsSearchResult) => Raise(s => s.LineItemsSearchResult(bstrLineItemsSearchResult));

        public string ProcessQBRequestData(string bstrRequestStr)
        {
            string response = string.Empty;
            Raise(s => s.OnProcessQBRequest(bstrRequestStr, ref response));
            return response;
        }

        private void Raise(Action<_ITerminalDownloadToolCtrlEvents> fire)
        {
            foreach (var sink in m_sinks.Values.ToArray())
                fire(sink);
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != typeof(_ITerminalDownloadToolCtrlEvents).GUID)
                throw new ArgumentException("No connection point for " + riid); // CONNECT_E_NOCONNECTION
            ppCP = this;
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            // A sink that does not implement the events interface throws InvalidCastException
            // here, where a COM connection point returns CONNECT_E_CANNOTCONNECT.
            m_sinks.Add(pdwCookie = ++m_lastCookie, (_ITerminalDownloadToolCtrlEvents)pUnkSink);
        }

        public void Unadvise(int dwCookie)
        {
            // An unknown cookie throws ArgumentException, where a COM connection point returns
            // CONNECT_E_NOCONNECTION.
            if (!m_sinks.Remove(dwCookie))
                throw new ArgumentException("Unknown cookie " + dwCookie);
        }

        public void GetConnectionInterface(out Guid pIID) => pIID = typeof(_ITerminalDownloadToolCtrlEvents).GUID;
        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) => ppCPC = this;
        /// <summary>
        /// This throws NotSupportedException, where a COM connection point container must return an
        /// enumerator of its connection points.
        /// </summary>
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => throw new NotSupportedException();
        public void EnumConnections(out IEnumConnections ppEnum) => throw new NotSupportedException();
    }
}
