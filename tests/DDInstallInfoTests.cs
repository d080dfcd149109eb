/*
 * Checks how DDInstallInfo splits a models line into description, install section, hardware ID and
 * compatible IDs, and how it matches the line against one device whose IDs run from the full
 * four-field PCI form down to bare class codes.
 */
using Intel;
using Xunit;

namespace Intel.Tools.DeviceManager.Tests
{
	public class DDInstallInfoTests
	{
		private static readonly DeviceList Devices = new[]
		{
			new Device(
				new[] { @"PCI\VEN_8086&DEV_100E&SUBSYS_001E8086&REV_02", @"PCI\VEN_8086&DEV_100E&SUBSYS_001E8086", @"PCI\VEN_8086&DEV_100E&CC_020000", @"PCI\VEN_8086&DEV_100E&CC_0200" },
				new[] { @"PCI\VEN_8086&DEV_100E&REV_02", @"PCI\VEN_8086&DEV_100E", @"PCI\VEN_8086&CC_020000", @"PCI\VEN_8086&CC_0200", @"PCI\VEN_8086", @"PCI\CC_020000", @"PCI\CC_0200" })
		}.ToDeviceList();

		[Fact]
		public void AModelsLineMatchesThroughItsHardwareID()
		{
			var line = new DDInstallInfo(new[] { "%E100E.DeviceDesc%", "E1000.ndi", @"PCI\VEN_8086&DEV_100E&SUBSYS_001E8086" }, Devices);

			Assert.True(line.Matches);
			Assert.Equal("%E100E.DeviceDesc%", line.DeviceDescription);
			Assert.Equal("E1000.ndi", line.InstallSection);
			Assert.Equal(@"PCI\VEN_8086&DEV_100E&SUBSYS_001E8086", line.HardwareID.ToString());
		}

		[Fact]
		public void AModelsLineMatchesThroughACompatibleID()
		{
			// PCI\VEN_80 has too few vendor digits for HardwareID to parse, so only the class-code
			// ID counts as compatible, and it equals one of the device's hardware IDs.
			var line = new DDInstallInfo(new[] { "Desc", "E1000.ndi", @"PCI\VEN_8086&DEV_10D3", @"PCI\VEN_80", @"PCI\VEN_8086&DEV_100E&CC_020000" }, Devices);

			Assert.True(line.Matches);
			Assert.Single(line.CompatibleIDs);
		}

		[Theory]
		[InlineData("02", true)]
		[InlineData("01", false)]
		public void AModelsLineNamingARevisionMatchesThatRevisionOnly(string revision, bool matches)
		{
			// The line names no subsystem, so Matches compares only vendor, device and revision,
			// and the device's IDs carry REV_02 and no other revision.
			var line = new DDInstallInfo(new[] { "Desc", "E1000.ndi", @"PCI\VEN_8086&DEV_100E&REV_" + revision }, Devices);

			Assert.Equal(matches, line.Matches);
		}

		[Fact]
		public void AModelsLineWithoutAMatchingIDDoesNotMatch()
		{
			// Neither DEV_10D3 nor SUBSYS_00008086 appears among the device's IDs.
			var line = new DDInstallInfo(new[] { "Desc", "E1000.ndi", @"PCI\VEN_8086&DEV_10D3", @"PCI\VEN_8086&DEV_100E&SUBSYS_00008086" }, Devices);

			Assert.False(line.Matches);
		}
	}
}
