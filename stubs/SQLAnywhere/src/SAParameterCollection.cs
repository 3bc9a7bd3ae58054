// Stand-in for the SQL Anywhere provider (stubs/SQLAnywhere): the parameters of an SACommand, in the order the
// command's placeholders take them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

#if SAP
namespace Sap.Data.SQLAnywhere
#else
namespace iAnywhere.Data.SQLAnywhere
#endif
{
    public sealed class SAParameterCollection : DbParameterCollection
    {
        private readonly List<SAParameter> m_parameters = new List<SAParameter>();

        public SAParameter Add(SAParameter value)
        {
            m_parameters.Add(value);
            return value;
        }

        public override int Add(object value)
        {
            Add((SAParameter)value);
            return m_parameters.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override void Clear()
        {
            m_parameters.Clear();
        }

        public override bool Contains(object value)
        {
            return m_parameters.Contains(value as SAParameter);
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)m_parameters).CopyTo(array, index);
        }

        public override int Count
        {
            get { return m_parameters.Count; }
        }

        public override IEnumerator GetEnumerator()
        {
            return m_parameters.GetEnumerator();
        }

        public override int IndexOf(object value)
        {
            return m_parameters.IndexOf(value as SAParameter);
        }

        public override int IndexOf(string parameterName)
        {
            return m_parameters.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value)
        {
            m_parameters.Insert(index, (SAParameter)value);
        }

        public override void Remove(object value)
        {
            m_parameters.Remove(value as SAParameter);
        }

        public override void RemoveAt(int index)
        {
            m_parameters.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            RemoveAt(IndexOf(parameterName));
        }

        public override object SyncRoot
        {
            get { return ((ICollection)m_parameters).SyncRoot; }
        }

        protected override DbParameter GetParameter(int index)
        {
            return m_parameters[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            return m_parameters[IndexOf(parameterName)];
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            m_parameters[index] = (SAParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            m_parameters[IndexOf(parameterName)] = (SAParameter)value;
        }
    }
}
