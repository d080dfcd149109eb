using System;
using System.Runtime.InteropServices;

namespace Intel.Tools.DeviceManager
{
    /// <summary>
    ///  <see cref="DriverSetup"/> class for driver installation using INF section.
    /// </summary>
    public class DriverSectionSetup : DriverSetup
    {
        /// <summary>
        ///  Class contructor.
        /// </summary>
        /// <param name="driver"><see cref="Driver"/></param>
        public DriverSectionSetup(Driver driver) : base(driver)
        {
            InstallFlags = DriverPackageInstallFlags.None;
        }

        /// <summary>
        ///  Class contructor.
        /// </summary>
        /// <param name="infFile">A string</param>
        public DriverSectionSetup(string infFile)
            : base(infFile)
        {
            InstallFlags = DriverPackageInstallFlags.None;
        }

        /// <summary>
        ///  Class contructor.
        /// </summary>
        /// <param name="driver"><see cref="Driver"/></param>
        /// <param name="flags"><see cref="DriverPackageInstallFlags"/></param>
        public DriverSectionSetup(Driver driver, DriverPackageInstallFlags flags)
            : base(driver)
        {
            InstallFlags = flags;
        }

        /// <summary>
        ///  Class contructor.
        /// </summary>
        /// <param name="infFile">A string</param>
        /// <param name="flags"><see cref="DriverPackageInstallFlags"/></param>
        public DriverSectionSetup(string infFile, DriverPackageInstallFlags flags)
            : base(infFile)
        {
            InstallFlags = flags;
        }

        /// <summary>
        ///  Get/Set DriverPackageInstall Flags. 
        /// </summary>
        public DriverPackageInstallFlags InstallFlags { get; set; }

        #region Setup

        /// <summary>
        ///  May only be called with the "Install" method 
        ///  that includes the Inf Section Name as parameter. 
        /// </summary>
        [Obsolete("Use the Install(string) instead.", true)]
        public override void Install()
        {
            // The Obsolete attribute marks this as a compile error, so this throw is reached only
            // through a base DriverSetup reference. Callers must pass a section name.
            throw new NotImplementedException("Use the Install(string) instead.");
        }

        /// <summary>
        ///  May only be called with the "Uninstall" method 
        ///  that includes the Inf Section Name as parameter. 
        /// </summary>
        [Obsolete("Use the Uninstall(string) instead.", true)]
        public override void Uninstall()
        {
            throw new NotImplementedException("Use the Uninstall(string) instead.");
        }


        /// <summary>
        ///  Install driver for the specified Inf Section.
        /// </summary>
        /// <param name="sectionName">Inf section name</param>
        public void Install(string sectionName)
        {
            // Uses the instance's InstallFlags, which the constructors set to None unless flags
            // are given.
            Install(Driver.InfFile, InstallFlags, sectionName);
        }

        /// <summary>
        ///  Uninstall driver for the specified Inf Section.
        ///  This overloaded method for performing INF section-based 
        ///  uninstallation retains any Uninstall call to DriverPackageUninstall 
        ///  as the "infSectionName" (Inf section name) input to DIFxAPI is NULL.
        /// </summary>
        /// <param name="sectionName">Inf section name</param>
        /// <param name="uninstallingInTheContextOfAnUpgrade">Specify true if the device is being upgraded</param>
        public void Uninstall(string sectionName, bool uninstallingInTheContextOfAnUpgrade)
        {
            bool rebootRequired;
            // The static overload reports the reboot need through an out value. It is copied into
            // RebootRequired so instance callers can read it afterward.
            Uninstall(Driver.InfFile, InstallFlags, sectionName,
                 uninstallingInTheContextOfAnUpgrade, out rebootRequired);

            RebootRequired = rebootRequired;
        }

        /// <summary>
        ///  Install driver for the specified Inf Section.
        /// </summary>
        /// <param name="infFile">Inf file path</param>
        /// <param name="flags"><see cref="DriverPackageInstallFlags"/></param>
        /// <param name="sectionName">Inf section name</param>
        public static void Install(string infFile,
            DriverPackageInstallFlags flags, string sectionName)
        {
            // DIFx API
            int ret = 0;
            // The relay scope covers only the native call. The return code is logged and checked
            // after disposal, so a throw never happens inside the relay.
            using (new DifxAPIRelay())
            {
                ret = DriverPackagePreinstall(infFile, flags);
            }
            CheckReturnCode_DriverPackagePreinstall(ret);

            // The driver store path is read after the preinstall, because the store copy exists
            // only once the package has been staged. When it is null, the INF section is not run
            // at all.
            string path = new Driver(infFile).DriverStoreInfPath;
            if (path != null)
            {
                // If the driver installed with legacy mode then install the Inf Section after preInstall.
                Win32Interop.InstallHinfSection(path, sectionName, InstallHinfSectionMode.Default);
                // The last Win32 error must be read right after InstallHinfSection, before any
                // other call (including logging) can overwrite it.
                CheckReturnCode_InstallHinfSection(Marshal.GetLastWin32Error());
            }
        }

