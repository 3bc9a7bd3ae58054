/*
 * Embedded COM interop enum for the file open mode; the values 0, 1 and 2 must stay equal to the
 * type library's.
 */
namespace Interop.QBXMLRP2
{
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.GuidAttribute("1BF2FE55-3BE7-44F7-AEC4-157814B73ADB")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("4351618F-9059-4A79-B638-DCB8B97B3262", "Interop.QBXMLRP2.QBFileMode")]
    public enum QBFileMode
    {
        
        qbFileOpenSingleUser = 0,
        
        qbFileOpenMultiUser = 1,
        
        qbFileOpenDoNotCare = 2,
    }
}
