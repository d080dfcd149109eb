using System.Runtime.InteropServices;

namespace Intel.Tools.DeviceManager {
	/// <summary>
	/// The OSVERSIONINFOEX layout of winnt.h. GetVersionEx is imported with the default ANSI
	/// character set, so the service pack text is a 128-byte ANSI buffer; dwOSVersionInfoSize must
	/// hold Marshal.SizeOf of this struct before the call.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct OSVERSIONINFOEX {
		public int dwOSVersionInfoSize;
		public int dwMajorVersion;
		public int dwMinorVersion;
		public int dwBuildNumber;
		public int dwPlatformId;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string szCSDVersion;
		public short wServicePackMajor;
		public short wServicePackMinor;
		public short wSuiteMask;
		public byte wProductType;
		public byte wReserved;
	}
}
