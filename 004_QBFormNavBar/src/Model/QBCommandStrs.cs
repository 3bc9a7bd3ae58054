/*
 * Collects command strings as public const fields, grouped only by comments; the class has no
 * state or methods. Many values are qbw: commands, some with query-style parameters after ? joined
 * by &. The later groups hold bare words for menu entries and lower-camel RCS_ names. The values
 * are compared or passed as text, so changing one changes what every receiver must match exactly,
 * letter case included. Several constants share one value.
 */
namespace QBFormNavBar.Model
{

    /// <summary>
    /// As const fields, each value is compiled into every assembly that refers to it, so an
    /// assembly built against an old value keeps it until rebuilt. Identifiers mix k and K
    /// prefixes, and C# names are case-sensitive, so kQBCommandAddTimeCost and
    /// KQBCommandAddtimecost are two separate fields.
    /// </summary>
    public static class QBCommandStrs
    {
        public const string kQBCommandPrev  				= "qbw:prev";
        public const string kQBCommandNext  				= "qbw:next";
        public const string kQBCommandSave  				= "qbw:save_and_stay";
        public const string kQBCommandSaveAndNew 			= "qbw:new";
        public const string kQBCommandSpelling				= "qbw:spelling";
        public const string kQBCommandMemorize				= "qbw:memorize";
        public const string kQBCommandPreview				= "qbw:preview";
        /// <summary>
        /// qbw:print is the leading part of every qbw:print_ value and of qbw:printstocklist and
        /// qbw:printcrmemo, so only a whole-string comparison separates those from this one.
        /// </summary>
        public const string kQBCommandPrint				    = "qbw:print";
        public const string kQBCommandPrnLabel				= "qbw:print_shipping_label";
        public const string kQBCommandPrnEnvelope			= "qbw:print_envelope";
        public const string kQBCommandPrnPackingSlip		=  "qbw:print_packing_slip";
        public const string kQBCommandPrnBatchInv			= "qbw:print_invoices";
        public const string kQBCommandAttach				="qbw:attachments";
        /// <summary>
        /// Carries a src parameter after ?, so a receiver comparing whole strings must match the
        /// full value, parameter included, not just the command word.
        /// </summary>
        public const string kQBCommandBillingSoln			= "qbw:send_forms_options?src=qb_send_menu";
        /// <summary>
        /// This value and the next have no qbw: prefix and no colon, unlike the commands around
        /// them, so a test for the qbw: prefix would not match them.
        /// </summary>
        public const string kQBCommandEmail					= "email_form_now";
        public const string kQBCommandEmailFiles			= "email_form_with_files";
        public const string kQBCommandSendBatch				= "qbw:batch_send_forms";
        public const string kQBCommandEnterBill				= "qbw:bill_items_tab";
        public const string kQBCommandItemReceipt			= "qbw:itemreceipt";
        public const string kQBCommandSelectItemReceipt		= "qbw:bill_for_itemreceipts";
        public const string kQBCommandItemListForPurchOrder	= "qbw:items";
        /// <summary>
        /// kQBCommandOpenPurchaseOrders, further down, holds this same value, so a switch on the
        /// string cannot list both as case labels.
        /// </summary>
        public const string kQBCommandOpenPurchOrderRpt		= "qbw:open_purchase_orders";
        public const string kQBCommandOpenPurchOrderbyJobRpt	= "qbw:open_pobyjob";
        public const string kQBCommandPobyItemDetails		= "qbw:item_purchases_detail";
        public const string kQBCommandMemTxns				= "qbw:memorized_transactions";
        public const string kQBCommandFindTxn       = "qbw:find";
        public const string kQBCommandFindGenJrnl   = "qbw:GeneralJournalFind"; //issue: 587888
        public const string kQBCommandCreateInvFrmEst		= "qbw:createinv";
        public const string kQBCommandCreateSOFrmEst		= "qbw:createso";
        public const string kQBCommandCreatePOFrmEst		= "qbw:createpo";
        /// <summary>
        /// Uses estimate_letters with a type parameter, while the customize variant below uses
        /// write_letters with type and templategroup. The invoice letter pair further down repeats
        /// this shape with templategroup=7 instead of 8.
        /// </summary>
        public const string kQBCommandEstLetter				= "qbw:estimate_letters?type=1";
        public const string kQBCommandCustomizeEstLetter	= "qbw:write_letters?type=99&templategroup=8";
        public const string kQBCommandPickList				= "qbw:so_print_pick_list";
        public const string kQBCommandTransJournal			= "qbw:rpt_trans_journal";
        public const string kQBCommandCreateRegister		= "qbw:use_register";
        /// <summary>
        /// qbw:Save_As_PDF differs from KQBMenuCmdSaveAsPDF (SaveAsPDF) in prefix, underscores and
        /// case, so the two are not interchangeable in a comparison.
        /// </summary>
        public const string kQBCommandSavePDF				= "qbw:Save_As_PDF";
        /// <summary>
        /// This and kQBCommandManageTemplate share form_customize and differ only in the flow
        /// parameter, AdvancedHeader versus TemplateSelection.
        /// </summary>
        public const string kQBCommandCustomizeDesign       = "qbw:form_customize?flow=AdvancedHeader";
        public const string kQBCommandManageTemplate        = "qbw:form_customize?flow=TemplateSelection";
        public const string kQBCommandPrnBatchSO = "qbw:print_sales_orders";
        public const string kQBCommandPrnBatchPO = "qbw:print_purchase_orders";
        public const string kQBCommandDownloadCC = "qbw:online_banking_select";
        public const string kQBCommandPrnBatchCM = "qbw:print_credit_memos";

