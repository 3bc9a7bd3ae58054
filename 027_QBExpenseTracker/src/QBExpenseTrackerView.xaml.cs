/*
 * Hosts the expense tracker's main control on the UI dispatcher. The constructor queues three
 * loaders at Loaded priority and hooks a static dispatcher-inactive handler. That handler loads
 * remaining grid data on each idle until no more is reported, then marks the shared repository as
 * loaded. The refresh button resets the repository and replays the same sequence. Once loaded, the
 * control listens to the host window's raw messages so it can log time spent and dispose on close.
 * It also reports screen rectangles of its bars for first-time-use callouts and forwards grid and
 * combo box input to the view model and tracking. The newest instance is kept in a static field
 * that Dispose clears.
 */
using Microsoft.Windows.Controls;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using QBExpenseTracker.Controls;
using QBExpenseTracker.Model;
using static QBExpenseTracker.Utils.Constant;
using QBExpenseTracker.View;
using QBExpenseTracker.View.CommonComponents;
using QBExpenseTracker.ViewModel;
using System.Windows.Threading;
using static QBExpenseTracker.DataAccess.QBExpenseTrackerEntityFactory;
using DataGridCell = Microsoft.Windows.Controls.DataGridCell;
using DataGridRow = Microsoft.Windows.Controls.DataGridRow;

namespace QBExpenseTracker
{
    /// <summary>
    /// Interaction logic for QBExpenseTrackerView.xaml
    /// </summary>
    public partial class QBExpenseTrackerView : UserControl, IDisposable
    {
        #region Constants
        /// <summary>
        /// Window messages WndProc reacts to, matched by number in its switch.
        /// </summary>
        public const int WM_CLOSE = 0x10;
        public const int WM_DESTROY = 0x002;
        public const int WM_QBW_GETHAPID = 1209;

        /// <summary>
        /// Ids accepted by GetFtuRect; each selects the control whose screen bounds are returned.
        /// </summary>
        private const int BUTTON_BAR_FTU_ID = 1041;
        private const int FILTER_BAR_FTU_ID = 1042;
        private const int BATCHACTION_FTU_ID = 1043;
        /// <summary>
        /// Callback for the dispatcher inactive event
        /// </summary>
        public static void DispatcherInactiveHandler(object obj, EventArgs args)
        {
            // The && short-circuits: once IsDataLoaded is true, LoadRemainingMoneybarGridData is
            // not called at all. While it returns true, the empty branch keeps the handler
            // attached so the next idle loads another batch. A false return is taken as the end of
            // loading.
            if(!QBExpenseTrackerDataRepository.Instance.IsDataLoaded && QBExpenseTrackerEstimateEntityData.LoadRemainingMoneybarGridData())
            {                           
            }
            else
            {
                Dispatcher dispatcher = (Dispatcher)obj;
                // Removing the static delegate stops further idle callbacks; the constructor and
                // the refresh handler add this same static instance.
                dispatcher.Hooks.DispatcherInactive -= dispatchInactiveHandler;

                // Elapsed time runs from startTime, set in the constructor, to the moment loading
                // finished.
                TraceMessage.Info("Total Load Time = " + (DateTime.Now - startTime).TotalMilliseconds.ToString());
                // With the flag set, any later idle callback skips loading and unhooks at once.
                QBExpenseTrackerDataRepository.Instance.IsDataLoaded = true;
            }
        }
        #endregion

        #region member variable
        /// <summary>
        /// Time from construction to the close or destroy message, filled in by WndProc.
        /// </summary>
        public TimeSpan timeDiff;
        ProxyToQb proxyToQb = null;
        /// <summary>
        /// Static so the static inactive handler can read it.
        /// </summary>
        private static DateTime startTime;
        /// <summary>
        /// Most recently constructed view; GetInstance returns it and Dispose sets it back to null.
        /// </summary>
        private static QBExpenseTrackerView moneyBarInstance = null;
        /// <summary>
        /// Callback handler for this dispatcher inactive event 
        /// </summary>
        private static EventHandler dispatchInactiveHandler = new EventHandler(DispatcherInactiveHandler);
        #endregion

