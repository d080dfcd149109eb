/*
 * Treats two manufacturer entries as equal when their section strings match, ignoring other
 * fields; the hash uses the same string so the two stay consistent.
 */
using System.Collections.Generic;

namespace Intel.Tools.DeviceManager
{
    public class ManufacturerSectionComparer
        : IEqualityComparer<ManufacturerEntry>
    {
        public bool Equals(ManufacturerEntry x, ManufacturerEntry y)
        {
            return x.sectionString.Equals(y.sectionString);
        }

        public int GetHashCode(ManufacturerEntry obj)
        {
            return obj.sectionString.GetHashCode();
        }
    }
}
