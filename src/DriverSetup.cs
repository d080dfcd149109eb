using System;

namespace Intel.Tools.DeviceManager
{
    /// <summary>
    ///  Base class of the setup classes that install and uninstall a <see cref="Driver"/>.
    /// </summary>
    public abstract class DriverSetup
    {
        /// <summary>
        ///  Class contructor.
        /// </summary>
        /// <param name="driver"><see cref="Driver"/></param>
        protected DriverSetup(Driver driver)
        {
            Driver = driver;
        }

        /// <summary>
        ///  Class contructor.
        /// </summary>
        /// <param name="infFile">Inf file path</param>
        protected DriverSetup(string infFile)
            : this(new Driver(infFile))
        {
        }

        public Driver Driver { get; private set; }

        /// <summary>
        ///  True when the computer must be rebooted to complete the last install or uninstall.
        /// </summary>
        public bool RebootRequired { get; protected set; }

        public abstract void Install();

        /// <summary>
        ///  Removes the driver package from the driver store. A package that is not in the store
        ///  is no error.
        /// </summary>
        public virtual void Uninstall()
        {
            int ret;
            bool rebootRequired;
            using (new DifxAPIRelay())
            {
                ret = Win32Interop.DriverPackageUninstall(Driver.InfFile, (int)DriverPackageInstallFlags.None, IntPtr.Zero, out rebootRequired);
            }
            RebootRequired = rebootRequired;
            Log.WriteLine("DriverPackageUninstall return code: {0}", Win32Error.GetFormattedMessage(ret));
            if (ret != Win32Error.ERROR_SUCCESS && ret != Win32Error.ERROR_DRIVER_PACKAGE_NOT_IN_STORE)
            {
                throw new DriverInstallationException(ret, "An error occurred when calling DriverPackageUninstall.");
            }
        }
    }
}
