/*
 * Distinguishes the normal alerts control from the dashboard control.
 */
namespace QBProActiveView.AlertsEngine
{
    public enum AlertsControl
    {
        NormalAlertsControl,
        DashboardControl
    }
}
