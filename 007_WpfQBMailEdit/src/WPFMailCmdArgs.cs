/*
 * Event arguments carrying a size value and two boolean flags, with no behavior.
 */
using System;
using System.Windows;

namespace WpfQBMailEdit
{
    public class WPFMailCmdArgs : EventArgs
    {
        public double FileSize { get; set; }
        public bool IsAttachment { get; set; }
		public bool Show_SF_SendNow { get; set; }
	}
}
