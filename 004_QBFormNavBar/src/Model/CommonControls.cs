/*
 * Builds a fixed table of ribbon and menu control descriptions once per instance and hands them
 * out by key. The constructor first creates one Wpf2QBForms bridge, then fills a dictionary with
 * ButtonData and MenuItemData entries. Their keys and display strings come from the
 * StringResources class, and every entry that sets Connect2Bridge points at that same bridge
 * object. Most entries pair a ControlType with a CmdValue string, which later consumers can send
 * through the shared bridge. getControlDataObj is the only read path: it returns the stored object
 * itself, or null for an unknown key.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace QBFormNavBar.Model
{
    /// <summary>
    /// Each instance builds its own bridge and its own set of entry objects, so two CommonControls
    /// instances share neither the bridge nor any ControlData.
    /// </summary>
    public class CommonControls
    {
        /// <summary>
        /// Keys are the resource key strings, compared with the default string comparer, which is
        /// ordinal and case-sensitive. Only the constructor writes to this dictionary.
        /// </summary>
        private Dictionary<string, ControlData> _dataCollection;
        /// <summary>
        /// Assigned once in the constructor and never reassigned here. Every wired entry holds a
        /// reference to this same object, so it is the single channel their commands go through.
        /// </summary>
        private Wpf2QBForms _proxyToQBForms;

        /// <summary>
        /// Returns the same bridge that the entries reference. A caller that talks to it directly
        /// is therefore working with the object the controls send their commands through.
        /// </summary>
        public Wpf2QBForms ProxyToQBForms
        {
			get
			{
                return _proxyToQBForms;
			}
        }


        /// <summary>
        /// The order of steps matters: the dictionary and the bridge must both exist before any
        /// entry is built. The entries both write into the dictionary and read ProxyToQBForms while
        /// they are being initialized.
        /// </summary>
        public CommonControls() 
		{
            // Must be created before the first indexer assignment below, or that assignment would
            // throw a NullReferenceException.
            _dataCollection = new Dictionary<string, ControlData>();

            // Has to come before the entries are built. Each initializer reads ProxyToQBForms, and
            // if this line ran later, every Connect2Bridge would be set to null.
            _proxyToQBForms = new Wpf2QBForms();

            // Entries are stored through the indexer rather than Add. A repeated key therefore
            // silently replaces the earlier entry instead of throwing. If two resource keys ever
            // resolve to the same text, the entry assigned later in this constructor is the one
            // that survives.
            _dataCollection[Properties.StringResources.KeyManageTemplatesButton] =  new ButtonData
            {
                Label = Properties.StringResources.LabelManageTemplatesButton,
                LargeImage = new System.Uri(@"/QBFormNavBar;component/Resources/Images/rbn_managetemplates_20.ico", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:form_customize?flow=TemplateSelection",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.ManageTemplateTooltip,
                ToolTipTitle = Properties.StringResources.LabelManageTemplatesButton,
            };

            // Follows the common ButtonData pattern: a label, a large image, a QBCmd command
            // string, the shared bridge, and a tooltip title that reuses the button label.
            _dataCollection[Properties.StringResources.KeySpellingButton] = new ButtonData
            {
                Label = Properties.StringResources.LabelSpellingButton,
                LargeImage = new Uri(@"/QBFormNavBar;component/Resources/Images/Rbn_checkspelling_20.ico", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:spelling",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.SpellCheckTooltip,
                ToolTipTitle = Properties.StringResources.LabelSpellingButton,
            };

            // A MenuCmd entry, whose CmdValue is a bare name with no scheme or query string.
            // Insert, Delete, Copy and Paste line are the only entries that use MenuCmd, so the
            // Type field is what tells a consumer to treat the string differently from the QBCmd
            // ones.
            _dataCollection[Properties.StringResources.KeyInsertLineButton] = new ButtonData
            {
                Label = Properties.StringResources.LabelInsertLineButton,
                LargeImage = new Uri(@"/QBFormNavBar;component/Resources/Images/Rbn_insertline_20.ico", UriKind.Relative),
                Type = ControlType.MenuCmd, 
                CmdValue = "InsertLine",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.InsertLineTooltip,
                ToolTipTitle = Properties.StringResources.LabelInsertLineButton,
            };

            // The partner of the insert-line entry, built with the same MenuCmd shape. Only the
            // label, image, command name and tooltip differ.
            _dataCollection[Properties.StringResources.KeyDeleteLineButton] = new ButtonData
            {
                Label = Properties.StringResources.LabelDeleteLineButton,
                LargeImage = new System.Uri(@"/QBFormNavBar;component/Resources/Images/Rbn_deleteLine_20.ico", UriKind.Relative),
                Type = ControlType.MenuCmd,
                CmdValue = "DeleteLine",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.DeleteLineTooltip,
                ToolTipTitle = Properties.StringResources.LabelDeleteLineButton,
            };

            // A MenuItemData entry that sets Header rather than Label and has no image. Its text
            // is meant for a menu item, not a ribbon button.
            _dataCollection[Properties.StringResources.KeyPackingSlipButton] = new MenuItemData
            {
                Header = Properties.StringResources.LabelPackingSlipButton,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:print_packing_slip",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = Properties.StringResources.LabelPackingSlipButton,
                ToolTipDescription = Properties.StringResources.PrintPackingSlipTooltip,
            };

            // Same shape as the packing-slip entry above: a header, a QBCmd command and a tooltip,
            // with no image.
            _dataCollection[Properties.StringResources.KeyShippingLabelButton] = new MenuItemData
            {
                Header = Properties.StringResources.LabelShippingLabelButton,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:print_shipping_label",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = Properties.StringResources.LabelShippingLabelButton,
                ToolTipDescription = Properties.StringResources.PrintShippinglabelTooltip,
            };

            // Sets no tooltip title or description, so those keep whatever defaults ButtonData
            // has. Its image file is also used by the Pay Bills and Get a Logo entries.
            _dataCollection[Properties.StringResources.KeyEnterBillsButton] = new ButtonData
            {
                Label = Properties.StringResources.LabelEnterBillsButton,
                LargeImage = new Uri(@"/QBFormNavBar;component/Resources/Images/document_18x18.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:bill_items_tab",
                Connect2Bridge = ProxyToQBForms,
            };

            // The only entry that sets SmallImage instead of LargeImage. Like its neighbours, it
            // sets no tooltip.
            _dataCollection[Properties.StringResources.KeySelectItemsRecieptButton] = new ButtonData
			{
                Label = Properties.StringResources.LabelSelectItemsRecieptButton,
                SmallImage = new Uri(@"/QBFormNavBar;component/Resources/Images/rbn_receivebill_18.ico", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:bill_for_itemreceipts",
                Connect2Bridge = ProxyToQBForms,
            };

            // Built the same way as the Enter Bills entry, with the same image and no tooltip.
            // Only the label and the command string differ.
            _dataCollection[Properties.StringResources.KeyPayBillsButton] = new ButtonData
            {
                Label = Properties.StringResources.LabelPayBillsButton,
                LargeImage = new Uri(@"/QBFormNavBar;component/Resources/Images/document_18x18.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:billpayment",
                Connect2Bridge = ProxyToQBForms,
            };

            // Another MenuCmd line command. Its image is a .png, whereas most other entries use
            // .ico files.
            _dataCollection[Properties.StringResources.KeyCopyLineButton] = new ButtonData
            {
                Label = Properties.StringResources.LabelCopyLineButton,
                LargeImage = new Uri(@"/QBFormNavBar;component/Resources/Images/rbn_copyline_20.png", UriKind.Relative),
                Type = ControlType.MenuCmd,
                CmdValue = "CopyLine",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.CopyLineTooltip,
                ToolTipTitle = Properties.StringResources.LabelCopyLineButton,
            };

            // The only entry created with IsEnabled set to false. getControlDataObj returns this
            // stored object rather than a copy, so enabling it later through any holder changes
            // the one shared instance for everyone.
            _dataCollection[Properties.StringResources.KeyPasteLineButton] = new ButtonData
            {
                Label = Properties.StringResources.LabelPasteLineButton,
                LargeImage = new Uri(@"/QBFormNavBar;component/Resources/Images/rbn_pasteline_20.png", UriKind.Relative),
                IsEnabled = false,
                Type = ControlType.MenuCmd,
                CmdValue = "PasteLine",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.PasteLineTooltip,
                ToolTipTitle = Properties.StringResources.LabelPasteLineButton,
            };

            // Opens the first carrier group. This entry sets Label, Header and LargeImage, so one
            // object carries text for both a button and a menu item. Its CmdValue starts directly
            // with the command name rather than the "qbw:" scheme that the carrier sub-entries
            // use.
            _dataCollection[Properties.StringResources.KeyShipFedExButton] = new MenuItemData
            {
                Label = Properties.StringResources.LabelShipFedExButton,
                Header = Properties.StringResources.LabelShipFedExMenuItem,
                LargeImage = new System.Uri(@"/QBFormNavBar;component/Resources/Images/rbn_ship_20.ico", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "launch_shipping?Carrier=FedEx",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.FedexShippingTooltip,
                ToolTipTitle = Properties.StringResources.LabelShipFedExMenuItem,
            };

            // The browser-style commands embed a whole web address after "url=" in the CmdValue.
            // This code passes that string along unchanged, so the entire address becomes part of
            // the command text.
            _dataCollection[Properties.StringResources.KeyDropLocationFedExButton] = new MenuItemData
            {
                Header = Properties.StringResources.LabelDropLocationFedExMenuItem,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:qbbrowser?url=http://www.fedex.com/us/dropoff/",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.DropLocationFedExButtonTooltip,
                ToolTipTitle = Properties.StringResources.LabelDropLocationFedExMenuItem,
            };

            // The same browser-command shape as the drop-location entry, pointing at a different
            // address. Only the header, address and tooltip change.
            _dataCollection[Properties.StringResources.KeySchedulePickupFedExButton] = new MenuItemData
            {
                Header = Properties.StringResources.LabelSchedulePickupFedExMenuItem,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:qbbrowser?url=http://www.fedex.com/us/fcl/pckgenvlp/pickup/",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.SchedulePickupFedExButtonTooltip,
                ToolTipTitle = Properties.StringResources.LabelSchedulePickupFedExMenuItem,
            };

            // The launch commands use two query parameters: the first picks the action and Carrier
            // names the carrier. The Carrier value must match the group this entry belongs to.
            _dataCollection[Properties.StringResources.KeyManageShipmentFedExButton] = new MenuItemData
            {
                Header = Properties.StringResources.LabelManageShipmentFedExMenuItem,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:launch_shiprush?ShipRush=RecentShipments&Carrier=FedEx",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.ManageShipmentFedExButtonTooltip,
                ToolTipTitle = Properties.StringResources.LabelManageShipmentFedExMenuItem,
            };

            // Uses the same launch command as the entry above with a different action value,
            // DoEndOfDay, for the first carrier.
            _dataCollection[Properties.StringResources.KeyPrintManifestFedExButton] = new MenuItemData
            {
                Header = Properties.StringResources.LabelPrintManifestFedExMenuItem,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:launch_shiprush?ShipRush=DoEndOfDay&Carrier=FedEx",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.PrintManifestFedExButtonTooltip,
                ToolTipTitle = Properties.StringResources.LabelPrintManifestFedExMenuItem,
            };

            // The Settings action for the first carrier. The next two groups repeat this action
            // with their own Carrier value.
            _dataCollection[Properties.StringResources.KeySettingsFedExButton] = new MenuItemData
            {
                Header = Properties.StringResources.LabelSettingsFedExMenuItem,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:launch_shiprush?ShipRush=Settings&Carrier=FedEx",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.SettingsFedExButtonTooltip,
                ToolTipTitle = Properties.StringResources.LabelSettingsFedExMenuItem,
            };

            // Opens the second carrier group with the same Label-plus-Header shape. Its
            // ToolTipTitle uses the button label, whereas the first group's ship entry uses the
            // menu item label.
            _dataCollection[Properties.StringResources.KeyShipUPSButton] = new MenuItemData
            {
                Label = Properties.StringResources.LabelShipUPSButton,
                Header = Properties.StringResources.LabelShipUPSMenuItem,
                LargeImage = new System.Uri(@"/QBFormNavBar;component/Resources/Images/rbn_ship_20.ico", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "launch_shipping?Carrier=UPS",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.ShipUPSButtonTooltip,
                ToolTipTitle = Properties.StringResources.LabelShipUPSButton,
            };

            // The drop-location browser command for the second carrier. The embedded address
            // includes its own query string, which is carried inside the CmdValue as is.
            _dataCollection[Properties.StringResources.KeyDropLocationUPSButton] = new MenuItemData
            {
                Header = Properties.StringResources.LabelDropLocationUPSMenuItem,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:qbbrowser?url=http://www.ups.com/dropoff?loc=en_US/",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.DropLocationUPSButtonTooltip,
                ToolTipTitle = Properties.StringResources.LabelDropLocationUPSMenuItem,
            };

            // The pickup browser command for the second carrier, built the same way as its
            // first-group counterpart.
            _dataCollection[Properties.StringResources.KeySchedulePickupUPSButton] = new MenuItemData
            {
                Header = Properties.StringResources.LabelSchedulePickupUPSMenuItem,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:qbbrowser?url=https://wwwapps.ups.com/pickup/schedule?loc=en_US",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.SchedulePickupUPSButtonTooltip,
                ToolTipTitle = Properties.StringResources.LabelSchedulePickupUPSMenuItem,
            };

            // Uses the RecentShipments action with this group's Carrier value, mirroring the first
            // group's manage-shipment entry.
            _dataCollection[Properties.StringResources.KeyManageShipmentUPSButton] = new MenuItemData
            {
                Header = Properties.StringResources.LabelManageShipmentUPSMenuItem,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:launch_shiprush?ShipRush=RecentShipments&Carrier=UPS",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.ManageShipmentUPSButtonTooltip,
                ToolTipTitle = Properties.StringResources.LabelManageShipmentUPSMenuItem,
            };

            // The Settings action for the second carrier, with only the Carrier value differing
            // from the first group.
            _dataCollection[Properties.StringResources.KeySettingsUPSButton] = new MenuItemData
            {
                Header = Properties.StringResources.LabelSettingsUPSMenuItem,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:launch_shiprush?ShipRush=Settings&Carrier=UPS",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.SettingsUPSButtonTooltip,
                ToolTipTitle = Properties.StringResources.LabelSettingsUPSMenuItem,
            };

            // Opens the third carrier group. As in the second group, the tooltip title reuses the
            // button label rather than the menu header.
            _dataCollection[Properties.StringResources.KeyShipUSPSButton] = new MenuItemData
            {
                Label = Properties.StringResources.LabelShipUSPSButton,
                Header = Properties.StringResources.LabelShipUSPSMenuItem,
                LargeImage = new System.Uri(@"/QBFormNavBar;component/Resources/Images/rbn_ship_20.ico", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "launch_shipping?Carrier=USPS",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.ShipUSPSButtonTooltip,
                ToolTipTitle = Properties.StringResources.LabelShipUSPSButton,
            };

            // The drop-location browser command for the third carrier group, with its own embedded
            // address.
            _dataCollection[Properties.StringResources.KeyDropLocationUSPSButton] = new MenuItemData
            {
                Header = Properties.StringResources.LabelDropLocationUSPSMenuItem,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:qbbrowser?url=http://www.stamps.com/locatepo/",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.DropLocationUSPSButtonTooltip,
                ToolTipTitle = Properties.StringResources.LabelDropLocationUSPSMenuItem,
            };

            // The pickup browser command for the third carrier group. Its shape is identical to
            // the other groups' pickup entries.
            _dataCollection[Properties.StringResources.KeySchedulePickupUSPSButton] = new MenuItemData
            {
                Header = Properties.StringResources.LabelSchedulePickupUSPSMenuItem,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:qbbrowser?url=https://www.stamps.com/carrierpickup/",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.SchedulePickupUSPSButtonTooltip,
                ToolTipTitle = Properties.StringResources.LabelSchedulePickupUSPSMenuItem,
            };

            // The RecentShipments action with the third group's Carrier value.
            _dataCollection[Properties.StringResources.KeyManageShipmentUSPSButton] = new MenuItemData
            {
                Header = Properties.StringResources.LabelManageShipmentUSPSMenuItem,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:launch_shiprush?ShipRush=RecentShipments&Carrier=USPS",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.ManageShipmentUSPSButtonTooltip,
                ToolTipTitle = Properties.StringResources.LabelManageShipmentUSPSMenuItem,
            };

            // For this group the print-manifest entry uses the Viewshipments action, whereas the
            // first group's print-manifest entry uses DoEndOfDay. The header key alone does not
            // tell you which action runs.
            _dataCollection[Properties.StringResources.KeyPrintManifestUSPSButton] = new MenuItemData
            {
                Header = Properties.StringResources.LabelPrintManifestUSPSMenuItem,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:launch_shiprush?ShipRush=Viewshipments&Carrier=USPS",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.PrintManifestUSPSButtonTooltip,
                ToolTipTitle = Properties.StringResources.LabelPrintManifestUSPSMenuItem,
            };

            // The Settings action for the third carrier, closing the carrier groups.
            _dataCollection[Properties.StringResources.KeySettingsUSPSButton] = new MenuItemData
            {
                Header = Properties.StringResources.LabelSettingsUSPSMenuItem,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:launch_shiprush?ShipRush=Settings&Carrier=USPS",
                Connect2Bridge = ProxyToQBForms,
                ToolTipDescription = Properties.StringResources.SettingsUSPSButtonTooltip,
                ToolTipTitle = Properties.StringResources.LabelSettingsUSPSMenuItem,
            };

            // Sets only a label. Type, CmdValue and Connect2Bridge keep the ButtonData defaults,
            // so a consumer that reads this entry gets no command string or bridge from it.
            _dataCollection[Properties.StringResources.KeyIPDChecksMASTab] = new ButtonData
            {
                Label = Properties.StringResources.LabelIPDChecksMASTab,
            };

            // A browser command with HideURL=yes and an embedded address. The three entries that
            // follow it differ only in the prioritycode value at the end of that address, plus
            // their label, image and tooltip.
            _dataCollection[Properties.StringResources.KeyAddCreditCardButton] = new ButtonData
            {
                Label = Properties.StringResources.LabelAddCreditCardButton,
                LargeImage = new System.Uri(@"/QBFormNavBar;component/Resources/Images/rbn_IPD_ProcessCC.ico", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:browser?HideURL=yes&url=http://paymentsolutions.example/ipd/?p_prioritycode=ccpaymentstab",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = Properties.StringResources.LabelAddCreditCardButton,
                ToolTipDescription = Properties.StringResources.IPDAddCCProcessingTooltip,
            };

            // Same structure as the credit-card entry above, with a different prioritycode value
            // selecting the destination.
            _dataCollection[Properties.StringResources.KeyAddEcheckProcessingButton] = new ButtonData
            {
                Label = Properties.StringResources.LabelAddEcheckProcessingButton,
                LargeImage = new System.Uri(@"/QBFormNavBar;component/Resources/Images/rbn_IPD_eChecks.ico", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:browser?HideURL=yes&url=http://paymentsolutions.example/ipd/?p_prioritycode=checkpaymentstab",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = Properties.StringResources.LabelAddEcheckProcessingButton,
                ToolTipDescription = Properties.StringResources.IPDAddEcheckProcessingTooltip,
            };

            // The third entry in the prioritycode set. Changing the shared address prefix would
            // mean editing all three entries.
            _dataCollection[Properties.StringResources.KeyAddCheckScanningButton] = new ButtonData
            {
                Label = Properties.StringResources.LabelAddCheckScanningButton,
                LargeImage = new System.Uri(@"/QBFormNavBar;component/Resources/Images/rbn_IPD_AddCheckScanning.ico", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:browser?HideURL=yes&url=http://paymentsolutions.example/ipd/?p_prioritycode=checkscanpaymentstab",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = Properties.StringResources.LabelAddCheckScanningButton,
                ToolTipDescription = Properties.StringResources.IPDAddCheckScanningTooltip,
            };

            // CmdValue comes from a static call on Wpf2QBForms, so it does not depend on the
            // bridge instance created above. It is evaluated exactly once, during construction, so
            // the entry keeps that string even if the method would later return something else.
            _dataCollection[Properties.StringResources.KeySearchTransButton] = new ButtonData
            {
                Label = Properties.StringResources.LabelSearchTransButton,
                LargeImage = new System.Uri(@"/QBFormNavBar;component/Resources/Images/rbn_selectrelatedtrans_20.ico", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = Wpf2QBForms.GetIPDSearchTransURL(),
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = Properties.StringResources.LabelSearchTransButton,
                ToolTipDescription = Properties.StringResources.IPDSearchTransTooltip,
            };

            // A plain QBCmd command with no query parameters, otherwise following the standard
            // button pattern.
            _dataCollection[Properties.StringResources.KeyGetOnlinePayButton] = new ButtonData
            {
                Label = Properties.StringResources.LabelGetOnlinePayButton,
                LargeImage = new System.Uri(@"/QBFormNavBar;component/Resources/Images/rbn_processpayment_20.ico", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:getonlinepayments",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = Properties.StringResources.LabelGetOnlinePayButton,
                ToolTipDescription = Properties.StringResources.IPDGetOnlinePayTooltip,
            };

            // The command carries a tab parameter in its query string, which selects which part of
            // the target opens.
            _dataCollection[Properties.StringResources.KeyEditPayPrefButton] = new ButtonData
            {
                Label = Properties.StringResources.LabelEditPayPrefButton,
                LargeImage = new System.Uri(@"/QBFormNavBar;component/Resources/Images/rbn_editprefs_20.ico", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:preferences?tab=payments",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = Properties.StringResources.LabelEditPayPrefButton,
                ToolTipDescription = Properties.StringResources.IPDEditPayPrefTooltip,
            };

            // Like the entry above, it passes a numeric index as a query parameter in the command
            // string.
            _dataCollection[Properties.StringResources.KeyPaySnapshotButton] = new ButtonData
            {
                Label = Properties.StringResources.LabelPaySnapshotButton,
                LargeImage = new System.Uri(@"/QBFormNavBar;component/Resources/Images/rbn_paymentsnap_20.ico", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:dashboard?tabIndex=1",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = Properties.StringResources.LabelPaySnapshotButton,
                ToolTipDescription = Properties.StringResources.IPDPaySnapshotTooltip,
            };

            // A MenuItemData entry that, like the ship entries, sets both Label and Header along
            // with an image. The same object can therefore be shown as a button or as a menu item.
            _dataCollection[Properties.StringResources.KeyCustomizationDesign] = new MenuItemData
            {
                Label = Properties.StringResources.LabelCustomizationDesign,
                Header = Properties.StringResources.LabelCustomizationDesignMenuItem,
                LargeImage = new System.Uri(@"/QBFormNavBar;component/Resources/Images/rbn_customizedesign_20.ico", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:FormCustIMLaunchFromCust",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = Properties.StringResources.LabelCustomizationDesignMenuItem,
                ToolTipDescription = Properties.StringResources.CustomizeDesignTooltip,
            };

            // Sets a tooltip title but no description, so the description keeps the MenuItemData
            // default.
            _dataCollection[Properties.StringResources.KeyApplySavedDesign] = new MenuItemData
            {
                Header = Properties.StringResources.LabelApplySavedDesign,
                Type = ControlType.QBCmd,
                CmdValue = "qbw:FormCustReApplyDesignLaunch",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = Properties.StringResources.LabelApplySavedDesign,
            };

            // The only entry that sets Visibility, and it sets it to Collapsed. In WPF that means
            // the control is not shown and takes up no layout space until some holder of this
            // shared object changes the value.
            _dataCollection[Properties.StringResources.KeyGetALogo] = new ButtonData
            {
                Label = Properties.StringResources.LabelGetALogo,
                LargeImage = new System.Uri(@"/QBFormNavBar;component/Resources/Images/document_18x18.png", UriKind.Relative),
                Type = ControlType.QBCmd,
                CmdValue = "qbw:qbbrowser?url=http://logodesign.example/&External=y",
                Connect2Bridge = ProxyToQBForms,
                ToolTipTitle = Properties.StringResources.LabelGetALogo,
                ToolTipDescription = Properties.StringResources.GetALogoTooltip,
                Visibility = Visibility.Collapsed
            };
        }

        /// <summary>
        /// Looks up an entry by its resource key. Because the stored object is returned rather than
        /// a copy, callers that change it affect every other holder. A null key makes ContainsKey
        /// throw ArgumentNullException.
        /// </summary>
        public ControlData getControlDataObj(string key)
		{
            // Starts as null, which is the result for any key that is not in the table.
            ControlData val = null;
            // Checking first avoids the KeyNotFoundException that the dictionary indexer throws
            // for an absent key.
            if (_dataCollection.ContainsKey(key))
			{
                // Reached only when the key is present, so this read cannot throw.
                val = _dataCollection[key];
			}
            // Callers must handle a null result: for example, a key misspelled in a resource
            // lookup returns null rather than throwing an exception.
            return val;
		}
    }
}
