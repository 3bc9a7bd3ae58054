/*
 * Builds the table of ribbon controls that a form's ribbon starts from and answers lookups in it.
 * The constructor first stores the shared common controls, then fills _dataCollection with one
 * data object per key, each tied to the common controls' bridge; a derived constructor runs after
 * this one, so it can add keys or overwrite these. getControlDataObj reads this table first and
 * falls back to the common controls, so a key set here hides the common controls' entry under the
 * same key.
 */
using System.Collections.Generic;
using QBFormNavBar.Properties;

namespace QBFormNavBar.Model
{
    /// <summary>
    /// The controls of one form's ribbon, by their StringResources key: the transaction controls that every form has
    /// and those of the forms' own view models, built here; any other key is looked up in the common controls.
    /// Derived ribbons add or replace entries of _dataCollection in their constructors.
    /// </summary>
    public class BaseRibbonControl
    {
        /// <summary>
        /// Entries are set by indexer assignment, not Add, so a repeated key replaces the earlier
        /// entry instead of throwing, which lets a derived constructor swap a control.
        /// </summary>
        protected Dictionary<string, ControlData> _dataCollection = new Dictionary<string, ControlData>();
        /// <summary>
        /// Supplies the bridge for every entry and the fallback lookup; set once, in the
        /// constructor.
        /// </summary>
        private readonly CommonControls _commonControls;

