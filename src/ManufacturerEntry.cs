using System;

namespace Intel.Tools.DeviceManager {
	/// <summary>
	/// One TargetOSVersion decoration of a models section:
	/// NT[Architecture][.[Major][.[Minor][.[ProductType][.[SuiteMask][.[Build]]]]]].
	/// Entries sort by version, then product type (All first), then section text.
	/// </summary>
	public class ManufacturerEntry : IComparable<ManufacturerEntry> {
		/// <summary>
		/// "NT", "NTamd64", ...; the manufacturer name itself for an undecorated section.
		/// </summary>
		public readonly string architecture;
		public readonly string manufacturerName;
		public readonly int majorVer;
		public readonly int minorVer;
		/// <summary>
		/// 0 (All) when the decoration has none; 1 client, 2 domain controller, 3 server.
		/// </summary>
		public int productType;
		/// <summary>
		/// "major.minor", or "" when the decoration has no version.
		/// </summary>
		public readonly string versionString;

		/// <summary>
		/// The suite mask and build parts, with their leading dots, as written.
		/// </summary>
		private readonly string suffix;
		private bool reversed;

		/// <summary>
		/// With isModelsSectionName false, section is a bare decoration ("NT", "NTamd64.10.0",
		/// "NT.6.1.1"); with true it is a whole models-section name that begins with the
		/// manufacturer ("INTEL.NTamd64.6.1", or just "INTEL" when undecorated).
		/// </summary>
		public ManufacturerEntry(string section, string manufacturerName, bool isModelsSectionName) {
			this.manufacturerName = manufacturerName;
			if (isModelsSectionName && section.Length > manufacturerName.Length) {
				section = section.Substring(manufacturerName.Length + 1);
			}

			string[] parts = section.Split('.');
			architecture = parts[0];
			majorVer = Part(parts, 1);
			minorVer = Part(parts, 2);
			productType = Part(parts, 3);
			versionString = (parts.Length > 1 && parts[1].Length > 0) ? majorVer + "." + minorVer : string.Empty;
			suffix = (parts.Length > 4) ? "." + string.Join(".", parts, 4, parts.Length - 4) : string.Empty;
		}

		/// <summary>
		/// The decoration as it stands now: with productType set to All, "NT.6.1.1" reads "NT.6.1".
		/// </summary>
		public string sectionString {
			get {
				string section = architecture;
				if (versionString.Length > 0) {
					section += "." + versionString;
				}
				if (productType != (int)ProductType.All || suffix.Length > 0) {
					section += "." + (productType != (int)ProductType.All ? productType.ToString() : string.Empty);
				}
				return section + suffix;
			}
		}

		/// <summary>
		/// A copy of this entry that sorts the other way round.
		/// </summary>
		public ManufacturerEntry ReverseOrder() {
			ManufacturerEntry entry = (ManufacturerEntry)MemberwiseClone();
			entry.reversed = !reversed;
			return entry;
		}

		public int CompareTo(ManufacturerEntry other) {
			int result = OSSupport.MajMin_To_Int(majorVer, minorVer).CompareTo(OSSupport.MajMin_To_Int(other.majorVer, other.minorVer));
			if (result == 0) {
				result = productType.CompareTo(other.productType);
			}
			if (result == 0) {
				result = string.CompareOrdinal(sectionString, other.sectionString);
			}
			return reversed ? -result : result;
		}

		private static int Part(string[] parts, int index) {
			return (parts.Length > index && parts[index].Length > 0) ? int.Parse(parts[index]) : 0;
		}
	}
}
