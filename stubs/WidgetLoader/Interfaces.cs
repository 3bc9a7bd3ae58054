// Stand-in for the widget-loader SDK's loader interface and product configuration (see WidgetLoader.cs).
using System.Collections.Generic;
using System.Threading.Tasks;
using Intuit.PTG.WidgetLoader.Helpers;

namespace Intuit.PTG.WidgetLoader.Interfaces
{
    public interface IWidgetLoader
    {
        void InitializeConfig(ProductConfig config);

        Task LaunchWidgetAsync();
    }
}

namespace Intuit.PTG.WidgetLoader.Helpers
{
    public class ProductConfig
    {
        public string WidgetName { get; set; }
        public string WidgetDisplayName { get; set; }
        public string WidgetURL { get; set; }
        public int DefaultWidth { get; set; }
        public int DefaultHeight { get; set; }
        public string ProductName { get; set; }
        public string TaxYear { get; set; }
        public string OIIAppId { get; set; }
        public string AppToken { get; set; }
        public string Environment { get; set; }
        public string CAN { get; set; }
        public string UserName { get; set; }
        public string UserIdPseudonym { get; set; }
        public Dictionary<string, string> Context { get; set; }
    }
}
