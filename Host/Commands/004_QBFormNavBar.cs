/*
 * Drives the form ribbon's view models from the command line. The commands list a ribbon's control
 * catalogue, feed a form's view model data and preference strings, click a button, change ribbon
 * modes and read a transaction's approval history. Every command except formbar-buttons gets a new
 * view model from QBFormNavBarFactory for the form given by its short name, so no view-model state
 * carries over between commands. Buttons are found by reflection: resource keys give the
 * catalogue, and ControlData-typed properties give a view model's buttons.
 */
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using QBFormNavBar;
using QBFormNavBar.Model;
using QBFormNavBar.Properties;
using QBFormNavBar.ViewModel;

namespace Host.Commands
{
    internal static class QBFormNavBarCommands
    {
        /// <summary>A form by its short name, e.g. CredMemo for FORM_CREDMEMO.</summary>
        private static FormType Form(string name)
        {
            // The FORM_ prefix is added and case is ignored, so "credmemo" and "CredMemo" both
            // parse; an unknown name throws ArgumentException.
            return (FormType)Enum.Parse(typeof(FormType), "FORM_" + name, true);
        }

        private static string State(ControlData control)
        {
            // Only controls whose runtime type has an IsChecked property get a checked or
            // unchecked suffix, and the value is read as a bool; for example "enabled, visible,
            // checked".
            PropertyInfo isChecked = control.GetType().GetProperty("IsChecked");
            return (control.IsEnabled ? "enabled" : "disabled") + ", " + control.Visibility.ToString().ToLowerInvariant()
                + (isChecked == null ? "" : (bool)isChecked.GetValue(control) ? ", checked" : ", unchecked");
        }

        [HostCommand("formbar-buttons", "formbar-buttons base|bill|approval", "004 form ribbon: the button catalogue (common controls and the form's ribbon controls)")]
        private static int Buttons(string[] args)
        {
            CommonControls commonControls = new CommonControls();
            // Any first argument other than "bill" or "approval", a typo included, falls back to
            // the base ribbon.
            BaseRibbonControl ribbon = args[0] == "bill" ? new BillStkRibbonControl(commonControls)
                : args[0] == "approval" ? new ApprovalTabRibbonControl(commonControls) : new BaseRibbonControl(commonControls);
            // The keys are the static non-public resource properties whose names start with "key"
            // in any case; each value is a control id looked up on the ribbon.
            foreach (PropertyInfo key in typeof(StringResources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                                                                 .Where(p => p.Name.StartsWith("key", StringComparison.OrdinalIgnoreCase)))
            {
                ControlData control = ribbon.getControlDataObj((string)key.GetValue(null));
                // Ids this ribbon does not hold come back null and are skipped, so each ribbon
                // kind lists only its own controls.
                if (control == null)
                    continue;
                // The printed name drops the three-letter prefix. The label falls back to a menu
                // item's Header when Label is null, and a track id of 0 prints nothing.
                Console.WriteLine("{0}: \"{1}\" {2} {3}{4} [{5}]", key.Name.Substring(3), control.Label ?? (control as MenuItemData)?.Header,
                    control.Type, control.CmdValue, control.TrackId == 0 ? "" : " track " + control.TrackId, State(control));
                if (control.ToolTipTitle != null || control.ToolTipDescription != null)
                    Console.WriteLine("    tooltip: {0}: {1}", control.ToolTipTitle, control.ToolTipDescription);
            }
            return 0;
        }

        [HostCommand("formbar-state", "formbar-state <form> <data> [preferences]", "004 form ribbon: a form's view model fed the host's key=0/1;... data and preference strings; its buttons")]
        private static int State(string[] args)
        {
            // The transaction id is empty. Preferences are applied before the data, so the data
            // update runs with the preferred settings already in place.
            QBFormNavBarVMBase viewModel = QBFormNavBarFactory.CreateViewModel(Form(args[0]), "");
            if (args.Length > 2)
                viewModel.UpdatePreference(args[2]);
            viewModel.UpdateData(args[1]);
            Console.WriteLine(viewModel.GetType().Name);
            // Only properties declared exactly as ControlData are listed; they are sorted by name
            // so the output order does not depend on reflection order.
            foreach (PropertyInfo button in viewModel.GetType().GetProperties().Where(p => p.PropertyType == typeof(ControlData)).OrderBy(p => p.Name))
            {
                ControlData control = (ControlData)button.GetValue(viewModel);
                Console.WriteLine("  {0}: {1}", button.Name, control == null ? "none" : "\"" + (control.Label ?? (control as MenuItemData)?.Header) + "\" " + State(control));
            }
            return 0;
        }

        [HostCommand("formbar-click", "formbar-click <form> <button> [parameter]", "004 form ribbon: a button of a form's view model clicked; its command goes to the host")]
        private static int Click(string[] args)
        {
            QBFormNavBarVMBase viewModel = QBFormNavBarFactory.CreateViewModel(Form(args[0]), "");
            // The button is named by its property name as formbar-state prints it. An unknown name
            // makes GetProperty return null and the call throws, and a null control throws at
            // Command.
            ControlData control = (ControlData)viewModel.GetType().GetProperty(args[1]).GetValue(viewModel);
            // The optional third argument becomes the command parameter; without it the command
            // gets null.
            control.Command.Execute(args.Length > 2 ? args[2] : null);
            Console.WriteLine("{0}: {1} {2} sent", args[1], control.Type, control.CmdValue);
            return 0;
        }

        [HostCommand("formbar-ribbon", "formbar-ribbon <form> collapse|supermax...", "004 form ribbon: collapse / expand the ribbon, super-max mode on / off; the host is told")]
        private static int Ribbon(string[] args)
        {
            QBFormNavBarVMBase viewModel = QBFormNavBarFactory.CreateViewModel(Form(args[0]), "");
            // Each later argument is one action, applied in order: "collapse" calls
            // ExpandCollapseRibbon, and every other word calls SuperMaxMode. The state is printed
            // after each action.
            foreach (string action in args.Skip(1))
            {
                if (action == "collapse")
                    viewModel.ExpandCollapseRibbon();
                else
                    viewModel.SuperMaxMode();
                Console.WriteLine("{0}: ribbon {1}, super-max {2}", action, viewModel.IsRibbonMinimized ? "collapsed" : "expanded", viewModel.IsSuperMaxMode ? "on" : "off");
            }
            return 0;
        }

        [HostCommand("formbar-approvals", "formbar-approvals <bill|po> <transaction id>", "004 approval tab: the host's approval history of a transaction, parsed into its rows")]
        private static int Approvals(string[] args)
        {
            // The view model itself is not kept; the transaction id used below is read back from
            // the factory's static txn_id, not from args[1].
            QBFormNavBarFactory.CreateViewModel(Form(args[0]), args[1]);
            // int.Parse throws when the id is not a whole number.
            string json = FormsFeaturesBridge.GetApprovalData(int.Parse(QBFormNavBarFactory.txn_id));
            // A null reply becomes an empty string, which Json.NET turns into null. Both a missing
            // reply and one without EventTrailData therefore end in the "No approval info" line.
            EventTrailRootData eventTrailRoot = JsonConvert.DeserializeObject<EventTrailRootData>(json ?? "");
            if (eventTrailRoot?.EventTrailData == null)
            {
                Console.WriteLine("No approval info");
                return 0;
            }
            foreach (EventTrailData row in eventTrailRoot.EventTrailData)
                Console.WriteLine("{0} | {1} | {2} | {3}", row.TimeStamp, row.UserName, row.Action_taken, row.Comments);
            return 0;
        }
    }
}
