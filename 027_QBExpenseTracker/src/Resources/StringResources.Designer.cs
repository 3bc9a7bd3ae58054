namespace QBExpenseTracker.Resources
{
    /// <summary>
    /// The tracker's strings (StringResources.resx).
    /// </summary>
    internal class StringResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("QBExpenseTracker.Resources.StringResources", typeof(StringResources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>Looks up "Transactions from {0}" (the company's name).</summary>
        internal static string EmailSubject
        {
            get { return ResourceManager.GetString("EmailSubject"); }
        }

        /// <summary>Looks up the e-mail's text, with {0} the customer's name and {1} the company's.</summary>
        internal static string EmailBody
        {
            get { return ResourceManager.GetString("EmailBody"); }
        }
    }
}
