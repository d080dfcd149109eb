/*
 * Describes one device entry of an INF file from its comma-split fields and decides whether any
 * device in a given list matches it. Field 0 is the description, field 1 the install section,
 * field 2 the hardware ID and any later fields are compatible IDs, each kept only if
 * HardwareID.TryParse accepts it. Matches starts true and stays true when the entry names no IDs
 * at all; once ID fields are present it is true only if some device matches the hardware ID or a
 * compatible ID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Intel.Tools.DeviceManager
{
	public class DDInstallInfo
	{
        public DDInstallInfo(string[] infFileFields, DeviceList deviceList)
        {
            HardwareID compatId;

            Matches = true;
            HardwareID = null;
            CompatibleIDs = new List<HardwareID>();

            // A null array is rejected, but an empty one is accepted and leaves description and
            // section null.
            if (infFileFields == null)
            {
                throw new ArgumentException();
            }
            else
            {
                if (infFileFields.Length > 0)
                {
                    DeviceDescription = infFileFields[0];
                }

                if (infFileFields.Length > 1)
                {
                    InstallSection = infFileFields[1];
                }

                // Any hardware ID field, even one that fails to parse, makes a match required, so
                // ["desc", "sect", "bad"] ends with Matches false.
                if (infFileFields.Length > 2)
                {
                    Matches = false;
                    if (HardwareID.TryParse(infFileFields[2], out compatId))
                    {
                        HardwareID = compatId;
                    }
                }

                if (infFileFields.Length > 3)
                {
                    Matches = false;
                    foreach (string field in infFileFields.Skip(3))
                    {
                        if (HardwareID.TryParse(field, out compatId))
                        {
                            CompatibleIDs.Add(compatId);
                        }
                    }
                }
            }

            // Errors raised while testing devices are swallowed, leaving Matches as set above, for
            // example false when deviceList is null and ID fields were given.
            try
            {
                // The hardware ID is tried first, and the compatible IDs are checked only when it
                // is absent or matches no device.
                if ((HardwareID != null) && deviceList.Any(device => device.MatchesHardwareID(HardwareID)))
                {
                    Matches = true;
                }
                else if ((CompatibleIDs.Count > 0) && CompatibleIDs.Any(compatID => deviceList.Any(device => device.MatchesHardwareID(compatID))))
                {
                    Matches = true;
                }
            }
            catch
            {
            }
        }
//Property declaration
        public string DeviceDescription { get; set; }
        public string InstallSection { get; set; }
        public HardwareID HardwareID { get; set; }
        public List<HardwareID> CompatibleIDs { get; set; }
        public bool Matches { get; set; }
	}
}
