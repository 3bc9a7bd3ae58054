/*
 * Exposes ribbon controls for a credit memo form and updates their state from text messages.
 * UpdateData reads a string of semicolon-separated name=number pairs, sets the checked, enabled or
 * label state of inherited controls, then passes the same string to the base class.
 * UpdatePreference reads the same format and, when simplestart is nonzero, calls
 * UpdateSimpleStartPref, which collapses the refund-credits button before running the base
 * version.
 */
using System.Windows;
using System.Windows.Resources;

namespace QBFormNavBar.ViewModel
{
    public class QBFormNavBarVMCredMemo : QBFormNavBarVMBase
    {
        public QBFormNavBarVMCredMemo(Model.BaseRibbonControl val) : base(val)
        { }

        /// <summary>
        /// Each property read calls g.getControlDataObj again with its resource key; nothing is
        /// cached here.
        /// </summary>
        public Model.ControlData GiveRefundCM   => g.getControlDataObj(Properties.StringResources.KeyGiveRefundCMButton);
        public Model.ControlData ApplyInvCM    => g.getControlDataObj(Properties.StringResources.KeyApplyInvCMButton);
        public Model.ControlData IPDRefundCredits   => g.getControlDataObj(Properties.StringResources.KeyIPDRefundCreditsButton);

        public Model.ControlData OpenInvoices       => g.getControlDataObj(Properties.StringResources.KeyOpenInvoicessButton);
        public Model.ControlData CustomerBalanceDetail => g.getControlDataObj(Properties.StringResources.KeyCustomerBalanceDetail);
        public Model.ControlData ItemPriceList         => g.getControlDataObj(Properties.StringResources.KeyItemPriceList);

        public override void UpdateData(string propertyStr)
        {

            // For example, "email=1;print=0" checks the email checkbox and clears the print
            // checkbox. Empty segments and segments without exactly one '=' are skipped.
            string[] keyValuePairs = propertyStr.Split(';');
            string[] keyValue;
            bool istrueorfalse = false;

            Model.CheckBoxData obj_emailLater = EmailLater as Model.CheckBoxData;
            foreach (string keyValuePair in keyValuePairs)
            {
                keyValue = keyValuePair.Split('=');
                if (keyValuePair.Length != 0 && keyValue.Length == 2)
                {
                    // Any nonzero number counts as true. short.Parse runs before the key is
                    // matched, so even a key this switch ignores must carry a numeric value in
                    // short range, or a FormatException or OverflowException ends the whole
                    // update.
                    istrueorfalse = (short.Parse(keyValue[1]) != 0);
                    switch (keyValue[0])
                    {
                        case "email":
                            // Inside the switch, continue moves to the next pair, so a control
                            // that is missing or of another type is skipped.
                            if (obj_emailLater == null)
                            { continue; }
                            obj_emailLater.IsChecked = istrueorfalse;

                            break;

                        case "print":
                            Model.CheckBoxData obj_printLater = this.PrintLater as Model.CheckBoxData;
                            if (obj_printLater == null)
                            { continue; }
                            obj_printLater.IsChecked = istrueorfalse;

                            break;
                        case "pending":
                            Model.ButtonData obj_pendingStatus = this.MarkAs as Model.ButtonData;
                            if (obj_pendingStatus == null)
                            { continue; }

                            // The label shows the opposite action: pending=1 shows the
                            // mark-as-final label, and pending=0 shows the mark-as-pending label.
                            if (istrueorfalse)
                            {
                                obj_pendingStatus.Label = Properties.StringResources.LabelMarkAsFinalButton;
                            }
                            else
                            {
                                obj_pendingStatus.Label = Properties.StringResources.LabelMarkAsPendingButton;
                            }

                            break;

                        // This key changes whether the same email checkbox is enabled, while
                        // "email" sets whether it is checked.
                        case "tobeEmailed":
                            if (obj_emailLater == null)
                            { continue; }
                            obj_emailLater.IsEnabled = (istrueorfalse);
                            break;
                        case "CopyLine":
                            Model.ButtonData obj_copyLine = this.CopyLine as Model.ButtonData;
                            if (obj_copyLine == null)
                            { continue; }
                            obj_copyLine.IsEnabled = (istrueorfalse);
                            break;
                        case "PasteLine":
                            Model.ButtonData obj_pasteLine = this.PasteLine as Model.ButtonData;
                            if (obj_pasteLine != null)
                                obj_pasteLine.IsEnabled = (istrueorfalse);
                            break;
                    }

                }

            }

            // The base class receives the full unfiltered string, including the keys already
            // handled above.
            base.UpdateData(propertyStr);
        }

        public override void UpdateSimpleStartPref()
        {
            // Only a ButtonData control is collapsed; any other type is left visible, but the base
            // update still runs.
            Model.ButtonData obj_ipdRF= this.IPDRefundCredits as Model.ButtonData;
            if (obj_ipdRF != null)
            {
                obj_ipdRF.Visibility = Visibility.Collapsed;
            }
            base.UpdateSimpleStartPref();
        }

        public override void UpdatePreference(string propertyStr)
        {
            string[] keyValuePairs = propertyStr.Split(';');
            string[] keyValue;
            bool istrueorfalse = false;

            foreach (string keyValuePair in keyValuePairs)
            {
                keyValue = keyValuePair.Split('=');
                if (keyValuePair.Length != 0 && keyValue.Length == 2)
                {
                    // Only simplestart is acted on. A zero value does nothing, so a button that is
                    // already collapsed stays hidden.
                    istrueorfalse = (short.Parse(keyValue[1]) != 0);
                    switch (keyValue[0])
                    {
                        case "simplestart":
                            if (istrueorfalse)
                            {
                                UpdateSimpleStartPref();
                            }
                            break;
                    }
                }
            }
        }
    }
}
