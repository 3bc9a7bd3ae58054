using System;

namespace Intuit.QBDT.Webconnector.Version
{
    class WebConnectorVersion
    {
        /// <summary>
        /// Const values are copied into referencing assemblies at compile time, so changing them
        /// requires rebuilding those callers.
        /// </summary>
        public const string WC_VER = "34.0.4022.136";
        public const string WC_COPYRIGHT = "Copyright © 2022";
    }
}
