// Stand-in for the WPF Toolkit's DataGrid (assembly WPFToolkit, xmlns http://schemas.microsoft.com/wpf/2008/toolkit):
// the toolkit's names over the framework's own System.Windows.Controls.DataGrid, which grew out of it.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/wpf/2008/toolkit", "Microsoft.Windows.Controls")]

namespace Microsoft.Windows.Controls
{
    /// <summary>
    /// The framework's DataGrid under the toolkit's name: its rows are the toolkit's DataGridRow (so styles keyed to it
    /// apply), and sorting reaches the toolkit's OnSorting overload with the toolkit's event arguments.
    /// </summary>
    public class DataGrid : System.Windows.Controls.DataGrid
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DataGridRow();
        }

        protected sealed override void OnSorting(System.Windows.Controls.DataGridSortingEventArgs eventArgs)
        {
            var toolkitArgs = eventArgs as DataGridSortingEventArgs ?? new DataGridSortingEventArgs(eventArgs.Column);
            OnSorting(toolkitArgs);
            eventArgs.Handled = toolkitArgs.Handled;
        }

        /// <summary>Raises Sorting and, unless a handler handled it, sorts on the column as the framework does.</summary>
        protected virtual void OnSorting(DataGridSortingEventArgs eventArgs)
        {
            base.OnSorting(eventArgs);
        }
    }

    /// <summary>
    /// The toolkit's row: its template holds the toolkit's cells presenter, so its cells are the toolkit's DataGridCell.
    /// </summary>
    public class DataGridRow : System.Windows.Controls.DataGridRow
    {
        private static readonly ControlTemplate s_template = CreateTemplate();

        public DataGridRow()
        {
            Template = s_template;
        }

        private static ControlTemplate CreateTemplate()
        {
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.AppendChild(new FrameworkElementFactory(typeof(Primitives.DataGridCellsPresenter)));
            var template = new ControlTemplate(typeof(DataGridRow)) { VisualTree = border };
            template.Seal();
            return template;
        }
    }

    public class DataGridCell : System.Windows.Controls.DataGridCell
    {
    }

    /// <summary>The sorting event's arguments, with the column in the toolkit's shape.</summary>
    public class DataGridSortingEventArgs : System.Windows.Controls.DataGridSortingEventArgs
    {
        public DataGridSortingEventArgs(System.Windows.Controls.DataGridColumn column)
            : base(column)
        {
        }

        public new DataGridColumn Column
        {
            get { return new DataGridColumn(base.Column); }
        }
    }

    /// <summary>
    /// A column as the toolkit's sorting event hands it: the framework column underneath, with the members the
    /// toolkit's callers use.
    /// </summary>
    public class DataGridColumn
    {
        private readonly System.Windows.Controls.DataGridColumn m_column;

        public DataGridColumn(System.Windows.Controls.DataGridColumn column)
        {
            m_column = column;
        }

        public string SortMemberPath
        {
            get { return m_column.SortMemberPath; }
        }

        public System.ComponentModel.ListSortDirection? SortDirection
        {
            get { return m_column.SortDirection; }
            set { m_column.SortDirection = value; }
        }
    }
}

namespace Microsoft.Windows.Controls.Primitives
{
    /// <summary>The toolkit's cells presenter: the framework's, making the toolkit's DataGridCell for each column.</summary>
    public class DataGridCellsPresenter : System.Windows.Controls.Primitives.DataGridCellsPresenter
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DataGridCell();
        }
    }
}
