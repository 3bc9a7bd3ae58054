using System.Collections.Generic;

namespace HomePageInsights.Model
{
    /// <summary>
    /// The widgets' carousel on the home page.
    /// </summary>
    public class CarouselModel
    {
        /// <summary>
        /// Widgets (InsightsWidgetId names) that a customization added or moved, with their new place, while widgets were
        /// still loading: they load again once all queries are done (BaseModel.FinishedLoading).
        /// </summary>
        public static Dictionary<string, int> CustomizeDictionaryForSecondRun = new Dictionary<string, int>();
    }
}
