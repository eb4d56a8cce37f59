/*
 * Exposes a COM class with a dual automation interface that answers a feature query and reports
 * per-interface option flags through IObjectSafety. A host calls GetInterfaceSafetyOptions to read
 * the supported and enabled flags for an interface ID, and calls SetInterfaceSafetyOptions to
 * request flags. Both methods compare the ID, as a braced string, against five constants, and both
 * are gated by the same two boolean fields.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace LanbeLio
{
	//
	// Platform class
	//
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class Platform : IObjectSafety
	{

		const string _IID_IDispatch = "{00020400-0000-0000-c000-000000000046}";
		const string _IID_IDispatchEx = "{a6ef9860-c720-11d0-9337-00a0c90dcaa9}";
		const string _IID_IPersistStorage = "{0000010a-0000-0000-c000-000000000046}";
		const string _IID_IPersistStream = "{00000109-0000-0000-c000-000000000046}";
		const string _IID_IPersistPropertyBag = "{37d84f60-42cb-11ce-8135-00aa004bb851}";
		const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001;
		const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002;
		const int S_OK = 0;
		const int E_FAIL = unchecked((int)0x80004005);
		const int E_NOINTERFACE = unchecked((int)0x80004002);
		bool _fSafeForScripting = true;
		bool _fSafeForInitializing = true;

		public Platform()
		{

		}

		public String GetFeature(String feature)
		{
			// Only an exact, case-sensitive match returns "True"; any other string returns an
			// empty string, and a null argument throws because Equals is called on it.
			if (feature.Equals("/LanbeLio"))
				return "True";
			else
				return "";
		}

		#region IObjectSafety Members
		public int GetInterfaceSafetyOptions
			(ref Guid riid,
			ref int pdwSupportedOptions,
			ref int pdwEnabledOptions)
		{

			int rc = E_FAIL;
			// Format "B" gives braced lowercase hex, the same form as the constants, so the string
			// switch can match them.
			string iid = riid.ToString("B");
			// Both flags are reported as supported for every ID, including IDs that get
			// E_NOINTERFACE.
			pdwSupportedOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA;

			switch (iid)
			{
				case _IID_IDispatch:
				case _IID_IDispatchEx:
					rc = S_OK;
					// Reset first so the value is defined when the field is false.
					pdwEnabledOptions = 0;

					if (_fSafeForScripting == true)
						pdwEnabledOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER;
					break;

				case _IID_IPersistStorage:
				case _IID_IPersistStream:
				case _IID_IPersistPropertyBag:
					rc = S_OK;
					pdwEnabledOptions = 0;

					if (_fSafeForInitializing == true)
						pdwEnabledOptions = INTERFACESAFE_FOR_UNTRUSTED_DATA;
					break;

				default:
					// Unknown IDs leave pdwEnabledOptions as the caller passed it.
					rc = E_NOINTERFACE;
					break;
			}
			return rc;
		}

		public int SetInterfaceSafetyOptions
			(ref Guid riid,
			int dwOptionSetMask,
			int dwEnabledOptions)
		{

			int rc = E_FAIL;
			string iid = riid.ToString("B");

			switch (iid)
			{
				case _IID_IDispatch:
				case _IID_IDispatchEx:
					// Only bits inside the mask count, and they must equal exactly the caller
					// flag: mask 3 with options 1 gives 1 and S_OK, while options 3 gives 3 and
					// stays E_FAIL. Nothing is stored.
					if ((dwEnabledOptions & dwOptionSetMask) == INTERFACESAFE_FOR_UNTRUSTED_CALLER
						&& _fSafeForScripting == true)
						rc = S_OK;
					break;

				case _IID_IPersistStorage:
				case _IID_IPersistStream:
				case _IID_IPersistPropertyBag:
					// Same rule as above, but the bits must equal exactly the data flag.
					if ((dwEnabledOptions & dwOptionSetMask) == INTERFACESAFE_FOR_UNTRUSTED_DATA
						&& _fSafeForInitializing == true)
						rc = S_OK;
					break;

				default:
					rc = E_NOINTERFACE;
					break;
			}
			return rc;
		}
		#endregion

	}
	#region IObjectSafety Interface
	/// <summary>
	/// PreserveSig keeps HRESULTs as int return values rather than turning failures into
	/// exceptions.
	/// </summary>
	[ComImportAttribute()]
	[GuidAttribute("CB5BDC81-93C1-11CF-8F20-00805F2CD064")]
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IObjectSafety
	{
		[PreserveSig]
		[MethodImplAttribute(MethodImplOptions.PreserveSig)]
		int GetInterfaceSafetyOptions
			(ref Guid riid,
			[MarshalAs(UnmanagedType.U4)] ref int pdwSupportedOptions,
			[MarshalAs(UnmanagedType.U4)] ref int pdwEnabledOptions);

		[PreserveSig]
		[MethodImplAttribute(MethodImplOptions.PreserveSig)]
		int SetInterfaceSafetyOptions
			(ref Guid riid,
			[MarshalAs(UnmanagedType.U4)] int dwOptionSetMask,
			[MarshalAs(UnmanagedType.U4)] int dwEnabledOptions);
	}
	#endregion
}
