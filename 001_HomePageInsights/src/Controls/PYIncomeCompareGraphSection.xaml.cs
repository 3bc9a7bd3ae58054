/*
 * Code-behind for a chart section that compares previous-year and this-year income. The
 * constructor binds the view to the shared InsightsRepository instance. When print preview is on,
 * it also rearranges the layout into a full-width graph with a horizontal legend below it. Two
 * mouse-up handlers, one for each year's column series, copy the clicked series' SelectedItem into
 * the repository's PYIncomeCompareModel. The handlers read DataContext rather than the singleton,
 * so they do nothing if DataContext no longer holds an InsightsRepository.
 */
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Input;
using HomePageInsights.Model;

namespace HomePageInsights.Controls
{
    /// <summary>
    /// Interaction logic for PYIncomeCompareGraphSection.xaml
    /// </summary>
    public partial class PYIncomeCompareGraphSection
    {
        public PYIncomeCompareGraphSection()
        {
            InitializeComponent();

            // XAML bindings in this section resolve against the shared repository, so they see the
            // same model that the mouse-up handlers write to.
            DataContext = InsightsRepository.Instance;

            // The print-preview flag is checked only here in the constructor, so changing it after
            // the control is built does not redo this layout.
            if (InsightsRepository.Instance.IsPrintPreviewOn)
            {            
                GraphAndLegendAreaGrid.Margin = new System.Windows.Thickness(0.0);
                // The graph takes row 0 across all three columns, and the legend goes to row 1
                // below it instead of beside it.
                Grid.SetRow(GraphGrid, 0);
                Grid.SetColumn(GraphGrid, 0);
                Grid.SetColumnSpan(GraphGrid, 3);

                // A horizontal orientation places the legend entries side by side under the graph.
                LegendStackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
                LegendStackPanel.Margin = new System.Windows.Thickness(0.0, 23.0, 0.0, 23.0);

                Grid.SetRow(LegendStackPanel, 1);
                Grid.SetColumn(LegendStackPanel, 0);
                Grid.SetColumnSpan(LegendStackPanel, 3);

                // The 20-unit right margin separates the two legend entries in the horizontal row.
                StackPanelLegend1.Margin = StackPanelLegend2.Margin = new System.Windows.Thickness(0.0, 0.0, 20.0, 0.0);
                // One opaque grey brush is shared by all three text elements.
                MultiplierText.Foreground = LegendTextA1o1.Foreground = LegendTextB1o1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 129, 129, 129));
            }
        }

        private void PreYearIncomeColumnSeries_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var insightsRepository = DataContext as InsightsRepository;
            if (insightsRepository != null)
            {
                var preYearIncomeDataPointSeries = sender as DataPointSeries;
                if (preYearIncomeDataPointSeries != null)
                {
                    // SelectedItem is stored as-is, so a series with no selected point sets the
                    // key to null.
                    insightsRepository.PYIncomeCompareModel.SelectedPreYearIncomeBarKey = preYearIncomeDataPointSeries.SelectedItem;
                }
            }
        }

        private void ThisYearIncomeColumnSeries_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var insightsRepository = DataContext as InsightsRepository;
            if (insightsRepository != null)
            {
                var thisYearIncomeDataPointSeries = sender as DataPointSeries;
                if (thisYearIncomeDataPointSeries != null)
                {
                    insightsRepository.PYIncomeCompareModel.SelectedThisYearIncomeBarKey = thisYearIncomeDataPointSeries.SelectedItem;
                }
            }
        }
    }
}
