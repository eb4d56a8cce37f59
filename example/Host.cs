// Stands in for the web browser that hosts the control, which can't run here: it creates the
// control, asks it through IObjectSafety whether it may be scripted and initialised, and only
// then calls it as a page's script would.
using System;
using LanbeLio;

namespace LanbeLio.Example
{
	//
	// Host class
	//
	class Host
	{

		const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001;
		const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002;
		const int S_OK = 0;

		static int Main(String[] args)
		{
			Platform platform = new Platform();
			IObjectSafety safety = platform;

			if (AskSafety(safety, "IDispatch", new Guid("00020400-0000-0000-C000-000000000046"),
				INTERFACESAFE_FOR_UNTRUSTED_CALLER) != S_OK)
			{
				Console.WriteLine("The control is not safe for scripting; it is not called.");
				return 1;
			}
			AskSafety(safety, "IPersistPropertyBag", new Guid("37D84F60-42CB-11CE-8135-00AA004BB851"),
				INTERFACESAFE_FOR_UNTRUSTED_DATA);

			foreach (String feature in args)
				Console.WriteLine("GetFeature(\"{0}\") = \"{1}\"", feature, platform.GetFeature(feature));
			return 0;
		}

		// Gets then sets the safety options for one interface, as the browser does; returns the
		// HRESULT of the set.
		static int AskSafety(IObjectSafety safety, String name, Guid iid, int option)
		{
			int supported = 0;
			int enabled = 0;
			int rc = safety.GetInterfaceSafetyOptions(ref iid, ref supported, ref enabled);
			Console.WriteLine("{0}: GetInterfaceSafetyOptions = 0x{1:X8}, supported {2}, enabled {3}",
				name, rc, supported, enabled);
			rc = safety.SetInterfaceSafetyOptions(ref iid, option, option);
			Console.WriteLine("{0}: SetInterfaceSafetyOptions({1}, {1}) = 0x{2:X8}", name, option, rc);
			return rc;
		}
	}
}
