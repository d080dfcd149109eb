/*
 * Tests NetworkConfigurationSetup on INFs built from one template. It checks which component ID is
 * installed under the class GUID, the copy made into the store's inf folder, and the error codes.
 * Install failures arrive as a plain Exception whose InnerException is the
 * DriverInstallationException carrying the code.
 */
using System;
using System.IO;
using Xunit;

namespace Intel.Tools.DeviceManager.Tests
{
	public class NetworkConfigurationSetupTests : StoreTest
	{
		private const string NetServiceGuid = "{4D36E974-E325-11CE-BFC1-08002BE10318}";

		/// <summary>
		/// Fills in the manufacturer decorations and the models sections. The Filter.Desc string
		/// holds a semicolon, a comma and doubled quotes inside its quotes.
		/// </summary>
		private static string NetworkInf(string decorations, string models)
		{
			return "[Version]\nSignature = \"$Windows NT$\"\nClass = NetService\nClassGUID = " + NetServiceGuid.ToLowerInvariant()
				+ "\nProvider = %Contoso%\n\n[Manufacturer]\n%Contoso% = Contoso" + decorations + "\n\n" + models
				+ "\n[Strings]\nContoso = \"Contoso\"\nFilter.Desc = \"Contoso; Filter, \"\"LWF\"\"\"\n";
		}

		/// <summary>
		/// The same CO_FILTER ID is listed under three architectures, once with a trailing comment
		/// and once quoted, yet the components file holds it only once.
		/// </summary>
		private static readonly string FilterInf = NetworkInf(", NTx86, NTamd64, NTarm64",
			"[Contoso.NTx86]\n%Filter.Desc% = Filter.ndi, CO_FILTER ; x86\n\n[Contoso.NTamd64]\n%Filter.Desc% = Filter.ndi, CO_FILTER\n\n"
			+ "[Contoso.NTarm64]\n%Filter.Desc% = Filter.ndi, \"CO_FILTER\"\n");

		[Fact]
		public void TheInfsComponentIsInstalledUnderItsClass()
		{
			var setup = new NetworkConfigurationSetup(WriteInf("filter.inf", FilterInf));

			setup.Install();

			Assert.Equal(new[] { "CO_FILTER" }, File.ReadAllLines(StorePath("components", NetServiceGuid)));
			Assert.Equal(FilterInf, File.ReadAllText(StorePath("inf", "oem0.inf")));
			Assert.Contains("Installed network component CO_FILTER", LogLines);
			Assert.False(setup.RebootRequired);
		}

		[Fact]
		public void AComponentThatCannotBeFoundRaisesItsHResult()
		{
			// Only an NTia64 model is offered, so no component can be found and nothing is written
			// under the class GUID.
			string inf = WriteInf("itanium.inf", NetworkInf(", NTia64", "[Contoso.NTia64]\n%Filter.Desc% = Filter.ndi, CO_ITANIUM\n"));

			var ex = Assert.Throws<Exception>(() => new NetworkConfigurationSetup(inf).Install());

			var inner = Assert.IsType<DriverInstallationException>(ex.InnerException);
			Assert.Equal(unchecked((int)0x80070002), inner.ErrorCode);
			Assert.False(File.Exists(StorePath("components", NetServiceGuid)));
		}

		[Fact]
		public void InstallWhileAnotherClientHoldsTheWriteLockFails()
		{
			string inf = WriteInf("filter.inf", FilterInf);
			object other;
			string holder;
			// A separate INetCfg object takes the write lock first, so Install meets a lock that
			// is already held. The finally block releases it even when an assert fails.
			Assert.Equal(0, Win32Interop.CoCreateInstance(ref COMGuids.CLSID_CNetCfg, null, 1u, ref COMGuids.IID_INetCfg, out other));
			((INetCfgLock)other).AcquireWriteLock(15000, "Other client", out holder);
			try
			{
				var ex = Assert.Throws<Exception>(() => new NetworkConfigurationSetup(inf).Install());

				Assert.Equal(unchecked((int)0x8004A024), Assert.IsType<DriverInstallationException>(ex.InnerException).ErrorCode);
				Assert.False(File.Exists(StorePath("components", NetServiceGuid)));
			}
			finally
			{
				((INetCfgLock)other).ReleaseWriteLock();
			}
		}

		[Fact]
		public void AMissingInfRaisesFileNotFound()
		{
			var ex = Assert.Throws<Exception>(() => new NetworkConfigurationSetup(Path.Combine(Folder, "missing.inf")).Install());

			Assert.Equal(2, Assert.IsType<DriverInstallationException>(ex.InnerException).ErrorCode);
		}

		[Fact]
		public void TheStaticInstallFillsRebootRequired()
		{
			string inf = WriteInf("filter.inf", FilterInf);
			bool rebootRequired;

			NetworkConfigurationSetup.Install(inf, out rebootRequired);
			Assert.False(rebootRequired);

			// A second install of the same INF reports a reboot and copies the INF under the next
			// number, oem1 after oem0.
			NetworkConfigurationSetup.Install(inf, out rebootRequired);
			Assert.True(rebootRequired);
			Assert.True(File.Exists(StorePath("inf", "oem1.inf")));
		}

		[Fact]
		public void UninstallOfAPackageNotInTheDriverStorePasses()
		{
			var setup = new NetworkConfigurationSetup(WriteInf("filter.inf", FilterInf));

			setup.Uninstall();

			Assert.False(setup.RebootRequired);
			Assert.Contains(LogLines, line => line.StartsWith("DIFxAPI Warning (0xE0000302)"));
		}
	}
}
