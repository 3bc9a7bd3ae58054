using System;
using System.Threading.Tasks;
using System.Windows;
using Intuit.Applications.ProSeries.Utils.UI.Windows.Abstract;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    /// <summary>
    /// Runs a time consuming function in the background while the user waits. The dialog closes with true once the
    /// function has finished (Result, or the Exception it threw), with false when the user cancels.
    /// </summary>
    public partial class WaitingWindow : MainWindowFrame
    {
        private readonly Func<object> _FuncToRun;
        private bool _Closed;

        public object Result { get; private set; }
        public Exception Exception { get; private set; }

        public WaitingWindow(Func<object> funcToRun, bool canCancel)
        {
            InitializeComponent();
            _FuncToRun = funcToRun;
            CancelButton.Visibility = canCancel ? Visibility.Visible : Visibility.Collapsed;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Task.Run(_FuncToRun).ContinueWith(task => Dispatcher.Invoke(() =>
            {
                if (task.IsFaulted)
                {
                    Exception = task.Exception.InnerException;
                }
                else
                {
                    Result = task.Result;
                }
                // A cancelled dialog is already closed; the function's end is then dropped.
                if (!_Closed)
                {
                    DialogResult = true;
                }
            }));
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            _Closed = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
