/*
 * Maps an entity type to a new, empty record object for that type. The caller fills SearchData
 * before calling PrepareNameForIndex.
 */
namespace QBSearchIndexer.DataModel
{
    class DataModelFactory
    {
        public static INameData GetNameDataType(EntityTypes type)
        {
            INameData ret = null;
            switch (type)
            {
                case EntityTypes.CUSTOMER:
                    ret = new CustomerData();
                    break;
                case EntityTypes.VENDOR:
                    ret = new VendorData();
                    break;
                case EntityTypes.EMPLOYEE:
                    ret = new EmployeeData();
                    break;
                case EntityTypes.OTHER_NAMES:
                    ret = new OtherNameData();
                    break;
                // Any other value, such as EntityTypes.NONE, leaves ret null, so callers must
                // check the result.
                default:
                    break;
            }
            return ret;
        }
    }
}
