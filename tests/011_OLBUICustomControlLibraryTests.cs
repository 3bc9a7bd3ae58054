/*
 * Tests the interactive color bar view model, which turns transaction counts into widths, labels,
 * click callbacks and totals. Each width is either a proportional star value or a fixed pixel
 * value. A last test checks that the zero data state panel shows its labels once it is placed on a
 * shown form.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using OLBUICustomControlLibrary;
using OLBUICustomControlLibrary.WPF;
using OLBUICustomControlLibrary.WPF.ViewModel;
using Xunit;

namespace Tests
{
    public class OLBUICustomControlLibraryTests
    {
        /// <summary>
        /// Records each BarTypes passed to OnBarClicked, in order.
        /// </summary>
        private sealed class Container : IColorBarContainer
        {
            public readonly List<BarTypes> Clicked = new List<BarTypes>();
            public void OnBarClicked(BarTypes clickedItem) { Clicked.Add(clickedItem); }
        }

        private static InteractiveColorBarViewModel Bar(int unmatched, int renamed, int autoMatched, int manuallyAdded)
        {
            return new InteractiveColorBarViewModel { TxnCntUnmatched = unmatched, TxnCntRuleAppld = renamed, TxnCntAutoMatchd = autoMatched, TxnCntManAdded = manuallyAdded };
        }

        [Fact]
        public void ColorBarSizesSegmentsByCountsAndReportsClicksAndTotal()
        {
            var bar = Bar(3, 1, 6, 0);
            // The counts 3, 1, 6 and 0 total 10. The unmatched-and-rule segment takes 4/10, split
            // inside it 3/4 and 1/4; auto matched takes 6/10 and manually added takes 0.
            Assert.Equal(new[] { "0.4*", "0.75*", "0.25*", "0.6*", "0*", "10" },
                new[] { bar.WidthUnmatchedAndRuleAppld, bar.WidthUnmatched, bar.WidthRuleAppld, bar.WidthAutoMatchd, bar.WidthManAdded, bar.WidthSeparator });
            Assert.Equal("UNMATCHED", bar.TxnCntTotalToReviewLabel);
            Assert.False(bar.IsManuallyAddedButtonVisible);

            var container = new Container();
            bar.RegisterCallbackInterface(container);
            // Unregistering a container that was never registered leaves the registered one in
            // place.
            bar.UnRegisterCallbackInterface(new Container());
            bar.LaunchRuleAppliedCommand.Execute(null);
            bar.LaunchManuallyAddedCommand.Execute(null);
            bar.UnRegisterCallbackInterface(container);
            bar.LaunchUnmatchedCommand.Execute(null);
            // Rule applied reports Renamed and manually added reports Reviewed; the unmatched
            // click after unregistering is not recorded.
            Assert.Equal(new[] { BarTypes.Renamed, BarTypes.Reviewed }, container.Clicked.ToArray());

            int total = -1;
            bar.TxnCntManAdded = 2;
            bar.SetTotalTransactionCount += t => total = t;
            bar.IsTotalTxnCountEventSubscribed = true;
            bar.UpdateTotalCount();
            // TotalTxnsFromBank counts all four, 3 + 1 + 6 + 2 = 12, while the subscribed handler
            // receives 10.
            Assert.Equal(12, bar.TotalTxnsFromBank);
            Assert.Equal(10, total);
        }

        [Fact]
        public void SmallSegmentsGetMinimumPixelWidthsAndShortLabels()
        {
            var bar = Bar(1, 9, 20, 2);
            // The total is 32. The unmatched-and-rule share of 10/32 becomes a fixed 90, and
            // unmatched's 1/10 becomes 44. Auto matched keeps 20/32 as 0.625*, and manually
            // added's 2/32 becomes 44.
            Assert.Equal(new[] { "90", "44", "0.9*", "0.625*", "44" },
                new[] { bar.WidthUnmatchedAndRuleAppld, bar.WidthUnmatched, bar.WidthRuleAppld, bar.WidthAutoMatchd, bar.WidthManAdded });
            // Segments shrunk to a fixed width show short labels, while the wide auto matched
            // segment keeps its full label.
            Assert.Equal("UNM.", bar.TxnCntTotalToReviewLabel);
            Assert.Equal("MAN.", bar.TxnCntManAddedLabel);
            Assert.Equal("AUTO MATCHED", bar.TxnCntAutoMatchdLabel);

            bar = Bar(9, 1, 0, 0);
            // With no auto matched or manually added counts, the separator is 0 and the
            // unmatched-and-rule segment fills the bar at 1*; within it, the rule segment's 1/10
            // becomes a fixed 50.
            Assert.Equal("50", bar.WidthRuleAppld);
            Assert.Equal("RULE", bar.TxnCntRuleAppldLabel);
            Assert.Equal("0", bar.WidthSeparator);
            Assert.Equal("1*", bar.WidthUnmatchedAndRuleAppld);
        }

        [Fact]
        public void ZeroDataStatePanelShowsItsHintsInAWindow()
        {
            using (var form = new Form())
            {
                var panel = new ZeroDataSate();
                form.Controls.Add(panel);
                // Show is needed because a WinForms control reports Visible as false while its
                // parent form is not shown.
                form.Show();
                Assert.True(panel.label4ZeroState.Visible);
                Assert.Equal(4, panel.Controls.OfType<Label>().Count(l => l.Text.Length > 0));
            }
        }
    }
}
