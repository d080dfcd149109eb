/*
 * Runs DriverSectionSetup against a fresh per-test driver store. It stages an INF, runs a named
 * section, then unstages it, and checks the error codes for a missing file or section. The tests
 * assert on the store's files and the collected log lines.
 */
using System.IO;
using Xunit;

namespace Intel.Tools.DeviceManager.Tests
{
	public class DriverSectionSetupTests : StoreTest
	{
		private const string Inf = "[Version]\nSignature = \"$Windows NT$\"\n\n[DefaultInstall]\nAddReg = Settings\n\n[DefaultUninstall]\nDelReg = Settings\n";

		[Fact]
		public void AnInfSectionIsInstalledThenUninstalled()
		{
			var setup = new DriverSectionSetup(WriteInf("sample.inf", Inf));

			setup.Install("DefaultInstall");

			// The staged path is captured before Uninstall, because Uninstall sets
			// DriverStoreInfPath back to null.
			string stored = setup.Driver.DriverStoreInfPath;
			Assert.Equal(StorePath("FileRepository", "sample.inf"), stored);
			Assert.Equal(Inf, File.ReadAllText(stored));
			Assert.Equal(new[] { "DefaultInstall " + stored }, File.ReadAllLines(StorePath("installed-sections")));
			Assert.Contains("DIFxAPI Success (0x00000000): Driver package staged as " + stored, LogLines);

			setup.Uninstall("DefaultUninstall", false);

			Assert.Null(setup.Driver.DriverStoreInfPath);
			Assert.False(File.Exists(stored));
			// installed-sections gets one line per section run, so the uninstall line is at index
			// 1, after the install line.
			Assert.Equal("DefaultUninstall " + stored, File.ReadAllLines(StorePath("installed-sections"))[1]);
			Assert.False(setup.RebootRequired);
		}

		[Fact]
		public void AMissingInfRaisesFileNotFound()
		{
			var setup = new DriverSectionSetup(Path.Combine(Folder, "missing.inf"));

			var ex = Assert.Throws<DriverInstallationException>(() => setup.Install("DefaultInstall"));

			Assert.Equal(2, ex.ErrorCode);
			Assert.Null(setup.Driver.DriverStoreInfPath);
		}

		[Fact]
		public void AMissingSectionRaisesSectionNotFound()
		{
			var setup = new DriverSectionSetup(WriteInf("sample.inf", Inf));

			var ex = Assert.Throws<DriverInstallationException>(() => setup.Install("NoSuchSection"));

			Assert.Equal(unchecked((int)0xE0000101), ex.ErrorCode);
			// The section is checked before anything is written, so installed-sections is never
			// created.
			Assert.False(File.Exists(StorePath("installed-sections")));
		}

		[Fact]
		public void UninstallingAPackageNeverStagedPasses()
		{
			string inf = WriteInf("sample.inf", Inf);

			bool rebootRequired;
			// The static overload takes the INF's own path, so the recorded line names that path.
			// A package that was never staged only logs 0xE0000302, and the section still runs.
			DriverSectionSetup.Uninstall(inf, DriverPackageInstallFlags.None, "DefaultUninstall", false, out rebootRequired);

			Assert.False(rebootRequired);
			Assert.Equal(new[] { "DefaultUninstall " + inf }, File.ReadAllLines(StorePath("installed-sections")));
			Assert.Contains(LogLines, line => line.StartsWith("Driver package not found in the DIFx driver store (0xE0000302)"));
		}
	}
}
