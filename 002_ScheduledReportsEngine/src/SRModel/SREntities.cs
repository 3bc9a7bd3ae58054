using System.Data.EntityClient;
using System.Data.Objects;

namespace SRModel
{
    /// <summary>
    /// The framework's object context over the scheduled-report tables (container SREntities).
    /// </summary>
    public class SREntities : ObjectContext
    {
        public SREntities(EntityConnection connection)
            : base(connection, "SREntities")
        {
        }
    }
}
