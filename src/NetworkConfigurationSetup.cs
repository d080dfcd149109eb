using System;
using System.Linq;
using System.Threading;

namespace Intel.Tools.DeviceManager
{
    /// <summary>
    ///  Derived network driver setup class handles the specifics of preparing
    ///  network configuration packages for installing or updating network configurations
    ///  via the network class installer.
    /// </summary>
    public partial class NetworkConfigurationSetup : DriverSetup
    {
        /// <summary>
        /// Class contructor.
        /// </summary>
        /// <param name="driver"><see cref="Driver"/></param>
        public NetworkConfigurationSetup(Driver driver) : base(driver)
        {
        }
        
        /// <summary>
        ///  Class contructor.
        /// </summary>
        /// <param name="infFile">A string</param>
        public NetworkConfigurationSetup(string infFile)
            : base(infFile)
        {
        }

        /// <summary>
        ///  Installs a device inf file with a network configuration class into the system and 
        ///  sets a rebootRequired code.
        /// </summary>
        public override void Install()
        {
            // The network configuration is thread-bound and must be
            // done from a single-threaded apartment. When the current
            // thread is not in the STA state, the work is done on a
            // new thread created in the STA state.
            if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
            {
                // An exception on the worker thread would not reach the caller, so it is captured
                // here. It is rethrown on the calling thread, wrapped with the original exception
                // as its inner exception.
                Exception caughtEx = null;

                // Run the real code on a new STA thread.
                var thread = new Thread(() =>
                {
                    try
                    {
                        DoInstall(this);
                    }
                    catch (Exception ex)
                    {
                        caughtEx = new Exception("An error occurred while installing a network configuration on another thread.", ex);
                    }
                });
                // The apartment state must be set before Start, because it cannot be changed once
                // the thread is running.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                // Join keeps Install synchronous and ensures caughtEx has been written before it
                // is read.
                thread.Join();

                if (caughtEx != null)
                {
                    throw caughtEx;
                }
            }
            else
            {
                DoInstall(this);
            }
        }
        
        /// <summary>
        ///  Installs a device inf file with a network configuration class into the system.
        /// </summary>
        /// <param name="infFile">Inf file</param>
        /// <param name="rebootRequired">Specifies if the computer should be rebooted to complete the driver installation</param>
        public static void Install(string infFile, out bool rebootRequired)
        {
            NetworkConfigurationSetup networkSetup = new NetworkConfigurationSetup(infFile);
            // The instance Install chooses the STA thread when needed. The static helper only
            // surfaces RebootRequired afterward.
            networkSetup.Install();
            rebootRequired = networkSetup.RebootRequired;
        }

        private static INetCfg GetNetConfiguration()
        {
            // https://msdn.microsoft.com/en-us/library/cc705467.aspx
            // Getting the INetCfg Interface
            // To interact with network configuration information, an application first needs to get the INetCfg interface of the 
            // CLSID_CNetCfg coclass. The network configuration process is thread-bound. Therefore, the caller of CoCreateInstance, 
            // should specify a single-threaded apartment (COINIT_APARTMENTTHREADED). Otherwise, CoCreateInstance might return REGDB_E_READREGDB.
            // Use the following flags parameter to CoCreateInstance:

            // CLSCTX_INPROC_SERVER

            // To post network configuration changes to the system, an application must obtain the 
            // exclusive lock by calling AcquireWriteLock on the INetCfgLock interface.

            long retValue = 0L;

            INetCfg netCfg = null;
            INetCfgLock netCfgLock = null;

            netCfg = CoCreateInstance();

            netCfgLock = (INetCfgLock)netCfg;
            string lockHolder;
            retValue = netCfgLock.AcquireWriteLock(15000, "NetCfg", out lockHolder);
            return netCfg;
        }
        
        private static INetCfg CoCreateInstance()
        {
            object ret = null;
            int result = Win32Interop.CoCreateInstance(
                ref COMGuids.CLSID_CNetCfg, null, 1u, ref COMGuids.IID_INetCfg, out ret);
            CheckReturnCode(result, "Failed to create instance of INetCFG.");
            // The as cast yields null, not an exception, if the object does not implement INetCfg.
            return ret as INetCfg;
        }
    }
}