        /// <summary>
        ///  Uninstall driver for the specified Inf Section.
        ///  This overloaded method for performing INF section-based 
        ///  uninstallation retains any Uninstall call to DriverPackageUninstall 
        ///  as the "infSectionName" (Inf section name) input to DIFxAPI is NULL.
        /// </summary>
        /// <param name="infFile">Inf file</param>
        /// <param name="flags"><see cref="DriverPackageInstallFlags"/></param>
        /// <param name="sectionName">Inf section</param>
        /// <param name="uninstallingInTheContextOfAnUpgrade">Specify true if the device is being upgraded</param>
        /// <param name="needsReboot">Returns true if need reboot</param>
        public static void Uninstall(string infFile, DriverPackageInstallFlags flags, string sectionName,
            bool uninstallingInTheContextOfAnUpgrade, out bool needsReboot)
        {
            // Run the Inf section first.
            string innerInfPath = new Driver(infFile).DriverStoreInfPath;
            // The section runs before DriverPackageUninstall, which is the order this method's
            // comment requires. If the package is not in the store, the caller's INF path is used
            // instead. The section is skipped only when both paths are null.
            if (innerInfPath != null || infFile != null)
            {
                Win32Interop.InstallHinfSection
                    (innerInfPath != null ? innerInfPath : infFile, sectionName, InstallHinfSectionMode.Default);
                CheckReturnCode_InstallHinfSection(Marshal.GetLastWin32Error());
            }
            // DIFx API
            int ret = 0;
            using (new DifxAPIRelay())
            {
                // needsReboot is assigned only here by the native call, so it holds the value
                // reported by DriverPackageUninstall.
                ret = DriverPackageUninstall(infFile, flags, out needsReboot);
            }
            CheckReturnCode_DriverPackageUninstall(ret);
        }

        protected static int DriverPackagePreinstall(string infFilePath,
            DriverPackageInstallFlags flags)
        {
            Log.WriteLine("      Running function: DriverPackagePreinstall");
            Log.WriteLine("         inf file path: " + infFilePath);
            Log.WriteLine("                 flags: " + flags);
            // The flags enum is passed to the native API as its raw integer value.
            int ret = Win32Interop.DriverPackagePreinstall(infFilePath, (int)flags);
            Log.WriteLine("     Function complete: DriverPackagePreinstall");
            return ret;
        }

        protected static int DriverPackageUninstall(string infFilePath,
            DriverPackageInstallFlags flags, out bool rebootRequired)
        {
            Log.WriteLine("      Running function: DriverPackageUninstall");
            Log.WriteLine("         inf file path: " + infFilePath);
            Log.WriteLine("                 flags: " + flags);
            int ret = Win32Interop.DriverPackageUninstall
                (infFilePath, (int)flags, IntPtr.Zero, out rebootRequired);
            Log.WriteLine("     Function complete: DriverPackageUninstall");
            Log.WriteLine("       reboot required: " + (rebootRequired ? "yes" : "no"));
            return ret;
        }
        #endregion // Setup
        #region Check ReturnCode

        protected static void CheckReturnCode_DriverPackagePreinstall(int returnCode)
        {
            Log.WriteLine("DriverPackagePreinstall return code: {0}", Win32Error.GetFormattedMessage(returnCode));

            // The return code is logged before the switch, so ignored codes and fatal codes both
            // appear in the log.
            switch (returnCode)
            {
                // ***** Device not found is not an issue *****
                case -536870389:
                case -536870143:
                    {
                        Log.WriteLine("Device not found (0x{0:X8}) is not a fatal error...ignoring.", returnCode);
                        break;
                    }
                // A forced restart, success and no more items all pass silently. Any code not
                // listed in this switch throws.
                case -536870140:				// ERROR_RESTART_REQUIRED_FORCED
                case (int)Win32Error.ERROR_SUCCESS:
                case (int)Win32Error.ERROR_NO_MORE_ITEMS:
                    {
                        break;
                    }
                // ************* Actual error case *********
                default:
                    {
                        throw new DriverInstallationException(returnCode,
                            "An error occurred when calling DriverPackagePreinstall.");
                    }
            }
        }

        protected static void CheckReturnCode_DriverPackageUninstall(int returnCode)
        {
            Log.WriteLine("DriverPackageUninstall return code: {0}", Win32Error.GetFormattedMessage(returnCode));

            switch (returnCode)
            {
                // A package missing from the store is only logged. Uninstalling something already
                // removed therefore does not fail.
                case -536870142:
                    {
                        Log.WriteLine("Driver package not found in the DIFx driver store (0x{0:X8}). Not a fatal error, ignore it.", returnCode);
                        break;
                    }
                // Any code other than success or the not-found code above throws
                // DriverInstallationException with that code.
                case (int)Win32Error.ERROR_SUCCESS:
                    {
                        break;
                    }
                // ************* Actual error case *********
                default:
                    {
                        throw new DriverInstallationException(returnCode,
                            "An error occurred when calling DriverPackageUninstall.");
                    }
            }
        }

        protected static void CheckReturnCode_InstallHinfSection(int returnCode)
        {
            Log.WriteLine("InstallHinfSection return code: {0}", Win32Error.GetFormattedMessage(returnCode));

            switch (returnCode)
            {
                case (int)Win32Error.ERROR_SUCCESS:
                    {
                        break;
                    }
                // These two codes are logged and ignored. Every other nonzero code throws.
                case (int)Win32Error.ERROR_MOD_NOT_FOUND:
                case (int)Win32Error.ERROR_IO_PENDING:
                    {
                        Log.WriteLine("Not a fatal error, ignore it. (0x{0:X8})", returnCode);
                        break;
                    }

                default:
                    {
                        throw new DriverInstallationException(returnCode,
                            "An error occurred when calling InstallHinfSection.");
                    }
            }
        }
        #endregion  // Check ReturnCode
    }
}
