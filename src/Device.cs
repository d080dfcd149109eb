using System.Collections.Generic;
using System.Linq;

namespace Intel.Tools.DeviceManager
{
	/// <summary>
	/// A device as Windows reports it: its hardware IDs and compatible IDs.
	/// </summary>
	public class Device
	{
		private readonly List<HardwareID> ids = new List<HardwareID>();

		/// <summary>
		/// IDs that do not parse are left out.
		/// </summary>
		public Device(IEnumerable<string> hardwareIDs, IEnumerable<string> compatibleIDs)
		{
			foreach (string text in hardwareIDs.Concat(compatibleIDs))
			{
				HardwareID id;
				if (HardwareID.TryParse(text, out id))
				{
					ids.Add(id);
				}
			}
		}

		/// <summary>
		/// True when id matches one of the device's hardware or compatible IDs.
		/// </summary>
		public bool MatchesHardwareID(HardwareID id)
		{
			return ids.Any(id.Matches);
		}
	}
}
