using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// The stand-ins keep their state in the folder that STUB_DRIVER_STORE names, one per test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Intel.Tools.DeviceManager.Tests
{
	/// <summary>
	/// Gives each test a fresh folder with an empty stand-in driver store, and collects the log.
	/// </summary>
	public abstract class StoreTest : IDisposable
	{
		protected readonly string Folder = Path.Combine(Path.GetTempPath(), "devicemanager-test-" + Guid.NewGuid().ToString("N"));
		protected readonly List<string> LogLines = new List<string>();

		protected StoreTest()
		{
			Directory.CreateDirectory(Folder);
			Environment.SetEnvironmentVariable("STUB_DRIVER_STORE", StorePath());
			Log.Receiver = LogLines.Add;
		}

		protected string StorePath(params string[] parts)
		{
			return Path.Combine(Folder, "store", Path.Combine(parts));
		}

		protected string WriteInf(string name, string text)
		{
			string path = Path.Combine(Folder, name);
			File.WriteAllText(path, text);
			return path;
		}

		public void Dispose()
		{
			Log.Receiver = null;
			Directory.Delete(Folder, true);
		}
	}
}
