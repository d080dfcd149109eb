using System.Collections.Generic;
using System.Collections.Specialized;

namespace Intel.Tools.DeviceManager {
	/// <summary>
	/// The Windows versions that OSSupport's client and server tables name, one bit each from 6.1
	/// (bit 0) up to 10.0 (bit 3). A section applies to its version and every later one.
	/// </summary>
	internal static class OSVector {
		/// <summary>
		/// Version string to bit position; "" (an undecorated section) covers every version from
		/// the first.
		/// </summary>
		internal static readonly Dictionary<string, int> OSMapping = new Dictionary<string, int>() {
			{ "", 0 },
			{ "6.1", 0 },
			{ "6.2", 1 },
			{ "6.3", 2 },
			{ "10.0", 3 }
		};

		/// <summary>
		/// Version string to its bit value, from the highest version down.
		/// </summary>
		internal static readonly OrderedDictionary OSFlag = new OrderedDictionary() {
			{ "10.0", 1 << 3 },
			{ "6.3", 1 << 2 },
			{ "6.2", 1 << 1 },
			{ "6.1", 1 << 0 }
		};

		internal const int OSVersionMask = 0xF;

		/// <summary>
		/// Sets, or clears, every version bit from position up.
		/// </summary>
		internal static void SetResetFlags(bool set, ref int flags, int position) {
			int bits = OSVersionMask & ~((1 << position) - 1);
			flags = set ? (flags | bits) : (flags & ~bits);
		}
	}
}
