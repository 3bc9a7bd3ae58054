/*
 * Gives email items a default HAP id that derived classes can override.
 */
namespace QBExpenseTracker.ViewModel {
    public class QBExpenseTrackerEmailCBaseViewModel : Items.EmailBaseItem {
        const string kNoHapId = "HAP_NO_HAP_ID";
        public virtual string getHapID()
        {
            return kNoHapId;
        }
    }

}
