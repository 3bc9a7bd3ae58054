/*
 * Declares the native FeaturesBridge entry points and, from a list of alert IDs, builds the view
 * model for either the dashboard or the alert list. AlertReaderFactory reads the static
 * IsMultiUserMode flag while the models are built. It must therefore be set before an
 * AlertsGenerator is constructed, or qb_recommended_memory gets the type of the wrong mode.
 */
using System.Windows;
using System.Windows.Threading;
using QBProActiveView.UIExtensions;
using System;
using System.Collections.Generic;
using System.Windows.Interop;
using ManagedCommon.Utils.Tracing;
using System.Runtime.InteropServices;

namespace QBProActiveView.AlertsEngine
{
    /// <summary>
    /// P/Invoke declarations. FeaturesBridge.DLL must be loadable when one of them is first called,
    /// or that call throws.
    /// </summary>
    class FEATURESBRIDGE
    {
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetActiveSku")]
        public static extern string GetActiveSku();
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetAlertConfigPath")]
        public static extern String GetAlertConfigPath();
        [DllImport("FeaturesBridge.DLL", EntryPoint = "IsMultiUserMode")]
        public static extern bool IsMultiUserMode();
    }

    public class AlertsGenerator
    {
        private static bool _isMultiUserMode;
        public static bool IsMultiUserMode
        {
            get { return _isMultiUserMode; }
            set { _isMultiUserMode = value; }
        }
        private DashBoard.ViewModel.DashboardViewModel _dashboardViewModel;
        private Alerts.ViewModel.AlertsViewModel _alertsViewModel;
      
        public AlertsGenerator(AlertsControl controlType, List<string> alertIDList)
        {
          
            // Only one of the two view models is built, and the getter for the other returns null.
            // The built one is also null if its construction threw and was logged.
            if (controlType == AlertsControl.DashboardControl)
            {
                try
                {
           
                    _dashboardViewModel = new DashBoard.ViewModel.DashboardViewModel(new DashBoard.Model.DashboardModel(alertIDList));
                }
                catch (Exception ex1)
                {
                    TraceMessage.Error("Error creating DashboardViewModel: " + ex1.StackTrace);
                }
            }
            else
            {
                try
                {
                    _alertsViewModel = new Alerts.ViewModel.AlertsViewModel(new Alerts.Model.AlertsModel(alertIDList));
                }
                catch (Exception ex2)
                {
                    TraceMessage.Error("Error creating AlertsViewModel: " + ex2.StackTrace);
                }
            }
        }

        public DashBoard.ViewModel.DashboardViewModel GetDashboardViewModel()
        {
            return _dashboardViewModel;
        }

        public Alerts.ViewModel.AlertsViewModel GetAlertsViewModel()
        {
            return _alertsViewModel;
        }

    }
}