        #region Public Functions

        /// <summary>
        /// Returns null before any view is constructed and after Dispose or ReleaseInstance.
        /// </summary>
        public static QBExpenseTrackerView GetInstance()
        {
            return moneyBarInstance;
        }
        public static void ReleaseInstance()
        {
            moneyBarInstance = null;
        }

        /// <summary>
        /// Dispose pattern: the work happens in Dispose(true), and the finalizer is suppressed so
        /// it does not run afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose releases the static instance and the entity factory; the
            // finalizer passes false and does nothing.
            if (disposing)
            {
                ReleaseInstance();
                QBExpenseTrackerEstimateEntityData.ReleaseMoneyBarEntityFactory();
            }
        }

        ~QBExpenseTrackerView()
        {
            Dispose(false);
        }
        #endregion

        public QBExpenseTrackerView()
        {
            // Start of the timing that the inactive handler logs on load and WndProc logs on
            // close.
            startTime = DateTime.Now;
            InitializeComponent();
            // All three loaders run at Loaded priority, after pending data binding and rendering
            // work, in the order queued: block data, initial data, then customer data. The
            // inactive handler hooked below then loads the remaining grid rows.
            Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action(QBExpenseTrackerEstimateEntityData.LoadMoneyBarBlockData), DispatcherPriority.Loaded, null);
            Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action(QBExpenseTrackerEstimateEntityData.LoadInitialMoneyBarData), DispatcherPriority.Loaded, null);
            Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action(QBExpenseTrackerEstimateEntityData.LoadMoneyBarCustomerData), DispatcherPriority.Loaded, null);
            this.Dispatcher.Hooks.DispatcherInactive += dispatchInactiveHandler;

            // Used by WndProc to report the time spent in this view when it closes.
            proxyToQb = new ProxyToQb();

            //Initialize instance pointer
            moneyBarInstance = this;
        }

        /// <summary>
        /// Window procedure to handle window messages sent by FenriVex
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only WM_DESTROY, WM_CLOSE and WM_QBW_GETHAPID are acted on; handled is never set, so
            // the host still processes every message.
            switch (msg)
            {
                // Either message ends the view: it reports the time since construction through the
                // proxy, unhooks the loader and disposes. For example, 90 seconds after
                // construction the log text ends with 90000.
                case WM_DESTROY:
                case WM_CLOSE:
                    {
                        // calculate the time spent in this view
                        timeDiff = (DateTime.Now - startTime);

                        string log = "Time spent on Income Tracker = ";
                        log += Convert.ToString(timeDiff.TotalMilliseconds);

                        proxyToQb.TrackTimeSpentOnIncomeTracker(log);
                        this.Dispatcher.Hooks.DispatcherInactive -= dispatchInactiveHandler;
                        Dispose();
                    }
                    break;
                case WM_QBW_GETHAPID:
                    {
                        // Get the HAP ID
                        string hapId = QBExpenseTrackerViewModal.Instance.GetHapID();
                       
                        // Copies hapId.Length UTF-16 chars, 2 bytes each, to the buffer at lParam,
                        // and no terminating null is written here, so the sender's buffer must
                        // hold them. A null or empty ID leaves the buffer untouched.
                        if (!string.IsNullOrEmpty(hapId))
                        {
                            Marshal.Copy(hapId.ToCharArray(), 0, lParam, hapId.Length);
                        }
                    }
                    break;
            }

            // Zero is returned for every message, including the ones acted on.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Converts the element's top-left and bottom-right corners to screen coordinates and takes
        /// their difference. For example, a bar at screen (100, 50) that is 200 by 30 units at 100%
        /// scaling gives Rect(100, 50, 200, 30). At 150% scaling the corners come back in device
        /// pixels, so width and height become 300 and 45. An unknown id returns an empty Rect at
        /// (0, 0).
        /// </summary>
        public Rect GetFtuRect(long ftuId)
        {
            Rect ftuWindowRect = new Rect();
            switch (ftuId)
            {
                case BUTTON_BAR_FTU_ID:
                    {
                        Point ptInScreen = new Point(0, 0);
                        // PointToScreen throws when the element is not connected to a presentation
                        // source, so this only works while the control is shown.
                        ptInScreen = ButtonBar.PointToScreen(ptInScreen);
                        ftuWindowRect.X = ptInScreen.X;
                        ftuWindowRect.Y = ptInScreen.Y;

                        ptInScreen.X = ButtonBar.ActualWidth;
                        ptInScreen.Y = ButtonBar.ActualHeight;
                        ptInScreen = ButtonBar.PointToScreen(ptInScreen);

                        ftuWindowRect.Width = ptInScreen.X - ftuWindowRect.X;
                        ftuWindowRect.Height = ptInScreen.Y - ftuWindowRect.Y;
                        break;
                    }
                case FILTER_BAR_FTU_ID:
                    {
                        Point ptInScreen = new Point(0, 0);
                        ptInScreen = FilterBar.PointToScreen(ptInScreen);
                        ftuWindowRect.X = ptInScreen.X;
                        ftuWindowRect.Y = ptInScreen.Y;

                        ptInScreen.X = FilterBar.ActualWidth;
                        ptInScreen.Y = FilterBar.ActualHeight;
                        ptInScreen = FilterBar.PointToScreen(ptInScreen);

                        ftuWindowRect.Width = ptInScreen.X - ftuWindowRect.X;
                        ftuWindowRect.Height = ptInScreen.Y - ftuWindowRect.Y;
                        break;
                    }
                case BATCHACTION_FTU_ID:
                    {
                        Point ptInScreen = new Point(0, 0);
                        ptInScreen = this.BatchActionComboBox.PointToScreen(ptInScreen);
                        ftuWindowRect.X = ptInScreen.X;
                        ftuWindowRect.Y = ptInScreen.Y;

                        ptInScreen.X = BatchActionComboBox.ActualWidth;
                        ptInScreen.Y = BatchActionComboBox.ActualHeight;
                        ptInScreen = BatchActionComboBox.PointToScreen(ptInScreen);

                        ftuWindowRect.Width = ptInScreen.X - ftuWindowRect.X;
                        ftuWindowRect.Height = ptInScreen.Y - ftuWindowRect.Y;
                        break;
                    }

            }
            return ftuWindowRect;
        }

        private void RefreshInMuButtonClicked(object sender, RoutedEventArgs e)
        {
            // The flag is cleared before the handler is hooked again below; otherwise its
            // short-circuit would see loaded data and unhook without loading.
            QBExpenseTrackerDataRepository.Instance.IsDataLoaded = false;
            QBExpenseTrackerDataRepository.Instance.EnableMuRefreshButton = false;

            // Existing data is closed and disposed and the repository reinitialized before the
            // loaders are queued again, so they run against a fresh repository.
            QBExpenseTrackerEstimateEntityData.CloseMoneybar();
            QBExpenseTrackerEstimateEntityData.Dispose();

            QBExpenseTrackerDataRepository.Instance.ReinitalizeDataRepository();
            (DataContext as QBExpenseTrackerViewModal).ResetAllFiltersInComboboxes();

            // Same three loaders and the same hook as the constructor, queued in the same order.
            Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action(QBExpenseTrackerEstimateEntityData.LoadMoneyBarBlockData), DispatcherPriority.Loaded, null);
            Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action(QBExpenseTrackerEstimateEntityData.LoadInitialMoneyBarData), DispatcherPriority.Loaded, null);
            Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action(QBExpenseTrackerEstimateEntityData.LoadMoneyBarCustomerData), DispatcherPriority.Loaded, null);
            this.Dispatcher.Hooks.DispatcherInactive += dispatchInactiveHandler;
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The cast expects the control to sit in an HwndSource-backed window; the hook lets
            // WndProc see that window's messages.
            HwndSource hwndSource = (HwndSource)PresentationSource.FromVisual(this);
            hwndSource.AddHook(new HwndSourceHook(WndProc));

            //Resetting the focus to the first control;when we launching a dialog from MM
            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(CustomerCombo), CustomerCombo);
        }

        #region User Control Events

        /// <summary>
        /// Each drop-down opening only records its tracking code.
        /// </summary>
        private void CustomerCombo_DropDownOpened(object sender, EventArgs e)
        {
            Utils.Tracking.TrackEvent(TrackingCode.CustomerComboBox_Clicked);
        }

        private void TxnType_DropDownOpened(object sender, EventArgs e)
        {
            Utils.Tracking.TrackEvent(TrackingCode.TypeComboBox_Clicked);
        }

        private void TxnStatus_DropDownOpened(object sender, EventArgs e)
        {
            Utils.Tracking.TrackEvent(TrackingCode.StatusComboBox_Clicked);
        }

        private void DateType_DropDownOpened(object sender, EventArgs e)
        {
            Utils.Tracking.TrackEvent(TrackingCode.DateFilterComboBox_Clicked);
        }
        #endregion

        private void DataGrid1_MouseDoubleClick_1(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var originalSource = (DependencyObject)e.OriginalSource;
                // Walks up from the clicked element to its DataGridCell, so a double click on a
                // header or on empty grid space finds no cell and does nothing.
                var cell = GetParentOfType<DataGridCell>(originalSource);
                // check if the row is being selected
                if (cell != null)
                {
                    // The grid's current cell decides: the first column by display order and a
                    // column headed exactly "ACTION" never open the edit dialog.
                    if (DataGrid1.CurrentCell.Column.DisplayIndex != 0)
                    {
                        // don't launch the edit dialog if the user double clicks the action column
                        if (DataGrid1.CurrentCell.Column.Header != null)
                        {
                            if (!DataGrid1.CurrentCell.Column.Header.ToString().Equals("ACTION"))
                            {
                                // launch the edit transaction for any other column
                                (DataContext as QBExpenseTrackerViewModal).LaunchEditSelectedTransCommandExecute();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, not the exception message.
                TraceMessage.Error("Exception while double clicking on datagrid: " + ex.StackTrace);
            }
        }

        private void OnRowKeyUpEvent(object sender, KeyEventArgs e)
        {
            // Space toggles the row's selection flag; rows bound to other item types are ignored.
            if (e.Key == Key.Space)
            {
                QBAllIncomeTransactionEntity trans = ((sender as DataGridRow).DataContext as QBAllIncomeTransactionEntity);
                if (trans != null)
                {
                    trans.Isselected = !trans.Isselected;
                }
            }
        }

        /// <summary>
        /// Starts from the parent, so current itself is never returned; gives the nearest ancestor
        /// of type T, or null once the root is passed.
        /// </summary>
        public static T GetParentOfType<T>(DependencyObject current) where T : DependencyObject
        {
            for (var o = VisualTreeHelper.GetParent(current); o != null; o = VisualTreeHelper.GetParent(o))
            {
                var t = o as T;
                if (t != null)
                {
                    return t;
                }
            }

            return null;
        }


        /// <summary>
        /// Depth-first search where each child is tested before its own descendants, so a match
        /// deep under child 0 wins over a direct match at child 1. Returns null for a null start or
        /// no match.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        return (T)child;
                    }

                    T childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }
        private void DataGrid_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {

            // The first ScrollViewer found inside DataGrid1 is used. The totals padding is 15
            // while its vertical scroll bar shows and 0 otherwise.
            var scrollViewer = FindVisualChild<ScrollViewer>(DataGrid1);
            if (scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                QBExpenseTrackerDataRepository.Instance.ScrollBarPaddingForTotals = 15;
            }
            else
            {
                QBExpenseTrackerDataRepository.Instance.ScrollBarPaddingForTotals = 0;
            }
        }
    }
}
