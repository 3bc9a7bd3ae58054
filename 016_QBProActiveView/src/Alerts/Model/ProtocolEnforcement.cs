/*
 * Plain data for compliance errors. ProtocolEnforcementError holds the texts and the action link
 * for one error, and ProtocolEnforcementErrorCategory groups errors under a named heading with an
 * Expand flag.
 */
using System;
using System.Collections.Generic;


namespace QBProActiveView.Alerts.Model {
    public class ProtocolEnforcementError {
        public String Header{ get; set; }
        public String Description { get; set; }
        public String Action { get; set; }
        public String ActionLink { get; set; }
    }

    public class ProtocolEnforcementErrorCategory
    {
        public String Category { get; set; }
        public bool Expand { get; set; }

		/// <summary>
		/// Starts empty, so Errors is non-null until a setter assigns something else.
		/// </summary>
		List<ProtocolEnforcementError> _errors= new List<ProtocolEnforcementError>();

		public ProtocolEnforcementErrorCategory()
        {
            Category = "Default Category";
            Expand = false;
        }

		public List< ProtocolEnforcementError > Errors {
			get { return _errors; }
			set { _errors = value; }
		}
    }
}
