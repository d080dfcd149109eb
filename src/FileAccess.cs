/*
 * Access-right bits in the top four bits, combined with bitwise OR.
 */
using System;

namespace Intel.Tools.DeviceManager
{
	[Flags]
	public enum FileAccess : uint
	{
		GenericRead		= 0x80000000,
		GenericWrite	= 0x40000000,
		GenericExecute	= 0x20000000,
		GenericAll		= 0x10000000			
	}
}
