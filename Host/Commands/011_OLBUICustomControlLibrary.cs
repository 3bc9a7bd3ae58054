/*
 * Two console commands exercise the custom controls library. ColorBar builds an
 * InteractiveColorBarViewModel and registers a console-printing container and a total-count
 * handler before it sets the four counts from the arguments. It then calls UpdateTotalCount and
 * prints the labels, widths and visibility flags it reads back from the model. An optional fifth
 * argument names one bar segment whose launch command is executed. ZeroDataState shows the
 * ZeroDataSate panel in a WinForms window and blocks until that window closes.
 */
using System;
using System.Windows.Forms;
using OLBUICustomControlLibrary;
using OLBUICustomControlLibrary.WPF;
using OLBUICustomControlLibrary.WPF.ViewModel;

namespace Host.Commands
{
    internal static class OLBUICustomControlLibraryCommands
    {
        /// <summary>The container the colour bar reports its clicks to (the bank-feeds window's part).</summary>
        private sealed class PrintingContainer : IColorBarContainer
        {
            public void OnBarClicked(BarTypes clickedItem)
            {
                // Each bar click the model reports to this container is written to the console
                // under the name of its BarTypes value.
                Console.WriteLine("clicked: " + clickedItem);
            }
        }

        [HostCommand("color-bar", "color-bar <unmatched> <renamed> <auto-matched> <manually-added> [click-bar]",
            "011 colour bar: segment widths and labels for the counts; a bar click reaches the container")]
        private static int ColorBar(string[] args)
        {
            // The callback interface, the subscription flag and the handler are all set before any
            // count, so they are already attached whenever the model raises
            // SetTotalTransactionCount or calls the container.
            var model = new InteractiveColorBarViewModel();
            model.RegisterCallbackInterface(new PrintingContainer());
            model.IsTotalTxnCountEventSubscribed = true;
            model.SetTotalTransactionCount += total => Console.WriteLine("total from bank: " + total);
            // All four counts are required: a missing argument throws IndexOutOfRangeException and
            // a non-numeric one makes int.Parse throw FormatException.
            model.TxnCntUnmatched = int.Parse(args[0]);
            model.TxnCntRuleAppld = int.Parse(args[1]);
            model.TxnCntAutoMatchd = int.Parse(args[2]);
            model.TxnCntManAdded = int.Parse(args[3]);
            // UpdateTotalCount is called only after all four counts are assigned, and every value
            // printed below is read after it.
            model.UpdateTotalCount();
            Console.WriteLine("{0}: {1} ({2} to review)", model.NewTxnsLabel, model.TotalTxnsFromBank, model.TxnCntTotalToReview);
            Console.WriteLine("review group {0}, separator {1}", model.WidthUnmatchedAndRuleAppld, model.WidthSeparator);
            Console.WriteLine("{0}: {1} width {2} visible {3}", model.TxnCntTotalToReviewLabel, model.TxnCntUnmatched, model.WidthUnmatched, model.IsUnMatchedButtonVisible);
            Console.WriteLine("{0}: {1} width {2} visible {3}", model.TxnCntRuleAppldLabel, model.TxnCntRuleAppld, model.WidthRuleAppld, model.IsRulesAppliedButtonVisible);
            Console.WriteLine("{0}: {1} width {2} visible {3}", model.TxnCntAutoMatchdLabel, model.TxnCntAutoMatchd, model.WidthAutoMatchd, model.IsAutoMatchedButtonVisible);
            Console.WriteLine("{0}: {1} width {2} visible {3}", model.TxnCntManAddedLabel, model.TxnCntManAdded, model.WidthManAdded, model.IsManuallyAddedButtonVisible);
            if (args.Length > 4)
            {
                // With ignoreCase true, both "renamed" and "REVIEWED" parse, while an unknown name
                // throws ArgumentException. Renamed maps to the rule-applied command and Reviewed
                // to the manually-added one, following the argument order; any other BarTypes
                // value runs nothing.
                switch ((BarTypes)Enum.Parse(typeof(BarTypes), args[4], true))
                {
                    case BarTypes.Unmatched: model.LaunchUnmatchedCommand.Execute(null); break;
                    case BarTypes.Renamed: model.LaunchRuleAppliedCommand.Execute(null); break;
                    case BarTypes.AutoMatched: model.LaunchAutoMatchedCommand.Execute(null); break;
                    case BarTypes.Reviewed: model.LaunchManuallyAddedCommand.Execute(null); break;
                }
            }
            return 0;
        }

        [HostCommand("zero-data-state", "zero-data-state", "011 ZeroDataSate panel in a window")]
        private static int ZeroDataState(string[] args)
        {
            // AutoSize lets the form grow to fit the panel. Application.Run blocks until the
            // window is closed, and only then does the command return 0.
            var form = new Form { Text = "ZeroDataSate", AutoSize = true };
            form.Controls.Add(new ZeroDataSate());
            Application.Run(form);
            return 0;
        }
    }
}
