namespace Intel.Tools.DeviceManager
{
	/// <summary>
	/// These four values fit in two bits, 0 through 3, with each naming a different way of passing
	/// buffers.
	/// </summary>
	public enum IoctlMethod : uint
	{
		/// <summary>
		/// The operating system provides a system buffer for data exchange.
		/// </summary>
		Buffered = 0,

		/// <summary>
		/// The operating system locks the buffer into memory and creates a memory descriptor list describing the buffer.
		/// </summary>
		InDirect = 1,

		/// <summary>
		/// The operating system locks the buffer into memory and creates a memory descriptor list describing the buffer.
		/// </summary>
		OutDirect = 2,

		/// <summary>
		/// The operating system does not provide any data buffers to the driver. That is, it ignores the input and output
		/// buffers, if any exist.
		/// </summary>
		Neither = 3
	}
}
