using System.Collections.Generic;

namespace Intel.Tools.DeviceManager {
	/// <summary>
	/// A device of an INF, with the decorated models sections that list it and those that leave
	/// it out.
	/// </summary>
	public class InfDevice {
		public InfDevice() {
			ManufacturerSections = new List<ManufacturerEntry>();
			ExcludedManufacturerSections = new List<ManufacturerEntry>();
		}

		public List<ManufacturerEntry> ManufacturerSections { get; private set; }
		public List<ManufacturerEntry> ExcludedManufacturerSections { get; private set; }
	}
}
