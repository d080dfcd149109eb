/*
 * Covers how HardwareID parses text into a Format plus enumerator, subsystem, revision and
 * class-code parts, and renders the same text back. It also covers the case-insensitive Matches
 * and Equals, and how setting parts changes the form.
 */
using Xunit;

namespace Intel.Tools.DeviceManager.Tests
{
	public class HardwareIDTests
	{
		/// <summary>
		/// Each row gives the text, the Format it must parse as, and the expected parts, with null
		/// meaning the part is absent. Text with no backslash is read as PCI, while text starting
		/// with an asterisk has no enumerator.
		/// </summary>
		[Theory]
		[InlineData(@"PCI\VEN_8086&DEV_1234&SUBSYS_00018086&REV_02", HardwareIDParseFormat.PCI4Field, "PCI", "00018086", "02", null)]
		[InlineData(@"PCI\VEN_8086&DEV_1234&REV_02", HardwareIDParseFormat.PCI4Field, "PCI", null, "02", null)]
		[InlineData(@"PCI\VEN_8086&DEV_1234&SUBSYS_00018086", HardwareIDParseFormat.PCI3FieldSubsys, "PCI", "00018086", null, null)]
		[InlineData(@"PCI\VEN_8086&DEV_1234&CC_020000", HardwareIDParseFormat.PCI3FieldCC, "PCI", null, null, "020000")]
		[InlineData(@"PCI\VEN_8086&DEV_1234", HardwareIDParseFormat.PCI2Field, "PCI", null, null, null)]
		[InlineData(@"VEN_8086&DEV_1234&SUBSYS_00018086", HardwareIDParseFormat.PCINoDelimiter, "PCI", "00018086", null, null)]
		[InlineData(@"HDAUDIO\VEN_8086&DEV_2805", HardwareIDParseFormat.Generic, "HDAUDIO", null, null, null)]
		[InlineData(@"PCI\VEN_8086", HardwareIDParseFormat.Unformatted, "PCI", null, null, null)]
		[InlineData(@"USB\ROOT_HUB30", HardwareIDParseFormat.Unformatted, "USB", null, null, null)]
		[InlineData(@"*PNP0A03", HardwareIDParseFormat.UnformattedUnenumerated, null, null, null, null)]
		public void EachFormIsParsedIntoItsPartsAndRenderedBack(string text, HardwareIDParseFormat format, string enumerator, string subsystem, string revision, string cc)
		{
			var id = new HardwareID(text);

			Assert.Equal(format, id.Format);
			Assert.Equal(enumerator, id.Enumerator);
			Assert.Equal(subsystem, id.SubsystemID);
			Assert.Equal(revision, id.Revision);
			Assert.Equal(cc, id.CcID);
			Assert.Equal(text, id.HardwareIDString);
			Assert.Equal(text, id.ToString(format));
		}

		/// <summary>
		/// The rejected inputs are an empty string, a non-hex device digit (G), and a SUBSYS of
		/// only four digits. TryParse must also fail on each of them and leave its out value null.
		/// </summary>
		[Theory]
		[InlineData("")]
		[InlineData(@"PCI\VEN_8086&DEV_12G4")]
		[InlineData(@"VEN_8086&DEV_1234&SUBSYS_0001")]
		public void BlankOrMalformedPciIDIsRejected(string text)
		{
			var ex = Assert.Throws<HardwareIDParseException>(() => new HardwareID(text));
			Assert.Contains("'" + text + "'", ex.Message);
			HardwareID id;
			Assert.False(HardwareID.TryParse(text, out id));
			Assert.Null(id);
		}

		[Fact]
		public void SettingPartsChangesTheTextAndForm()
		{
			var id = new HardwareID(@"PCI\VEN_8086&DEV_1234");
			Assert.True(id.IsSimple);

			// Adding a subsystem and a revision moves the ID out of the simple two-field form into
			// PCI4Field. ToString with another format still renders only the fields that format
			// holds.
			id.SubsystemID = "00018086";
			id.Revision = "02";

			Assert.False(id.IsSimple);
			Assert.Equal(HardwareIDParseFormat.PCI4Field, id.Format);
			Assert.Equal(@"PCI\VEN_8086&DEV_1234&SUBSYS_00018086&REV_02", id.ToString());
			Assert.Equal(@"PCI\VEN_8086&DEV_1234", id.ToString(HardwareIDParseFormat.PCI2Field));
			Assert.Equal(@"VEN_8086&DEV_1234&SUBSYS_00018086&REV_02", id.ToString(HardwareIDParseFormat.PCINoDelimiter));
		}

		[Fact]
		public void AnIDMatchesItsMoreSpecificFormsOnly()
		{
			var general = new HardwareID(@"PCI\VEN_8086&DEV_1234");
			var specific = new HardwareID(@"pci\ven_8086&dev_1234&subsys_00018086&rev_02");

			Assert.True(general.Matches(specific));
			// Matching goes one way: every field of the receiver must appear in the argument, so
			// the more specific ID does not match the general one. Case is ignored throughout.
			Assert.False(specific.Matches(general));
			Assert.True(new HardwareID("VEN_8086&DEV_1234").Matches(specific));
			Assert.False(general.Matches(new HardwareID(@"PCI\VEN_8086&DEV_1235&SUBSYS_00018086")));
			Assert.False(new HardwareID(@"PCI\VEN_8086&DEV_1234&SUBSYS_00028086").Matches(specific));
			Assert.True(new HardwareID("*PNP0A03").Matches(new HardwareID("*pnp0a03")));
			Assert.False(new HardwareID(@"USB\ROOT_HUB30").Matches(new HardwareID(@"USB\ROOT_HUB20")));
		}

		[Fact]
		public void EqualityIgnoresCase()
		{
			IHardwareID id = new HardwareID(@"PCI\VEN_8086&DEV_1234&CC_0200");

			Assert.True(id.Equals(new HardwareID(@"pci\ven_8086&dev_1234&cc_0200")));
			Assert.False(id.Equals(new HardwareID(@"PCI\VEN_8086&DEV_1234")));
		}
	}
}
