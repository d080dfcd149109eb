using System;
using System.Text.RegularExpressions;

namespace Intel.Tools.DeviceManager
{
	/// <summary>
	/// A parsed hardware ID. IDs made of VEN_ and DEV_ fields keep their parts, so their text
	/// follows the SubsystemID, Revision and CcID parts; any other ID, such as a PCI ID with no
	/// DEV_ field (PCI\VEN_vvvv, PCI\VEN_vvvv&amp;CC_cccc, PCI\CC_cccc), keeps its text as given.
	/// </summary>
	public class HardwareID : IHardwareID
	{
		private const string PciEnumerator = "PCI";

		/// <summary>
		/// VEN_vvvv&amp;DEV_dddd, then an optional &amp;SUBSYS_ssssssss, &amp;REV_rr or both, or
		/// &amp;CC_cccc or &amp;CC_cccccc; all hex digits.
		/// </summary>
		private static readonly Regex PciFields = new Regex(
			@"^VEN_(?<ven>[0-9A-F]{4})&DEV_(?<dev>[0-9A-F]{4})((&SUBSYS_(?<subsys>[0-9A-F]{8}))?(&REV_(?<rev>[0-9A-F]{2}))?|&CC_(?<cc>[0-9A-F]{4}([0-9A-F]{2})?))$",
			RegexOptions.IgnoreCase);
		/// <summary>
		/// VEN_vvvv with an optional &amp;CC_cccc or &amp;CC_cccccc: a PCI ID with no device, kept as text.
		/// </summary>
		private static readonly Regex PciVendorFields = new Regex(@"^VEN_[0-9A-F]{4}(&CC_[0-9A-F]{4}([0-9A-F]{2})?)?$", RegexOptions.IgnoreCase);
		private static readonly Regex GenericFields = new Regex(@"^VEN_(?<ven>[^&]+)&DEV_(?<dev>[^&]+)$", RegexOptions.IgnoreCase);

		/// <summary>
		/// The form as parsed; a PCI\ ID reports the PCI form that its parts give now.
		/// </summary>
		private HardwareIDParseFormat format;
		/// <summary>
		/// The text after the enumerator of an unformatted ID; null for an ID of fields.
		/// </summary>
		private string unformatted;

		/// <exception cref="HardwareIDParseException">The ID is blank or has a malformed PCI field.</exception>
		public HardwareID(string hardwareID)
		{
			if (string.IsNullOrWhiteSpace(hardwareID))
			{
				throw new HardwareIDParseException(hardwareID);
			}

			string id = hardwareID.Trim();
			int delimiter = id.IndexOf('\\');
			string fields = id.Substring(delimiter + 1);
			bool pci = fields.StartsWith("VEN_", StringComparison.OrdinalIgnoreCase);
			bool vendorFirst = pci && !PciVendorFields.IsMatch(fields);
			Match match = null;

			if (delimiter < 0)
			{
				// Fields without "PCI\" are PCI fields; anything else, such as *PNP0A03, is kept.
				format = vendorFirst ? HardwareIDParseFormat.PCINoDelimiter : HardwareIDParseFormat.UnformattedUnenumerated;
				Enumerator = pci ? PciEnumerator : null;
			}
			else
			{
				Enumerator = id.Substring(0, delimiter);
				if (string.Equals(Enumerator, PciEnumerator, StringComparison.OrdinalIgnoreCase))
				{
					format = vendorFirst ? HardwareIDParseFormat.PCI2Field : HardwareIDParseFormat.Unformatted;
				}
				else
				{
					match = GenericFields.Match(fields);
					format = match.Success ? HardwareIDParseFormat.Generic : HardwareIDParseFormat.Unformatted;
				}
			}

			if (format == HardwareIDParseFormat.PCINoDelimiter || format == HardwareIDParseFormat.PCI2Field)
			{
				match = PciFields.Match(fields);
				if (!match.Success)
				{
					throw new HardwareIDParseException(hardwareID);
				}
			}

			if (match != null && match.Success)
			{
				VendorID = match.Groups["ven"].Value;
				DeviceID = match.Groups["dev"].Value;
				SubsystemID = GroupValue(match, "subsys");
				Revision = GroupValue(match, "rev");
				CcID = GroupValue(match, "cc");
			}
			else
			{
				unformatted = fields;
			}
		}

