namespace Interop.QBXMLRP2 {

    /// <summary>
    /// This will allow the application to open the company file in Multi-user mode or Single-User Mode.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("4351618F-9059-4A79-B638-DCB8B97B3262", "Interop.QBXMLRP2.QBFileMode")]
    [System.Runtime.InteropServices.GuidAttribute("1BF2FE55-3BE7-44F7-AEC4-157814B73ADB")]
    public enum QBFileMode
    {
        /// <summary>
        /// These numbers are the values the COM side expects, so each member must keep its value
        /// even if members are renamed or reordered.
        /// </summary>
        qbFileOpenSingleUser = 0,
        qbFileOpenMultiUser = 1,
        qbFileOpenDoNotCare = 2,
    }
}
