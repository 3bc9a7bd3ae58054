/*
 * Plain holder for one query parameter's type, text value and length.
 */
using System;

namespace HomePageInsights.DataAccess
{
    public class QueryParam
    {
        public ParamType Type;
        public string Val;
        public int Length;
    }
}
