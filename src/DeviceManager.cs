/*
 * Declares the shared interop vocabulary for device and network-driver management: a logging
 * callback, flag and mode enums whose integer values go to native setup and OS-version functions,
 * a marshalled token structure and a COM write-lock interface. None of these types holds
 * behaviour, and each value's meaning comes from the native side, so the numbers must stay as
 * declared.
 */
namespace Intel.Tools.DeviceManager
{
  using System;
  using System.Runtime.InteropServices;

  public delegate void ReceiveMessageDelegate(string logOutput);

  /// <summary>
  /// The Flags attribute lets members combine bitwise, so Force | NonInteractive gives 0x5, while
  /// None (0) requests no option.
  /// </summary>
  [Flags]
  public enum UpdateDriverForPlugAndPlayDevicesFlags : int
  {
    None = 0,
    Force = 0x00000001,
    ReadOnly = 0x00000002,
    NonInteractive = 0x00000004,
  }

  /// <summary>
  /// These values are modes, not flags: Default through PromptForRestartIfNecessary are 0x80 plus a
  /// restart choice from 0 to 4, so AutomaticRestart is 0x80 + 3 = 0x83.
  /// </summary>
  public enum InstallHinfSectionMode : int
  {
    SystemInf = 0x0,
    Default = 0x80,
    AlwaysRestart = 0x81,
    AlwaysPromptForRestart = 0x82,
    AutomaticRestart = 0x83,
    PromptForRestartIfNecessary = 0x84
  }

  public enum OSProductType : int
  {
    Workstation = 0x00000001,
    DomainController = 0x00000002,
    Server = 0x00000003
  }

  public enum OSSuiteMask : long
  {
    SmallBusiness = 0x00000001,

    Enterprise = 0x00000002,

    BackOffice = 0x00000004,

    Communications = 0x00000008,

    Terminal = 0x00000010,

    SmallBusiness_Restricted = 0x00000020,

    EmbeddedNT = 0x00000040,

    DataCenter = 0x00000080,

    SingleUserTS = 0x00000100,

    Personal = 0x00000200,

    ServerAppliance = 0x00000400
  }

  public enum Matchability : int
  {
    MatchesSystem = 0x04000000,

    NT = 0x02000000,

    Architecture = 0x01000000,

    ProductType = 0x00000010,

    SuiteMask = 0x00000001
  }

  internal enum OemSourceMediaType : int
  {
    None = 0,
    Path = 1,
    Url = 2,
    Max = 3
  }

  internal enum OemCopyStyle : int
  {
    DeleteSource = 0x00001,
    ReplaceOnly = 0x00002,
    Newer = 0x00004,
    /// <summary>
    /// NewerOrSame is an alias that shares the 0x4 bit with Newer, so converting 0x4 back to a name
    /// may yield either one.
    /// </summary>
    NewerOrSame = Newer,
    NoOverwrite = 0x00008,
    NoDecomp = 0x00010,
    LanguageAware = 0x00020,
    SourceAbsolute = 0x00040,
    SourcePathAbsolute = 0x00080,
    InUseNeedsReboot = 0x00100,
    ForceInUse = 0x00200,
    NoSkip = 0x00400,
    FlagCabinetContinuation = 0x00800,
    ForceNoOverwrite = 0x01000,
    ForceNewer = 0x02000,
    WarnIfSkip = 0x04000,
    NoBrowse = 0x08000,
    NewerOnly = 0x10000,
    /// <summary>
    /// The value is kept so that the bits that follow stay unchanged, and any use of it draws an
    /// obsolete warning.
    /// </summary>
    [Obsolete]
    Reserved = 0x20000,
    OemInfCatalogOnly = 0x40000,
    ReplaceBootFile = 0x80000,
    NoPrune = 0x100000,
  };

  internal enum NCRP_FLAGS : int
  {
    NCRP_QUERY_PROPERTY_UI = 0x00000001,
    NCRP_SHOW_PROPERTY_UI = 0x00000002
  }

  internal enum SUPPORTS_BINDING_INTERFACE_FLAGS : int
  {
    NCF_LOWER = 0x00000001,
    NCF_UPPER = 0x00000002
  }
  
  internal enum OBO_TOKEN_TYPE : int
  {
    OBO_USER = 1,
    OBO_COMPONENT = 2,
    OBO_SOFTWARE = 3
  }
 
  /// <summary>
  /// Field order and MarshalAs types fix the native layout, so reordering or retyping fields
  /// changes what native code reads. Only Type is reachable outside the struct.
  /// </summary>
  internal struct OBO_TOKEN
  {
    [MarshalAs(UnmanagedType.I4)]
    internal OBO_TOKEN_TYPE Type;
    [MarshalAs(UnmanagedType.IUnknown)]
    object pncc;
    [MarshalAs(UnmanagedType.LPWStr)]
    string pszwManufacturer;
    [MarshalAs(UnmanagedType.LPWStr)]
    string pszwProduct;
    [MarshalAs(UnmanagedType.LPWStr)]
    string pszwDisplayName;
    [MarshalAs(UnmanagedType.Bool)]
    bool fRegistered;
  }
  
  /// <summary>
  /// An IUnknown-based ComImport interface is called by slot position, so reordering or inserting
  /// methods would invoke the wrong native function.
  /// </summary>
  [ComImport, ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [Guid("C0E8AE9F-306E-11D1-AACF-00805FC1270E")]
  internal interface INetCfgLock
  {
    /// <summary>
    /// cmsTimeout is unsigned, so a negative timeout cannot be passed.
    /// </summary>
    int AcquireWriteLock(
        [MarshalAs(UnmanagedType.U4), In] uint cmsTimeout,
        [MarshalAs(UnmanagedType.LPWStr), In] string pszwClientDescription,
        [MarshalAs(UnmanagedType.LPWStr)] out string ppszwClientDescription
        );

    int ReleaseWriteLock();

    int IsWriteLocked(
        [MarshalAs(UnmanagedType.LPWStr)] out string ppszwClientDescription
        );
  }

  enum InfStyle : int
  {
    None = 0,
    OldNT = 1,
    Win4 = 2
  }
}