        //add #179207 issue support

        public const string kQBCommandBatchInv  			= "qbw:batchinvoice";
        /// <summary>
        /// These three share the recvpmts command and differ only in the source parameter:
        /// InvoiceScreen, SalesOrderScreen or EstimatesScreen. Splitting at ? yields recvpmts for
        /// all three, so the source value is what tells them apart.
        /// </summary>
        public const string kQBCommandRecvPayments  		= "qbw:recvpmts?source=InvoiceScreen";
        public const string kQBCommandRecvPaymentsSO  		= "qbw:recvpmts?source=SalesOrderScreen";
        public const string kQBCommandRecvPaymentsEst  		= "qbw:recvpmts?source=EstimatesScreen";
        public const string kQBCommandApplyCredits			= "qbw:apply_credits_to_invoice";
        /// <summary>
        /// Holds qbw:rexpenses, the same value as KQBCommandAddtimecost, so either field gives the
        /// same string, but a switch cannot use both as case labels.
        /// </summary>
        public const string kQBCommandAddTimeCost           = "qbw:rexpenses";
        public const string kQBCommandDoCreditMemo			= "qbw:creditmemo";

        /// <summary>
        /// These three share launch_shipping, without a qbw: prefix, and differ only in the Carrier
        /// parameter value.
        /// </summary>
        public const string kQBCommandLaunchFedEx           = "launch_shipping?Carrier=FedEx";
        public const string kQBCommandLaunchUPS             = "launch_shipping?Carrier=UPS";
        public const string kQBCommandLaunchUSPS            = "launch_shipping?Carrier=USPS";

        /// <summary>
        /// The qbbrowser commands pass a whole web address as the url parameter; the address
        /// contains its own : and / characters, so everything after url= is the address.
        /// </summary>
        public const string kQBCommandDropLocFedEx          = "qbw:qbbrowser?url=http://www.fedex.com/us/dropoff/";
        /// <summary>
        /// The launch_shiprush commands carry an action parameter and a Carrier parameter joined by
        /// &amp;. The end-of-day action name differs by carrier: DoEndOfDay in this group and
        /// Viewshipments in the third.
        /// </summary>
        public const string kQBCommandManageFedEx           = "qbw:launch_shiprush?ShipRush=RecentShipments&Carrier=FedEx";
        public const string kQBCommandPickupFedEx           = "qbw:qbbrowser?url=http://www.fedex.com/us/fcl/pckgenvlp/pickup/";
        public const string kQBCommandManifestFedEx         = "qbw:launch_shiprush?ShipRush=DoEndOfDay&Carrier=FedEx";
        public const string kQBCommandSettingsFedEx         = "qbw:launch_shiprush?ShipRush=Settings&Carrier=FedEx";

