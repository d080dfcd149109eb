/*
 * Tests how OSSupport decides whether an OSInfo is supported, using an InfDevice's included and
 * excluded manufacturer sections. It also tests converting those sections to and from a 64-bit
 * support vector, and how ManufacturerEntry sorts and prints.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Intel.Tools.DeviceManager.Tests
{
	public class OSSupportTests
	{
		private static InfDevice Device(string[] included, string[] excluded)
		{
			var device = new InfDevice();
			device.ManufacturerSections.AddRange(included.Select(s => new ManufacturerEntry(s, "INTEL", true)));
			device.ExcludedManufacturerSections.AddRange(excluded.Select(s => new ManufacturerEntry(s, "INTEL", true)));
			return device;
		}

		[Fact]
		public void SupportIsDecidedPerArchitecture()
		{
			var x86Only = Device(new[] { "INTEL.NT.6.1" }, new string[0]);
			var x64Only = Device(new[] { "INTEL.NTamd64.6.2" }, new string[0]);
			var both = Device(new[] { "INTEL", "INTEL.NTamd64.6.1" }, new string[0]);

			Assert.True(OSSupport.isSupported(new OSInfo(6, 1, ProductType.Client, Architecture.x86), x86Only));
			Assert.False(OSSupport.isSupported(new OSInfo(6, 1, ProductType.Client, Architecture.x64), x86Only));
			Assert.True(OSSupport.isSupported(new OSInfo(10, 0, ProductType.Server, Architecture.x64), x64Only));
			Assert.False(OSSupport.isSupported(new OSInfo(6, 1, ProductType.Server, Architecture.x64), x64Only));
			// Architecture.both needs support on x86 and x64 alike, so x64Only fails here while
			// the device listing both passes.
			Assert.False(OSSupport.isSupported(new OSInfo(10, 0, ProductType.Client, Architecture.both), x64Only));
			Assert.True(OSSupport.isSupported(new OSInfo(6, 3, ProductType.Client, Architecture.both), both));
		}

		[Fact]
		public void ProductTypeMustMatchUnlessAll()
		{
			// The trailing 1 limits this section to the client product type.
			var clientOnly = Device(new[] { "INTEL.NTamd64.6.1.1" }, new string[0]);

			Assert.True(OSSupport.isSupported(new OSInfo(6, 1, ProductType.Client, Architecture.x64), clientOnly));
			Assert.False(OSSupport.isSupported(new OSInfo(6, 1, ProductType.Server, Architecture.x64), clientOnly));
		}

		[Fact]
		public void ANewerExcludedSectionWinsOverAnOlderIncludedOne()
		{
			// At 10.0 the newer excluded section applies and wins. At 6.3 only the included 6.1
			// section applies.
			var device = Device(new[] { "INTEL.NTamd64.6.1" }, new[] { "INTEL.NTamd64.10.0" });

			Assert.True(OSSupport.isSupported(new OSInfo(6, 3, ProductType.Client, Architecture.x64), device));
			Assert.False(OSSupport.isSupported(new OSInfo(10, 0, ProductType.Client, Architecture.x64), device));
		}

		/// <summary>
		/// The vector holds four 16-bit fields, lowest first: x86 client, x86 server, x64 client,
		/// x64 server. In the first row, 0x000B sits in the x86 client field and gives the
		/// client-typed NT.6.1.1 and NT.10.0.1, with NT.6.3.1 excluded.
		/// </summary>
		[Theory]
		[InlineData(0x000000000000000BL, new[] { "NT.6.1.1", "NT.10.0.1" }, new[] { "NT.6.3.1" })]
		[InlineData(0x000C000000000000L, new[] { "NTamd64.6.3.3" }, new string[0])]
		[InlineData(0x000F000300030003L, new[] { "NT.6.1", "NTamd64.6.1" }, new[] { "NT.6.3", "NTamd64.6.3.1" })]
		public void ASupportVectorTurnsIntoSectionsAndBack(long vector, string[] included, string[] excluded)
		{
			var device = new InfDevice();
			OSSupport.getManufacturerSectionsFromSupportVector(vector, device.ManufacturerSections, device.ExcludedManufacturerSections);

			Assert.Equal(included, device.ManufacturerSections.Select(s => s.sectionString));
			Assert.Equal(excluded, device.ExcludedManufacturerSections.Select(s => s.sectionString));
			Assert.Equal(vector, OSSupport.getSupportVectorFromInfDevice(device));
		}

		[Fact]
		public void GetOSVersionGivesTheClientOrServerPartOfAnArchitecture()
		{
			long vector = 0x000C0003000F0001L;

			Assert.Equal(0x0001, OSSupport.getOSVersion(vector, Architecture.x86, ProductType.Client));
			Assert.Equal(0x000F, OSSupport.getOSVersion(vector, Architecture.x86, ProductType.Server));
			Assert.Equal(0x0003, OSSupport.getOSVersion(vector, Architecture.x64, ProductType.Client));
			Assert.Equal(0x000C, OSSupport.getOSVersion(vector, Architecture.x64, ProductType.Server));
			// Architecture.both has no single field, so it is rejected.
			Assert.Throws<System.ArgumentException>(() => OSSupport.getOSVersion(vector, Architecture.both, ProductType.Client));
		}

		[Fact]
		public void AVersionOSVectorDoesNotKnowIsRejected()
		{
			var device = Device(new[] { "INTEL.NT.5.1" }, new string[0]);

			// Version 5.1 has no place in the vector, so the conversion throws
			// KeyNotFoundException.
			Assert.Throws<KeyNotFoundException>(() => OSSupport.getSupportVectorFromInfDevice(device));
		}

		[Fact]
		public void AnEntrySortsByVersionThenProductTypeAndKeepsItsDecoration()
		{
			// sectionString drops the manufacturer prefix. Setting productType to All empties that
			// part but keeps its dots, so 0x0 and the build stay in position.
			var entry = new ManufacturerEntry("INTEL.NTamd64.10.0.1.0x0.16299", "INTEL", true);
			var entries = new List<ManufacturerEntry> { entry, new ManufacturerEntry("NTamd64.10.0", "INTEL", false), new ManufacturerEntry("NT.6.1.3", "INTEL", false) };

			Assert.Equal("NTamd64.10.0.1.0x0.16299", entry.sectionString);
			entry.productType = (int)ProductType.All;
			Assert.Equal("NTamd64.10.0..0x0.16299", entry.sectionString);
			entry.productType = (int)ProductType.Client;

			// Sorting is by version first, then product type, which puts NTamd64.10.0 before the
			// client entry. ReverseOrder flips the comparison.
			entries.Sort();
			Assert.Equal(new[] { "NT.6.1.3", "NTamd64.10.0", "NTamd64.10.0.1.0x0.16299" }, entries.Select(s => s.sectionString));
			Assert.True(entries[0].ReverseOrder().CompareTo(entries[1].ReverseOrder()) > 0);
		}
	}
}
