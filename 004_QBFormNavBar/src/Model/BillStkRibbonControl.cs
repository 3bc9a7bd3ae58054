/*
 * Builds the ribbon entries for the bill form by filling the inherited _dataCollection with
 * button, toggle-button and menu-item descriptors, keyed by StringResources keys. The base
 * constructor runs first with the shared controls object. The body then stores this form's own
 * entries. Every entry sets Connect2Bridge to ProxyToQBForms, and most carry a qbw: command string
 * in CmdValue along with label, icon and tooltip text, while several start with Visibility
 * Collapsed. Last, CustomizeBaseObjs rewrites the labels, tooltips and TrackId values of entries
 * this class never adds, so those entries must already be present when it runs.
 */
using System.Windows;

using QBFormNavBar.Properties;
namespace QBFormNavBar.Model
{
    /// <summary>
    /// Adds bill-specific entries to the set prepared by BaseRibbonControl and adjusts a few of the
    /// inherited ones. It declares no fields of its own.
    /// </summary>
    class BillStkRibbonControl : BaseRibbonControl
    {
        /// <summary>
        /// Because of the base(ctrlObj) call, base construction finishes before any entry below is
        /// written. That is why CustomizeBaseObjs, called at the end of this body, can read entries
        /// it did not create.
        /// </summary>
        public BillStkRibbonControl(CommonControls ctrlObj)
            : base(ctrlObj)
        {
            // This is the common QBCmd shape: CmdValue holds a qbw: command, and the label string
            // doubles as the tooltip title. Most entries below repeat this shape with a different
            // command, icon and tooltip.
            _dataCollection[StringResources.KeyPayBillButton] = new ButtonData()
            { Label = StringResources.LabelPayBillButton, LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_paybills_20.ico", System.UriKind.Relative), Type = ControlType.QBCmd, CmdValue = @"qbw:billpayment", Connect2Bridge = ProxyToQBForms, ToolTipTitle = StringResources.LabelPayBillButton, ToolTipDescription = StringResources.PayBillButtonTooltip};
            
            // This is the only ToggleButtonData in the class, using ControlType.ToggleBtn. Its
            // CmdValue "multientity" has no qbw: prefix, unlike the QBCmd entries.
            _dataCollection[StringResources.KeyMultiEntityButton] = new ToggleButtonData()
            { Label = StringResources.LabelMultiEntityButton, LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/Multi_Entity_Icon.png", System.UriKind.Relative), Type = ControlType.ToggleBtn, CmdValue = "multientity", Connect2Bridge = ProxyToQBForms, ToolTipTitle = StringResources.LabelMultiEntityButton, ToolTipDescription = StringResources.MultiEntityTooltip };
            // Uses its own ControlType, LandedCostBtnCmd, instead of QBCmd. CmdValue is one
            // literal qbw:Launch_dt_app_shell command whose query string carries window size,
            // title and url parameters together. The button starts Collapsed.
            _dataCollection[StringResources.KeyLandedCostButton] = new ButtonData()
            { Label = StringResources.LabelLandedCostButton, LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_apply_landedCost_20.ico", System.UriKind.Relative), Type = ControlType.LandedCostBtnCmd, CmdValue = @"qbw:Launch_dt_app_shell?authType=3&showNavBar=1&useIE=1&isWPFModal=1&height=1050&width=975&setLocalPlugin=1&title=LandedCost&url=qbdt-landedcost-ui/wizard?localguest=true", Connect2Bridge = ProxyToQBForms, ToolTipTitle = StringResources.LabelLandedCostButton, ToolTipDescription = StringResources.LandedCostButtonTooltip, Visibility = Visibility.Collapsed };
            // The unapply button and the print-without menu item below both start Collapsed with
            // an empty CmdValue. Each has a dedicated ControlType instead of QBCmd.
            _dataCollection[StringResources.KeyLandedCostUnApplyButton] = new ButtonData()
            { Label = StringResources.LabelLandedCostUnApplyButton, LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_reset_landedCost_20.ico", System.UriKind.Relative), Type = ControlType.LandedCostUnApplyCmd, CmdValue = @"", Connect2Bridge = ProxyToQBForms, ToolTipTitle = StringResources.LabelLandedCostUnApplyButton, ToolTipDescription = StringResources.LandedCostUnApplyButtonTooltip, Visibility = Visibility.Collapsed};
            // As a MenuItemData it sets Header as well as Label, both to the same resource string.
            _dataCollection[StringResources.KeyPrintWithoutLandedCostMenuItem] = new MenuItemData()
            { Label = StringResources.LabelPrintWithoutLandedCostMenuItem, Header = StringResources.LabelPrintWithoutLandedCostMenuItem, LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_print_20.ico", System.UriKind.Relative), Type = ControlType.PrintWithoutLandedCost, CmdValue = @"", Connect2Bridge = ProxyToQBForms, ToolTipTitle = StringResources.LabelPrintWithoutLandedCostMenuItem, ToolTipDescription = StringResources.PrintWithoutLandedCostToolTip, Visibility = Visibility.Collapsed};
            // Uses ControlType.ImportBillCmd, and its CmdValue passes pluginid and plugincontext
            // query parameters. It is the only entry in this class whose Visibility is set
            // explicitly to Visible.
            _dataCollection[StringResources.KeyImportBillButton] = new ButtonData()
            { Label = StringResources.LabelImportBillButton, LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_importbill_20.ico", System.UriKind.Relative), Type = ControlType.ImportBillCmd, CmdValue = @"qbw:launch_appshell_plugin?pluginid=UploadBillsPlugin&plugincontext=ENTER_BILLS", Connect2Bridge = ProxyToQBForms, ToolTipTitle = StringResources.LabelImportBillButton, ToolTipDescription = StringResources.ImportBillTooltip, Visibility = Visibility.Visible };
            // Unlike its neighbours, this entry sets no tooltip title or description. It shares
            // the generic document_18x18 icon with the next entry.
            _dataCollection[StringResources.KeyPayBillsButton] = new ButtonData()
            { Label = StringResources.LabelPayBillsButton, LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/document_18x18.png", System.UriKind.Relative), Type = ControlType.QBCmd, CmdValue = @"qbw:paybills", Connect2Bridge = ProxyToQBForms };
            // Sets no CmdValue and no tooltip, and starts Collapsed.
            _dataCollection[StringResources.KeyIPDBillingSolution] = new ButtonData()
            { Label = StringResources.LabelIPDBillingSolutionButton, LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/document_18x18.png", System.UriKind.Relative), Type = ControlType.QBCmd, Visibility = Visibility.Collapsed, Connect2Bridge = ProxyToQBForms };
            // A QBCmd menu item with no LargeImage; only Label, Header, command and tooltip are
            // given.
            _dataCollection[StringResources.KeyPrnStockButton] = new MenuItemData()
            { Label = StringResources.LabelPrnStockButton, Header = StringResources.LabelPrnStockButton, Type = ControlType.QBCmd, CmdValue = @"qbw:printstocklist", Connect2Bridge = ProxyToQBForms, ToolTipTitle = StringResources.LabelPrnStockButton, ToolTipDescription = StringResources.PrnStockTooltip};

            // This and the next five report buttons all use the QBCmd shape with a TrackId added.
            // The values run 84 through 88 here, and the approval-list button uses 107. Changing a
            // TrackId changes only that number on the entry.
            _dataCollection[StringResources.KeyItemListingReport] = new ButtonData()
            { Label = StringResources.LabelItemListingReport, LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_list_20.png", System.UriKind.Relative), Type = ControlType.QBCmd, CmdValue = @"qbw:item_listing", Connect2Bridge = ProxyToQBForms, ToolTipDescription = StringResources.ItemListingReportTooltip, ToolTipTitle = StringResources.ItemListingReportButton, TrackId = 84 };
            _dataCollection[StringResources.KeyOpenPurchanseOrderDetail] = new ButtonData()
            { Label = StringResources.LabelOpenPurchanseOrderDetail, LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_openinvoices_20.ico", System.UriKind.Relative), Type = ControlType.QBCmd, CmdValue = @"qbw:openpurchase_order_detail", Connect2Bridge = ProxyToQBForms, ToolTipDescription = StringResources.OpenPurchanseOrderDetailTooltip, ToolTipTitle = StringResources.OpenPurchanseOrderDetailButton, TrackId = 85 };
            _dataCollection[StringResources.KeyVendorBalanceDetail] = new ButtonData()
            { Label = StringResources.LabelVendorBalanceDetail, LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_currentBal_20.png", System.UriKind.Relative), Type = ControlType.QBCmd, CmdValue = @"qbw:vendor_balance_detail", Connect2Bridge = ProxyToQBForms, ToolTipDescription = StringResources.VendorBalanceDetailTooltip, ToolTipTitle = StringResources.VendorBalanceDetailButton, TrackId = 86 };
            _dataCollection[StringResources.KeyUnpaidBillsDetail] = new ButtonData()
            { Label = StringResources.LabelUnpaidBillsDetail, LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_open_20.png", System.UriKind.Relative), Type = ControlType.QBCmd, CmdValue = @"qbw:unpaid_bills_detail", Connect2Bridge = ProxyToQBForms, ToolTipDescription = StringResources.UnpaidBillsDetailTooltip, ToolTipTitle = StringResources.UnpaidBillsDetailButton, TrackId = 87 };
            _dataCollection[StringResources.KeyPurchasesByVendorDetail] = new ButtonData()
            { Label = StringResources.LabelPurchasesByVendorDetail, LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_reports_By_20.png", System.UriKind.Relative), Type = ControlType.QBCmd, CmdValue = @"qbw:vendor_purchases_detail", Connect2Bridge = ProxyToQBForms, ToolTipDescription = StringResources.PurchasesByVendorDetailTooltip, ToolTipTitle = StringResources.PurchasesByVendorDetailButton, TrackId = 88 };
            _dataCollection[StringResources.KeyApprovalListDetail] = new ButtonData()
            { Label = StringResources.LabelApprovalListDetail, LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/ApprovalList.png", System.UriKind.Relative), Type = ControlType.QBCmd, CmdValue = @"qbw:track_approve_trans", Connect2Bridge = ProxyToQBForms, ToolTipDescription = StringResources.ApprovalListDetailTooltip, ToolTipTitle = StringResources.ApprovalListDetailButton, TrackId = 107 };

            //// `BillPayment Controls`
            _dataCollection[StringResources.keySchedulePayments] = new ButtonData()
            {
                Label = StringResources.LabelSchedulePaymentsButton,
                LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/Schedule_Online_Payment_Icon.png", System.UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:SchedulePayments",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelSchedulePaymentsButton,
                ToolTipDescription = StringResources.SchedulePaymentsButtonTooltip,
            };
    
            // The tooltip title comes from its own LabelPaymentStatusToolTipTitleButton resource
            // rather than reusing the label string.
            _dataCollection[StringResources.keyPaymentStatus] = new ButtonData()
            {
                Label = StringResources.LabelPaymentStatusButton,
                LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/View_scheduled_payment_icon.png", System.UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:PaymentStatus",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelPaymentStatusToolTipTitleButton,
                ToolTipDescription = StringResources.PaymentStatusToolTipDescriptionButton,
            };
            // Written under the same keySchedulePayments key as the schedule entry above, with
            // identical fields except that this one is created with Visibility Collapsed.
            _dataCollection[StringResources.keySchedulePayments] = new ButtonData()
            {
                Label = StringResources.LabelSchedulePaymentsButton,
                LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/Schedule_Online_Payment_Icon.png", System.UriKind.Relative),
                Type = ControlType.QBCmd,
                Visibility = Visibility.Collapsed,
                CmdValue = "qbw:SchedulePayments",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelSchedulePaymentsButton,
                ToolTipDescription = StringResources.SchedulePaymentsButtonTooltip,
            };
            // Written under the same keyPaymentStatus key as the payment-status entry above, with
            // identical fields except that this one is created with Visibility Collapsed.
            _dataCollection[StringResources.keyPaymentStatus] = new ButtonData()
            {
                Label = StringResources.LabelPaymentStatusButton,
                LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/View_scheduled_payment_icon.png", System.UriKind.Relative),
                Type = ControlType.QBCmd,
                Visibility = Visibility.Collapsed,
                CmdValue = "qbw:PaymentStatus",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = StringResources.LabelPaymentStatusToolTipTitleButton,
                ToolTipDescription = StringResources.PaymentStatusToolTipDescriptionButton,
            };

            // Runs after base construction and after this constructor's own entries. It only
            // touches keys this constructor never writes.
            this.CustomizeBaseObjs();
        }

        /// <summary>
        /// Edits entries that base construction placed in _dataCollection, casting each one to the
        /// descriptor type it is expected to hold. KeyCreateItemsRecieptButton, KeyQuickRptButton,
        /// KeyTxnJrnlButton and KeyTxnHistButton are cast to ButtonData, and KeyVoidButton and
        /// KeyPrintButton to MenuItemData. If a key holds an entry of another reference type, the
        /// cast throws InvalidCastException and construction fails. The quick report and
        /// transaction journal entries are each cast twice, once for the tooltip and once for
        /// TrackId. Quick report, transaction history and transaction journal get TrackId 81, 82
        /// and 83, just below the 84 used by the first report button above.
        /// </summary>
        private void CustomizeBaseObjs()
        {
            ((ButtonData)this._dataCollection[StringResources.KeyCreateItemsRecieptButton]).Label = StringResources.LabelRecvItemsButton;

            ((MenuItemData)this._dataCollection[StringResources.KeyVoidButton]).ToolTipDescription = StringResources.BillVoidButtonTooltip;
            ((ButtonData)this._dataCollection[StringResources.KeyQuickRptButton]).ToolTipDescription = StringResources.BillQuickReportTooltip;
            ((ButtonData)this._dataCollection[StringResources.KeyTxnJrnlButton]).ToolTipDescription = StringResources.BillTransactionJournalTooltip;
            ((MenuItemData)this._dataCollection[StringResources.KeyPrintButton]).ToolTipDescription = StringResources.PrintBillorCheckTooltip;

            ((ButtonData)this._dataCollection[StringResources.KeyQuickRptButton]).TrackId = 81;
            ((ButtonData)this._dataCollection[StringResources.KeyTxnHistButton]).TrackId = 82;
            ((ButtonData)this._dataCollection[StringResources.KeyTxnJrnlButton]).TrackId = 83;
        }
    }
}