        public const string kQBCommandDropLocUPS            = "qbw:qbbrowser?url=http://www.ups.com/dropoff?loc=en_US/";
        public const string kQBCommandManageUPS             = "qbw:launch_shiprush?ShipRush=RecentShipments&Carrier=UPS";
        public const string kQBCommandPickupUPS             = "qbw:qbbrowser?url=https://wwwapps.ups.com/pickup/schedule?loc=en_US";
        public const string kQBCommandSettingsUPS           = "qbw:launch_shiprush?ShipRush=Settings&Carrier=UPS";

        public const string kQBCommandDropLocUSPS           = "qbw:qbbrowser?url=http://www.stamps.com/locatepo/";
        public const string kQBCommandManageUSPS            = "qbw:launch_shiprush?ShipRush=RecentShipments&Carrier=USPS";
        public const string kQBCommandPickupUSPS            = "qbw:qbbrowser?url=https://www.stamps.com/carrierpickup/";
        public const string kQBCommandManifestUSPS          = "qbw:launch_shiprush?ShipRush=Viewshipments&Carrier=USPS";
        public const string kQBCommandSettingsUSPS          = "qbw:launch_shiprush?ShipRush=Settings&Carrier=USPS";
        public const string kQBCommandMailForms             = "paper_mail_form_now";

        /// <summary>
        /// The two shipping manager commands share launch_shipping_manager, without a qbw: prefix,
        /// and differ only in the Launch parameter.
        /// </summary>
        public const string kQBCommandShipMgr              = "launch_shipping_manager?Launch=Dashboard";
        public const string kQBCommandShipMgrPurchaseLabel = "launch_shipping_manager?Launch=PurchaseLabel";

        public const string kQBCommandInvLetter				= "qbw:invoice_letters?type=1";
        public const string kQBCommandCustomizeInvLetter    = "qbw:write_letters?type=99&templategroup=7";

        public const string kQBCommandRefund                = "qbw:refund";
        public const string kQBCommandApply2Inv				= "qbw:apply_to_invoice";

        public const string kQBCommandOrderChecks            = "qbw:FSGOrderChecksWriteCheck";

        /// <summary>
        /// qbw:billpayment differs from kQBCommandPayBills (qbw:paybills). kQBCommandBill's value,
        /// qbw:bill, is the leading part of this, qbw:bill_items_tab and qbw:bill_for_itemreceipts,
        /// so only a whole-string comparison separates them.
        /// </summary>
        public const string kQBCommandPayBill               = "qbw:billpayment";
        public const string KQBCommandSchedulePayments      = "qbw:SchedulePayments";
        public const string KQBCommandPaymentStatus         = "qbw:PaymentStatus";
        public const string kQBCommandGetVendorPrice        = "GetVendorPrice";

        //add #244672 issue support
        public const string kQBCommandPayBills					= "qbw:paybills";
        public const string kQBCommandBillFormPO				= "qbw:purchord";
        public const string kQBCommandCreateInvoices			= "qbw:invoice";
        /// <summary>
        /// qbw:invoice, held by kQBCommandCreateInvoices, is the leading part of
        /// qbw:invoice_letters and qbw:invoice_profitability_by_cust_txn, as well as differing from
        /// this qbw:open_invoice. Matching needs the full command word.
        /// </summary>
        public const string kQBCommandOpenInvoices				= "qbw:open_invoice";

