/*
 * Contract for a hardware ID string split into parts, comparable, matchable and printable per
 * format.
 */
namespace Intel.Tools.DeviceManager
{
	public interface IHardwareID : System.IEquatable<IHardwareID>
	{
		// Properties
		string HardwareIDString { get; }
		bool   IsSimple         { get; }
		HardwareIDParseFormat Format { get; }

		string Enumerator       { get; }
		string VendorID         { get; }
		string DeviceID         { get; }
		/// <summary>
		/// Subsystem, revision and CcID are settable; the identifying parts above are read-only.
		/// </summary>
		string SubsystemID      { get; set; }
		string Revision         { get; set; }
		string CcID             { get; set; }

		// Methods
		bool Matches(HardwareID other);
		string ToString(HardwareIDParseFormat format);
	}
}
