namespace Intel {
    using System;
	using System.Collections.Generic;
	using Tools.DeviceManager;

    public static class Extensions {
		/// <summary>
		/// Copies each element into a new DeviceList in enumeration order, so an empty sequence
		/// gives an empty list.
		/// </summary>
		public static DeviceList ToDeviceList(this IEnumerable<Device> list) {
			var result = new DeviceList();
			foreach (var item in list)
				result.Add(item);
			return result;
		}
	}
    public static class _string {
		public static bool IsNullOrWhiteSpace(string value) {
            // A null string counts as blank, and so does one holding only whitespace, because it
            // trims to length zero.
            return value == null || value.Trim().Length == 0;
		}
	}
    static class _Guid {
		public static Guid Parse(string value) {
			return new Guid(value);
		}
	}
    public static class _Path {
		public static string Combine(params string[] paths) {
			var result = string.Empty;
			for(int i=0; i < paths.Length; ++i) {
                // Blank leading parts are replaced rather than joined, so Combine("", "a", "b")
                // becomes "a", then Path.Combine("a", "b").
                if (_string.IsNullOrWhiteSpace(result))
					result = paths[i];
				else
					result = System.IO.Path.Combine(result, paths[i]);
			}
			return result;
		}
		public static string GetWindowsDirectory() {
			return Environment.GetEnvironmentVariable("windir");
		}
	}
	static class _IntPtr {
		public static IntPtr Offset(IntPtr ptr, Int32 offset) {
			// Pointer width picks the arithmetic; on 4-byte pointers the sum is formed with 32-bit
			// values.
			if (IntPtr.Size == 8) {
				return new IntPtr(ptr.ToInt64() + offset);
			} else {
				return new IntPtr(ptr.ToInt32()+offset);
			}
		}
	}
    static class _Environment {
		/// <summary>
		/// True only when the running process uses 8-byte pointers.
		/// </summary>
		public static bool Is64BitOperatingSystem { get { return IntPtr.Size == 8; } }
    }
}
namespace Intel.Tools.DeviceManager {
    /// <summary>
    /// Each value is a separate bit, so scopes can be combined with bitwise OR.
    /// </summary>
    internal enum DICS_CHANGE_SCOPE : int { // flags
        DICS_FLAG_GLOBAL         = 0x00000001,
        DICS_FLAG_CONFIGSPECIFIC = 0x00000002,
        DICS_FLAG_CONFIGGENERAL  = 0x00000004
    }
    /// <summary>
    /// Unlike the scope flags, these are sequential codes, so only one is used per request.
    /// </summary>
    internal enum DICS_DEVICE_STATE : int {
        DICS_ENABLE      =   0x00000001,
        DICS_DISABLE     =   0x00000002,
        DICS_PROPCHANGE  =   0x00000003,
        DICS_START       =   0x00000004,
        DICS_STOP        =   0x00000005
    }
    internal enum DI_FUNCTION : uint {
        DI_PROPERTIES_CHANGE = 0x12
    }
    /// <summary>
    /// The Flags attribute lets these combine: Force | NonInteractive is 5, and None is the empty
    /// set.
    /// </summary>
    [System.Flags]
    internal enum InstallFlags : int {
        None           = 0x00000000,
        Force          = 0x00000001,
        ReadOnly       = 0x00000002,
        NonInteractive = 0x00000004
    }
}