        public const string kQBCommandPrnBatchWRCHK				= "qbw:check_print_from_menu";
        public const string kQBCommandPrnBatchPayChecks			= "qbw:print_paychecks";
        public const string KQBCommandprnBatchSalesReceipt      = "qbw:print_sales_receipts";
        /// <summary>
        /// Same qbw:rexpenses value as kQBCommandAddTimeCost; the identifiers differ only in case,
        /// and either one yields the same string.
        /// </summary>
        public const string KQBCommandAddtimecost               = "qbw:rexpenses";

        // add #298956 issue support
        public const string kQBCommandOnlinePaymentReceipt 		= "qbw:onlinepmtreceipt";

        //add #311623 issue support
        public const string KQBCommandReverse                   = "qbw:reverse";

        //add #252048 issue support
        public const string KQBCommandToday						= "qbw:GeneralJournalReports?ReportNum=1";
        /// <summary>
        /// Together with KQBCommandToday, these share the GeneralJournalReports command and differ
        /// only in ReportNum, 1 to 5 in declaration order. A comparison that drops the parameter
        /// cannot tell them apart.
        /// </summary>
        public const string KQBCommandLastMonth					= "qbw:GeneralJournalReports?ReportNum=2";
        public const string KQBCommandLastFiscalQuarter			= "qbw:GeneralJournalReports?ReportNum=3";
        public const string KQBCommandFiscalYearToDate			= "qbw:GeneralJournalReports?ReportNum=4";
        public const string KQBCommandAllEntries				= "qbw:GeneralJournalReports?ReportNum=5";
        public const string KQBCommandAdjustJournalEntries      = "qbw:adjusting_journal_entries";

        // add #331637 issue support
        public const string kQBCommandProgressInvoice			= "qbw:progressinv";

        // add #311874 issue support
        public const string kQBCommandPrnOrderFormsEnvelopes	= "qbw:order_forms";

        //add #273128 issue support
        public const string kQBCommandPrnStock					= "qbw:printstocklist";
        public const string kQBCommandPrnSortedPickList			= "qbw:so_print_sorted_pick_list";

        //add #354505 issue support
        public const string kQBCommandBill						= "qbw:bill";

        // add #357319 issue support
        public const string kQBCommandExportGJE					= "qbw:exportGJE";
        public const string kQBCommandPrintCreditMemo			= "qbw:printcrmemo";
        //add #361670 issue support
        public const string kQBCommandOnlinePayReceipt			= "qbw:onlinepmtreceipt";

        //add #406245
        public const string kQBCommandPrintPayStub              = "qbw:print_paystub";



        // Additional commands issue support	
        public const string kQBCommandChkReorderRemider 	= "qbw:SetCheckReorderReminder";
        /// <summary>
        /// Both bet commands share one command word and differ only in listname, check or
        /// creditcard.
        /// </summary>
        public const string kQBCommandChecksBETLaunch 		= "qbw:bet?listname=check";
        public const string kQBCommandCreditCardsBETLaunch 	= "qbw:bet?listname=creditcard";

        //add #570591 issue support
        public const string kQBCommandCustAvgDaysToPaySummary		= "qbw:customer_avgdays2paysummary";

        //add #570590 issue support
        public const string kQBCommandSalesCustomerDetail			= "qbw:sales_customer_detail";

        //add #250896 issue support
        public const string kQBCommandEstimatesByJob				= "qbw:TEJ_EstimateByJob";
        public const string kQBCommandItemEstimatesVsActuals		= "qbw:TEJ_ItemEstVsActuals";

        //add #252132 issue support
        public const string kQBCommandItemPriceList					= "qbw:item_pricelist";
        public const string kQBCommandOpenSalesOrderByCustomer		= "qbw:salesorderbycust";
        public const string kQBCommandOpenSalesOrderByItem			= "qbw:salesorderbyitem";
        public const string kQBCommandItemListingReport				= "qbw:item_listing";

        //add #260602 issue support
        public const string kQBCommandOpenPurchaseOrders			= "qbw:open_purchase_orders";

