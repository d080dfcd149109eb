/*
 * Catalog open behaviours use low values, and options use high bits.
 */
namespace Intel.Tools.DeviceManager
{
	public enum CryptCatOpenFlags : uint
	{
		CreateNew					= 1,
		Always						= 2,
		Existing					= 4,
		ExcludePageHashes			= 0x00010000,
		IncludePageHashes			= 0x00020000,
		VerifySigHash				= 0x10000000,
		NoContentHCryptMsg			= 0x20000000,
		Sorted						= 0x40000000,
		/// <summary>
		/// Covers the upper 16 option bits.
		/// </summary>
		Mask			= 0xFFFF0000,
	}
}
