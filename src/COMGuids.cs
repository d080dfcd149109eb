using System;

namespace Intel.Tools.DeviceManager
{
    /// <summary>
    ///  GUIDs of the network configuration COM server and its interfaces. They are fields, not
    ///  constants, because the interop calls take them by ref.
    /// </summary>
    internal static class COMGuids
    {
        public static Guid CLSID_CNetCfg = new Guid("5B035261-40F9-11D1-AAEC-00805FC1270E");
        public static Guid IID_INetCfg = new Guid("C0E8AE93-306E-11D1-AACF-00805FC1270E");
        public static Guid IID_INetCfgClassSetup = new Guid("C0E8AE9D-306E-11D1-AACF-00805FC1270E");
    }
}
