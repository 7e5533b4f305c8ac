/*
 * Declares local COM interop types that stand in for a subset of a type library's enums and
 * interfaces. A message-set request appends vendor, bill, invoice and customer queries, and each
 * append returns an object for configuring that query. Customer and vendor queries expose an OR
 * list query, which exposes a list filter, whose ActiveStatus property object takes an
 * ENActiveStatus through SetValue. A message-set response exposes a response list, and each
 * IResponse in it carries a Detail typed as IQBBase. The ret-list interfaces also derive from
 * IQBBase and offer a Count and an indexed GetAt.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QBFC11Lib
{
	/// <summary>
	/// The TypeIdentifier scope GUID and full name let the runtime treat this local enum as
	/// equivalent to the library enum of the same identity.
	/// </summary>
	[TypeIdentifier("bcd71b09-6e35-4f3c-94d0-74a33c9606fc", "QBFC11Lib.ENActiveStatus")]
	public enum ENActiveStatus
	{
		/// <summary>
		/// The numeric values are what crosses the COM boundary through SetValue, so each must keep
		/// the library's value.
		/// </summary>
		asActiveOnly = 0,
		asInactiveOnly = 1,
		/// <summary>
		/// Selects active and inactive records together, as opposed to the first two values, which
		/// select one state each.
		/// </summary>
		asAll = 2
	}

	/// <summary>
	/// Same equivalence mechanism as ENActiveStatus, keyed by the same library scope GUID.
	/// </summary>
	[TypeIdentifier("bcd71b09-6e35-4f3c-94d0-74a33c9606fc", "QBFC11Lib.ENOpenMode")]
	public enum ENOpenMode
	{
		omSingleUser = 0,
		omMultiUser = 1,
		omDontCare = 2
	}

	/// <summary>
	/// ComImport with Guid gives the interface ID, and an empty TypeIdentifier makes the runtime
	/// use that Guid and the name for type equivalence.
	/// </summary>
	[ComImport]
	[Guid("C53D1035-9FE4-4569-9181-A9D7E0155907")]
	[TypeIdentifier]
	public interface IBillRetList : IQBBase
	{
		/// <summary>
		/// InternalCall with the Runtime code type means the body is supplied by the COM call,
		/// dispatched by the fixed DispId.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(4)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IBillRet GetAt([In] int index);
		/// <summary>
		/// Read-only, so callers bound a loop over GetAt with this value.
		/// </summary>
		[DispId(5)]
		int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(5)] get; }
	}

	[ComImport]
	[Guid("C53D0114-9FE4-4569-9181-A9D7E0155907")]
	[TypeIdentifier]
	public interface ICustomerListFilter : IQBBase
	{
		/// <summary>
		/// Returns a property object rather than a value; the status is changed by calling SetValue
		/// on it.
		/// </summary>
		[DispId(5)]
		IQBENActiveStatusType ActiveStatus { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(5)] [return: MarshalAs(UnmanagedType.Interface)] get; }
	}

	[ComImport]
	[Guid("C53D0116-9FE4-4569-9181-A9D7E0155907")]
	[TypeIdentifier]
	public interface ICustomerQuery : IQBBase
	{
		/// <summary>
		/// Entry point to the customer filter chain, which runs through the OR list query and its
		/// CustomerListFilter to ActiveStatus.
		/// </summary>
		[DispId(7)]
		IORCustomerListQuery ORCustomerListQuery { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(7)] [return: MarshalAs(UnmanagedType.Interface)] get; }
	}

	[ComImport]
	[Guid("C53D0990-9FE4-4569-9181-A9D7E0155907")]
	[TypeIdentifier]
	public interface ICustomerRetList : IQBBase
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(4)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ICustomerRet GetAt([In] int index);
		[DispId(5)]
		int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(5)] get; }
	}

	[ComImport]
	[Guid("C53D0996-9FE4-4569-9181-A9D7E0155907")]
	[TypeIdentifier]
	public interface IInvoiceRetList : IQBBase
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(4)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IInvoiceRet GetAt([In] int index);
		[DispId(5)]
		int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(5)] get; }
	}

	/// <summary>
	/// Unlike the query interfaces, this one does not derive from IQBBase.
	/// </summary>
	[ComImport]
	[Guid("8A1EDEA1-0825-45D5-A1C3-FB633E29F20E")]
	[TypeIdentifier]
	public interface IMsgSetRequest
	{
		/// <summary>
		/// Its Count reflects how many requests the Append methods have added.
		/// </summary>
		[DispId(5)]
		IRequestList RequestList { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(5)] [return: MarshalAs(UnmanagedType.Interface)] get; }
		/// <summary>
		/// Each Append method adds a request and returns the new query object, so filters are set
		/// on the returned object after appending.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(29)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IVendorQuery AppendVendorQueryRq();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(67)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IBillQuery AppendBillQueryRq();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(85)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IInvoiceQuery AppendInvoiceQueryRq();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(124)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ICustomerQuery AppendCustomerQueryRq();
	}

	[ComImport]
	[Guid("1E546C0B-6351-4DCA-9BCC-87334D8B9563")]
	[TypeIdentifier]
	public interface IMsgSetResponse
	{
		/// <summary>
		/// Results are read from this list by position.
		/// </summary>
		[DispId(2)]
		IResponseList ResponseList { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; }
	}

	[ComImport]
	[Guid("C53D0115-9FE4-4569-9181-A9D7E0155907")]
	[TypeIdentifier]
	public interface IORCustomerListQuery : IQBBase
	{
		[DispId(6)]
		ICustomerListFilter CustomerListFilter { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(6)] [return: MarshalAs(UnmanagedType.Interface)] get; }
	}

	[ComImport]
	[Guid("C53D0125-9FE4-4569-9181-A9D7E0155907")]
	[TypeIdentifier]
	public interface IORVendorListQuery : IQBBase
	{
		[DispId(6)]
		IVendorListFilter VendorListFilter { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(6)] [return: MarshalAs(UnmanagedType.Interface)] get; }
	}

	/// <summary>
	/// The only member declared here is SetValue; everything else comes from IBasicPropertyType.
	/// </summary>
	[ComImport]
	[Guid("C53D0108-9FE4-4569-9181-A9D7E0155907")]
	[TypeIdentifier]
	public interface IQBENActiveStatusType : IBasicPropertyType
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(5)]
		void SetValue([In] ENActiveStatus val);
	}

	/// <summary>
	/// Only Count is declared.
	/// </summary>
	[ComImport]
	[Guid("7C736C31-8638-43B3-881D-DFEF678BDD8E")]
	[TypeIdentifier]
	public interface IRequestList
	{
		[DispId(2)]
		int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2)] get; }
	}

	[ComImport]
	[Guid("19F8D0A7-6ECB-4A47-900B-96996DAEF17E")]
	[TypeIdentifier]
	public interface IResponse
	{
		/// <summary>
		/// Typed as the common base, so a caller needs a specific ret-list interface to read typed
		/// results.
		/// </summary>
		[DispId(4)]
		IQBBase Detail { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(4)] [return: MarshalAs(UnmanagedType.Interface)] get; }
	}

	/// <summary>
	/// No Count is declared here, so the number of responses has to be known from elsewhere, such
	/// as the number of requests appended.
	/// </summary>
	[ComImport]
	[Guid("D5036783-1E5B-405A-BCC2-AFA552E9D048")]
	[TypeIdentifier]
	public interface IResponseList
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(3)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IResponse GetAt([In] int index);
	}


	[ComImport]
	[Guid("C53D0124-9FE4-4569-9181-A9D7E0155907")]
	[TypeIdentifier]
	public interface IVendorListFilter : IQBBase
	{
		[DispId(5)]
		IQBENActiveStatusType ActiveStatus { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(5)] [return: MarshalAs(UnmanagedType.Interface)] get; }
	}

	/// <summary>
	/// Mirrors ICustomerQuery for vendors: the OR list query leads to the VendorListFilter.
	/// </summary>
	[ComImport]
	[Guid("C53D0126-9FE4-4569-9181-A9D7E0155907")]
	[TypeIdentifier]
	public interface IVendorQuery : IQBBase
	{
		[DispId(7)]
		IORVendorListQuery ORVendorListQuery { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(7)] [return: MarshalAs(UnmanagedType.Interface)] get; }
	}

	[ComImport]
	[Guid("C53D1095-9FE4-4569-9181-A9D7E0155907")]
	[TypeIdentifier]
	public interface IVendorRetList : IQBBase
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(4)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IVendorRet GetAt([In] int index);
		[DispId(5)]
		int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(5)] get; }
	}
}
