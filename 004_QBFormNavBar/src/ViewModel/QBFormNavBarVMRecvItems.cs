/*
 * Exposes the EnterBill, IPDReceiveItem and PrnStock controls and toggles visibility of the
 * inherited Print menu item and of PrnStock from semicolon-separated key=value strings.
 * UpdatePreference and UpdateData treat the keys "print" and "stocklist" the same way, setting
 * Visible for nonzero flags and Collapsed for zero. Each then passes the same unchanged string on
 * to the base implementation.
 */
using QBFormNavBar.Model;
using QBFormNavBar.Properties;
using System;
using System.Windows;

namespace QBFormNavBar.ViewModel
{
	public class QBFormNavBarVMRecvItems : QBFormNavBarVMBase
	{
		public QBFormNavBarVMRecvItems(BaseRibbonControl val) : base(val)
		{

		}

		public ControlData EnterBill
		{
			get
			{
				return g.getControlDataObj(StringResources.KeyEnterBillButton);
			}
		}

		public ControlData IPDReceiveItem
		{
			get
			{
				return g.getControlDataObj(StringResources.KeyIPDReceiveItemButton);
			}
		}

        /// <summary>
        /// Typed as ControlData; the "stocklist" cases below act only when the looked-up object is
        /// a MenuItemData.
        /// </summary>
        public ControlData PrnStock
        {
            get
            {
                return g.getControlDataObj(StringResources.KeyPrnStockButton);
            }
        }


        public override void UpdatePreference(string propertyStr)
        {
            string[] prop = propertyStr.Split(';');

            foreach (string str in prop)
            {
                string[] @value = str.Split('=');

                // For "print=0;stocklist=1" the print menu collapses and the stock item becomes
                // visible; empty or malformed entries are skipped.
                if (str.Length > 0 && @value.Length == 2)
                {
                    // short.Parse throws on non-numeric or out-of-range text, so the base call
                    // below is then never reached.
                    bool isEnabled = short.Parse(@value[1]) != 0;

                    switch (@value[0])
                    {
                        case "print":
                            // A null cast result, when Print is not a MenuItemData, makes this key
                            // a no-op here.
                            MenuItemData printMenu = Print as MenuItemData;
                            if (printMenu != null)
                            {
                                if (isEnabled)
                                    printMenu.Visibility = Visibility.Visible;
                                else
                                    printMenu.Visibility = Visibility.Collapsed;
                            }
                            break;
                        case "stocklist":
                            MenuItemData printStock = PrnStock as MenuItemData;
                            if (printStock != null)
                            {
                                if (isEnabled)
                                    printStock.Visibility = Visibility.Visible;
                                else
                                    printStock.Visibility = Visibility.Collapsed;
                            }
                            break;

                    }
                }

            }
            // Runs after the local loop, so if the base also handles a key, its setting is applied
            // last.
            base.UpdatePreference(propertyStr);
        }

        public override void UpdateData(string propertyStr)
        {
            string[] prop = propertyStr.Split(';');
            

            foreach (string str in prop)
            {
                string[] @value = str.Split('=');

                if (str.Length > 0 && @value.Length == 2)
                {
                    // In this UpdateData the flag sets visibility, not IsEnabled as in the other
                    // view models' UpdateData.
                    bool isEnabled = short.Parse(@value[1]) != 0;

                    switch (@value[0])
                    {
                        case "print":
                            MenuItemData printMenu = Print as MenuItemData;
                            if (printMenu != null)
                            {
                                if (isEnabled)
                                    printMenu.Visibility = Visibility.Visible;
                                else
                                    printMenu.Visibility = Visibility.Collapsed;
                            }
                            break;
                        case "stocklist":
                            MenuItemData printStock = PrnStock as MenuItemData;
                            if (printStock != null)
                            {
                                if (isEnabled)
                                    printStock.Visibility = Visibility.Visible;
                                else
                                    printStock.Visibility = Visibility.Collapsed;
                            }
                            break;

                    }
                }

            }
            // The base receives the whole string, including the "print" and "stocklist" entries
            // already handled above.
            base.UpdateData(propertyStr);
        }
    }
}
