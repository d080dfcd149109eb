/*
 * Numeric codes choosing whether opening a file creates, opens or truncates it.
 */
namespace Intel.Tools.DeviceManager
{
	public enum CreationDisposition : uint
	{
		CreateAlways		= 0x00000002,
		New					= 0x00000001,
		OpenAlways			= 0x00000004,
		OpenExisting		= 0x00000003,
		TruncateExisting	= 0x00000005
	}
}
