// Stand-in for the WPF Toolkit's charts (assembly System.Windows.Controls.DataVisualization.Toolkit), with the members
// that the insights widgets' XAML and code-behind use, over the framework's own controls: a chart is an items control
// whose items are its series, and a series is a selector over its data points (ItemsSource), so a click selects the
// point under the mouse and SelectedItem gives it. It draws no axes, bars or lines.
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>A chart: shows its series one over another.</summary>
    [ContentProperty("Series")]
    public class Chart : ItemsControl
    {
        public Chart()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(Grid)));
            ItemsSource = Series;
        }

        public Collection<DataPointSeries> Series { get; } = new ObservableCollection<DataPointSeries>();
    }

    /// <summary>A series of data points (the items of its ItemsSource); selects the point clicked when selection is enabled.</summary>
    public class DataPointSeries : Selector
    {
        public static readonly DependencyProperty IsSelectionEnabledProperty =
            DependencyProperty.Register("IsSelectionEnabled", typeof(bool), typeof(DataPointSeries), new PropertyMetadata(false));

        public bool IsSelectionEnabled
        {
            get { return (bool)GetValue(IsSelectionEnabledProperty); }
            set { SetValue(IsSelectionEnabledProperty, value); }
        }

        /// <summary>The data point's property that gives its place on the category axis.</summary>
        public string IndependentValuePath { get; set; }

        /// <summary>The data point's property that gives its value.</summary>
        public string DependentValuePath
        {
            get { return DisplayMemberPath; }
            set { DisplayMemberPath = value; }
        }

        protected override void OnPreviewMouseLeftButtonDown(Input.MouseButtonEventArgs e)
        {
            DependencyObject point = e.OriginalSource as DependencyObject;
            object item = point != null ? ItemContainerGenerator.ItemFromContainer(ContainerFromElement(point) ?? point) : null;
            if (IsSelectionEnabled && item != DependencyProperty.UnsetValue)
            {
                SelectedItem = item;
            }
            base.OnPreviewMouseLeftButtonDown(e);
        }
    }

    public class ColumnSeries : DataPointSeries
    {
    }

    public class BarSeries : DataPointSeries
    {
    }

    public class LineSeries : DataPointSeries
    {
    }
}
