// Stand-in for the widget-loader SDK (Intuit.PTG.WidgetLoader), a browser host for web widgets that is not rebuilt:
// no widget is shown. The launch is recorded in the host's log (stubs/native) with the configuration it was given.
using System.Threading.Tasks;
using Intuit.PTG.WidgetLoader.Helpers;
using Intuit.PTG.WidgetLoader.Interfaces;
using QBHostStandIn;

namespace Intuit.PTG.WidgetLoader
{
    public class WidgetLoader : IWidgetLoader
    {
        private ProductConfig m_config;

        public void InitializeConfig(ProductConfig config)
        {
            m_config = config;
        }

        public Task LaunchWidgetAsync()
        {
            HostSettings.Record(string.Format(
                "WidgetLoader LaunchWidget {0} \"{1}\" {2} {3}x{4} | ProductName={5};TaxYear={6};OIIAppId={7};AppToken={8};Environment={9};CAN={10};UserName={11};userIdPseudonym={12};Context={13}",
                m_config.WidgetName, m_config.WidgetDisplayName, m_config.WidgetURL, m_config.DefaultWidth, m_config.DefaultHeight,
                m_config.ProductName, m_config.TaxYear, m_config.OIIAppId, m_config.AppToken, m_config.Environment, m_config.CAN,
                m_config.UserName, m_config.UserIdPseudonym, m_config.Context == null ? "none" : m_config.Context.Count.ToString()));
            return Task.CompletedTask;
        }
    }
}
