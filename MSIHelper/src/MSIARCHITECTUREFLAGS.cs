/*
 * Bit flags selecting target processor architectures, zero meaning the current machine.
 */
using System;

namespace MSIHelper
{
	[Flags]
	public enum MSIARCHITECTUREFLAGS : int
	{
		MSIARCHITECTUREFLAGS_CURRENT = 0,

		MSIARCHITECTUREFLAGS_X86 = 1,

		MSIARCHITECTUREFLAGS_IA64 = 0x00000002,

		MSIARCHITECTUREFLAGS_AMD64 = 0x00000004
	}
}
