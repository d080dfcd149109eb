using System.Text;

namespace Intel.Tools.DeviceManager
{
    /// <summary>
    ///  A driver package, given by the path of its INF file.
    /// </summary>
    public class Driver
    {
        /// <summary>
        ///  Class contructor.
        /// </summary>
        /// <param name="infFile">Inf file path</param>
        public Driver(string infFile)
        {
            InfFile = infFile;
        }

        /// <summary>
        ///  Inf file path.
        /// </summary>
        public string InfFile { get; private set; }

        /// <summary>
        ///  The path of the package's INF in the driver store; null when the package is not in the store.
        /// </summary>
        public string DriverStoreInfPath
        {
            get
            {
                // The first call learns the size, in characters with the terminating null, through
                // the in/out count; the second fills the path.
                int size = 0;
                if (Win32Interop.DriverPackageGetPath(InfFile, null, out size) != NativeConstants.ERROR_INSUFFICIENT_BUFFER)
                {
                    return null;
                }
                StringBuilder path = new StringBuilder(size);
                if (Win32Interop.DriverPackageGetPath(InfFile, path, out size) != Win32Error.ERROR_SUCCESS)
                {
                    return null;
                }
                return path.ToString();
            }
        }
    }
}
