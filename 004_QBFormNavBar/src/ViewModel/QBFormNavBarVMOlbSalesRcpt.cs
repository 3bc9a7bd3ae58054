/*
 * Adds an Addtimecost control lookup and an UpdatePreference override that parses the key=value
 * string but acts on no key and does not call the base, so preference strings change no control
 * here.
 */
using QBFormNavBar.Model;
using QBFormNavBar.Properties;
using System;

namespace QBFormNavBar.ViewModel
{
    public class QBFormNavBarVMOlbSalesRcpt : QBFormNavBarVMBase
    {
        public QBFormNavBarVMOlbSalesRcpt(BaseRibbonControl val) : base(val)
        { }

        public ControlData Addtimecost
        {
            get
            {
                return g.getControlDataObj(StringResources.KeyAddtimecost);
            }
        }

        public override void UpdatePreference(string propertyStr)
        {
            string[] prop = propertyStr.Split(';');

            foreach (string str in prop)
            {
                string[] @value = str.Split('=');

                if (str.Length > 0 && @value.Length == 2)
                {
                    // Parsing still runs, so a non-numeric or out-of-range value throws even
                    // though no key is used.
                    bool isEnabled = short.Parse(@value[1]) != 0;

                    switch (@value[0])
                    {
                    }
                }
            }
        }
    }
}
