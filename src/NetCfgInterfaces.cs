using System;
using System.Runtime.InteropServices;

namespace Intel.Tools.DeviceManager {
	#region INetCfgBindingInterface
	/// <summary>
	/// The method order has to match the native vtable exactly. COM calls go by slot position, not
	/// by name, so adding or reordering a method calls the wrong one.
	/// </summary>
	[ComImport,
	Guid("C0E8AE94-306E-11D1-AACF-00805FC1270E"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	ComVisible(true)]
	internal interface INetCfgBindingInterface {
		/// <summary>
		/// With PreserveSig the HRESULT comes back as the int result and is not turned into an
		/// exception, so callers must check it.
		/// </summary>
		[PreserveSig]
		int GetName(
			[MarshalAs(UnmanagedType.LPWStr)] out string ppszwInterfaceName);

		[PreserveSig]
		int GetUpperComponent([MarshalAs(UnmanagedType.IUnknown)] out Object ppnccItem);

		[PreserveSig]
		int GetLowerComponent([MarshalAs(UnmanagedType.IUnknown)] out Object ppnccItem);


	}
	#endregion
	#region INetCfgClass
	/// <summary>
	/// Enables the retrieval of <see cref="T:INetCfgComponent"/> interface pointers describing a class of installable network components.
	/// </summary>
	[ComImport,
	Guid("C0E8AE97-306E-11D1-AACF-00805FC1270E"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	ComVisible(true)]
	internal interface INetCfgClass {

		/// <summary>
		///  Finds a single installable network component.
		/// </summary>
		/// <param name="pszwInfId">[in] Pointer to the null-terminated, Unicode string containing the component's INF identifier.</param>
		/// <param name="ppnccItem">[out] Pointer to location that receives a pointer to a <see cref="T:INetCfgComponent"/> interface.</param>
		/// <returns>
		/// If the function succeeds, the method returns S_OK.
		/// If the component is not found, the method returns NETCFG_E_NO_SUCH_COMPONENT.
		/// If the function fails, the return value is an HRESULT error code.
		/// </returns>
		[PreserveSig]
		int FindComponent([In, MarshalAs(UnmanagedType.LPWStr)] string pszwInfId,
		[MarshalAs(UnmanagedType.IUnknown)] out Object ppnccItem);

		/// <summary>
		/// Retrieves an <see cref="T:IEnumNetCfgComponent"/> interface that can be used to enumerate components within a class of network components.
		/// </summary>
		/// <param name="ppenumComponent">[out] Pointer to location that receives a pointer to an <see cref="T:IEnumNetCfgComponent"/> interface.</param>
		/// <returns>
		/// If the function succeeds, the method returns S_OK.
		/// If the component is not found, the method returns NETCFG_E_NO_SUCH_COMPONENT.
		/// If the function fails, the return value is an HRESULT error code.
		/// </returns>
		[PreserveSig]
		int EnumComponents([MarshalAs(UnmanagedType.IUnknown)] out Object ppenumComponent);
	}
	 #endregion
	#region INetCfg
	/// <summary>
	/// The main interface of the network configuration COM server (CLSID_CNetCfg). The methods
	/// stand in vtable order, up to the last one used.
	/// </summary>
	[ComImport,
	Guid("C0E8AE93-306E-11D1-AACF-00805FC1270E"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	ComVisible(true)]
	internal interface INetCfg {
		/// <summary>
		/// Loads the network configuration; the write lock must be held first to make changes.
		/// </summary>
		/// <param name="pvReserved">[in] Reserved; must be zero.</param>
		[PreserveSig]
		int Initialize(IntPtr pvReserved);

		[PreserveSig]
		int Uninitialize();

		/// <summary>
		/// Applies the changes; NETCFG_S_REBOOT when they take effect after a reboot.
		/// </summary>
		[PreserveSig]
		int Apply();

		[PreserveSig]
		int Cancel();

		[PreserveSig]
		int EnumComponents(ref Guid pguidClass,
		[MarshalAs(UnmanagedType.IUnknown)] out Object ppenumComponent);

		[PreserveSig]
		int FindComponent([In, MarshalAs(UnmanagedType.LPWStr)] string pszwInfId,
		[MarshalAs(UnmanagedType.IUnknown)] out Object pComponent);

		/// <summary>
		/// Retrieves an interface, such as <see cref="T:INetCfgClassSetup"/>, of a class of network components.
		/// </summary>
		/// <param name="pguidClass">[in] The setup class GUID.</param>
		/// <param name="riid">[in] The interface to retrieve.</param>
		/// <param name="ppvObject">[out] The interface.</param>
		[PreserveSig]
		int QueryNetCfgClass(ref Guid pguidClass, ref Guid riid,
		[MarshalAs(UnmanagedType.IUnknown)] out Object ppvObject);
	}
	#endregion
	#region INetCfgClassSetup
	/// <summary>
	/// Installs network components of one class. The methods stand in vtable order, up to the
	/// last one used.
	/// </summary>
	[ComImport,
	Guid("C0E8AE9D-306E-11D1-AACF-00805FC1270E"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	ComVisible(true)]
	internal interface INetCfgClassSetup {
		[PreserveSig]
		int SelectAndInstall(IntPtr hwndParent, ref OBO_TOKEN pOboToken,
		[MarshalAs(UnmanagedType.IUnknown)] out Object ppnccItem);

		/// <summary>
		/// Installs the component with the given INF identifier on behalf of pOboToken.
		/// </summary>
		/// <returns>S_OK, NETCFG_S_REBOOT when a reboot completes the install, or an error HRESULT.</returns>
		[PreserveSig]
		int Install([In, MarshalAs(UnmanagedType.LPWStr)] string pszwInfId,
		ref OBO_TOKEN pOboToken,
		uint dwSetupFlags,
		uint dwUpgradeFromBuildNo,
		[In, MarshalAs(UnmanagedType.LPWStr)] string pszwAnswerFile,
		[In, MarshalAs(UnmanagedType.LPWStr)] string pszwAnswerSections,
		[MarshalAs(UnmanagedType.IUnknown)] out Object ppnccItem);
	}
	#endregion
}
