using System;
using System.Runtime.InteropServices;

namespace Intel.Tools.DeviceManager {
	/// <summary>
	/// A position in an open INF file (setupapi.h layout): the file, the file the line is in, and
	/// the section and line numbers within it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct INFCONTEXT {
		public IntPtr Inf;
		public IntPtr CurrentInf;
		public uint Section;
		public uint Line;
	}
}
