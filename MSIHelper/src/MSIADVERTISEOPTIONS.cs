using System;

namespace MSIHelper
{
	/// <summary>
	/// Bits combine with OR and go into the options argument of MsiAdvertiseProductEx.
	/// </summary>
	[Flags]
	public enum MSIADVERTISEOPTIONS : int
	{
		/// <summary>
		/// Default advertise options. All bits are cleared.
		/// </summary>
		MSIADVERTISEOPTIONS_NONE = 0,

		/// <summary>
		/// If this bit is set, MSI will create a unique product key for the advertised product. Otherwise, appropriate HKCU keys are hard-coded during product advertisement.
		/// </summary>
		MSIADVERTISEOPTIONS_INSTANCE = 0x00000001
	}
}
