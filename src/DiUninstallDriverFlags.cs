/*
 * Driver uninstall options; Bits and SystemBits both equal 3, both flags combined.
 */
using System;

namespace Intel.Tools.DeviceManager
{
	[Flags]
	public enum DiUninstallDriverFlags
	{
		None  			= 0,
		NoRemoveInf		= 1,
		UnconfigureInf	= 2,
		Bits			= NoRemoveInf | UnconfigureInf,
		SystemBits		= NoRemoveInf | UnconfigureInf
	}
}