        //add #295079 issue support
        public const string kQBCommandPurchasesByVendorDetail       = "qbw:vendor_purchases_detail";

        //add #289063 issue support
        public const string kQBCommandSalesByItemDetail             = "qbw:sales_item_detail";

        //add #295066 issue support
        public const string kQBCommandCustomerBalanceDetail			= "qbw:customer_baldetail";

        //add #252133
        public const string kQBCommandOpenPurchanseOrderDetail      = "qbw:openpurchase_order_detail";

        //add #295068 issue support
        public const string kQBCommandVendorBalanceDetail			= "qbw:vendor_balance_detail";

        //add #295069 issue support
        public const string kQBCommandUnpaidBillsDetail				= "qbw:unpaid_bills_detail";

        //add #289064 issue support
        public const string kQBCommandCheckDetail					= "qbw:check_detail";

        //add #289065 issue support
        public const string kQBCommandMissingChecks					= "qbw:missing_checks";

        //add #295033 issue support
        public const string kQBCommandExpenseByVendorDetail			= "qbw:pandl_exp_vendor_detail";

        public const string kQBCommandPreviousReconciliation        = "qbw:prev_recon_report";

        //add #519253
        public const string kQBCommandSearchTxn                     = "qbw:SearchInTxnTable?SearchText=";
        /// <summary>
        /// The previous and next variants share GotoPrevNextMatchedLine and differ only in
        /// NextLine: 0 in the Prev field and 1 in the Next field.
        /// </summary>
        public const string kQBCommandSearchPrevMatchedLine         = "qbw:GotoPrevNextMatchedLine?NextLine=0";
        public const string kQBCommandSearchNextMatchedLine         = "qbw:GotoPrevNextMatchedLine?NextLine=1";
        /// <summary>
        /// Like kQBCommandSearchTxn above, this value ends in an empty parameter, so appended text
        /// becomes the parameter's value: kQBCommandSearchTxn + "abc" gives
        /// qbw:SearchInTxnTable?SearchText=abc.
        /// </summary>
        public const string kQBCommandEditingTxnRibbonTextBox       = "qbw:EditingTxnRibbonTextBox?WhichTextBox=";

        //add #519258
        public const string kQBCommandInvProfitabilityByCust        = "qbw:invoice_profitability_by_cust_txn";

        /******************************背景导航栏**********************************/
        //issue: 587962
        public const string KQBMenuCmdDuplicate	   = "Duplicate";
        /// <summary>
        /// From here the menu values are bare words with no qbw: prefix. KQBMenuCmdDuplicate and
        /// RCS_DUPLICATE differ only in first-letter case, as do the Void and Delete pairs, so a
        /// case-insensitive comparison would merge them.
        /// </summary>
        public const string KQBMenuCmdDelete 	   = "Delete";
        public const string KQBMenuCmdRevert 	   = "Revert";
        public const string KQBMenuCmdVoid		   = "Void";
        public const string KQBMenuCmdPending	   = "Pending";
        /// <summary>
        /// The later-print value here is ToBePrinted, while KQBMenuCmdPrintLater holds PrintLater;
        /// they are two distinct strings.
        /// </summary>
        public const string KQBMenuCmdPrnLater	   = "ToBePrinted";
        public const string KQBMenuCmdEmailLater   = "ToBeEmailed";
        public const string KQBMenuCmdMemTx	       = "MemTx";
        public const string KQBMenuCmdViewPrint	   = "ViewPrint";
        public const string KQBMenuCmdViewSend	   = "ViewSend";
        public const string KQBMenuCmdScanDoc	   = "ScanDoc";
        public const string KQBMenuCmdDocCenter	   = "DocCenter";
        public const string KQBMenuCmdTxnHistory   = "TransHistory";
        public const string KQBMenuCmdQRpt		   = "QuickReport";
        public const string KQBMenuCmdEstActive    = "EstIsActive";
        public const string KQBMenuCmdSaveAsPDF		=	"SaveAsPDF";
        /// <summary>
        /// These two use the kQBCommand name prefix but hold bare words like the menu values around
        /// them.
        /// </summary>
        public const string kQBCommandFillTimeData 		= "FillTimeData";
        /// <summary>
        /// ClearSplit differs from RCS_CLEARSPLITS (clearSplits) both in first-letter case and in
        /// the trailing s.
        /// </summary>
        public const string kQBCommandClearSplits 		= "ClearSplit";
        public const string KQBMenuCmdRecalculate 		= "ReCalc";
        public const string KQBMenuCmdFinanceChargeInv 	= "FinanceCharge";
        public const string kQBMenuCmdSelectPO 			= "SelectPO";
        public const string kQBMenuCmdShowPO 			= "ShowPO";
        public const string kQBMenuCmdRecvAll 			= "RecvAll";
        public const string KQBMenuCmdTime 				= "Time";
        public const string KQBMenuCmdFindCutomerOrInv 	= "FindCustOrInv";
        public const string KQBMenuCmdAutoApplyPayment  = "AutoApplyPayment";
        /// <summary>
        /// This value contains &amp;, the character that joins parameters in the query-style
        /// commands of this class, so inside such a query without escaping it would split in two.
        /// </summary>
        public const string KQBMenuCmdDiscountsCredits  = "Discounts&Credits";
        public const string kQBMenuCmdInsertLine        = "InsertLine";
        /// <summary>
        /// Delete, held by KQBMenuCmdDelete, is the leading part of DeleteLine, so a starts-with
        /// test on Delete would match both.
        /// </summary>
        public const string kQBMenuCmdDeleteLine        = "DeleteLine";

