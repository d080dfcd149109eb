using System;
using System.Runtime.InteropServices;

namespace Intel.Tools.DeviceManager {
	/// <summary>
	/// One device of a device information set (setupapi.h layout). cbSize must hold Marshal.SizeOf
	/// of this struct before it is passed in.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct SP_DEVINFO_DATA {
		public uint cbSize;
		public Guid ClassGuid;
		public uint DevInst;
		public IntPtr Reserved;
	}
}
