using System.Collections.Generic;

namespace PelsaLin
{
    /// <summary>
    /// Kind of a downloaded transaction, from its direction (money in / money out) and the register's account type.
    /// </summary>
    public enum TxnType
    {
        None,
        MOPayment,
        MIDeposit,
        MOCCCharge,
        MOCCCredit,
        MICCPayment,
        MOLiability,
        MILiability,
    }

    /// <summary>
    /// Names the host gives each transaction type in its transaction requests.
    /// </summary>
    public class TxnTypeHelper
    {
        private static readonly TxnTypeHelper m_Instance = new TxnTypeHelper();

        public static TxnTypeHelper GetInstance()
        {
            return m_Instance;
        }

        public string GetTranscationType(TxnType eTxnType)
        {
            switch (eTxnType)
            {
                case TxnType.MOPayment: return UIData.strTransactionTypeCheck;
                case TxnType.MIDeposit: return UIData.strTransactionTypeDeposit;
                case TxnType.MOCCCharge: return UIData.strTransactionTypeCreditCard;
                case TxnType.MOCCCredit: return UIData.strTransactionTypeCreditCardCredit;
                case TxnType.MICCPayment: return UIData.strTransactionTypeTransfer;
                case TxnType.MOLiability:
                case TxnType.MILiability: return UIData.strTransactionTypeGENJRNL;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Position of a transaction's target (split line) iterator: SetFirstTarget gives TargetBegin, each further line
    /// TargetNext, and TargetEnd once no line is left.
    /// </summary>
    public enum TargetStatus
    {
        TargetBegin,
        TargetNext,
        TargetEnd,
    }

    /// <summary>
    /// The other options a right-hand pane offers for the selected transaction (the option radio buttons).
    /// </summary>
    public enum TransactionOption
    {
        None,
        CreateAPayment,
        CreateADeposit,
        PayABill,
        ManualMatch,
    }

    internal enum CurrentGridForTabbing
    {
        None,
        SimpleTxnGrid,
        BillPaymentGrid,
        DepositListGrid,
        DepositOpenInvoicesGrid,
        DepositUndepositedFundsGrid,
    }

    public delegate void D_DoResetSimpleTxnGridCellToZeroZero();
    public delegate void D_DoResetDepositGridCellToZeroZero(System.Windows.Forms.DataGridView dataGridView, System.Windows.Forms.DataGridViewCell cell);
    public delegate void D_DoBillPaymentGridMouseClicked(int nRowIndex, int nColIndex);
    public delegate void D_DoClosePelsaLin();
    public delegate void D_DoSelectFirstControl();
    public delegate void m_DHandleAcceptOrAdd();
    public delegate void D_ShowOLBModePreference();
    public delegate void D_SetAccountDataViewAndDisplay(System.Data.DataView accountAssocView, string strQBLongAccountName, string strLongName);
    public delegate void D_ResetStopAddNew();
    public delegate void D_DisplayOpenBillsMessage();
    public delegate void D_TabToNextControl(bool bForward);

    /// <summary>
    /// The downloaded (bank) side of a transaction being reviewed.
    /// </summary>
    public class BankTransactionInfo
    {
        public string strOLBTxnID = string.Empty;
        public string strDownloadedTransactionPayee = string.Empty;
        public string strDownloadedTransactionRenamedPayee = string.Empty;
        public string strDownloadedTransactionMemo = string.Empty;
    }

    /// <summary>
    /// One target (split line) of the transaction shown in the right-hand pane.
    /// </summary>
    public class TransactionTargetInfo
    {
        public string strAccount = string.Empty;
        public string strAmount = string.Empty;
        public string strMemo = string.Empty;
        public string strName = string.Empty;
        public string strClass = string.Empty;

        public bool IsEqual(TransactionTargetInfo other)
        {
            return strAccount == other.strAccount && strAmount == other.strAmount && strMemo == other.strMemo
                && strName == other.strName && strClass == other.strClass;
        }
    }

    /// <summary>
    /// What the right-hand pane holds for one downloaded transaction; two snapshots are compared to tell whether the
    /// user changed anything.
    /// </summary>
    public class TransactionInfo
    {
        public BankTransactionInfo bankTransactionInfo = new BankTransactionInfo();
        public string strPaneType = string.Empty;
        public string strDate = string.Empty;
        public string strNumber = string.Empty;
        public string strName = string.Empty;
        public string strMemo = string.Empty;
        public List<TransactionTargetInfo> listTransactionTargetInfo = new List<TransactionTargetInfo>();

        /// <summary>Snapshot of a pane's transaction: its header and every target line.</summary>
        public static TransactionInfo FromTransaction(ITransaction transaction, string strPaneType, BankTransactionInfo bankTransactionInfo)
        {
            TransactionInfo info = new TransactionInfo { bankTransactionInfo = bankTransactionInfo, strPaneType = strPaneType };
            if (transaction == null)
                return info;
            info.strDate = transaction.GetDate();
            info.strNumber = transaction.GetNumber();
            info.strName = transaction.GetName();
            info.strMemo = transaction.GetMemo();
            transaction.SetFirstTarget();
            do
            {
                info.listTransactionTargetInfo.Add(new TransactionTargetInfo
                {
                    strAccount = transaction.GetTargetAccount(),
                    strAmount = transaction.GetTargetAmount(),
                    strMemo = transaction.GetTargetMemo(),
                    strName = transaction.GetTargetName(),
                    strClass = transaction.GetTargetClass(),
                });
            } while (transaction.SetNextTarget() != TargetStatus.TargetEnd);
            return info;
        }

        public bool IsEqual(TransactionInfo other)
        {
            if (other == null || strPaneType != other.strPaneType || strDate != other.strDate || strNumber != other.strNumber
                || strName != other.strName || strMemo != other.strMemo
                || listTransactionTargetInfo.Count != other.listTransactionTargetInfo.Count)
                return false;
            for (int i = 0; i < listTransactionTargetInfo.Count; i++)
            {
                if (!listTransactionTargetInfo[i].IsEqual(other.listTransactionTargetInfo[i]))
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The register transaction a downloaded transaction was matched to, as the host reports it.
    /// </summary>
    public class MatchedTxn
    {
        public string Date = string.Empty;
        public string TransactionType = string.Empty;
        public string Number = string.Empty;
        public string LongName = string.Empty;
        public string AccountLongName = string.Empty;
        public string Memo = string.Empty;
        public string Amount = string.Empty;
    }

    /// <summary>
    /// The renaming rule a saved transaction teaches the host: the downloaded name and the name it stands for.
    /// </summary>
    public class RenamingRulesData
    {
        public string strDownloadedName;
        public string strQBName;
        public string strDownloadedMemo;

        public RenamingRulesData(string strDownloadedName, string strQBName, string strDownloadedMemo)
        {
            this.strDownloadedName = strDownloadedName;
            this.strQBName = strQBName;
            this.strDownloadedMemo = strDownloadedMemo;
        }

        public void Clear()
        {
            strDownloadedName = string.Empty;
            strQBName = string.Empty;
            strDownloadedMemo = string.Empty;
        }
    }

    /// <summary>
    /// A new list item the user typed into a combo box: the name, its parent, and how the host's new-item form opens.
    /// </summary>
    public class AddNewData
    {
        public string strNewName = string.Empty;
        public string strParentName = string.Empty;
        public string strViewType = string.Empty;
        public string strAddNewRadioButtonDefaultSelection = string.Empty;
    }
}
