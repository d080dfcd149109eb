/*
 * Checks that _Path.Combine skips leading empty, blank and null parts and returns an empty string
 * for no parts, and checks _string.IsNullOrWhiteSpace.
 */
using System.IO;
using Xunit;

namespace Intel.Tools.DeviceManager.Tests
{
	public class PathTests
	{
		[Fact]
		public void CombineSkipsBlankPartsUntilTheFirstOther()
		{
			Assert.Equal(Path.Combine("drivers", "net", "e1000.inf"), Intel._Path.Combine("", "  ", null, "drivers", "net", "e1000.inf"));
			Assert.Equal(string.Empty, Intel._Path.Combine());
			Assert.True(Intel._string.IsNullOrWhiteSpace(" \t"));
		}
	}
}
