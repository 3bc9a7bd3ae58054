/*
 * Holds one transaction row and turns its raw values into the flags, dates, amounts and action
 * menu a list view binds to. String twins such as DateAsString, AmountDueAsString and
 * AgingAsString format and parse through DateTimeConverterUtil, DecimalConverterUtil and
 * IntConverter. Type drives most derived values, and the Type setter asks ProxyToQb whether to
 * store "Credit Note" instead of "Credit Memo". Set Type and Paid before AmountDue and
 * IsAccntRecievable, because those setters read them once, at set time. Among the setters, only
 * Isselected raises PropertyChanged, and it also syncs the repository's header checkbox.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using ManagedCommon.Utils;
using System.Windows.Data;
using QBExpenseTracker.Utils;


namespace QBExpenseTracker.Model
{
    public class QBAllIncomeTransactionEntity : INotifyPropertyChanged
    {  
        /// <summary>
        /// Each instance creates its own ProxyToQb in the constructor; the Type setter and
        /// GetActionItems call it.
        /// </summary>
        private ProxyToQb _proxyToQb;
        private int _TransId;
        private DateTime _Date;
        private string _Type;
        /// <summary>
        /// Written only as a side effect of the AmountDue setter, which stores either "Unapplied
        /// Payments" or the Type held at that moment.
        /// </summary>
        private string _UnAppliedPaymentsConverter;
        private string _Num;
        private bool _NoPost;
        private string _Name;
        /// <summary>
        /// DueDateAsString stores null here when its text does not parse, and the due-date
        /// properties then fall back to Date or DateTime.Now.
        /// </summary>
        private DateTime? _DueDate;
        private decimal _AmountDue;
        private decimal _UnAppliedPayment;
        private decimal _Total;
        private string _Status;
        private string _SentStatus;
        private bool _isselected;
        private bool _isAccntRecievable;
        private string _Paid;
        /// <summary>
        /// Stays null until set; AgingAsString then returns an empty string, because
        /// Convert.ToString of a null value gives string.Empty.
        /// </summary>
        private int? _Aging;
        private string _Memo;
        private string _Phonenumber;
        private bool _isActive;
        private string _EmailId;
        private bool _isFullyInvoiced;

        /// <summary>
        /// Strings start empty so the Type.ToUpper() checks work on a fresh instance. DueDate
        /// starts as DateTime.MinValue rather than null, so DueDateAsString formats MinValue until
        /// a due date is set.
        /// </summary>
        public QBAllIncomeTransactionEntity()
        {
            _proxyToQb = new ProxyToQb();
            _TransId = 0;
            _Type = string.Empty;
            _Num = string.Empty;
            _UnAppliedPaymentsConverter = string.Empty;
            _NoPost = false;
            _Name = string.Empty;
            _Status = string.Empty;
            _SentStatus = string.Empty;
            _Paid = string.Empty;
            _Memo = string.Empty;
            _Phonenumber = string.Empty;
            _EmailId = string.Empty;
            _Date = DateTime.MinValue;
            _DueDate = DateTime.MinValue;
            _AmountDue = 0;
            _UnAppliedPayment = 0;
            _Total = 0;
            _Aging = null; 
        }

        public int TransId
        {
            get { return _TransId; }
            set { _TransId = value; }
        }

        public bool IsAccntRecievable
        {
            get { return _isAccntRecievable; }
            // The value is kept only when Type already reads as a general journal. For example,
            // setting true while Type is "Invoice" stores false, and changing Type later does not
            // revisit it.
            set
            {
                if (Type.ToUpper() == getTransactionString(TxnTypes.GeneralJournal))
                {
                    _isAccntRecievable = value;
                }
                else
                {
                    _isAccntRecievable = false;
                }
            }
        }

        public DateTime Date
        {
            get { return _Date; }
            set { _Date = value; }
        }

        /// <summary>
        ///  Returns the string value of the passed txn type.
        /// </summary>        
        public string getTransactionString(TxnTypes types)
        {
            // GeneralJournal maps to "GENERAL JOURNAL", matched against Type.ToUpper(); any other
            // value yields string.Empty.
            switch (types)
            {
                case TxnTypes.GeneralJournal:
                    return "GENERAL JOURNAL";
            }
            return string.Empty;
        }

        public string DateAsString
        {
            get { return DateTimeConverterUtil.Convert(_Date); }
            // Text that does not parse stores DateTime.MinValue; when it does parse, TryParse runs
            // twice on the same text.
            set { _Date = DateTimeConverterUtil.TryParse(value) != null ? DateTimeConverterUtil.TryParse(value).Value : DateTime.MinValue; }
        }

        public string Type
        {
            get { return _Type; }
            set
            {
                // The match is exact and case-sensitive. When IsCountryUK() is true, "Credit Memo"
                // is stored as "Credit Note", and IsCreditMemo accepts either spelling.
                if (_proxyToQb.IsCountryUK() && value == "Credit Memo")
                {
                  _Type = "Credit Note";
                }
                else
                {
                    _Type = value;
                }
            }
        }

        public string UnAppliedPaymentsConverter
        {
            get { return _UnAppliedPaymentsConverter; }
            set { _UnAppliedPaymentsConverter = value; }
        }
        public string Num
        {
            get { return _Num; }
            set { _Num = value; }
        }

        public bool NoPost
        {
            get { return _NoPost; }
            set { _NoPost = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        public DateTime? DueDate
        {
            get { return _DueDate; }
            set { _DueDate = value; }
        }

        public string DueDateAsString
        {
            get { return _DueDate.HasValue ? DateTimeConverterUtil.Convert(_DueDate.Value) : string.Empty; }
            set
            {
                DateTime? parsedDate = DateTimeConverterUtil.TryParse(value);
                if (parsedDate != null)
                    _DueDate = DateTimeConverterUtil.TryParse(value).Value;
                else
                    _DueDate = null; 
            }
        }

        public decimal AmountDue
        {
            get {
                // For an unpaid payment (Type "Payment", Paid "false", exact case) the stored
                // amount is forced negative and written back. For example, 150 becomes -150, while
                // -150 stays -150.
                if (Type == "Payment" && Paid == "false" ) _AmountDue = -System.Math.Abs(_AmountDue);
                return _AmountDue; 
            }
            set 
            { 
                    // UnAppliedPayment is reset first, so a value left by an earlier payment does
                    // not survive. With Type "Payment", Paid "false" and value 200,
                    // UnAppliedPayment becomes 200 and the label "Unapplied Payments", while the
                    // getter later returns -200.
                    UnAppliedPayment = 0;
                    if( Type == "Payment" && Paid == "false" )
                    {
                      UnAppliedPayment = value;
                      UnAppliedPaymentsConverter = "Unapplied Payments";
                    }
                    else
                    {                      
                      // Copies _Type as it is now; a later Type change does not update this label.
                      UnAppliedPaymentsConverter = _Type;
                    }

                _AmountDue = value; 
            }
        }

        public decimal UnAppliedPayment
        {
            get { return _UnAppliedPayment; }
            set {  _UnAppliedPayment = value; }
        }


        public string AmountDueAsString
        {
            // Goes through the AmountDue getter, so the negative sign for unpaid payments shows in
            // the text.
            get { return DecimalConverterUtil.Convert(AmountDue); }
            set
            {
                // Text that does not parse is passed on as 0 through the AmountDue setter, which
                // also resets UnAppliedPayment and the label.
                AmountDue = DecimalConverterUtil.TryParse(value) != null ? DecimalConverterUtil.TryParse(value).Value : 0;
            }
        }
        public decimal Total
        {
            get { return _Total; }
            set { _Total = value; }
        }
        public string TotalAsString
        {
            get { return DecimalConverterUtil.Convert(_Total); }
            set
            {
                // Unlike AmountDueAsString, this writes the field directly with no side effects;
                // text that does not parse stores 0.
                _Total = DecimalConverterUtil.TryParse(value) != null ? DecimalConverterUtil.TryParse(value).Value : 0;
            }
        }
        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        public int? Aging
        {
            get { return _Aging; }
            set { _Aging = value; }
        }

        public string AgingAsString
        {
            get { return Convert.ToString(_Aging); }
            set
            {
                // Stores whatever nullable value IntConverter.TryParse returns for the text.
                _Aging = IntConverter.TryParse(value);
            }
        }


        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }

        public string PhoneNumber
        {
            get { return _Phonenumber; }
            set { _Phonenumber = value; }
        }

        public string Email
        {
            get { return _EmailId; }
            set { _EmailId = value; }
        }

        public bool IsInvoice
        {
            // True for type "BILL", the same test IsBill uses.
            get { if (Type.ToUpper() == "BILL") { return true; } return false; }
        }

        public bool IsCreditMemo
        {
            get { if (Type.ToUpper() == "CREDIT MEMO" || Type.ToUpper() == "CREDIT NOTE") { return true; } return false; }
        }

        public bool IsStatementCharges
        {
            get { if (Type.ToUpper() == "STMT CHARGE") { return true; } return false; }
        }

        public bool IsGeneralJournal
        {
            get { if (Type.ToUpper() == getTransactionString(TxnTypes.GeneralJournal)) { return true; } return false; }
        }

        public bool IsPayment
        {
            get { if (Type.ToUpper() == "PAYMENT") { return true; } return false; }
        }

        public bool IsPurchaseOrder
        {
            get { return Type.ToUpper() == "PURCHASE ORDER"; }
        }

        public bool IsBill
        {
            get { return Type.ToUpper() == "BILL"; }
        }

        public bool IsOpenBill
        {
            // Both Type and Status are upper-cased before comparing, so "Open" and "open" both
            // match. Status must not be null here.
            get { return Type.ToUpper() == "BILL" && Status.ToUpper() == "OPEN"; }
        }

        public bool IsOverdueBill
        {
            get { return Type.ToUpper() == "BILL" && Status.ToUpper() == "OVERDUE"; }
        }

        public bool IsPaidBill
        {
            // Covers bill payments made by check or by credit card, and requires status "PAID" in
            // either case.
            get { return (IsPaidBillByCheck || IsPaidBillByCreditCard); }
        }

        public bool IsPaidBillByCheck
        {
            get { return Type.ToUpper() == "BILL PMT-CHECK" && Status.ToUpper() == "PAID"; }
        }

        public bool IsPaidBillByCreditCard
        {
            get { return Type.ToUpper() == "BILL PMT-CCARD" && Status.ToUpper() == "PAID"; }
        }

        /// <summary>
        /// Builds the menu fresh on each read. It always starts with "Select" and ends with "Create
        /// Reminder", with type-specific items between them. For "BILL" the result is Select, Pay
        /// Bill, Copy Bill, Print Row, Create Reminder; unlisted types get only the first and last
        /// items.
        /// </summary>
        private CollectionView GetActionItems()
        {
            _proxyToQb.IsSalesOrderEnabled();
            IList<string> actionItems = new List<string>();
            actionItems.Add("Select");
            if (Type.ToUpper() == "PURCHASE ORDER")
            {
                actionItems.Add("Convert to Bill");
                actionItems.Add("Mark as Closed");
                actionItems.Add("Copy PO");
                actionItems.Add("Print Row");
                actionItems.Add("Email Row");
            }
            else if (Type.ToUpper() == "BILL")
            {
                actionItems.Add("Pay Bill");
                actionItems.Add("Copy Bill");
                actionItems.Add("Print Row");
            }
            else if (Type.ToUpper() == "CREDIT")
            {
                actionItems.Add("Print Row");
            }
            else if (Type.ToUpper() == "BILL PMT-CHECK")
            {                
                actionItems.Add("Print Row");                 
            }
            actionItems.Add("Create Reminder");
            return new CollectionView(actionItems);
        }

        public CollectionView ActionItems
        {
            // Each read returns a new CollectionView, so a binding that re-reads after
            // NotifyActionItemsOnSelectionChanged gets the current menu.
            get { return GetActionItems(); }
        }
        public bool Isselected
        {
            get { return _isselected; }
            // Syncs the singleton repository's header checkbox before raising the change, so the
            // header reflects this row's new state.
            set { _isselected = value;
            QBExpenseTrackerDataRepository.Instance.HeaderCheckBoxSync();
            OnPropertyChanged("Isselected");
            }
        }

        public bool IsEstimate
        {
            get { if (Type.ToUpper() == "ESTIMATE") { return true; } return false; }
        }

        public DateTime DueDateTime
        {
            get
            {
               // Bills, credit memos/notes and statement charges fall back to Date when there is
               // no due date; every other type gets the current time.
               if (Type.ToUpper() == "BILL" || Type.ToUpper() == "CREDIT MEMO" || 
                   Type.ToUpper() == "STMT CHARGE" || Type.ToUpper() == "CREDIT NOTE")
                    return DueDate.HasValue ? DueDate.Value : Date; 
               else return DateTime.Now;
            }
        }

        public DateTime DueDateTimeForInvoice
        {
            get
            {
                // Unlike DueDateTime, a bill without a due date falls back to DateTime.Now, not
                // Date.
                if (Type.ToUpper() == "BILL")
                    return DueDate.HasValue ? DueDate.Value : DateTime.Now; 
                else return DateTime.Now;
            }
        }

        public DateTime DueDateTimeForCreditMemo
        {
            get
            {
                if (Type.ToUpper() == "CREDIT MEMO" || Type.ToUpper() == "CREDIT NOTE" )
                    return DueDate.HasValue ? DueDate.Value : DateTime.Now;
                else return DateTime.Now; 
            }
        }

        public DateTime DueDateTimeForStatementCharges
        {
            get {
                if (Type.ToUpper() == "STMT CHARGE")
                    return DueDate.HasValue ? DueDate.Value : Date;
                else return DateTime.Now; 
            }
        }

        public string SentStatus
        {
            get { return _SentStatus; }
            set { _SentStatus = value; }
        }

        public string Paid
        {
            get { return _Paid; }
            set { _Paid = value; }
        }

        public bool Ispaid
        {
            // Compares with lowercase "true" exactly, so "True" reads as not paid.
            get { if (Paid == "true") { return true; } else return false; }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        public bool IsFullyInvoiced
        {
            get { return _isFullyInvoiced; }
            set { _isFullyInvoiced = value; }
        }

        public bool IsSalesReceipt
        {
            get { if (Type.ToUpper() == "SALES RECEIPT") { return true; } return false; }
        }

        public bool IsRecievePayment
        {
            get
            {
                // True for bill payments by check or credit card, the same types IsPaidBill
                // checks, but with no status requirement.
                if (Type.ToUpper() == "BILL PMT-CHECK" || Type.ToUpper() == "BILL PMT-CCARD")
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsSalesOrder
        {
            // Matches "PURCHASE ORDER", the same test IsPurchaseOrder uses.
            get { if (Type.ToUpper() == "PURCHASE ORDER") { return true; } return false; }
        }

        public DateTime TransactionDate
        {
            get { return Date; }
        }

        /// <summary>
        /// Property changed event handler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Do notify property changes
        /// </summary>
        /// <param name="propertyName">Properties name</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot invoke null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public void NotifyActionItemsOnSelectionChanged()
        {
            // The Type setter raises no notification, so callers use this to make bindings re-read
            // the type-dependent menu.
            OnPropertyChanged("ActionItems");
        }   

        public enum TxnTypes
        {
            GeneralJournal            
        };
    }
}
