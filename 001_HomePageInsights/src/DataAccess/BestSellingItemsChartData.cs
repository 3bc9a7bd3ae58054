/*
 * Holds the data for one entry in a best-selling-items chart: an item name, the name with its
 * description, a decimal amount or count, and a record number kept as a string.
 */
namespace HomePageInsights.DataAccess
{
    public class BestSellingItemsChartData
    {
        public BestSellingItemsChartData() { }
        public BestSellingItemsChartData(string itemName, string itemNameAndDesc, decimal amtOrCnt, string recNum)
        {
            ItemName = itemName;
            ItemNameAndDesc = itemNameAndDesc;
            AmtOrCnt = amtOrCnt;
            RecNum = recNum;
        }

        public string ItemName { get; set; }

        public string ItemNameAndDesc { get; set; }

        public decimal AmtOrCnt { get; set; }

        public string RecNum { get; set; }
    }
}
