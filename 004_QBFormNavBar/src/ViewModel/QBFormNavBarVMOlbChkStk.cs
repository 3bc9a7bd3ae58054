/*
 * Exposes the OrderChecks and ReorderReminder controls and reacts to semicolon-separated key=value
 * strings passed to its two overrides. UpdateData turns numeric flags into enabled states of the
 * inherited SelectPO and EnterTime buttons. UpdatePreference turns flags into visibility of
 * SelectPO, EnterTime and LaunchBET. Controls are looked up through the inherited g object, and
 * neither override calls the base implementation.
 */
using QBFormNavBar.Model;
using System;
using QBFormNavBar.Properties;
using System.Windows;

namespace QBFormNavBar.ViewModel
{
    public class QBFormNavBarVMOlbChkStk : QBFormNavBarVMBase
    {
        public QBFormNavBarVMOlbChkStk(BaseRibbonControl val) : base(val)
        {

        }

        /// <summary>
        /// Looked up through g by its resource key on every read; no value is stored in this class.
        /// </summary>
        public ControlData OrderChecks
        {
            get
            {
                return g.getControlDataObj(StringResources.KeyOrderChecksButton);
            }
        }

        public ControlData ReorderReminder
        {
            get
            {
                return g.getControlDataObj(StringResources.KeyReorderReminderButton);
            }
        }

        public override void UpdateData(string propertyStr)
        {
            // An input such as "selectPO=0;timeBtn=1" splits into two entries; a trailing ';'
            // yields an empty entry, which the length check below skips.
            string[] prop = propertyStr.Split(';');

            foreach (string str in prop)
            {
                string[] @value = str.Split('=');

                // Entries with no '=' or with more than one, such as "a=b=c", are skipped
                // silently; "=1" passes but its empty key matches no case.
                if (str.Length > 0 && @value.Length == 2)
                {
                    // Any nonzero number counts as true; short.Parse throws on non-numeric text or
                    // a value outside -32768..32767, ending the loop with earlier entries already
                    // applied.
                    bool isEnabled = short.Parse(@value[1]) != 0;

                    // Keys are matched case-sensitively and unknown keys are ignored.
                    switch (@value[0])
                    {
                        case "selectPO":
                            // If SelectPO is not a ButtonData the as-cast gives null and the flag
                            // is dropped.
                            ButtonData selectButton = SelectPO as ButtonData;
                            if (selectButton != null)
                            {
                                selectButton.IsEnabled = isEnabled;
                            }
                            break;
                        case "timeBtn":
                            ButtonData timeButton = EnterTime as ButtonData;
                            if (timeButton != null)
                            {
                                timeButton.IsEnabled = isEnabled;
                            }
                            break;
                    }
                }

            }
        }


        public override void UpdatePreference(string propertyStr)
        {
            // Both casts run once before the loop, so every matching entry writes to the same
            // objects.
            ButtonData selectPO = SelectPO as ButtonData;
            ButtonData timeBtn = EnterTime as ButtonData;

            string[] prop = propertyStr.Split(';');

            

            foreach (string str in prop)
            {
                string[] @value = str.Split('=');

                if (str.Length > 0 && @value.Length == 2)
                {
                    bool isEnabled = short.Parse(@value[1]) != 0;

                    switch (@value[0])
                    {
                        // Here the flag sets Visibility rather than IsEnabled; Collapsed also
                        // gives up the button's layout space.
                        case "purchaseorder":
                            if (selectPO != null)
                            {
                                if (isEnabled)
                                    selectPO.Visibility = Visibility.Visible;
                                else
                                    selectPO.Visibility = Visibility.Collapsed;
                            }
                            break;
                        // This lowercase "timebtn" key is distinct from "timeBtn" in UpdateData
                        // because matching is case-sensitive.
                        case "timebtn":
                            if (timeBtn != null)
                            {
                                if (isEnabled)
                                    timeBtn.Visibility = Visibility.Visible;
                                else
                                    timeBtn.Visibility = Visibility.Collapsed;
                            }
                            break;
                        case "ShowBETButton":
                            ButtonData launchBET = LaunchBET as ButtonData;
                            if (launchBET != null)
                            {
                                if (isEnabled)
                                    launchBET.Visibility = Visibility.Visible;
                                else
                                    launchBET.Visibility = Visibility.Collapsed;
                            }
                            break;
                    }
                }
            }
        }
    }
}
