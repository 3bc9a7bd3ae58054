/*
 * Declares two members: one refreshes configuration, the other returns a QBProactive object.
 */
using System.Xml.Serialization;

namespace QBProActiveView.AlertTemplates
{
    public interface IAlertReader
    {
        void RefreshConfiguration();
        QBProactive GetProActiveConfiguration();        
    }
}