        /******************************前景导航栏**********************************/
        public const string KQBMenuCmdPayOnline      =	"PayOnlineState";
        /// <summary>
        /// Each pay online value has a lower-camel RCS_ counterpart, for example
        /// PayOnlineDirectDeposit and payOnlineDirectDeposit.
        /// </summary>
        public const string KQBMenuCmdPayOnlineDD    =	"PayOnlineDirectDeposit";
        public const string KQBMenuCmdPayOnlineDIS   =	"PayOnlineDiscovery";
        public const string KQBMenuCmdAmtInclTax	 =	"AmtInclTax";
        public const string KQBMenuCmdPrintLater     =	"PrintLater";
        public const string KQBMenuCmdTxnJrnl = "TransJrnl";
        public const string KQBMenuCmdMailLater = "ToBeMailed";

        //Bug#514352
        public const string kQBMenuCmdCopyLine = "CopyLine";
        public const string kQBMenuCmdPasteLine = "PasteLine";

        //Refconstants Issue 587934
        public const string RCS_DUPLICATE                = "duplicate";
        /// <summary>
        /// The RCS_ values are lower-camel names. Several equal a menu value with its first letter
        /// lowered: RCS_SELECTPO is selectPO, while kQBMenuCmdSelectPO is SelectPO.
        /// </summary>
        public const string RCS_VOID                     = "void";
        public const string RCS_CLEARSPLITS              = "clearSplits";
        public const string RCS_RECALCULATE              = "reCalc";
        public const string RCS_SELECTPO                 = "selectPO";
        public const string RCS_PAYONLINE                = "payOnlineState";
        /// <summary>
        /// Most Check and Enable variants append a suffix to the base name, so payOnlineState
        /// becomes payOnlineStateCheck. The base is then the leading part of its variants, and only
        /// a whole-string comparison tells them apart.
        /// </summary>
        public const string RCS_PAYONLINE_CHECK          = "payOnlineStateCheck";
        public const string RCS_PAYONLINE_DD             = "payOnlineDirectDeposit";
        public const string RCS_PAYONLINE_DDCHECK        = "payOnlineDirectDepositCheck";
        public const string RCS_PAYONLINE_DIS            = "payOnlineDiscovery";
        /// <summary>
        /// The discovery variants insert Direct: appending Check to RCS_PAYONLINE_DIS gives
        /// payOnlineDiscoveryCheck, not payOnlineDirectDiscoveryCheck, so these cannot be built
        /// from the base name.
        /// </summary>
        public const string RCS_PAYONLINE_DISCHECK       = "payOnlineDirectDiscoveryCheck";
        public const string RCS_PRINTLATER               = "printLater";
        public const string RCS_NEW                      = "new";
        public const string RCS_MEMORIZE                 = "memorize";
        public const string RCS_PRINT                    = "print";
        public const string RCS_EMAIL                    = "email";
        public const string RCS_TIME_BTN                 = "timeBtn";
        public const string RCS_LIABILITYCHECK           = "liablityCheck";
        public const string RCS_PAYCHECK                 = "payCheck";
        public const string RCS_BILL_PMT_CHECK            = "billPmtCheck";
        public const string RCS_CCHECK                   = "cCheck";
        public const string RCS_CHECK                   = "check";
        public const string RCS_PAYONLINE_TXT            = "payOnlineText";
        public const string RCS_PAYONLINE_DIS_ENABLE     = "payOnlineDirectDiscoveryEnable";
        /// <summary>
        /// Here the suffix rule holds: RCS_PAYONLINE + Enable is payOnlineStateEnable, and
        /// RCS_PAYONLINE_DD + Enable is payOnlineDirectDepositEnable.
        /// </summary>
        public const string RCS_PAYONLINE_ENABLE       	 = "payOnlineStateEnable";
        public const string RCS_PAYONLINE_DD_ENABLE      = "payOnlineDirectDepositEnable";
        /// <summary>
        /// This is toBePrintedEnable, built on the ToBePrinted form rather than on RCS_PRINTLATER;
        /// appending Enable to printLater would give printLaterEnable.
        /// </summary>
        public const string RCS_PRINTLATER_ENABLE        = "toBePrintedEnable";
        public const string RCS_DELETE                   = "delete";

