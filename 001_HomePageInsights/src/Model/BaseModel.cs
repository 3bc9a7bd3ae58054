namespace HomePageInsights.Model
{
    using System.Linq;
    using ManagedCommon.BusienssObjects;
    using ManagedCommon.Collections;
    using System.Collections.Concurrent;
    using ManagedCommon;
    using HomePageInsights.DataAccess;
    using System.Threading.Tasks;
    using GarmevoInc.Finance.Utils;
    using HomePageInsights.Resources;
    using System;

    /// <summary>
    /// Shared base for the insights widget models: tracks reload state, scales chart values and
    /// supplies the no-data message.
    /// </summary>
    public class BaseModel : BusinessBase
    {
        #region Backing Properties
        /// <summary>
        /// Is Dirty Widget 
        /// </summary>
        private bool _isDirtyWidget;
        #endregion Backing Properties

        /// <summary>
        /// Called after we finish loading the insights widget data
        /// </summary>
        public void FinishedLoading()
        {
            IsDirtyWidget = false;

            // Runs only once per load, and only after no query is still running; the flag stops a
            // later call from logging the time again.
            if ((InsightsRepository.Instance.QueryDictionary.All(query => query.Value.Status != TaskStatus.Running) == true) && (InsightsRepository.Instance.QueryTimeLogged == false))
            {
                InsightsRepository.Instance.QueryTimeLogged = true;
                InsightsRepository.Instance.sw.Stop();
                TimeSpan ts = InsightsRepository.Instance.sw.Elapsed;
                // Milliseconds / 10 gives hundredths, so 1 minute 5.347 seconds prints as
                // 00:01:05.34.
                string stopwatchTime = string.Format("{0:00}:{1:00}:{2:00}.{3:00}",
                ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);
                TrackingInfo trackingInfo = new TrackingInfo
                {
                    TrackingEvent = EventType.AllQueryTime,
                    TimeSpent = stopwatchTime
                };
                QuickBaseLogger.TrackInsightsUsingIpd(trackingInfo);

                //As all the dirty cells are done loading, now run the Customize dictionary files to see if any widgets were added/deleted/changed place
                //This can happen when the first customize event was done and the dictionaries were modified and the 
                //dirtied widgets's dataload method ran without seeing the latest values in the dictionary.
                InsightsWidgetId id;
                // Widgets changed during customization may have loaded before the dictionary was
                // updated, so they are marked dirty here to load again.
                if(CarouselModel.CustomizeDictionaryForSecondRun.Count > 0)
                {
                    foreach (var item in CarouselModel.CustomizeDictionaryForSecondRun)
                    {                    
                        // Keys that do not parse as an InsightsWidgetId are skipped.
                        if (Enum.TryParse<InsightsWidgetId>(item.Key, out id))
                        {
                            InsightsRepository.Instance.MarkWidgetDirty(Convert.ToInt32(id));
                        }                        
                    }
                    // Clearing stops the same widgets from being marked dirty again on the next
                    // finished load.
                    CarouselModel.CustomizeDictionaryForSecondRun.Clear();                
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether dirty widget
        /// </summary>
        public bool IsDirtyWidget 
        {
            get
            {
                return _isDirtyWidget;
            }

            set
            {
                // Raises the change notification only when the value actually changes.
                if (value != _isDirtyWidget)
                {
                    _isDirtyWidget = value;
                    NotifyPropertyChanged("IsDirtyWidget");
                }
            }
        }
       
        /// <summary>
        /// Returns the largest power of 1000, from 10^15 down to 10^3, whose tenfold is still below
        /// range, for example 25,000 gives 1,000. A range of 10,000 or less, zero or a negative
        /// value gives 1.
        /// </summary>
        public decimal GetMultiplier(decimal range)
        {
            for (int i = 5; i > 0; i--)
                {
                    decimal mult = Convert.ToDecimal(Math.Pow(10, i * 3));
                    if (range > (mult * 10))
                    {
                        return mult;
                    }
                }
            return 1;
        }

        /// <summary>
        /// Gets the string to use for zero state (no data) messages
        /// </summary>
        public string ZeroStateString
        {
            get
            {
                return DisplayStringResources.ZeroStateString;
            }
        }
    }
}
