/*
 * Converts between a driver INF's manufacturer sections and a packed 64-bit OS support vector, and
 * decides whether a given OS is supported. Included and excluded manufacturer entries are split
 * into x86 and x64 sorted dictionaries tagged true or false. isSupported takes the first entry in
 * each that matches the OS, while getSupportVectorFromInfDevice folds the entries into bit flags.
 * The vector keeps x86 in its low 32 bits and x64 in its high 32, each half holding client bits in
 * its low 16 and server bits in its high 16. getManufacturerSectionsFromSupportVector goes the
 * other way, rebuilding entries from runs of set and unset flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Intel.Tools.DeviceManager {
	public class OSSupport {
		/// <summary>
		/// True only when every bit of flag is set in vector, so a zero flag always passes.
		/// </summary>
		public static bool checkFlag(uint vector, uint flag) {
			return ((vector & flag) == flag);
		}

		private static List<int> _OSVersions;
		/// <summary>
		/// Built lazily on first read as the distinct combined version keys present in either
		/// clientOS or serverOS.
		/// </summary>
		private static List<int> OSVersions {
			get {
				if (_OSVersions == null) {
					_OSVersions = clientOS.Keys.Union(serverOS.Keys).ToList<int>();
				}
				return _OSVersions;
			}
		}

		/// <summary>
		/// The first entry in each architecture's sorted list that matches the OS decides that
		/// architecture's result, so the order set by ManufacturerEntry's comparison matters. An
		/// architecture with no matching entry counts as unsupported.
		/// </summary>
		public static bool isSupported(OSInfo os, InfDevice infDevice) {
			SortedDictionary<ManufacturerEntry, bool> x64, x86;
			createOrderedOSList(infDevice.ManufacturerSections, infDevice.ExcludedManufacturerSections, out x86, out x64);

			bool x86_result = false, x64_result = false;

            foreach (KeyValuePair<ManufacturerEntry, bool> entry in x86)
            {
                if (OSSupport.checkManufacturerSection(os, entry.Key))
                {
                    x86_result = entry.Value;
                    break;
                }
            }
            foreach (KeyValuePair<ManufacturerEntry, bool> entry in x64)
            {
                if (OSSupport.checkManufacturerSection(os, entry.Key))
                {
                    x64_result = entry.Value;
                    break;
                }
            }

			switch (os.Arch) {
				case Architecture.x64:
					return x64_result;
				case Architecture.x86:
					return x86_result;
				case Architecture.both:
					// An OS reported as both architectures is supported only if both the x64 and
					// the x86 results are true.
					return (x64_result ? x86_result : false);
				default:
					return false;
			}
		}

		/// <summary>
		/// An entry counts as x86 when its architecture is "NT" or equals its manufacturer name;
		/// otherwise it counts as x64. The checks then run in order: architecture, then product
		/// type, then version, stopping at the first failure.
		/// </summary>
		private static bool checkManufacturerSection(OSInfo os, ManufacturerEntry manSec) {
			bool res;
			if (manSec.architecture == "NT" || manSec.architecture == manSec.manufacturerName)
			{
				res = os.checkArch(Architecture.x86);
				if (!res) {
					return res;
				}
			}
			else
			{
				res = os.checkArch(Architecture.x64);
				if (!res)
				{
					return res;
				}
			}

			res = os.checkProductType((ProductType) manSec.productType);
			if (!res)
			{
				return res;
			}

            return os.checkVersion(manSec.majorVer, manSec.minorVer);
		}

		
		private OSSupport() { }

		/// <summary>
		/// Convert a (major * 100) + minor int into separate major and minor ints.
		/// </summary>
		/// <param name="i">Value to split.</param>
		/// <param name="major">Output, major component.</param>
		/// <param name="minor">Output, minor component.</param>
		public static void Int_To_MajMinVer(int i, out int major, out int minor) {
			// For example, 603 gives major 6 and minor 3, and 1000 gives major 10 and minor 0.
			minor = (i % 100);
			major = i / 100;
		}

		/// <summary>
		/// Convert a pair of ints, major and minor, into a simple combined int value.
		/// </summary>
		/// <param name="major">Major component to convert.</param>
		/// <param name="minor">Minor component to convert.</param>
		/// <returns>Resulting combined value.</returns>
		public static int MajMin_To_Int(int major, int minor) {
			return (100 * major) + minor;
		}

		/// <summary>
		/// Keyed by MajMin_To_Int values, so 601 is major 6, minor 1.
		/// </summary>
		private static Dictionary<int, string> clientOS = new Dictionary<int, string>() {
			{ 601, "Windows 7" },
            { 602, "Windows 8" },
			{ 603, "Windows 8.1" },
			{  1000, "Windows 10" }
		};

		private static Dictionary<int, string> serverOS = new Dictionary<int, string>() {
			{ 601, "Windows Server 2008 R2" },
            { 602, "Windows Server 2012" },
            { 603, "Windows Server 2012 R2" },
			{  1000, "Windows Server Threshold" }
		};

		/// <summary>
		/// Removes entries from the front only while they are tagged false; it stops at the first
		/// true entry or when the list is empty.
		/// </summary>
		private static void pruneFirstFalse(SortedDictionary<ManufacturerEntry, bool> list) {
			KeyValuePair<ManufacturerEntry, bool> i;
			while ((list.Count != 0) && ((i = list.First()).Value == false)) {
				list.Remove(i.Key);
			}
		}

		private static void pruneLastFalse(SortedDictionary<ManufacturerEntry, bool> list) {
			KeyValuePair<ManufacturerEntry, bool> i;
			while ((list.Count != 0) && ((i = list.Last()).Value == false)) {
				list.Remove(i.Key);
			}
		}

		/// <summary>
		/// Creates two lists of ManufactureSections, one for x86 and one for x64, ordered in reverse and containing tags to show if they pass or fail
		/// </summary>
		public static void createOrderedOSList(List<ManufacturerEntry> included, List<ManufacturerEntry> excluded, out SortedDictionary<ManufacturerEntry, bool> list_32, out SortedDictionary<ManufacturerEntry, bool> list_64) {
			list_32 = new SortedDictionary<ManufacturerEntry, bool>();
			list_64 = new SortedDictionary<ManufacturerEntry, bool>();

			foreach (ManufacturerEntry man in included) {
				if (man.architecture == "NT" || man.architecture == man.manufacturerName) {
					list_32.Add(man.ReverseOrder(), true);
				} else {
					list_64.Add(man.ReverseOrder(), true);
				}
			}
			foreach (ManufacturerEntry man in excluded) {
				if (man.architecture == "NT" || man.architecture == man.manufacturerName) {
					list_32.Add(man.ReverseOrder(), false);
				} else {
					list_64.Add(man.ReverseOrder(), false);
				}
			}

			// Trailing false entries are removed from each list, so a list either is empty or ends
			// with a true entry.
			pruneLastFalse(list_32);
			pruneLastFalse(list_64);
		}

		internal static long getSupportVectorFromInfDevice(InfDevice infDevice) {
			SortedDictionary<ManufacturerEntry, bool> x64, x86;
			createOrderedOSList(infDevice.ManufacturerSections, infDevice.ExcludedManufacturerSections, out x86, out x64);

			Int32 sup_32 = SortedManSecToSupportVector(x86);
			Int32 sup_64 = SortedManSecToSupportVector(x64);

			// The int & 0xFFFFFFFF promotes to long and drops the sign extension, and the shifted
			// x64 half is masked into the top 32 bits.
			long x64_mask = unchecked((long)0xFFFFFFFF00000000);

			return ((sup_32 & 0xFFFFFFFF) | (((long)sup_64 << 32) & x64_mask));
		}

		/// <summary>
		/// Entries are visited from the end of the sorted order toward the start. Client entries
		/// set or reset bits in plat, server entries in arch, and All entries in both, at the bit
		/// position that OSVector.OSMapping gives for the version string. Client bits end up in the
		/// low 16 bits of the result and server bits in the high 16.
		/// </summary>
		internal static Int32 SortedManSecToSupportVector(SortedDictionary<ManufacturerEntry, bool> list) {
			Int32 arch = 0;
			Int32 plat = 0;

			Int32 dll_pos;

			foreach (KeyValuePair<ManufacturerEntry, bool> man in list.Reverse<KeyValuePair<ManufacturerEntry, bool>>()) {
				dll_pos = OSVector.OSMapping[man.Key.versionString];

				switch ((ProductType)man.Key.productType) {
					case ProductType.All:
						OSVector.SetResetFlags(man.Value, ref arch, dll_pos);
						OSVector.SetResetFlags(man.Value, ref plat, dll_pos);
						break;
					case ProductType.Client:
						OSVector.SetResetFlags(man.Value, ref plat, dll_pos);
						break;
					case ProductType.Server:
						OSVector.SetResetFlags(man.Value, ref arch, dll_pos);
						break;
				}
			}
			int nf_32 = plat & OSVector.OSVersionMask;
			int nf_64 = (arch & OSVector.OSVersionMask) << 16;
			return (nf_32 | nf_64);
		}

		public static void getManufacturerSectionsFromSupportVector(long vector, List<ManufacturerEntry> ManSec, List<ManufacturerEntry> ExManSec) {
			ManSec = ManSec ?? new List<ManufacturerEntry>();
			ExManSec = ExManSec ?? new List<ManufacturerEntry>();

			// A vector of -1, with all bits set, yields only one generic "NT" entry and one
			// generic "NTamd64" entry.
			if (vector == -1) {
				string manufacturerString = "INTEL";
				ManSec.Add(new ManufacturerEntry("NT", manufacturerString, false));
				ManSec.Add(new ManufacturerEntry("NTamd64", manufacturerString, false));
				return;
			}

			Int32 Vec32 = (Int32)(vector & 0xffffffff);
			Int32 Vec64 = (Int32)((vector >> 32) & 0xffffffff);

			constructManufacturerSections(Architecture.x86, Vec32, ManSec, ExManSec);
			constructManufacturerSections(Architecture.x64, Vec64, ManSec, ExManSec);
			ManSec.Sort();
			ExManSec.Sort();
		}

		/// <summary>
		/// Entries that the client and server halves both produce, matched by version and
		/// architecture, are retagged ProductType.All and added once. Intersect yields the
		/// instances from the client list. The remaining entries from either half are then added
		/// unless an equal entry is already in the output list.
		/// </summary>
		private static void constructManufacturerSections(Architecture arch, Int32 vector, List<ManufacturerEntry> ManSec, List<ManufacturerEntry> ExManSec) {
			Int32 wrkVector = vector & 0xffff;
			Int32 srvVector = (vector >> 16) & 0xffff;
			List<ManufacturerEntry> inclClient = new List<ManufacturerEntry>();
			List<ManufacturerEntry> exclClient = new List<ManufacturerEntry>();
			List<ManufacturerEntry> inclServer = new List<ManufacturerEntry>();
			List<ManufacturerEntry> exclServer = new List<ManufacturerEntry>();

			constructManufacturerSectionsByPlatform(arch, ProductType.Client, wrkVector, inclClient, exclClient);
			constructManufacturerSectionsByPlatform(arch, ProductType.Server, srvVector, inclServer, exclServer);

			foreach (ManufacturerEntry man in inclClient.Intersect(inclServer, new CompareManSec())) {
				man.productType = (int)ProductType.All;
				ManSec.Add(man);
			}
			foreach (ManufacturerEntry man in inclClient.Concat(inclServer).Except(ManSec, new CompareManSec())) {
				ManSec.Add(man);
			}

			foreach (ManufacturerEntry man in exclClient.Intersect(exclServer, new CompareManSec())) {
				man.productType = (int)ProductType.All;
				ExManSec.Add(man);
			}
			foreach (ManufacturerEntry man in exclClient.Concat(exclServer).Except(ExManSec, new CompareManSec())) {
				ExManSec.Add(man);
			}
		}

		/// <summary>
		/// Walks OSVector.OSFlag in its enumeration order and adds entries only where a flag's
		/// state changes. Example with flags A set, B unset, C unset, D set: at B, A is included;
		/// at D, C is excluded; after the loop, D is included because it is set and was the last
		/// flag. The names take the form arch + "." + key + ".1" for client or ".3" for server.
		/// </summary>
		private static void constructManufacturerSectionsByPlatform(Architecture arch, ProductType prod, Int32 vector, List<ManufacturerEntry> ManSec, List<ManufacturerEntry> ExManSec) {
			string baseMatch = string.Empty;
			string toMatch = string.Empty;
			string lastFlag = string.Empty;

			string mfsArch = (arch == Architecture.x64) ? "NTamd64" : "NT";
			string platExt = (prod == ProductType.Client) ? ".1" : ".3";
			string manufacturerString = "INTEL"; // Place holder manufacturer

			foreach (DictionaryEntry de in OSVector.OSFlag) {
				string strKey = de.Key as string;
				int intValue = (int)de.Value;

				if (checkFlag((uint)vector, (uint)intValue)) {
					baseMatch = strKey;
					if (!string.IsNullOrEmpty(lastFlag) && lastFlag == toMatch) {
						ExManSec.Add(new ManufacturerEntry(mfsArch + "." + toMatch + platExt, manufacturerString, false));
					}
				} else {
					toMatch = strKey;
					if (!string.IsNullOrEmpty(lastFlag) && lastFlag == baseMatch) {
						ManSec.Add(new ManufacturerEntry(mfsArch + "." + baseMatch + platExt, manufacturerString, false));
					}
				}
				lastFlag = strKey;
			}
			// Closes a set run that reaches the final flag, which no later unset flag could end.
			int flagValue = (int)OSVector.OSFlag[lastFlag];
			if (checkFlag((uint)vector, (uint)flagValue) && (lastFlag == baseMatch)) {
				ManSec.Add(new ManufacturerEntry(mfsArch + "." + baseMatch + platExt, manufacturerString, false));
			}
		}

		private class CompareManSec: IEqualityComparer<ManufacturerEntry> {
			/// <summary>
			/// Product type and manufacturer name are ignored, so client and server forms of one
			/// version and architecture compare equal.
			/// </summary>
			public bool Equals(ManufacturerEntry x, ManufacturerEntry y) {
				if (x.majorVer == y.majorVer && x.minorVer == y.minorVer && x.architecture == y.architecture) {
					return true;
				} else {
					return false;
				}
			}

			public int GetHashCode(ManufacturerEntry obj) {
				// Hashes only the combined version, which stays consistent with Equals because
				// equal entries share major and minor.
				return MajMin_To_Int(obj.majorVer, obj.minorVer).GetHashCode();
			}
		}

		/// <summary>
		/// Extracts one 16-bit field: the half for the architecture, then the client or server
		/// word. Any architecture other than x86 or x64 throws, and any product type other than
		/// Client or Server returns 0.
		/// </summary>
		public static short getOSVersion(long vector, Architecture architecture, ProductType productType) {
			if ((architecture != Architecture.x64) && (architecture != Architecture.x86)) {
				throw new ArgumentException();
			}

			int part = 0;
			switch (architecture) {
				case Architecture.x64:
					part = get64BitPart(vector);
					break;
				case Architecture.x86:
					part = get32BitPart(vector);
					break;
			}

			short val = 0;
			switch (productType) {
				case ProductType.Client:
					val = getWorkstationPart(part);
					break;
				case ProductType.Server:
					val = getServerPart(part);
					break;
			}

			return val;
		}

		private static int get32BitPart(long inVector) {
			return (int)((inVector) & 0xffffffff);
		}

		private static int get64BitPart(long inVector) {
			return (int)((inVector >> 32) & 0xffffffff);
		}

		private static short getWorkstationPart(int inVector) {
			return (short)(inVector & 0xffff);
		}

		private static short getServerPart(int inVector) {
			// The cast to short means a field with its top bit set comes back negative.
			return (short)((inVector >> 16) & 0xffff);
		}
	}
}
