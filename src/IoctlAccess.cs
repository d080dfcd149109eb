namespace Intel.Tools.DeviceManager
{
	/// <summary>
	/// Special and Any share the value 0, so converting 0 back to a name may give either one.
	/// </summary>
	public enum IoctlAccess : uint
	{
		/// <summary>
		/// Indicates that any access is allowed.
		/// </summary>
		Any = 0,

		/// <summary>
		/// Indicates a special access request.
		/// </summary>
		Special = 0, // Same As any

		/// <summary>
		/// Indicates a read access request.
		/// </summary>
		Read = 1,

		/// <summary>
		/// Indicates a write access request.
		/// </summary>
		Write = 2
	}
}
