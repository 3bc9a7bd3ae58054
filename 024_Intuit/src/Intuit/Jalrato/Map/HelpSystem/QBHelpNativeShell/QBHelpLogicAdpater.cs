/*
 * COM-visible facade with a public parameterless constructor. Each call forwards to the shared
 * QBHelpLogic instance, so every adapter object sees the same state. getBookMarkType returns the
 * enum as an int for callers that can't use the .NET type: Article and Topic give 0, Search and
 * Keyword give 1. getBookMarkTopic keeps the read-once behavior and clears the topic.
 */
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Utils;

namespace Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell
{
    [ComVisibleAttribute(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class QBHelpLogicAdpater
    {
        public QBHelpLogicAdpater() { }

        public void setProductData(string productData)
        {
            Model.QBHelpLogic.Instance.setProductData(productData);
        }

        public string getProductData()
        {
           return Model.QBHelpLogic.Instance.getProductData();
        }

        public void setBookMarkTopic(string topicID)
        {
            Model.QBHelpLogic.Instance.setBookMarkTopic(topicID);
        }

        public string getBookMarkTopic()
        {
            return Model.QBHelpLogic.Instance.getBookMarkTopic();
        }

        public void setBookMarkType(BookMarkType bookMarkType)
        {
            Model.QBHelpLogic.Instance.setBookMarkType(bookMarkType);
        }

        public int getBookMarkType()
        {
            return (int)Model.QBHelpLogic.Instance.getBookMarkType();
        }

        public string getQBDTEnvironment()
        {
           return Model.QBHelpLogic.Instance.getQBDTEnvironment();
        }

        public void CloseQBHelp()
        {
            Model.QBHelpLogic.Instance.CloseQBHelp();
        }

        public void launchCommunity(string url)
        {
            Model.QBHelpLogic.Instance.launchCommunity(url);
        }
    }
}
