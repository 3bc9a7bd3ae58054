namespace QBBizObjects.BizInterOps.Payments
{
    /// <summary>
    /// Payments onboarding values for page scripts: each key is answered by the payments module's identity script
    /// bridge (its GetValueByKey), created here with no window, as reading values needs none.
    /// </summary>
    public class PaymentsOnboarding
    {
        public string getValueByKey(string key)
        {
            object bridge = new QBPaymentsModule().CreatePaymentsIdentityObject("PaymentsIdentityScriptBridge", new object[] { null });
            return (string)bridge.GetType().GetMethod("GetValueByKey").Invoke(bridge, new object[] { key });
        }
    }
}
