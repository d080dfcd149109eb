/*
 * Represents an INF Strings section, built from an InfFile's devices or parsed from existing
 * lines. While parsing, an entry whose key is already a registered string token overwrites that
 * token's value in the parent file, and other keys leave the token table unchanged.
 */
namespace Intel.Tools.DeviceManager
{
    internal class Strings : Section
    {
        // Inserts a string entry for each device of the INF file
        public Strings(InfFile inInf)
            : base(inInf)
        {
            name = "Strings";

            entries.Add(new Entry("INTEL", "\"INTEL\""));

            foreach (InfDevice device in inInf.devices)
            {
                // Each device token maps to its friendly name wrapped in double quotes.
                entries.Add(new Entry(device.Token, "\"" + device.FriendlyName + "\""));
            }

        } // End Constructor


        public Strings(string[] lines, ref int index, string inName, InfFile parentInf)
            : base(lines, ref index, inName, parentInf)
        {
        }

        protected override bool onNewEntry(Entry entry)
        {
            if (infFile.stringTokens.ContainsKey(entry.key))
            {
                infFile.stringTokens[entry.key] = entry.value;
            }
            return true;
        }
    }
}
