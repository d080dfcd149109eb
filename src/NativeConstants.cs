namespace Intel.Tools.DeviceManager {
	/// <summary>
	/// Values from the Windows headers that the interop helpers compare against.
	/// </summary>
	internal static class NativeConstants {
		internal const int ERROR_INVALID_DATA = 13;
		internal const int ERROR_INSUFFICIENT_BUFFER = 122;
		internal const int INF_STYLE_WIN4 = 2;
	}
}
