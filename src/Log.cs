namespace Intel.Tools.DeviceManager
{
	/// <summary>
	/// The library's log. Each line goes to Receiver, which a program sets to show the log; with no
	/// receiver set the lines are dropped.
	/// </summary>
	public static class Log
	{
		public static ReceiveMessageDelegate Receiver { get; set; }

		public static void WriteLine(string logOutput)
		{
			ReceiveMessageDelegate receiver = Receiver;
			if (receiver != null)
			{
				receiver(logOutput);
			}
		}

		public static void WriteLine(string format, params object[] args)
		{
			WriteLine(string.Format(format, args));
		}
	}
}
