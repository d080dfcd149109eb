using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Intel.Tools.DeviceManager
{
    /// <summary>
    ///  The part of <see cref="NetworkConfigurationSetup"/> that talks to the network configuration
    ///  COM server.
    /// </summary>
    public partial class NetworkConfigurationSetup
    {
        /// <summary>
        ///  Success HRESULT: the change completes when the computer is rebooted.
        /// </summary>
        private const int NETCFG_S_REBOOT = 0x0004A020;

        /// <summary>
        ///  Installs each network component that the setup's INF lists, under the write lock, and
        ///  sets RebootRequired when a call answers NETCFG_S_REBOOT. Runs on an STA thread.
        /// </summary>
        private static void DoInstall(NetworkConfigurationSetup setup)
        {
            INetCfg netCfg = GetNetConfiguration();
            try
            {
                CheckReturnCode(netCfg.Initialize(IntPtr.Zero), "Failed to initialize INetCfg.");
                try
                {
                    // The INF is copied into the system, where the class installer finds its components.
                    StringBuilder destination = new StringBuilder(260);
                    int requiredSize;
                    if (!Win32Interop.SetupCopyOEMInf(setup.Driver.InfFile, null, OemSourceMediaType.Path, 0,
                        destination, destination.Capacity, out requiredSize, IntPtr.Zero))
                    {
                        int error = Marshal.GetLastWin32Error();
                        Log.WriteLine("SetupCopyOEMInf return code: {0}", Win32Error.GetFormattedMessage(error));
                        throw new DriverInstallationException(error, "Failed to copy " + setup.Driver.InfFile + " into the system.");
                    }
                    Log.WriteLine("INF file copied to " + destination);

                    Guid classGuid = setup.Driver.ClassGuid;
                    object classSetup;
                    CheckReturnCode(netCfg.QueryNetCfgClass(ref classGuid, ref COMGuids.IID_INetCfgClassSetup, out classSetup),
                        "Failed to get INetCfgClassSetup for class " + classGuid.ToString("B") + ".");

                    OBO_TOKEN oboToken = new OBO_TOKEN();
                    oboToken.Type = OBO_TOKEN_TYPE.OBO_USER;
                    foreach (string componentID in setup.Driver.ComponentIDs)
                    {
                        object component;
                        int result = ((INetCfgClassSetup)classSetup).Install(componentID, ref oboToken, 0, 0, null, null, out component);
                        CheckReturnCode(result, "Failed to install network component " + componentID + ".");
                        Log.WriteLine("Installed network component " + componentID);
                        setup.RebootRequired |= (result == NETCFG_S_REBOOT);
                    }

                    int applied = netCfg.Apply();
                    CheckReturnCode(applied, "Failed to apply the network configuration.");
                    setup.RebootRequired |= (applied == NETCFG_S_REBOOT);
                }
                finally
                {
                    netCfg.Uninitialize();
                }
            }
            finally
            {
                ((INetCfgLock)netCfg).ReleaseWriteLock();
            }
        }

        /// <summary>
        ///  Logs a failing HRESULT and throws it as a <see cref="DriverInstallationException"/>.
        /// </summary>
        private static void CheckReturnCode(int hresult, string message)
        {
            if (hresult < 0)
            {
                Log.WriteLine("{0} (0x{1:X8})", message, hresult);
                throw new DriverInstallationException(hresult, message);
            }
        }
    }
}
