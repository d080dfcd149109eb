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
			[Out, MarshalAs(UnmanagedType.LPWStr)] string ppszwInterfaceName);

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
}
