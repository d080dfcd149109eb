/*
 * Share-mode bits; None is zero, and the others combine with bitwise OR.
 */
using System;

namespace Intel.Tools.DeviceManager
{
	[Flags]
	public enum FileShare : uint
	{
		None	= 0x00000000,
		Read	= 0x00000001,
		Write	= 0x00000002,
		Delete	= 0x00000004
	}
}
