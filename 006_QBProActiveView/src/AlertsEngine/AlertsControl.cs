/*
 * Enumerates two alert display modes: normal alerts and the dashboard.
 */
namespace QBProActiveView.AlertsEngine
{
    public enum AlertsControl
    {
        NormalAlertsControl,
        DashboardControl
    }
}