		public static bool TryParse(string hardwareID, out HardwareID result)
		{
			try
			{
				result = new HardwareID(hardwareID);
				return true;
			}
			catch (HardwareIDParseException)
			{
				result = null;
				return false;
			}
		}

		// Properties
		public string HardwareIDString
		{
			get { return ToString(Format); }
		}

		/// <summary>
		/// True when the ID has no subsystem, revision or class-code part.
		/// </summary>
		public bool IsSimple
		{
			get { return SubsystemID == null && Revision == null && CcID == null; }
		}

		public HardwareIDParseFormat Format
		{
			get
			{
				if (format > HardwareIDParseFormat.PCI2Field)
				{
					return format;
				}
				if (Revision != null)
				{
					return HardwareIDParseFormat.PCI4Field;
				}
				if (SubsystemID != null)
				{
					return HardwareIDParseFormat.PCI3FieldSubsys;
				}
				return CcID != null ? HardwareIDParseFormat.PCI3FieldCC : HardwareIDParseFormat.PCI2Field;
			}
		}

		public string Enumerator { get; private set; }
		public string VendorID { get; private set; }
		public string DeviceID { get; private set; }
		public string SubsystemID { get; set; }
		public string Revision { get; set; }
		public string CcID { get; set; }

		// Methods
		/// <summary>
		/// True when other is this ID or a more specific form of it: the same enumerator, vendor and
		/// device, and every part this ID has is equal in other. An unformatted ID matches only the
		/// same text.
		/// </summary>
		public bool Matches(HardwareID other)
		{
			if (other == null)
			{
				return false;
			}
			if (VendorID == null || other.VendorID == null)
			{
				return Equals(other);
			}
			return Same(Enumerator, other.Enumerator) && Same(VendorID, other.VendorID) && Same(DeviceID, other.DeviceID)
				&& (SubsystemID == null || Same(SubsystemID, other.SubsystemID))
				&& (Revision == null || Same(Revision, other.Revision))
				&& (CcID == null || Same(CcID, other.CcID));
		}

		public bool Equals(IHardwareID other)
		{
			return other != null && Same(HardwareIDString, other.HardwareIDString);
		}

		/// <summary>
		/// Renders the ID in the given form from its parts; a PCI form shows only the parts it names
		/// that the ID has.
		/// </summary>
		public string ToString(HardwareIDParseFormat format)
		{
			switch (format)
			{
				case HardwareIDParseFormat.PCI4Field:
					return PciEnumerator + "\\" + Fields(SubsystemID, Revision, null);
				case HardwareIDParseFormat.PCI3FieldSubsys:
					return PciEnumerator + "\\" + Fields(SubsystemID, null, null);
				case HardwareIDParseFormat.PCI3FieldCC:
					return PciEnumerator + "\\" + Fields(null, null, CcID);
				case HardwareIDParseFormat.PCI2Field:
					return PciEnumerator + "\\" + Fields(null, null, null);
				case HardwareIDParseFormat.PCINoDelimiter:
					return Fields(SubsystemID, Revision, CcID);
				case HardwareIDParseFormat.UnformattedUnenumerated:
					return unformatted ?? Fields(SubsystemID, Revision, CcID);
				default:
					return Enumerator + "\\" + (unformatted ?? Fields(SubsystemID, Revision, CcID));
			}
		}

		public override string ToString()
		{
			return HardwareIDString;
		}

		private string Fields(string subsystemID, string revision, string ccID)
		{
			string fields = "VEN_" + VendorID + "&DEV_" + DeviceID;
			if (subsystemID != null)
			{
				fields += "&SUBSYS_" + subsystemID;
			}
			if (revision != null)
			{
				fields += "&REV_" + revision;
			}
			if (ccID != null)
			{
				fields += "&CC_" + ccID;
			}
			return fields;
		}

		private static string GroupValue(Match match, string name)
		{
			Group group = match.Groups[name];
			return group.Success ? group.Value : null;
		}

		private static bool Same(string a, string b)
		{
			return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}
	}
}
