/*
 * Keeps the window's layout per user as typed properties over ApplicationSettingsBase. Each getter
 * and setter goes through the base indexer with a key spelled exactly like the property, and
 * Default hands out one shared instance. The scalar settings take their first values from the
 * DefaultSettingValue text, converted to the property's type: column widths, the sort direction
 * Ascending, the sorted column Date, the show flags and the splitter distance. The Hashtable
 * column-size settings have no default in their attributes and are stored in binary form.
 */
using System.Collections;
using System.ComponentModel;
using System.Configuration;

namespace PelsaLin.Properties
{
    /// <summary>
    /// The window's layout, kept per user: column widths and sort of each grid, the splitter position and what the
    /// left-hand list and the right-hand options show.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the new instance so that reads and writes through it are serialized
        /// across threads; the static readonly field builds it once, and Default returns that same
        /// object each time.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The six widths of the downloaded-transactions grid: Date, Status, Number, Description,
        /// Payment and Deposit.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("70")]
        public int DlgMainLHSGridColumnSizesDate
        {
            // The indexer returns object, so each getter casts; the key must match a property
            // defined on this class, or the base indexer throws SettingsPropertyNotFoundException.
            get { return (int)this["DlgMainLHSGridColumnSizesDate"]; }
            set { this["DlgMainLHSGridColumnSizesDate"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("70")]
        public int DlgMainLHSGridColumnSizesStatus
        {
            get { return (int)this["DlgMainLHSGridColumnSizesStatus"]; }
            set { this["DlgMainLHSGridColumnSizesStatus"] = value; }
        }

        /// <summary>
        /// Number starts narrower (55) and Description wider (150) than the other columns, which
        /// start at 70.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("55")]
        public int DlgMainLHSGridColumnSizesNumber
        {
            get { return (int)this["DlgMainLHSGridColumnSizesNumber"]; }
            set { this["DlgMainLHSGridColumnSizesNumber"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("150")]
        public int DlgMainLHSGridColumnSizesDescription
        {
            get { return (int)this["DlgMainLHSGridColumnSizesDescription"]; }
            set { this["DlgMainLHSGridColumnSizesDescription"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("70")]
        public int DlgMainLHSGridColumnSizesPayment
        {
            get { return (int)this["DlgMainLHSGridColumnSizesPayment"]; }
            set { this["DlgMainLHSGridColumnSizesPayment"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("70")]
        public int DlgMainLHSGridColumnSizesDeposit
        {
            get { return (int)this["DlgMainLHSGridColumnSizesDeposit"]; }
            set { this["DlgMainLHSGridColumnSizesDeposit"] = value; }
        }

        /// <summary>
        /// The default text "Ascending" is converted to the ListSortDirection member of that name.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Ascending")]
        public ListSortDirection DlgMainLHSGridSortOrder
        {
            get { return (ListSortDirection)this["DlgMainLHSGridSortOrder"]; }
            set { this["DlgMainLHSGridSortOrder"] = value; }
        }

        /// <summary>
        /// The grid's column name to sort by, held as text; "Date" is the one used when nothing has
        /// been saved.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Date")]
        public string DlgMainLHSGridSortedColumn
        {
            get { return (string)this["DlgMainLHSGridSortedColumn"]; }
            set { this["DlgMainLHSGridSortedColumn"] = value; }
        }

        /// <summary>
        /// Both show flags of the left-hand list start off.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool DlgMainLHSShowMatched
        {
            get { return (bool)this["DlgMainLHSShowMatched"]; }
            set { this["DlgMainLHSShowMatched"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool DlgMainLHSShowRenamed
        {
            get { return (bool)this["DlgMainLHSShowRenamed"]; }
            set { this["DlgMainLHSShowRenamed"] = value; }
        }

        /// <summary>
        /// The option buttons on the right-hand side start hidden.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool DlgMainRHSShowOptions
        {
            get { return (bool)this["DlgMainRHSShowOptions"]; }
            set { this["DlgMainRHSShowOptions"] = value; }
        }

        /// <summary>
        /// The default of 420 is the same splitter distance InitializeComponent sets on the main
        /// split container.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("420")]
        public int DlgMainSplitterDistance
        {
            get { return (int)this["DlgMainSplitterDistance"]; }
            set { this["DlgMainSplitterDistance"] = value; }
        }

        /// <summary>
        /// A Hashtable can't be converted from a plain default text, so it is serialized as binary
        /// and carries no DefaultSettingValue.
        /// </summary>
        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Binary)]
        public Hashtable DlgMainRHSSimpleTransactionGridColumnSizes
        {
            get { return (Hashtable)this["DlgMainRHSSimpleTransactionGridColumnSizes"]; }
            set { this["DlgMainRHSSimpleTransactionGridColumnSizes"] = value; }
        }

        /// <summary>
        /// The only flag here whose default is True.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool DlgMainRHSSimpleTransactionShowSplit
        {
            get { return (bool)this["DlgMainRHSSimpleTransactionShowSplit"]; }
            set { this["DlgMainRHSSimpleTransactionShowSplit"] = value; }
        }

        /// <summary>
        /// The deposit list grid keeps only its column sizes; no sort order or sorted column is
        /// stored for it.
        /// </summary>
        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Binary)]
        public Hashtable DlgMainRHSMoneyInDepositListGridColumnSizes
        {
            get { return (Hashtable)this["DlgMainRHSMoneyInDepositListGridColumnSizes"]; }
            set { this["DlgMainRHSMoneyInDepositListGridColumnSizes"] = value; }
        }

        /// <summary>
        /// The open-invoices grid of the deposit pane: its sizes, then its sort order and sorted
        /// column with the same defaults as the left-hand grid.
        /// </summary>
        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Binary)]
        public Hashtable DlgMainRHSMoneyInDepositOpenInvoicesGridColumnSizes
        {
            get { return (Hashtable)this["DlgMainRHSMoneyInDepositOpenInvoicesGridColumnSizes"]; }
            set { this["DlgMainRHSMoneyInDepositOpenInvoicesGridColumnSizes"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Ascending")]
        public ListSortDirection DlgMainRHSMoneyInDepositOpenInvoicesGridSortOrder
        {
            get { return (ListSortDirection)this["DlgMainRHSMoneyInDepositOpenInvoicesGridSortOrder"]; }
            set { this["DlgMainRHSMoneyInDepositOpenInvoicesGridSortOrder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Date")]
        public string DlgMainRHSMoneyInDepositOpenInvoicesGridSortedColumn
        {
            get { return (string)this["DlgMainRHSMoneyInDepositOpenInvoicesGridSortedColumn"]; }
            set { this["DlgMainRHSMoneyInDepositOpenInvoicesGridSortedColumn"] = value; }
        }

        /// <summary>
        /// The undeposited-funds grid of the deposit pane, stored in the same three-setting
        /// pattern.
        /// </summary>
        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Binary)]
        public Hashtable DlgMainRHSMoneyInDepositUndepositedFundsGridColumnSizes
        {
            get { return (Hashtable)this["DlgMainRHSMoneyInDepositUndepositedFundsGridColumnSizes"]; }
            set { this["DlgMainRHSMoneyInDepositUndepositedFundsGridColumnSizes"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Ascending")]
        public ListSortDirection DlgMainRHSMoneyInDepositUndepositedFundsGridSortOrder
        {
            get { return (ListSortDirection)this["DlgMainRHSMoneyInDepositUndepositedFundsGridSortOrder"]; }
            set { this["DlgMainRHSMoneyInDepositUndepositedFundsGridSortOrder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Date")]
        public string DlgMainRHSMoneyInDepositUndepositedFundsGridSortedColumn
        {
            get { return (string)this["DlgMainRHSMoneyInDepositUndepositedFundsGridSortedColumn"]; }
            set { this["DlgMainRHSMoneyInDepositUndepositedFundsGridSortedColumn"] = value; }
        }

        /// <summary>
        /// The bill payment grid: sizes, sort order and sorted column.
        /// </summary>
        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Binary)]
        public Hashtable DlgMainRHSBillPaymentTableGridColumnSizes
        {
            get { return (Hashtable)this["DlgMainRHSBillPaymentTableGridColumnSizes"]; }
            set { this["DlgMainRHSBillPaymentTableGridColumnSizes"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Ascending")]
        public ListSortDirection DlgMainRHSBillPaymentTableGridSortOrder
        {
            get { return (ListSortDirection)this["DlgMainRHSBillPaymentTableGridSortOrder"]; }
            set { this["DlgMainRHSBillPaymentTableGridSortOrder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Date")]
        public string DlgMainRHSBillPaymentTableGridSortedColumn
        {
            get { return (string)this["DlgMainRHSBillPaymentTableGridSortedColumn"]; }
            set { this["DlgMainRHSBillPaymentTableGridSortedColumn"] = value; }
        }

        /// <summary>
        /// The manual-match grid: sizes, sort order and sorted column, with the same Ascending and
        /// Date defaults.
        /// </summary>
        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Binary)]
        public Hashtable DlgMainRHSManualMatchGridColumnSizes
        {
            get { return (Hashtable)this["DlgMainRHSManualMatchGridColumnSizes"]; }
            set { this["DlgMainRHSManualMatchGridColumnSizes"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Ascending")]
        public ListSortDirection DlgMainRHSManualMatchGridSortOrder
        {
            get { return (ListSortDirection)this["DlgMainRHSManualMatchGridSortOrder"]; }
            set { this["DlgMainRHSManualMatchGridSortOrder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Date")]
        public string DlgMainRHSManualMatchGridSortedColumn
        {
            get { return (string)this["DlgMainRHSManualMatchGridSortedColumn"]; }
            set { this["DlgMainRHSManualMatchGridSortedColumn"] = value; }
        }
    }
}
