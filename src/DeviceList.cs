using System.Collections.Generic;

namespace Intel.Tools.DeviceManager
{
	/// <summary>
	/// The devices an INF models line is matched against.
	/// </summary>
	public class DeviceList : List<Device>
	{
	}
}