        public BaseRibbonControl(CommonControls val)
        {
            // Must come first: each entry below reads ProxyToQBForms, which goes through
            // _commonControls, so assigning it later would throw a NullReferenceException at the
            // first entry; a null val fails the same way.
            _commonControls = val;

            // Print is the only entry here with an image, a relative pack URI into this assembly's
            // resources, and one of two menu items, with Header set beside Label.
            _dataCollection[StringResources.KeyPrintButton] = new MenuItemData
            { Label = StringResources.LabelPrintButton, Header = StringResources.LabelPrintButton, LargeImage = new System.Uri("/QBFormNavBar;component/Resources/Images/rbn_print_20.ico", System.UriKind.Relative), Type = ControlType.QBCmd, CmdValue = QBCommandStrs.kQBCommandPrint, Connect2Bridge = ProxyToQBForms };
            // Void sets only Header and no Label, unlike Print.
            _dataCollection[StringResources.KeyVoidButton] = new MenuItemData
            { Header = StringResources.LabelVoidButton, Type = ControlType.MenuCmd, CmdValue = QBCommandStrs.KQBMenuCmdVoid, Connect2Bridge = ProxyToQBForms };
            _dataCollection[StringResources.KeyQuickRptButton] = new ButtonData
            { Label = StringResources.LabelQuickRptButton, Type = ControlType.MenuCmd, CmdValue = QBCommandStrs.KQBMenuCmdQRpt, Connect2Bridge = ProxyToQBForms };
            _dataCollection[StringResources.KeyTxnHistButton] = new ButtonData
            { Label = StringResources.LabelTxnHistButton, Type = ControlType.MenuCmd, CmdValue = QBCommandStrs.KQBMenuCmdTxnHistory, Connect2Bridge = ProxyToQBForms };
            _dataCollection[StringResources.KeyTxnJrnlButton] = new ButtonData
            { Label = StringResources.LabelTxnJrnlButton, Type = ControlType.MenuCmd, CmdValue = QBCommandStrs.KQBMenuCmdTxnJrnl, Connect2Bridge = ProxyToQBForms };
            // Type and CmdValue are set as a pair: QBCmd entries take QBCommandStrs' command
            // constants and MenuCmd entries its menu-command ones, so change both together.
            _dataCollection[StringResources.KeyCreateItemsRecieptButton] = new ButtonData
            { Label = StringResources.LabelCreateItemsRecieptButton, Type = ControlType.QBCmd, CmdValue = QBCommandStrs.kQBCommandItemReceipt, Connect2Bridge = ProxyToQBForms };
            // Email later and print later are check boxes, yet each still carries a menu command
            // and the bridge like the buttons.
            _dataCollection[StringResources.KeyEmailLaterCheckBox] = new CheckBoxData
            { Label = StringResources.LabelEmailLaterCheckBox, Type = ControlType.MenuCmd, CmdValue = QBCommandStrs.KQBMenuCmdEmailLater, Connect2Bridge = ProxyToQBForms };
            _dataCollection[StringResources.KeyPrintLaterCheckBox] = new CheckBoxData
            { Label = StringResources.LabelPrintLaterCheckBox, Type = ControlType.MenuCmd, CmdValue = QBCommandStrs.KQBMenuCmdPrnLater, Connect2Bridge = ProxyToQBForms };
            // The key is the general mark-as one while the label is the pending text, so this
            // ribbon starts out offering to mark as pending.
            _dataCollection[StringResources.KeyMarkAsButton] = new ButtonData
            { Label = StringResources.LabelMarkAsPendingButton, Type = ControlType.MenuCmd, CmdValue = QBCommandStrs.KQBMenuCmdPending, Connect2Bridge = ProxyToQBForms };
            _dataCollection[StringResources.KeySelectPOButton] = new ButtonData
            { Label = StringResources.LabelSelectPOButton, Type = ControlType.MenuCmd, CmdValue = QBCommandStrs.kQBMenuCmdSelectPO, Connect2Bridge = ProxyToQBForms };
            _dataCollection[StringResources.KeyEnterTimeButton] = new ButtonData
            { Label = StringResources.LabelEnterTimeButton, Type = ControlType.MenuCmd, CmdValue = QBCommandStrs.KQBMenuCmdTime, Connect2Bridge = ProxyToQBForms };
            _dataCollection[StringResources.KeyLaunchBETButton] = new ButtonData
            { Label = StringResources.LabelLaunchBETButton, Type = ControlType.QBCmd, CmdValue = QBCommandStrs.kQBCommandChecksBETLaunch, Connect2Bridge = ProxyToQBForms };
            _dataCollection[StringResources.KeyShipMgrOnboardButton] = new ButtonData
            { Label = StringResources.LabelShipMgrOnboardButton, Type = ControlType.QBCmd, CmdValue = QBCommandStrs.kQBCommandShipMgr, Connect2Bridge = ProxyToQBForms };

            // The forms' own controls (credit memo, check, sales receipt, item receipt).
            _dataCollection[StringResources.KeyGiveRefundCMButton] = new ButtonData
            { Label = StringResources.LabelGiveRefundCMButton, Type = ControlType.QBCmd, CmdValue = QBCommandStrs.kQBCommandRefund, Connect2Bridge = ProxyToQBForms };
            _dataCollection[StringResources.KeyApplyInvCMButton] = new ButtonData
            { Label = StringResources.LabelApplyInvCMButton, Type = ControlType.QBCmd, CmdValue = QBCommandStrs.kQBCommandApply2Inv, Connect2Bridge = ProxyToQBForms };
            // Label only: no Type, CmdValue or bridge, so this entry names a button without giving
            // it any command from this table.
            _dataCollection[StringResources.KeyIPDRefundCreditsButton] = new ButtonData
            { Label = StringResources.LabelIPDRefundCreditsButton };
            _dataCollection[StringResources.KeyOpenInvoicessButton] = new ButtonData
            { Label = StringResources.LabelOpenInvoicesButton, Type = ControlType.QBCmd, CmdValue = QBCommandStrs.kQBCommandOpenInvoices, Connect2Bridge = ProxyToQBForms };
            _dataCollection[StringResources.KeyCustomerBalanceDetail] = new ButtonData
            { Label = StringResources.LabelCustomerBalanceDetail, Type = ControlType.QBCmd, CmdValue = QBCommandStrs.kQBCommandCustomerBalanceDetail, Connect2Bridge = ProxyToQBForms };
            _dataCollection[StringResources.KeyItemPriceList] = new ButtonData
            { Label = StringResources.LabelItemPriceList, Type = ControlType.QBCmd, CmdValue = QBCommandStrs.kQBCommandItemPriceList, Connect2Bridge = ProxyToQBForms };
            _dataCollection[StringResources.KeyOrderChecksButton] = new ButtonData
            { Label = StringResources.LabelOrderChecksButton, Type = ControlType.QBCmd, CmdValue = QBCommandStrs.kQBCommandOrderChecks, Connect2Bridge = ProxyToQBForms };
            _dataCollection[StringResources.KeyReorderReminderButton] = new ButtonData
            { Label = StringResources.LabelReorderReminderButton, Type = ControlType.QBCmd, CmdValue = QBCommandStrs.kQBCommandChkReorderRemider, Connect2Bridge = ProxyToQBForms };
            _dataCollection[StringResources.KeyAddtimecost] = new ButtonData
            { Label = StringResources.LabelAddtimecost, Type = ControlType.QBCmd, CmdValue = QBCommandStrs.KQBCommandAddtimecost, Connect2Bridge = ProxyToQBForms };
            _dataCollection[StringResources.KeyEnterBillButton] = new ButtonData
            { Label = StringResources.LabelEnterBillButton, Type = ControlType.QBCmd, CmdValue = QBCommandStrs.kQBCommandEnterBill, Connect2Bridge = ProxyToQBForms };
            // Like the refund credits entry, a label with no command or bridge set here.
            _dataCollection[StringResources.KeyIPDReceiveItemButton] = new ButtonData
            { Label = StringResources.LabelIPDReceiveItemButton };
        }

        /// <summary>The bridge to the host that every control of the form shares: the common controls' one.</summary>
        public Wpf2QBForms ProxyToQBForms => _commonControls.ProxyToQBForms;

        /// <summary>The control of a key, this ribbon's own first; null when neither has it.</summary>
        public ControlData getControlDataObj(string key)
        {
            ControlData val;
            // A null key makes TryGetValue throw ArgumentNullException before the common controls
            // are asked.
            if (!_dataCollection.TryGetValue(key, out val))
                val = _commonControls.getControlDataObj(key);
            // Whatever the common controls return, null included, goes back to the caller
            // unchanged.
            return val;
        }
    }
}