        public const string RCS_PAYMENTSTATUS            = "paymentStatus";
        public const string KQBMenuCmdProcessPayment     = "processpayment";

        public const string RCS_BATCH_TRANSACTIONS       = "batchTransactions";
        /// <summary>
        /// multientity and multiEntityVisible differ in case at the E, so under an ordinal
        /// comparison the first is not the leading part of the second.
        /// </summary>
        public const string RCS_MULTIENTITY              = "multientity";
        public const string RCS_MULTIENTITYVISIBLE       = "multiEntityVisible";

        //RecurringPayment launchpad
        public const string KQBCommandRecurringPaymentForInv              = "qbw:manage_accb?createrebill=True&rebillaccesscode=invoicemaintab";
        /// <summary>
        /// The three recurring payment commands share manage_accb with createrebill=True and differ
        /// only in rebillaccesscode.
        /// </summary>
        public const string KQBCommandRecurringPaymentForRPMainTab        = "qbw:manage_accb?createrebill=True&rebillaccesscode=rpmaintab";
        public const string KQBCommandRecurringPaymentForSRMainTab        = "qbw:manage_accb?createrebill=True&rebillaccesscode=srmaintab";

        //add #810761 issue support
        public const string kQBCommandApprovalListDetail = "qbw:track_approve_trans";

