// Stand-in for the SQL Anywhere provider (stubs/SQLAnywhere): a command parameter and its SQL Anywhere type. SQLite
// stores each value under its own type, so the SQL Anywhere type only chooses the DbType the value is bound as;
// a parameter without a type is bound as its value's own type.
using System.Data;
using System.Data.Common;

#if SAP
namespace Sap.Data.SQLAnywhere
#else
namespace iAnywhere.Data.SQLAnywhere
#endif
{
    public enum SADbType
    {
        LongVarchar
    }

    public sealed class SAParameter : DbParameter
    {
        private SADbType m_saDbType = SADbType.LongVarchar;
        private DbType? m_dbType;

        public SAParameter()
        {
            Direction = ParameterDirection.Input;
            SourceVersion = DataRowVersion.Current;
        }

        public SADbType SADbType
        {
            get { return m_saDbType; }
            set
            {
                m_saDbType = value;
                // LongVarchar: text of any length.
                m_dbType = DbType.String;
            }
        }

        public override DbType DbType
        {
            get { return m_dbType ?? DbType.Object; }
            set { m_dbType = value; }
        }

        /// <summary>
        /// Whether a type was given; without one SQLite binds the value as what it is.
        /// </summary>
        internal bool HasDbType
        {
            get { return m_dbType.HasValue; }
        }

        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get; set; }

        public override void ResetDbType()
        {
            m_dbType = null;
        }
    }
}
