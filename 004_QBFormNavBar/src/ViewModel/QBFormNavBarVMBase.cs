using System.Collections.Generic;
using System.Windows;
using ManagedCommon.BusienssObjects;
using ManagedCommon.Utils.Tracing;
using QBFormNavBar.Model;
using QBFormNavBar.Properties;

namespace QBFormNavBar.ViewModel
{
    /// <summary>
    /// View model of a form's ribbon: its controls by key, the host's state ("key=0/1;..." strings: UpdateData sets
    /// enabled / checked states, UpdatePreference what is shown) and the ribbon's own collapse and super-max modes,
    /// which the host is told of. Each form's view model handles its own keys and may pass the string on here.
    /// </summary>
    public class QBFormNavBarVMBase : BusinessBase
    {
        protected BaseRibbonControl g;

        public QBFormNavBarVMBase(BaseRibbonControl val)
        {
            g = val;
        }

        public ControlData Print => g.getControlDataObj(StringResources.KeyPrintButton);
        public ControlData EmailLater => g.getControlDataObj(StringResources.KeyEmailLaterCheckBox);
        public ControlData PrintLater => g.getControlDataObj(StringResources.KeyPrintLaterCheckBox);
        public ControlData MarkAs => g.getControlDataObj(StringResources.KeyMarkAsButton);
        public ControlData CopyLine => g.getControlDataObj(StringResources.KeyCopyLineButton);
        public ControlData PasteLine => g.getControlDataObj(StringResources.KeyPasteLineButton);
        public ControlData SelectPO => g.getControlDataObj(StringResources.KeySelectPOButton);
        public ControlData EnterTime => g.getControlDataObj(StringResources.KeyEnterTimeButton);
        public ControlData LaunchBET => g.getControlDataObj(StringResources.KeyLaunchBETButton);
        public ControlData ShipMgrOnboard => g.getControlDataObj(StringResources.KeyShipMgrOnboardButton);

        /// <summary>The ribbon shows its tabs only (collapsed).</summary>
        public bool IsRibbonMinimized { get; private set; }

        /// <summary>The form fills the work area.</summary>
        public bool IsSuperMaxMode { get; private set; }

        /// <summary>
        /// The form's state: "key=value" pairs separated by ';', a nonzero short being on. Sets the check boxes
        /// (email, printLater, multientity), the enabled state of the shared buttons and the multi-entity button's
        /// visibility; other keys are left to the forms.
        /// </summary>
        public virtual void UpdateData(string propertyStr)
        {
            foreach (KeyValuePair<string, bool> keyValue in KeyValues(propertyStr))
            {
                bool isOn = keyValue.Value;
                switch (keyValue.Key)
                {
                    case QBCommandStrs.RCS_EMAIL:
                        if (EmailLater is CheckBoxData emailLater)
                            emailLater.IsChecked = isOn;
                        break;
                    case QBCommandStrs.RCS_PRINTLATER:
                        if (PrintLater is CheckBoxData printLater)
                            printLater.IsChecked = isOn;
                        break;
                    case QBCommandStrs.RCS_MULTIENTITY:
                        if (g.getControlDataObj(StringResources.KeyMultiEntityButton) is ToggleButtonData multiEntity)
                            multiEntity.IsChecked = isOn;
                        break;
                    case QBCommandStrs.RCS_MULTIENTITYVISIBLE:
                        SetVisible(g.getControlDataObj(StringResources.KeyMultiEntityButton), isOn);
                        break;
                    case QBCommandStrs.RCS_PRINTLATER_ENABLE:
                        SetEnabled(PrintLater, isOn);
                        break;
                    case QBCommandStrs.RCS_SELECTPO:
                        SetEnabled(SelectPO, isOn);
                        break;
                    case QBCommandStrs.RCS_TIME_BTN:
                        SetEnabled(EnterTime, isOn);
                        break;
                    case QBCommandStrs.kQBMenuCmdCopyLine:
                        SetEnabled(CopyLine, isOn);
                        break;
                    case QBCommandStrs.kQBMenuCmdPasteLine:
                        SetEnabled(PasteLine, isOn);
                        break;
                }
            }
        }

        /// <summary>
        /// The company's preferences, in the same form as UpdateData: a nonzero "simplestart" applies the Simple
        /// Start edition's ribbon (UpdateSimpleStartPref); "purchaseorder", "timebtn" and "ShowBETButton" show or
        /// collapse the buttons they name.
        /// </summary>
        public virtual void UpdatePreference(string propertyStr)
        {
            foreach (KeyValuePair<string, bool> keyValue in KeyValues(propertyStr))
            {
                bool isOn = keyValue.Value;
                switch (keyValue.Key)
                {
                    case "simplestart":
                        if (isOn)
                            UpdateSimpleStartPref();
                        break;
                    case "purchaseorder":
                        SetVisible(SelectPO, isOn);
                        break;
                    case "timebtn":
                        SetVisible(EnterTime, isOn);
                        break;
                    case "ShowBETButton":
                        SetVisible(LaunchBET, isOn);
                        break;
                }
            }
        }

        /// <summary>Simple Start has no payment services: their buttons are collapsed.</summary>
        public virtual void UpdateSimpleStartPref()
        {
            foreach (string key in new[] { StringResources.KeyAddCreditCardButton, StringResources.KeyAddEcheckProcessingButton,
                                           StringResources.KeyAddCheckScanningButton, StringResources.KeySearchTransButton,
                                           StringResources.KeyGetOnlinePayButton, StringResources.KeyEditPayPrefButton,
                                           StringResources.KeyPaySnapshotButton })
            {
                SetVisible(g.getControlDataObj(key), false);
            }
        }

        /// <summary>Collapses an expanded ribbon or expands a collapsed one; the host resizes the form.</summary>
        public void ExpandCollapseRibbon()
        {
            IsRibbonMinimized = !IsRibbonMinimized;
            TraceMessage.Info("QBFormNavBar: ribbon minimized " + IsRibbonMinimized);
            g.ProxyToQBForms.FrmResizeOnExpandCollapseRibbon(IsRibbonMinimized);
            NotifyPropertyChanged(nameof(IsRibbonMinimized));
        }

        /// <summary>Turns the form's super-max mode on or off; the host maximizes or restores the form.</summary>
        public void SuperMaxMode()
        {
            IsSuperMaxMode = !IsSuperMaxMode;
            TraceMessage.Info("QBFormNavBar: super-max mode " + IsSuperMaxMode);
            g.ProxyToQBForms.SetSuperMaxMode(IsSuperMaxMode);
            NotifyPropertyChanged(nameof(IsSuperMaxMode));
        }

        /// <summary>
        /// The pairs of a host string: empty entries and those without exactly one '=' are skipped; a nonzero short is
        /// on, and a value that is not a short throws (the pairs before it are already applied).
        /// </summary>
        private static IEnumerable<KeyValuePair<string, bool>> KeyValues(string propertyStr)
        {
            foreach (string keyValuePair in propertyStr.Split(';'))
            {
                string[] keyValue = keyValuePair.Split('=');
                if (keyValuePair.Length != 0 && keyValue.Length == 2)
                    yield return new KeyValuePair<string, bool>(keyValue[0], short.Parse(keyValue[1]) != 0);
            }
        }

        private static void SetEnabled(ControlData control, bool isOn)
        {
            if (control != null)
                control.IsEnabled = isOn;
        }

        private static void SetVisible(ControlData control, bool isOn)
        {
            if (control != null)
                control.Visibility = isOn ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
