using System.Windows.Controls;
using HomePageInsights.Model;
using HomePageInsights.Utils;
using System.Windows.Input;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows;
using System.Windows.Media;
using ManagedCommon;
using ManagedCommon.Utils.Tracing;


namespace HomePageInsights.Controls
{
    //
    // Top Customers by Sales
    //
    public partial class TopCustomersBySalesControl : UserControl
    {
        public TopCustomersBySalesControl()
        {
            InitializeComponent();
            // The whole repository is the data context; IncomeColumnSeries_MouseUp relies on it
            // being an InsightsRepository and ignores the click otherwise.
            DataContext = InsightsRepository.Instance;
            #region color and positioning edits for Print Preview
            // Read once at construction; toggling print preview later does not rearrange an
            // existing control.
            if (InsightsRepository.Instance.IsPrintPreviewOn)
            {
                GraphHeaderStackPanel.Orientation = System.Windows.Controls.Orientation.Vertical;
                GraphHeaderStackPanel.Margin = new System.Windows.Thickness(0, 15, 0, 20);
                // The filter combo box is swapped for its read-only text, since a printed page
                // cannot be interacted with.
                TopCustomersBySalesFilter.Visibility = Visibility.Collapsed;
                TopCustomersBySalesFilterText.Visibility = Visibility.Visible;
                TopCustomersBySalesFilterText.Margin = new Thickness(0, 4, 0, 0);
                AccuralBasisText.Visibility = Visibility.Visible;
                GraphAndLegendAreaGrid.Margin = new Thickness(0, 0, 0, 0);
                // The graph moves into column 0 spanning all three columns, taking the full width
                // the legend used to share.
                Grid.SetRow(GraphGrid, 0);
                Grid.SetColumn(GraphGrid, 0);
                Grid.SetColumnSpan(GraphGrid, 3);
                LegendStackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
                LegendStackPanel.Margin = new Thickness(0, 23, 0, 23);
                // The legend goes horizontally in the row below the graph instead of the left
                // column.
                Grid.SetRow(LegendStackPanel, 1);
                Grid.SetColumn(LegendStackPanel, 0);
                Grid.SetColumnSpan(LegendStackPanel, 3);
                // One grey brush is shared by the multiplier and legend text.
                MultiplierText.Foreground = LegendTextA1o1.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 129, 129, 129));
            }

            #endregion
        }

        /// <summary>
        /// Event handler for TopCustomersBySalesGraph MouseUp event. Sets ViewModel.SelectedCustomerBarKey to
        /// Graph.SelectedItem, which will cause the update of the "subvalue" text block.
        /// The MouseUp operation is in the *Series, since *Series is the one with the mouse event, not the entire graph.
        /// But it's "for" the whole graph, since only one *Series is in a Graph.
        /// </summary>
        /// <param name="sender">Series that fired the mouse event.</param>
        /// <param name="e"><see cref="MouseButtonEventArgs" /> With Mouse Event information</param>
        private void IncomeColumnSeries_MouseUp(object sender, MouseButtonEventArgs e)
        {
            InsightsRepository insightsRepository = this.DataContext as InsightsRepository;
            if (insightsRepository != null)
            {
                DataPointSeries dataPointSeries = sender as DataPointSeries;
                if (dataPointSeries != null)
                {
                    // SelectedItem is null when nothing is selected, so the key can be cleared as
                    // well as set.
                    insightsRepository.TopCustomersBySalesModel.SelectedCustomerBarKey = dataPointSeries.SelectedItem;
                }

            }
        }
    }
}
