/*
 * Maps an AdaptorTypes value to a new adaptor instance: SearchData gives a SearchDataAdaptor,
 * SecurityData gives a SecurityDataAdaptor, and any other value returns null.
 */
namespace QBSearchIndexer
{
    internal class DataAdaptorFactory
    {
        internal  static IDataAdaptor GetAdaptorType(AdaptorTypes type)
        {
            IDataAdaptor adaptor = null;

            switch (type)
            {
                case AdaptorTypes.SearchData: adaptor = new SearchDataAdaptor();
                    break;
                case AdaptorTypes.SecurityData: adaptor = new SecurityDataAdaptor();
                    break;
                default: break;
            }
            return adaptor;
        }
    }
}
