/*
 * Bit flags controlling driver installation, plus two composite masks built from them.
 */
using System;

namespace Intel.Tools.DeviceManager
{
	[Flags]
	public enum DiInstallDriverFlags
	{
		None				= 0x0000,
		InfAlreadyCopied	= 0x0001,
		ForceInf			= 0x0002,
		HardwareUsingTheInf = 0x0004,
		HotPatch			= 0x0008,
		NoBackup			= 0x0010,
		PreConfigureInf		= 0x0020,
		InstallAsSet		= 0x0040,
		/// <summary>
		/// Bits omits InfAlreadyCopied, HardwareUsingTheInf and NoBackup, which SystemBits
		/// includes.
		/// </summary>
		Bits				= ForceInf | HotPatch | PreConfigureInf | InstallAsSet,
		SystemBits			= InfAlreadyCopied | ForceInf | HardwareUsingTheInf | HotPatch | NoBackup | PreConfigureInf | InstallAsSet
	}
}
