/*
 * Holds a customer's ID, name and email ID for a list of customers, through plain get/set
 * properties. The constructor starts name and email as empty strings and creates a ProxyToQb. The
 * setters raise no PropertyChanged, so bound views see only values present when they read.
 */
using System.ComponentModel;
using ManagedCommon.Utils;
using QBExpenseTracker.Utils;


namespace QBExpenseTracker.Model
{
    public class QBMissingEmailIdStructure : INotifyPropertyChanged
    {  
        private ProxyToQb _proxyToQb;
        private int _CustID;
        private string _CustomerName;
        private string _emailId;

        public QBMissingEmailIdStructure()
        {
            _proxyToQb = new ProxyToQb();
            _CustomerName = string.Empty;
            _emailId = string.Empty;
        }


        
        public string CustomerName
        {
            get { return _CustomerName; }
            set { _CustomerName = value; }
        }

        public string EmailId
        {
            get { return _emailId; }
            set { _emailId = value; }
        }

        public int CustID
        {
            get { return _CustID; }
            set { _CustID = value; }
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
            // The handler is copied to a local so that it cannot become null between the check and
            // the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
