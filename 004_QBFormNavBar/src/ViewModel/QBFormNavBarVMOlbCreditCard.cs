/*
 * Handles semicolon-separated key=value strings using only inherited controls. UpdateData enables
 * or disables SelectPO, and UpdatePreference shows or collapses SelectPO and LaunchBET. Neither
 * override calls the base implementation, so base handling does not run from these calls.
 */
using QBFormNavBar.Model;
using System;
using QBFormNavBar.Properties;
using System.Windows;

namespace QBFormNavBar.ViewModel
{
    public class QBFormNavBarVMOlbCreditCard : QBFormNavBarVMBase
    {

        public QBFormNavBarVMOlbCreditCard(BaseRibbonControl val) : base(val)
        {

        }


        public override void UpdateData(string propertyStr)
        {
            string[] prop = propertyStr.Split(';');

            foreach (string str in prop)
            {
                string[] @value = str.Split('=');

                // Skips empty entries and those without exactly one '='; in "selectPO=1;" the
                // trailing empty entry is dropped.
                if (str.Length > 0 && @value.Length == 2)
                {
                    // Nonzero means true; short.Parse throws on non-numeric or out-of-range
                    // values, leaving earlier entries already applied.
                    bool isEnabled = short.Parse(@value[1]) != 0;

                    switch (@value[0])
                    {
                        case "selectPO":
                            // A null cast result, when SelectPO is not a ButtonData, makes this
                            // key a no-op.
                            ButtonData selectButton = SelectPO as ButtonData;
                            if (selectButton != null)
                            {
                                selectButton.IsEnabled = isEnabled;
                            }
                            break;
                    }
                }
            }

        }

        public override void UpdatePreference(string propertyStr)
        {
            // Cast once before the loop; if SelectPO is not a ButtonData, "purchaseorder" entries
            // change nothing.
            ButtonData selectPO = SelectPO as ButtonData;

            string[] prop = propertyStr.Split(';');

            foreach (string str in prop)
            {
                string[] @value = str.Split('=');

                if (str.Length > 0 && @value.Length == 2)
                {
                    bool isEnabled = short.Parse(@value[1]) != 0;

                    switch (@value[0])
                    {
                        case "purchaseorder":
                            if (selectPO != null)
                            {
                                // Collapsed rather than Hidden, so a hidden button also gives up
                                // its layout space.
                                if (isEnabled)
                                    selectPO.Visibility = Visibility.Visible;
                                else
                                    selectPO.Visibility = Visibility.Collapsed;
                            }
                            break;
                        case "ShowBETButton":
                            // LaunchBET is cast inside the case, once per matching entry.
                            ButtonData launchBET = LaunchBET as ButtonData;
                            if (launchBET != null)
                            {
                                isEnabled= short.Parse(@value[1]) != 0;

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