        //IPP - EditInvoice
        public const string kQBIPDCmdAddSPACreditCard = "qbw:Launch_SPAWindow?src=IPDAddCC&ipdprioritycode=ccpaymentstab";
        public const string kQBIPDCmdAddSPAEcheck = "qbw:Launch_SPAWindow?src=IPDAddEcheck&ipdprioritycode=checkpaymentstab";
        /// <summary>
        /// These browser commands set HideURL=yes and pass an address as url. The address carries
        /// its own ? and p_prioritycode=, nesting one query inside the other, and only the
        /// prioritycode value changes across the three.
        /// </summary>
        public const string kQBIPDCmdAddCreditCard = "qbw:browser?HideURL=yes&url=http://payments.example/ipd/?p_prioritycode=ccpaymentstab";
        public const string kQBIPDCmdAddEcheck = "qbw:browser?HideURL=yes&url=http://payments.example/ipd/?p_prioritycode=checkpaymentstab";
        public const string kQBIPDCmdAddCheckScanning = "qbw:browser?HideURL=yes&url=http://payments.example/ipd/?p_prioritycode=checkscanpaymentstab";
        /// <summary>
        /// These values are bare words without the qbw: prefix.
        /// </summary>
        public const string kQBIPDCmdSwipe = "Swipe";
        public const string kQBIPDCmdScanChecks = "ScanChecks";
        public const string kQBIPDCmdSetupRecPay = "SetupRecPayments";
        public const string kQBIPDCmdPayLinks = "PaymentLinks";
        public const string kQBIPDCmdAuthCapture = "AuthCapture";

        //IPP - Payment Snapshot
        public const string kQBIPDCmdSearchTrans = "qbw:browser?HideURL=yes&url=https://merchants.example/portal/portal/qbms/Init/?targetPage=/Search+and+reporting/Search+for+transactions";
        /// <summary>
        /// getonlinepayments has no parameters, while the next two use preferences with a tab
        /// parameter and dashboard with tabIndex=1.
        /// </summary>
        public const string kQBIPDCmdGetOnlinePay = "qbw:getonlinepayments";
        public const string kQBIPDCmdEditPayPref = "qbw:preferences?tab=payments";
        public const string kQBIPDCmdPaySnapshot = "qbw:dashboard?tabIndex=1";
        public const string kQBCustomizationDesign = "qbw:FormCustIMLaunchFromCust";
        public const string kQBApplySavedDesign = "qbw:FormCustReApplyDesignLaunch";
        /// <summary>
        /// Here the &amp; after the address starts a second parameter, External=y, when the string
        /// is split on &amp;, rather than belonging to the address.
        /// </summary>
        public const string kQBGetALogo = "qbw:qbbrowser?url=http://logodesign.example/&External=y"; //Bug 730741

        /// <summary>
        /// Launch and About each come as a plain form and a _PAAF form; the _PAAF values use the
        /// payments address with a p_prioritycode parameter instead.
        /// </summary>
        public const string KQBCmdLaunchOnlinePayment = "qbw:browser?HideURL=yes&url=https://onlinepay.example/svc/affiliate/OnlinePayButton_2014";
        public const string KQBCmdLaunchOnlinePayment_PAAF = "qbw:browser?HideURL=yes&url=http://payments.example/ipd/?p_prioritycode=PAAFIPNribbonicon";
        public const string KQBCmdOnlinePaymentSettings = "qbw:OnlinePayments";
        public const string KQBCmdAboutOnlinePayment = "qbw:browser?HideURL=yes&url=https://onlinepay.example/svc/affiliate/SplitMenu_2014";
        public const string KQBCmdAboutOnlinePayment_PAAF = "qbw:browser?HideURL=yes&url=http://payments.example/ipd/?p_prioritycode=PAAFIPNaboutonlineinvpmts";
        public const string KQBCmdPaafNotEnabled = "qbw:qbpaaf_not_enabled";
        public const string KQBCmdPayRcptStyleUpdate = "qbw:PayRcptStyleUpdate";
        public const string KQBCmdBillPmtCheckStyleUpdate = "qbw:BillPmtCheckStyleUpdate";
        /// <summary>
        /// kQBCommandImportBill, the last field, passes pluginid and plugincontext to
        /// launch_appshell_plugin as two &amp;-joined parameters.
        /// </summary>
        public const string KQBCmdBillPmtCCStyleUpdate = "qbw:BillPmtCCStyleUpdate";

        //INC to AET Issue: Add Vendor Bill
        public const string kQBCommandImportBill = "qbw:launch_appshell_plugin?pluginid=UploadBillsPlugin&plugincontext=ENTER_BILLS";
    }
}
