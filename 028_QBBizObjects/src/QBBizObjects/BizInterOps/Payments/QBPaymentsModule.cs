using System;
using System.Reflection;

namespace QBBizObjects.BizInterOps.Payments
{
    /// <summary>
    /// The payments module (assembly QBPayments), which the host loads beside this one: the biz objects don't
    /// reference it and reach its payments identity classes by name at run time. Until the module is loaded the
    /// calls throw, and the biz objects trace that.
    /// </summary>
    public class QBPaymentsModule
    {
        private const string PaymentsIdentityNamespace = "QBPayments.PaymentsIdentity.";
        private const string PaymentsAssembly = ", QBPayments";

        /// <summary>
        /// Calls a method of the payments identity manager singleton by name; parameters must match the method's
        /// (null when it takes none). Returns what the method returns.
        /// </summary>
        public object call_PaymentIdentityManagerMethod(string methodName, object[] parameters)
        {
            Type manager = Type.GetType(PaymentsIdentityNamespace + "PaymentsIdentityManager" + PaymentsAssembly, true);
            object instance = manager.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static).GetValue(null, null);
            return manager.GetMethod(methodName).Invoke(instance, parameters);
        }

        /// <summary>
        /// Creates a class of the payments identity namespace by name with the given constructor arguments.
        /// </summary>
        internal object CreatePaymentsIdentityObject(string className, params object[] arguments)
        {
            Type type = Type.GetType(PaymentsIdentityNamespace + className + PaymentsAssembly, true);
            return Activator.CreateInstance(type, arguments);
        }
    }
}
