/*
 * Three-level logging contract used by the EMV download and update code.
 */
namespace QBPayments
{
    public interface IEmvLogger
    {
        void Info(string str);
        void Warning(string str);
        void Error(string str);
    }
}
