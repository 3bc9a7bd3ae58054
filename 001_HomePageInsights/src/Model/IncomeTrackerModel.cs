/*
 * Keeps three invoice summaries (open, overdue and paid), each held as an IncomeTrackerDataModel
 * with an amount and a count, and turns them into display strings for a view. Initialize must run
 * first: it reads the last saved amounts and counts through QBProxy preferences and shows them
 * before any query returns. Each call to SetContinuationTask first saves any changed, non-zero
 * figures and then hands the query task to the matching data model and the repository. Change
 * events from the three data models all go through one handler, which raises notifications for the
 * matching display properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Threading.Tasks;
using HomePageInsights.DataAccess;
using HomePageInsights.Resources;
using HomePageInsights.Utils;

namespace HomePageInsights.Model
{
    /// <summary>
    /// Model for the Income Tracker (connected to the control).
    /// </summary>
    public class IncomeTrackerModel : BaseModel
    {
        #region private fields aand variables

        /// <summary>
        /// Values read from preferences in LoadPreservedState; nothing else assigns them, so later
        /// saves compare current figures against these loaded values rather than against the last
        /// value written.
        /// </summary>
        private int _prevSessionOpenInvoiceCount;
        private int _prevSessionOverdueInvoiceCount;
        private int _prevSessionPaidInvoiceCount;
        private decimal _prevSessionOpenInvoiceAmount;
        private decimal _prevSessionOverdueInvoiceAmount;
        private decimal _prevSessionPaidInvoiceAmount;

        /// <summary>
        /// Preference keys used both to write and to read the saved figures, so a key must match
        /// exactly in PreserveCurrentState and LoadPreservedState.
        /// </summary>
        string OpenInvoiceCountString = "OpenInvoiceCountString";
        string OverdueInvoiceCountString = "OverdueInvoiceCountString";
        string PaidInvoiceCountString = "PaidInvoiceCountString";

        string OpenInvoiceAmountString = "OpenInvoiceAmountString";
        string OverdueInvoiceAmountString = "OverdueInvoiceAmountString";
        string PaidInvoiceAmountString = "PaidInvoiceAMountString";

        /// <summary>Gets data model instance for the open invoice data</summary>
        public IncomeTrackerDataModel IncomeTrackerOpenInvoiceData = new IncomeTrackerDataModel();

        /// <summary>Gets data model instance for the overdue invoice data</summary>
        public IncomeTrackerDataModel IncomeTrackerOverdueInvoiceData = new IncomeTrackerDataModel();

        /// <summary>Gets data model instance for the paid invoice data</summary>
        public IncomeTrackerDataModel IncomeTrackerPaidInvoiceData = new IncomeTrackerDataModel();

        #endregion

        #region Constructor

        /// <summary>
        /// Subscribing here, before Initialize, lets any change notifications raised when
        /// LoadPreservedState assigns the loaded values reach the handler.
        /// </summary>
        public IncomeTrackerModel()
        {
            IncomeTrackerOpenInvoiceData.PropertyChanged += IncomeTrackerDataModelOnPropertyChanged;
            IncomeTrackerOverdueInvoiceData.PropertyChanged += IncomeTrackerDataModelOnPropertyChanged;
            IncomeTrackerPaidInvoiceData.PropertyChanged += IncomeTrackerDataModelOnPropertyChanged;
        }

        /// <summary>
        /// Stores the current amount and count of the invoice data with respect to Counters and Aggregates
        /// </summary>
        private void PreserveCurrentState()
        {
            // A figure is written only when it differs from the loaded value and is not zero, so a
            // zero never overwrites a saved figure: loaded 5 and current 0 writes nothing and 5
            // stays stored. Current 7 against loaded 5 writes "7", and because the loaded value is
            // never updated, it is written again on every later call while it stays 7.
            if (_prevSessionOpenInvoiceCount != IncomeTrackerOpenInvoiceData.Count && IncomeTrackerOpenInvoiceData.Count != 0)
            {
                QBProxy.WritePreferencesToQB(OpenInvoiceCountString, IncomeTrackerOpenInvoiceData.Count.ToString(CultureInfo.InvariantCulture), false);
            }
            if (_prevSessionOverdueInvoiceCount != IncomeTrackerOverdueInvoiceData.Count && IncomeTrackerOverdueInvoiceData.Count != 0)
            {
                QBProxy.WritePreferencesToQB(OverdueInvoiceCountString, IncomeTrackerOverdueInvoiceData.Count.ToString(CultureInfo.InvariantCulture), false);
            }
            if (_prevSessionPaidInvoiceCount != IncomeTrackerPaidInvoiceData.Count && IncomeTrackerPaidInvoiceData.Count != 0)
            {
                QBProxy.WritePreferencesToQB(PaidInvoiceCountString, IncomeTrackerPaidInvoiceData.Count.ToString(CultureInfo.InvariantCulture), false);
            }
            // Amounts are written with the invariant culture, so 1234.5 is stored as "1234.5"
            // whatever the user's locale; LoadPreservedState parses it back with the same culture.
            if (_prevSessionOpenInvoiceAmount != IncomeTrackerOpenInvoiceData.Amount && IncomeTrackerOpenInvoiceData.Amount != 0)
            {
                QBProxy.WritePreferencesToQB(OpenInvoiceAmountString, IncomeTrackerOpenInvoiceData.Amount.ToString(CultureInfo.InvariantCulture), false);
            }
            if (_prevSessionOverdueInvoiceAmount != IncomeTrackerOverdueInvoiceData.Amount && IncomeTrackerOverdueInvoiceData.Amount != 0)
            {
                QBProxy.WritePreferencesToQB(OverdueInvoiceAmountString, IncomeTrackerOverdueInvoiceData.Amount.ToString(CultureInfo.InvariantCulture), false);
            }
            if (_prevSessionPaidInvoiceAmount != IncomeTrackerPaidInvoiceData.Amount && IncomeTrackerPaidInvoiceData.Amount != 0)
            {
                QBProxy.WritePreferencesToQB(PaidInvoiceAmountString, IncomeTrackerPaidInvoiceData.Amount.ToString(CultureInfo.InvariantCulture), false);
            }
        }

        /// <summary>
        /// Reads the six saved figures into the previous-session fields and copies them into the
        /// data models so the view shows last session's numbers straight away.
        /// </summary>
        private void LoadPreservedState()
        {
            string setTodisplay = QBProxy.ReadPreferencesFromQB(OpenInvoiceCountString, false, 0);
            // A missing preference comes back as an empty string and is replaced with "0", so an
            // empty value loads as zero. Any other non-numeric text makes Convert.ToInt32 throw
            // FormatException.
            setTodisplay = setTodisplay == string.Empty ? "0" : setTodisplay;
            _prevSessionOpenInvoiceCount = Convert.ToInt32(setTodisplay);

            setTodisplay = QBProxy.ReadPreferencesFromQB(OverdueInvoiceCountString, false, 0);
            setTodisplay = setTodisplay == string.Empty ? "0" : setTodisplay;
            _prevSessionOverdueInvoiceCount = Convert.ToInt32(setTodisplay);

            setTodisplay = QBProxy.ReadPreferencesFromQB(PaidInvoiceCountString, false, 0);
            setTodisplay = setTodisplay == string.Empty ? "0" : setTodisplay;
            _prevSessionPaidInvoiceCount = Convert.ToInt32(setTodisplay);

            setTodisplay = QBProxy.ReadPreferencesFromQB(OpenInvoiceAmountString, false, 0);
            setTodisplay = setTodisplay == string.Empty ? "0" : setTodisplay;
            // Parsing with the invariant culture matches the format used when writing, so "1234.5"
            // becomes 1234.5 even on a machine whose locale uses a comma as the decimal separator.
            _prevSessionOpenInvoiceAmount = Convert.ToDecimal(setTodisplay, CultureInfo.InvariantCulture);

            setTodisplay = QBProxy.ReadPreferencesFromQB(OverdueInvoiceAmountString, false, 0);
            setTodisplay = setTodisplay == string.Empty ? "0" : setTodisplay;
            _prevSessionOverdueInvoiceAmount = Convert.ToDecimal(setTodisplay, CultureInfo.InvariantCulture);

            setTodisplay = QBProxy.ReadPreferencesFromQB(PaidInvoiceAmountString, false, 0);
            setTodisplay = setTodisplay == string.Empty ? "0" : setTodisplay;
            _prevSessionPaidInvoiceAmount = Convert.ToDecimal(setTodisplay, CultureInfo.InvariantCulture);


            // Amounts are assigned before counts; the count assignments are the ones that lead the
            // handler to raise NoDataFound.
            IncomeTrackerOpenInvoiceData.Amount = _prevSessionOpenInvoiceAmount;
            IncomeTrackerOverdueInvoiceData.Amount = _prevSessionOverdueInvoiceAmount;
            IncomeTrackerPaidInvoiceData.Amount = _prevSessionPaidInvoiceAmount;

            IncomeTrackerOpenInvoiceData.Count = _prevSessionOpenInvoiceCount;
            IncomeTrackerOverdueInvoiceData.Count = _prevSessionOverdueInvoiceCount;
            IncomeTrackerPaidInvoiceData.Count = _prevSessionPaidInvoiceCount;
        }

        /// <summary>
        /// Initialize the model.
        /// </summary>
        public void Initialize()
        {
            // The only step of initialization, so the saved figures are in the data models before
            // any query task is registered.
            LoadPreservedState();
        }

        /// <summary>
        /// Gets the Flag for whether the data is registers count
        /// </summary>
        public bool NoDataFound
        {
            // True when the three counts add up to zero or less, for example 0 + 0 + 0; a single
            // paid invoice makes it false.
            get { return (IncomeTrackerPaidInvoiceData.Count + IncomeTrackerOpenInvoiceData.Count + IncomeTrackerOverdueInvoiceData.Count) <= 0; }
        }

        /// <summary>
        /// Gets the OpenInvoice amount.
        /// </summary>
        public String DisplayOpenInvoiceAmount
        {
            get
            {
                // A negative amount is negated and placed into the NegativeAmount resource format,
                // so -1234.5 becomes "1,234.50" inside that format. Other amounts are shown
                // directly, so 1234.5 gives "1,234.50". The fixed en-US culture gives comma
                // grouping and two decimals whatever the user's locale.
                return IncomeTrackerOpenInvoiceData.Amount < 0 ?
                    String.Format(DisplayStringResources.NegativeAmount, (-IncomeTrackerOpenInvoiceData.Amount).ToString("N2", new CultureInfo("en-US"))) : IncomeTrackerOpenInvoiceData.Amount.ToString("N2", new CultureInfo("en-US"));
            }
        }

        /// <summary>
        /// Gets the OverdueInvoice amount.
        /// </summary>
        public String DisplayOverdueInvoiceAmount
        {
            get
            {
                // Same negative-amount handling as the open invoice amount, applied to the overdue
                // data model.
                return IncomeTrackerOverdueInvoiceData.Amount < 0 ?
                    String.Format(DisplayStringResources.NegativeAmount, (-IncomeTrackerOverdueInvoiceData.Amount).ToString("N2", new CultureInfo("en-US"))) : IncomeTrackerOverdueInvoiceData.Amount.ToString("N2", new CultureInfo("en-US"));
            }
        }

        /// <summary>
        /// Gets the Paid amount.
        /// </summary>
        public String DisplayPaidInvoiceAmount
        {
            get
            {
                // Same negative-amount handling, applied to the paid data model.
                return IncomeTrackerPaidInvoiceData.Amount < 0 ?
                    String.Format(DisplayStringResources.NegativeAmount, (-IncomeTrackerPaidInvoiceData.Amount).ToString("N2", new CultureInfo("en-US"))) : IncomeTrackerPaidInvoiceData.Amount.ToString("N2", new CultureInfo("en-US"));
            }
        }

        /// <summary>
        /// Gets the MoneyIn header text.
        /// </summary>
        public String MoneyInHeaderText
        {
            get { return DisplayStringResources.MoneyInHeader; }
        }

        /// <summary>
        /// Gets the MoneyIn button text.
        /// </summary>
        public String MoneyInButtonText
        {
            get { return DisplayStringResources.MoneyInButtonText; }
        }


        /// <summary>
        /// Gets the Paid label text.
        /// </summary>
        public String DisplayPaidLabel
        {
            get { return DisplayStringResources.PaidLabelText; }
        }

        /// <summary>
        /// Gets the UnPaid label text.
        /// </summary>
        public String DisplayUnPaidLabel
        {
            get { return DisplayStringResources.UnpaidLabelText; }
        }

        /// <summary>
        /// Gets the OpenInvoice count.
        /// </summary>
        public String DisplayOpenInvoiceCount
        {
            // Counts use the invariant culture, so they show plain digits with no grouping, for
            // example "1234".
            get { return IncomeTrackerOpenInvoiceData.Count.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Gets the OverdueInvoice count.
        /// </summary>
        public String DisplayOverdueInvoiceCount
        {
            get { return IncomeTrackerOverdueInvoiceData.Count.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Gets the Paid count.
        /// </summary>
        public String DisplayPaidInvoiceCount
        {
            get { return IncomeTrackerPaidInvoiceData.Count.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Gets the OpenInvoice count text.
        /// </summary>
        public String DisplayOpenInvoiceText
        {
            get
            {
                return DisplayStringResources.OpenInvoice;
            }
        }

        /// <summary>
        /// Gets the OverdueInvoice count text.
        /// </summary>
        public String DisplayOverdueInvoiceText
        {
            get
            {
                return DisplayStringResources.OverDueInvoice;
            }
        }

        /// <summary>
        /// Gets the Paid count text.
        /// </summary>
        public String DisplayPaidInvoiceText
        {
            get
            {
                return DisplayStringResources.PaidInvoice;
            }
        }

        /// <summary>
        /// IInsightsRepository implementation
        /// </summary>
        public InsightsRepository InsightsRepositoryInstance
        {
            // Returns the shared InsightsRepository.Instance, so every call uses the same
            // repository object.
            get { return InsightsRepository.Instance; }
        }

        /// <summary>
        /// set the continuation task based on the KeyValue pair recieved.
        /// </summary>
        /// <param name="queryKeyValuePair"></param>
        public void SetContinuationTask(KeyValuePair<QueryItem, Task<IDataReader>> queryKeyValuePair)
        {
            //Storing the present state of the counter and aggregates into a separate variable to storing into but file.
            // Doing this so that persistent data remaining intact with out any problem.
            PreserveCurrentState();
            // Routes the task by query view to the data model it belongs to. A view that is not
            // one of these three falls through and nothing is registered, although
            // PreserveCurrentState has already run.
            switch (queryKeyValuePair.Key.QueryView)
            {
                case InsightsQueryView.InsightsOpenInvoice:
                    {
                        // The data model receives the query and its task first; then GetData of
                        // that same model is registered with the repository as the success handler
                        // for this query and task.
                        IncomeTrackerOpenInvoiceData.SetTask(queryKeyValuePair);
                        InsightsRepositoryInstance.RegisterSucceededHandler(
                            queryKeyValuePair.Key,
                            queryKeyValuePair.Value, IncomeTrackerOpenInvoiceData.GetData);
                        break;
                    }

                case InsightsQueryView.InsightsOverdueinvoice:
                    {
                        IncomeTrackerOverdueInvoiceData.SetTask(queryKeyValuePair);
                        InsightsRepositoryInstance.RegisterSucceededHandler(
                            queryKeyValuePair.Key,
                            queryKeyValuePair.Value, IncomeTrackerOverdueInvoiceData.GetData);
                        break;
                    }

                case InsightsQueryView.InsightsPaid:
                    {
                        IncomeTrackerPaidInvoiceData.SetTask(queryKeyValuePair);
                        InsightsRepositoryInstance.RegisterSucceededHandler(
                            queryKeyValuePair.Key,
                            queryKeyValuePair.Value, IncomeTrackerPaidInvoiceData.GetData);
                        break;
                    }
            }
        }

        /// <summary>
        /// Clean up objects on widget close.
        /// </summary>
        public void CleanUp()
        {
            // Each of the three data models is cleaned up in turn.
            IncomeTrackerOpenInvoiceData.CleanUp();
            IncomeTrackerOverdueInvoiceData.CleanUp();
            IncomeTrackerPaidInvoiceData.CleanUp();
        }

        /// <summary>
        /// DataModelOnPropertyChanged method is used to notify the property
        /// changes based on the received properties
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="propertyChangedEventArgs"></param>
        private void IncomeTrackerDataModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The sender is not checked, so an Amount change on any one model raises notifications
            // for all three amount display strings. The view then rereads each of them.
            if (String.Compare(propertyChangedEventArgs.PropertyName, "Amount", StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged(new[] { "DisplayOpenInvoiceAmount" });
                NotifyPropertyChanged(new[] { "DisplayOverdueInvoiceAmount" });
                NotifyPropertyChanged(new[] { "DisplayPaidInvoiceAmount" });
            }

            // A Count change raises the three count strings, the three CountText names and
            // NoDataFound, since NoDataFound is derived from all three counts.
            if (String.Compare(propertyChangedEventArgs.PropertyName, "Count", StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged(new[] { "DisplayOpenInvoiceCount" });
                NotifyPropertyChanged(new[] { "DisplayOverdueInvoiceCount" });
                NotifyPropertyChanged(new[] { "DisplayPaidInvoiceCount" });
                NotifyPropertyChanged(new[] { "DisplayOpenInvoiceCountText" });
                NotifyPropertyChanged(new[] { "DisplayOverdueInvoiceCountText" });
                NotifyPropertyChanged(new[] { "DisplayPaidInvoiceCountText" });
                NotifyPropertyChanged(new[] { "NoDataFound" });
            }

            // When a data model reports FinishedLoading, the model calls its own FinishedLoading,
            // so the loaded state passes up from a data model to this model.
            if (String.Compare(propertyChangedEventArgs.PropertyName, "FinishedLoading", StringComparison.Ordinal) == 0)
            {
                FinishedLoading();
            }
        }
        #endregion
    }
}
