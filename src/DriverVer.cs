/*
 * Parses an INF DriverVer value, a date plus an optional four-part version, into comparable and
 * equatable form. The constructor strips all whitespace from each field before parsing, wraps any
 * parse failure in DriverVerParseException with the joined fields, and records the version text
 * for ToString. Ordering and equality both use date first and then version.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Intel.Tools.DeviceManager
{
	public class DriverVer : IComparable<DriverVer>, IEquatable<DriverVer>
	{
        /// <summary>
        /// Holds the version exactly as given after whitespace removal; it stays null when no
        /// version field was supplied, which is what ToString checks.
        /// </summary>
        private string VersionString;

        public DriverVer(string[] driverVerFields)
        {
            if (driverVerFields == null || driverVerFields.Length < 1)
            {
                throw new DriverVerParseException();
            }

            try
            {
                // Whitespace is removed inside the text too, so " 1/ 2/2020" becomes "1/2/2020",
                // which the invariant culture reads as January 2, 2020.
                Date = DateTime.Parse(Regex.Replace(driverVerFields[0], @"\s", string.Empty), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw new DriverVerParseException(string.Join(",", driverVerFields), ex);
            }

            // Fields after the second are ignored.
            if (driverVerFields.Length > 1)
            {
                try
                {
                    string ver = Regex.Replace(driverVerFields[1], @"\s", string.Empty);
                    Version = new Version(ver);
                    VersionString = ver;
                }
                catch (Exception ex)
                {
                    throw new DriverVerParseException(string.Join(",", driverVerFields), ex);
                }
            }
            else
            {
                Version = new Version(0, 0, 0, 0);
            }
        }

// Property declaration
        public DateTime Date { get; private set; }
        public Version Version { get; private set; }

    #region Comparison
        /// <summary>
        /// Dates decide first; with equal dates, 1.0 against 2.0 gives a negative result from the
        /// version comparison.
        /// </summary>
        public int CompareTo(DriverVer other)
        {
            int result = Date.CompareTo(other.Date);
            if (result != 0)
            {
                return result;
            }
            return Version.CompareTo(other.Version);
        }
    #endregion
    
    #region Identity
        public bool Equals(DriverVer other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return (Date.Equals(other.Date) && Version.Equals(other.Version));
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as DriverVer);
        }

        /// <summary>
        /// XOR of the two parts keeps the hash consistent with Equals, which compares the same two
        /// values.
        /// </summary>
        public override int GetHashCode()
        {
            int dateHash = Date.GetHashCode() ;
            int versionHash = Version.GetHashCode();
            return dateHash ^ versionHash;
        }
    #endregion

        /// <summary>
        /// Always prints the date as two-digit month and day, so fields "1/2/2020" and " 10.1.2 "
        /// give "01/02/2020,10.1.2".
        /// </summary>
        public override string ToString()
        {
            string driverver = Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            if (!String.IsNullOrWhiteSpace(VersionString))
            {
                driverver += "," + VersionString;
            }
            return driverver;
        }
	}
}
