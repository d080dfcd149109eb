/*
 * Declares P/Invoke entry points into kernel32, ole32, SetupAPI, NewDev and DIFxAPI, and adds
 * helpers that hide native buffer handling. The string helpers share one pattern: they call with a
 * default StringBuilder, and on failure they call again with a builder sized from the required
 * length the first call reported. Reading an INF goes through an INF handle from SetupOpenInfFile,
 * an INFCONTEXT placed by SetupFindFirstLine and advanced by SetupFindNextLine, and text or field
 * readers on that context; the handle is released with SetupCloseInfFile. The multi-string
 * property reader first queries the size, then fills unmanaged memory and splits it into a string
 * array.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace Intel.Tools.DeviceManager {
	internal class Win32Interop {
		#region Kernel32
		[DllImport("kernel32.dll")]
		internal static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);
		#endregion
		#region Ole32
		[DllImport("ole32.dll")]
		internal static extern int CoCreateInstance(ref Guid rclsid, [MarshalAs(UnmanagedType.IUnknown)] object pUnkOuter, UInt32 dwClsContext, ref Guid riid, [MarshalAs(UnmanagedType.IUnknown), Out] out object ppv);
		#endregion
		#region SetupAPI
		/// <summary>
		/// ErrorLine receives the INF line where parsing failed. On failure the returned handle is
		/// INVALID_HANDLE_VALUE rather than zero, so a check must compare against that.
		/// </summary>
		[DllImport("SetupAPI.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern IntPtr SetupOpenInfFile([MarshalAs(UnmanagedType.LPTStr)] string FileName, [MarshalAs(UnmanagedType.LPTStr)] string InfClass, int InfStyle, out UInt32 ErrorLine);

		/// <summary>
		/// EnumerationIndex counts sections from zero. ReturnBufferSize and RequiredSize are in
		/// characters, and RequiredSize includes the terminating null.
		/// </summary>
		[DllImport("SetupAPI.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern bool SetupEnumInfSections(IntPtr InfHandle, int EnumerationIndex, StringBuilder ReturnBuffer, int ReturnBufferSize, out int RequiredSize);

		// Close and clean up after an INF handle
		[DllImport("SetupAPI.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern void SetupCloseInfFile(IntPtr InfHandle);

		// Get the first line within an INF section, used as starting point to start parsing INF lines from. "Section" parameter refers to a section in the INF file
		[DllImport("SetupAPI.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern bool SetupFindFirstLine(IntPtr InfHandle, [MarshalAs(UnmanagedType.LPTStr)] string Section, [MarshalAs(UnmanagedType.LPTStr)] string Key, ref INFCONTEXT Context);

		/// <summary>
		/// ContextIn and ContextOut are separate arguments, which lets the helper below leave the
		/// caller's context unchanged unless a next line exists.
		/// </summary>
		[DllImport("SetupAPI.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern bool SetupFindNextLine(ref INFCONTEXT ContextIn, out INFCONTEXT ContextOut);

		// Gets an entire line, with the Key being optional, if using this function, InfHandle need not be specified, LineContext will denote where the line begins
		[DllImport("SetupAPI.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern bool SetupGetLineText(ref INFCONTEXT Context, IntPtr InfHandle, [MarshalAs(UnmanagedType.LPTStr)] string Section, [MarshalAs(UnmanagedType.LPTStr)] string Key, StringBuilder ReturnBuffer, int ReturnBufferSize, ref int RequiredSize);

		[DllImport("SetupAPI.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern int SetupGetFieldCount(ref INFCONTEXT Context);

		[DllImport("SetupAPI.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern bool SetupGetStringField(ref INFCONTEXT Context, int FieldIndex, StringBuilder ReturnBuffer, int ReturnBufferSize, out int RequiredSize);

		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern bool SetupCopyOEMInf(string SourceInfFileName, string OEMSourceMediaLocation, OemSourceMediaType OEMSourceMediaType, OemCopyStyle CopyStyle, StringBuilder DestinationInfFileName, int DestinationInfFileNameSize, out int RequiredSize, IntPtr DestinationInfFileNameComponent);

		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern void InstallHinfSection(IntPtr hwnd, IntPtr ModuleHandle, [MarshalAs(UnmanagedType.LPTStr)] string CmdLineBuffer, int nCmdShow);

		/// <summary>
		/// Flags is a plain int, so DeviceInfoSetType values must be cast to int when passed. The
		/// returned set is freed with SetupDiDestroyDeviceInfoList.
		/// </summary>
		[DllImport("setupapi.dll", CharSet = CharSet.Auto)]
		internal static extern IntPtr SetupDiGetClassDevs(IntPtr ClassGuid, [MarshalAs(UnmanagedType.LPTStr)] string Enumerator, IntPtr hwndParent, int Flags);

		/// <summary>
		/// SetupAPI requires DeviceInfoData.cbSize to be set before the call. Enumeration steps
		/// MemberIndex up from zero until the call returns false.
		/// </summary>
		[DllImport("setupapi.dll", SetLastError = true)]
		internal static extern bool SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet, int MemberIndex, ref SP_DEVINFO_DATA DeviceInfoData);

		[DllImport("setupapi.dll")]
		internal static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

		/// <summary>
		/// The IntPtr overload lets a caller pass IntPtr.Zero with size 0 to learn RequiredSize in
		/// bytes, as the multi-string reader does. The byte[] overload suits a managed buffer.
		/// </summary>
		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern bool SetupDiGetDeviceRegistryProperty(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, UInt32 Property, out UInt32 PropertyRegDataType, IntPtr PropertyBuffer, Int32 PropertyBufferSize, out UInt32 RequiredSize);

		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern bool SetupDiGetDeviceRegistryProperty(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, UInt32 Property, out UInt32 PropertyRegDataType, byte[] PropertyBuffer, Int32 PropertyBufferSize, out UInt32 RequiredSize);

		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern bool SetupDiSetDeviceRegistryProperty(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, UInt32 Property, IntPtr PropertyBuffer, Int32 PropertyBufferSize);

		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern bool SetupDiSetDeviceRegistryProperty(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, UInt32 Property, byte[] PropertyBuffer, Int32 PropertyBufferSize);
		#endregion
		#region NewDev
		[DllImport("NewDev.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern bool UpdateDriverForPlugAndPlayDevices(IntPtr hwndParent, [MarshalAs(UnmanagedType.LPTStr)] string HardwareId, [MarshalAs(UnmanagedType.LPTStr)] string FullInfPath, Int32 InstallFlags, [MarshalAs(UnmanagedType.Bool)] out bool bRebootRequired);
		#endregion
		#region DIFxAPI
		/// <summary>
		/// These DIFxAPI functions return a Win32 error code directly, zero for success, instead of
		/// a bool with the error left in the last-error value.
		/// </summary>
		[DllImport("DIFxAPI.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern int DriverPackagePreinstall([MarshalAs(UnmanagedType.LPTStr)] string DriverPackageInfPath, Int32 Flags);

		[DllImport("DIFxAPI.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern int DriverPackageInstall([MarshalAs(UnmanagedType.LPTStr)] string DriverPackageInfPath, Int32 Flags, IntPtr pInstallerInfo, [MarshalAs(UnmanagedType.Bool)] out bool pNeedReboot);

		[DllImport("DIFxAPI.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern int DriverPackageUninstall([MarshalAs(UnmanagedType.LPTStr)] string DriverPackageInfPath, Int32 Flags, IntPtr pInstallerInfo, [MarshalAs(UnmanagedType.Bool)] out bool pNeedReboot);

		[DllImport("DIFxAPI.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern int DriverPackageGetPath([MarshalAs(UnmanagedType.LPTStr)] string DriverPackageInfPath, StringBuilder pDestInfPath, out int pNumOfChars);

		/// <summary>
		/// The delegate instance given to DIFXAPISetLogCallback must stay referenced for as long as
		/// DIFxAPI may call it. Otherwise the garbage collector can collect it while native code
		/// still holds its pointer.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
		public delegate void DifxAPICallback(DifxApiLog eventType, Int32 errorCode, [MarshalAs(UnmanagedType.LPTStr)] string eventDescription, IntPtr callbackContext);

		[DllImport("DIFxAPI.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern int DIFXAPISetLogCallback(DifxAPICallback LogCallback, IntPtr CallbackContext);
		#endregion

		#region helper functions
		/// <summary>
		/// Passing INF_STYLE_WIN4 with a null class accepts any INF of that style. The error line
		/// is dropped, and the raw handle is returned for the caller to test.
		/// </summary>
		internal static IntPtr SetupOpenInfFile(string FileName) {
			UInt32 errorLine;
			return SetupOpenInfFile(FileName, null, NativeConstants.INF_STYLE_WIN4, out errorLine);
		}

		/// <summary>
		/// A new INFCONTEXT is filled in by the native call. A null Key places it on the section's
		/// first line, and false means no such line was found.
		/// </summary>
		internal static bool SetupFindFirstLine(IntPtr InfHandle, string Section, out INFCONTEXT Context) {
			Context = new INFCONTEXT();
			return SetupFindFirstLine(InfHandle, Section, null, ref Context);
		}

		/// <summary>
		/// On success, the next line's context replaces infContext. On false, infContext is left on
		/// the current line, so a loop can stop with the last line's context intact.
		/// </summary>
		internal static bool SetupFindNextLine(ref INFCONTEXT infContext) {
			INFCONTEXT tempINFContext;
			bool retVal = false;
			if ((retVal = SetupFindNextLine(ref infContext, out tempINFContext))) {
				infContext = tempINFContext;
			}
			return retVal;
		}

		/// <summary>
		/// Any failure of the first call leads to a retry, not only a short buffer. For example, a
		/// 40-character name fails against the default 16-character capacity, requiredLength comes
		/// back as 41 with the terminator, and the second call fills a 41-character builder. If the
		/// retry also fails, the helper returns false with a null name.
		/// </summary>
		internal static bool SetupEnumInfSections(IntPtr InfHandle, int EnumerationIndex, out string sectionName) {
			StringBuilder tmpStringBuilder = new StringBuilder();
			int requiredLength = 0;
			if (!SetupEnumInfSections(InfHandle, EnumerationIndex, tmpStringBuilder, tmpStringBuilder.Capacity, out requiredLength)) {
				tmpStringBuilder = new StringBuilder(requiredLength);
				if (!SetupEnumInfSections(InfHandle, EnumerationIndex, tmpStringBuilder, tmpStringBuilder.Capacity, out requiredLength)) {
					sectionName = null;
					return false;
				}
			}
			sectionName = tmpStringBuilder.ToString();
			return true;
		}

		/// <summary>
		/// Context is taken by value, so reading the line never moves the caller's context. The
		/// buffer is sized with the same two-call approach as SetupEnumInfSections.
		/// </summary>
		internal static bool SetupGetLineText(INFCONTEXT Context, out string lineText) {
			StringBuilder tmpStringBuilder = new StringBuilder();
			int requiredLength = 0;
			if (!SetupGetLineText(ref Context, IntPtr.Zero, null, null, tmpStringBuilder, tmpStringBuilder.Capacity, ref requiredLength)) {
				tmpStringBuilder = new StringBuilder(requiredLength);
				if (!SetupGetLineText(ref Context, IntPtr.Zero, null, null, tmpStringBuilder, tmpStringBuilder.Capacity, ref requiredLength)) {
					lineText = null;
					return false;
				}
			}
			lineText = tmpStringBuilder.ToString();
			return true;
		}

		internal static bool SetupGetStringField(ref INFCONTEXT infContext, int FieldIndex, out string fieldText) {
			StringBuilder tmpStringBuilder = new StringBuilder();
			int requiredLength = 0;
			if (!SetupGetStringField(ref infContext, FieldIndex, tmpStringBuilder, tmpStringBuilder.Capacity, out requiredLength)) {
				tmpStringBuilder = new StringBuilder(requiredLength);
				if (!SetupGetStringField(ref infContext, FieldIndex, tmpStringBuilder, tmpStringBuilder.Capacity, out requiredLength)) {
					fieldText = null;
					return false;
				}
			}
			fieldText = tmpStringBuilder.ToString();
			return true;
		}

		internal static void InstallHinfSection(string commandLine) {
			Log.WriteLine("      Running function: InstallHinfSection");
			Log.WriteLine("          command line: " + commandLine);
			InstallHinfSection(IntPtr.Zero, IntPtr.Zero, commandLine, 0);
			Log.WriteLine("     Function complete: InstallHinfSection");
		}
		internal static void InstallHinfSection(string infFilePath, string sectionName, InstallHinfSectionMode mode = InstallHinfSectionMode.Default) {
			Log.WriteLine("      Running function: InstallHinfSection");
			Log.WriteLine("         inf file path: " + infFilePath);
			Log.WriteLine("               section: " + sectionName);
			Log.WriteLine("                  mode: " + mode);
			// Builds a "section mode path" command line. For example, section DefaultInstall, mode
			// integer n and path C:\drv\x.inf give "DefaultInstall n C:\drv\x.inf".
			var cmdLine = string.Format("{0} {1} {2}", sectionName, ((int)mode).ToString(), infFilePath);
			InstallHinfSection(IntPtr.Zero, IntPtr.Zero, cmdLine, 0);
			Log.WriteLine("     Function complete: InstallHinfSection");
		}

		// Wrapper for enums
		internal static bool SetupDiGetDeviceRegistryProperty(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, DeviceRegistryProperty Property, out uint PropertyRegDataType, IntPtr PropertyBuffer, int PropertyBufferSize, out UInt32 RequiredSize) {
			// Casting the enum to uint routes the call to the extern overload that takes an IntPtr
			// buffer.
			return SetupDiGetDeviceRegistryProperty(DeviceInfoSet, ref DeviceInfoData, (uint)Property, out PropertyRegDataType, PropertyBuffer, PropertyBufferSize, out RequiredSize);
		}

		internal static string[] _SetupDiGetDeviceRegistryProperty_MultiString(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA devInfoData, DeviceRegistryProperty property) {
			IntPtr ptrBuf = IntPtr.Zero;
			int requiredBufferSize = 0;
			uint dataType = 0;
			uint regType = 7; // REG_MULTI_SZ
			UInt32 dummy = 0;
			// The first call passes no buffer and size 0, only to learn the byte count in dummy.
			// ERROR_INSUFFICIENT_BUFFER is the expected failure and falls through, a missing
			// property yields an empty array, and any other error throws Win32Exception.
			if (!SetupDiGetDeviceRegistryProperty(
				deviceInfoSet, ref devInfoData, (uint)property,
				out regType, ptrBuf, requiredBufferSize, out dummy)
			) {
				var errno = Marshal.GetLastWin32Error();
				switch (errno) {
				case NativeConstants.ERROR_INSUFFICIENT_BUFFER:
					break;
				case NativeConstants.ERROR_INVALID_DATA: // should return {}
					return new string[] { };
				default:
					throw new Win32Exception(errno);
				}
			}
			requiredBufferSize = (int)dummy;
			// The byte count from the first call sizes the unmanaged buffer. The finally block
			// frees it whether the second call succeeds or throws.
			ptrBuf = Marshal.AllocHGlobal(requiredBufferSize);
			try {
				if (!SetupDiGetDeviceRegistryProperty(
					deviceInfoSet, ref devInfoData, (uint)property,
					out dataType, ptrBuf, requiredBufferSize, out dummy)
				) {
					throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
				}
				// Conversion runs inside try, before the finally frees ptrBuf, so the strings are
				// copied out while the memory is still valid.
				return PtrToStringArrayAuto(ptrBuf);
			}
			catch {
				throw;
			}
			finally { Marshal.FreeHGlobal(ptrBuf); }
		}

		/// <summary>
		/// A REG_MULTI_SZ buffer holds null-terminated strings back to back and ends with an empty
		/// string, which stops the loop. An empty list gives an empty array.
		/// </summary>
		private static string[] PtrToStringArrayAuto(IntPtr buffer) {
			int offset = 0;
			string currentString = String.Empty;
			List<string> tmpResult = new List<string>();
			while (!String.IsNullOrEmpty(currentString = Marshal.PtrToStringAuto((_IntPtr.Offset(buffer, offset))))) {
				tmpResult.Add(currentString);
				// offset is counted in bytes. For example, with 2-byte characters and "ab\0c\0\0":
				// "ab" is read at 0 and offset becomes 6, then "c" is read at 6 and offset becomes
				// 10, and the empty string at 10 ends the loop with ["ab","c"].
				offset += (currentString.Length + 1) * Marshal.SystemDefaultCharSize;
			}
			return tmpResult.ToArray<string>();
		}
		#endregion
	}
}
