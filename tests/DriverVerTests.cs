/*
 * Checks how DriverVer parses a date and an optional version from a string array, how it prints
 * them, how it orders them, and that it rejects bad input.
 */
using System;
using Xunit;

namespace Intel.Tools.DeviceManager.Tests
{
	public class DriverVerTests
	{
		[Fact]
		public void ADriverVerIsParsedAndPrinted()
		{
			var driverVer = new DriverVer(new[] { " 07/18/2019 ", " 12.18.9.10" });

			Assert.Equal(new DateTime(2019, 7, 18), driverVer.Date);
			Assert.Equal(new Version(12, 18, 9, 10), driverVer.Version);
			Assert.Equal("07/18/2019,12.18.9.10", driverVer.ToString());
			// Printing pads the month and day to two digits, so 7/18 comes back as 07/18. A
			// missing version also drops the comma.
			Assert.Equal("07/18/2019", new DriverVer(new[] { "7/18/2019" }).ToString());
		}

		[Fact]
		public void TheDateDecidesAndTheVersionBreaksTies()
		{
			var older = new DriverVer(new[] { "01/01/2020", "9.0" });
			var newer = new DriverVer(new[] { "02/01/2020", "1.0" });
			var newerBuild = new DriverVer(new[] { "02/01/2020", "1.1" });

			Assert.True(older.CompareTo(newer) < 0);
			Assert.True(newerBuild.CompareTo(newer) > 0);
			Assert.Equal(newer, new DriverVer(new[] { "2/1/2020", "1.0" }));
		}

		[Theory]
		[InlineData("13/45/2020", "1.0")]
		[InlineData("01/02/2020", "1.x")]
		public void ABadDriverVerIsRejected(string date, string version)
		{
			var ex = Assert.Throws<DriverVerParseException>(() => new DriverVer(new[] { date, version }));
			Assert.Contains(date + "," + version, ex.Message);
			Assert.NotNull(ex.InnerException);
			// An empty array is rejected too, not only bad field text.
			Assert.Throws<DriverVerParseException>(() => new DriverVer(new string[0]));
		}
	}
}
