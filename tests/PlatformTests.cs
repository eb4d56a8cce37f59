/*
 * Exercises Platform the way a browser host would. GetFeature answers only its exact name.
 * GetInterfaceSafetyOptions reports supported 3 and enables flag 1 for the dispatch interfaces and
 * flag 2 for the persistence ones. SetInterfaceSafetyOptions succeeds only when the mask is
 * exactly that interface's flag.
 */
using System;
using LanbeLio;
using Xunit;

namespace LanbeLio.Tests
{
	//
	// Platform tests: the control called the way its host calls it
	//
	public class PlatformTests
	{

		const string IID_IDispatch = "00020400-0000-0000-C000-000000000046";
		const string IID_IDispatchEx = "A6EF9860-C720-11D0-9337-00A0C90DCAA9";
		const string IID_IPersistStorage = "0000010A-0000-0000-C000-000000000046";
		const string IID_IPersistStream = "00000109-0000-0000-C000-000000000046";
		const string IID_IPersistPropertyBag = "37D84F60-42CB-11CE-8135-00AA004BB851";
		/// <summary>
		/// Stands for any interface not listed above; it is expected to yield E_NOINTERFACE.
		/// </summary>
		const string IID_Other = "00000000-0000-0000-C000-000000000046";
		const int S_OK = 0;
		const int E_FAIL = unchecked((int)0x80004005);
		const int E_NOINTERFACE = unchecked((int)0x80004002);

		[Fact]
		public void GetFeature_AnswersOnlyItsOwnName()
		{
			Platform platform = new Platform();

			// The match is case-sensitive, and an unmatched name yields an empty string rather
			// than "False".
			Assert.Equal("True", platform.GetFeature("/LanbeLio"));
			Assert.Equal("", platform.GetFeature("/lanbelio"));
			Assert.Equal("", platform.GetFeature("/Other"));
		}

		[Theory]
		[InlineData(IID_IDispatch, S_OK, 1)]
		[InlineData(IID_IDispatchEx, S_OK, 1)]
		[InlineData(IID_IPersistStorage, S_OK, 2)]
		[InlineData(IID_IPersistStream, S_OK, 2)]
		[InlineData(IID_IPersistPropertyBag, S_OK, 2)]
		[InlineData(IID_Other, E_NOINTERFACE, 0)]
		public void GetInterfaceSafetyOptions_EnablesEachInterfacesFlag(string id, int expectedRc, int expectedEnabled)
		{
			IObjectSafety safety = new Platform();
			Guid iid = new Guid(id);
			int supported = 0;
			int enabled = 0;

			Assert.Equal(expectedRc, safety.GetInterfaceSafetyOptions(ref iid, ref supported, ref enabled));
			// Supported is 3 in every row, IID_Other included, even though that call fails.
			Assert.Equal(3, supported);
			Assert.Equal(expectedEnabled, enabled);
		}

		/// <summary>
		/// The mask must equal the interface's flag; option bits outside the mask, as in mask 1
		/// with options 3, still give S_OK.
		/// </summary>
		[Theory]
		[InlineData(IID_IDispatch, 1, 1, S_OK)]
		[InlineData(IID_IDispatchEx, 1, 3, S_OK)]
		[InlineData(IID_IDispatch, 3, 3, E_FAIL)]
		[InlineData(IID_IDispatch, 2, 1, E_FAIL)]
		[InlineData(IID_IPersistStorage, 2, 2, S_OK)]
		[InlineData(IID_IPersistStream, 2, 3, S_OK)]
		[InlineData(IID_IPersistPropertyBag, 1, 1, E_FAIL)]
		[InlineData(IID_Other, 1, 1, E_NOINTERFACE)]
		public void SetInterfaceSafetyOptions_AcceptsOnlyTheInterfacesFlag(string id, int mask, int options, int expectedRc)
		{
			IObjectSafety safety = new Platform();
			Guid iid = new Guid(id);

			Assert.Equal(expectedRc, safety.SetInterfaceSafetyOptions(ref iid, mask, options));
		}
	}
}
