/*
 * Declares a COM dual interface for an unmanaged control, so managed callers reach its methods
 * through the runtime's COM interop. Strings cross the boundary as BSTRs, and one property can be
 * both read and written.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.TerminalDownloadTool;

/// <summary>
/// In a ComImport interface, declaration order fixes the vtable slots, so reordering or inserting
/// members misroutes calls.
/// </summary>
[ComImport]
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
[Guid("C60D4849-9144-48D2-9501-5A50575902F2")]
public interface ITerminalDownloadToolCtrl
{
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1)]
	void NotifyTransactionChanged([In][MarshalAs(UnmanagedType.BStr)] string bstrTransInfo);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(2)]
	void SubscribeToNotifications();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(3)]
	void UnSubscribeFromNotifications();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(4)]
	void SetReconFeeData([In][MarshalAs(UnmanagedType.BStr)] string bstrFeeData);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(5)]
	void SetReconBatchData([In][MarshalAs(UnmanagedType.BStr)] string bstrBatchData);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(6)]
	void SetReconPaymentData([In][MarshalAs(UnmanagedType.BStr)] string paymentData, [In][MarshalAs(UnmanagedType.BStr)] string undepFundsStartDate, [In] bool isUndepFundsAccntDefault);

	/// <summary>
	/// The getter and setter share DispId 7; IDispatch tells them apart by invoke kind (property
	/// get versus property put).
	/// </summary>
	[DispId(7)]
	string QBTransactionNotificationData
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		[return: MarshalAs(UnmanagedType.BStr)]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		set;
	}

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(8)]
	void SetTransactionID([In][MarshalAs(UnmanagedType.BStr)] string bstrTransactionID);
}
