/*
 * Code-behind for the profit-and-loss chart. It binds to the shared InsightsRepository and, when
 * print preview is on, swaps the interactive parts for a static, stacked layout. The graph then
 * spans the full width, with a horizontal three-entry legend below it. Three mouse-up handlers
 * copy the clicked series' SelectedItem into one of the PAndLModel keys: income bars, expense bars
 * or the net-income trend line. Each handler first checks that DataContext is an
 * InsightsRepository and the sender is a DataPointSeries, and does nothing if either check fails.
 */
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Input;
using HomePageInsights.Model;

namespace HomePageInsights.Controls
{
    /// <summary>
    /// Interaction logic for ProfitAndLossChartControl.xaml
    /// </summary>
    public partial class ProfitAndLossChartControl
    {
        public ProfitAndLossChartControl()
        {
            InitializeComponent();

            DataContext = InsightsRepository.Instance;

            if (InsightsRepository.Instance.IsPrintPreviewOn)
            {
                // For print, the header stacks its parts vertically instead of placing them in a
                // row.
                GraphHeaderStackPanel.Orientation = System.Windows.Controls.Orientation.Vertical;
                GraphHeaderStackPanel.Margin = new System.Windows.Thickness(0.0, 15.0, 0.0, 20.0);

                // The filter control is collapsed for print, and its text counterpart is shown in
                // its place, so the chosen filter appears as plain text.
                PnL_Filter.Visibility = System.Windows.Visibility.Collapsed;
                PnL_FilterText.Visibility = System.Windows.Visibility.Visible;
                PnL_FilterText.Margin = new System.Windows.Thickness(0.0, 4.0, 0.0, 0.0);

                // This basis text is made visible only in the print-preview layout.
                AccuralBasisText.Visibility = System.Windows.Visibility.Visible;

                GraphAndLegendAreaGrid.Margin = new System.Windows.Thickness(0.0);
                // The graph fills row 0 across all three columns, leaving row 1 for the legend.
                Grid.SetRow(GraphGrid, 0);
                Grid.SetColumn(GraphGrid, 0);
                Grid.SetColumnSpan(GraphGrid, 3);

                LegendStackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
                LegendStackPanel.Margin = new System.Windows.Thickness(0.0, 23.0, 0.0, 23.0);                

                Grid.SetRow(LegendStackPanel, 1);
                Grid.SetColumn(LegendStackPanel, 0);
                Grid.SetColumnSpan(LegendStackPanel, 3);

                // Each of the three legend entries gets a 20-unit right margin so they are spaced
                // apart in the horizontal row.
                DockPanelLegend1.Margin = DockPanelLegend2.Margin = DockPanelLegend3.Margin = new System.Windows.Thickness(0.0, 0.0, 20.0, 0.0);
                MultiplierText.Foreground = LegendTextA2o2.Foreground = LegendTextB2o2.Foreground = LegendTextC2o2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 129, 129, 129));
            }
        }

        private void ExpenseColumnSeries_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var insightsRepository = DataContext as InsightsRepository;
            if (insightsRepository != null)
            {
                var amountDataPointSeries = sender as DataPointSeries;
                if (amountDataPointSeries != null)
                {
                    // Clicking an expense bar stores that bar's item as the selected expense key;
                    // if no point is selected, null is stored.
                    insightsRepository.PAndLModel.SelectedExpenseBarKey = amountDataPointSeries.SelectedItem;
                }
            }
        }

        private void NetIncomeLineSeries_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var insightsRepository = DataContext as InsightsRepository;
            if (insightsRepository != null)
            {
                var amountDataPointSeries = sender as DataPointSeries;
                if (amountDataPointSeries != null)
                {
                    // The net-income series is a line series, but it is handled through the same
                    // DataPointSeries cast, and its selected point becomes the trend-line key.
                    insightsRepository.PAndLModel.SelectedTrendLineKey = amountDataPointSeries.SelectedItem;
                }
            }
        }

        private void IncomeColumnSeries_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var insightsRepository = DataContext as InsightsRepository;
            if (insightsRepository != null)
            {
                var amountDataPointSeries = sender as DataPointSeries;
                if (amountDataPointSeries != null)
                {
                    // The income bar's selected item is written to its own key, separate from the
                    // expense and trend-line keys.
                    insightsRepository.PAndLModel.SelectedIncomeBarKey = amountDataPointSeries.SelectedItem;
                }
            }
        }
    }
}
