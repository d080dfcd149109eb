using Intel.Deployment.Framework;
using System;
using System.IO;
using System.Text;

namespace Intel.Tools.DeviceManager
{
	/// <summary>
	///     A static value type that provides access to the unmanaged Windows Device Setup functions.
	/// </summary>
	public static class Win32InteropWrapper
	{
		/// <summary>
		///     Calls class installers and their associated co-installers for that device.
		/// </summary>
		/// <param name="InstallFunction">
		///     A DI_FUNCTION-typed value that specifies the device installation function that is being
		///     requested. Only DIF_REGISTERDEVICE is accepted.
		/// </param>
		/// <param name="DeviceInfoSet">
		///     A handle to a device information set. Cannot be a null pointer.
		/// </param>
		/// <param name="DeviceInfoData">
		///     A <see cref="SP_DEVINFO_DATA" /> structure that identifies the device information element
		///     in the device information set.
		/// </param>
		/// <returns>
		///     This convenience function passes the arguments to the library's low-level
		///     implementation of the Win32 device setup API function, and returns the result.
		/// </returns>
		public static bool SetupDiCallClassInstaller(uint InstallFunction, IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData)
		{
			// Only the register-device function passes; any other DI_FUNCTION code throws here
			// before reaching the native call, so adding support for another function means
			// widening this check.
			if (InstallFunction != (uint)DiFunction.RegisterDevice)
			{
				throw new ArgumentException("Invalid argument for DI_FUNCTION value.", nameof(InstallFunction));
			}

			// A zero handle is rejected up front so the native call never sees an absent device
			// information set.
			if (DeviceInfoSet == IntPtr.Zero)
			{
				throw new ArgumentException("Argument cannot be null pointer.", nameof(DeviceInfoSet));
			}

			// DeviceInfoData is passed by reference, so whatever the native call writes into it is
			// visible to the caller after return.
			return Win32Interop.SetupDiCallClassInstaller(InstallFunction, DeviceInfoSet, ref DeviceInfoData);
		}

		/// <summary>
		///     Creates an empty device information element and adds it as a new member to the specified device information set.
		/// </summary>
		/// <param name="DeviceInfoSet">
		///     A handle to the device information set to which a new device information element is to be added.
		/// </param>
		/// <param name="DeviceName">
		///     Pointer to a null-terminated string containing the node name of the device instance. Name cannot be empty.
		/// </param>
		/// <param name="ClassGuid">
		///     A reference to the setup class GUID of the newly created device information element.
		///     If this GUID is not overwritten by the Device Installer, then the installation operation will fail.
		///     GUID value cannot be empty.
		/// </param>
		/// <param name="DeviceDescription">
		///     A pointer to a null-terminated string containing a text description of the class. This argument may be null if a
		///     description will be initialized later.
		/// </param>
		/// <param name="hwndParent">
		///     A handle pointer to the top-level window to be used for any user interface that is related to nondevice-specific
		///     actions/installations.
		/// </param>
		/// <param name="Flags">
		///     Flags that control how the device information element is created.
		///     The only valid value is:
		///     DICD_GENERATE_ID Generate a unique device instance identifier from the device name.
		/// </param>
		/// <param name="DeviceInfoData">
		///     An to a SP_DEVINFO_DATA structure that receives information about the newly created device information element.
		/// </param>
		/// <returns>
		///     This convenience function passes the arguments to the library's low-level
		///     implementation of the Win32 device setup API function, and returns the result.
		/// </returns>
		public static bool SetupDiCreateDeviceInfo(IntPtr DeviceInfoSet, string DeviceName, ref Guid ClassGuid, string DeviceDescription, IntPtr hwndParent, int Flags, ref SP_DEVINFO_DATA DeviceInfoData)
		{
			// Zero handles are rejected before any other argument is examined, so this exception
			// wins when several arguments are bad.
			if (DeviceInfoSet == IntPtr.Zero)
			{
				throw new ArgumentException("Argument cannot be null pointer.", nameof(DeviceInfoSet));
			}

			// IsBlank comes from the deployment framework; a name that fails it throws before the
			// GUID and flag checks run.
			if (DeviceName.IsBlank())
			{
				throw new ArgumentException($"{nameof(DeviceName)} cannot be an blank value.", nameof(DeviceName));
			}

			// An empty class GUID is refused here even though the native function would accept it
			// and let the installer fill it in later.
			if (ClassGuid == Guid.Empty)
			{
				throw new ArgumentException($"{nameof(ClassGuid)} cannot be an empty GUID value.", nameof(ClassGuid));
			}

			// Flags must be exactly 1, the generate-ID value; combining it with any other bit, or
			// passing zero, throws.
			if (Flags != 1)
			{
				throw new ArgumentException($"Invalid argument for {nameof(Flags)} value.", nameof(Flags));
			}

			// DeviceDescription and hwndParent are not checked, so both may be null or zero.
			return Win32Interop.SetupDiCreateDeviceInfo(DeviceInfoSet, DeviceName, ref ClassGuid, DeviceDescription, hwndParent, Flags, ref DeviceInfoData);
		}

		/// <summary>
		///     This function creates an empty device information set. A device information set contains device information
		///     elements.
		/// </summary>
		/// <param name="ClassGuid">
		///     A reference to a class GUID. If a GUID is supplied all device information elements in
		///     the device information set will be associated with this class GUID. This GUID value cannot be an empty value.
		/// </param>
		/// <param name="hwndParent">A handle to the parent window that will be used to interact with the user if required.</param>
		/// <returns>This convenience function passes the arguments to the library's low-level implementation of the Win32 device setup API function, and returns the result.</returns>
		public static IntPtr SetupDiCreateDeviceInfoList(ref Guid ClassGuid, IntPtr hwndParent)
		{
			// Only the class GUID is validated; a zero parent window handle is passed through
			// unchanged.
			if (ClassGuid == Guid.Empty)
			{
				throw new ArgumentException($"{nameof(ClassGuid)} cannot be an empty GUID value.", nameof(ClassGuid));
			}

			return Win32Interop.SetupDiCreateDeviceInfoList(ref ClassGuid, hwndParent);
		}

		/// <summary>
		///     This function deletes a device information set and frees all associated memory.
		/// </summary>
		/// <param name="DeviceInfoSet">The handle to the device information set to delete.</param>
		/// <returns>This convenience function passes the arguments to the library's low-level implementation of the Win32 device setup API function, and returns the result.</returns>
		public static bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet)
		{
			// No check is made on the handle, so a zero handle goes straight to the native
			// function and its result is returned as is.
			return Win32Interop.SetupDiDestroyDeviceInfoList(DeviceInfoSet);
		}

		/// <summary>
		///     This API retrieves the device setup class GUID associated with a specified driver INF file. This retrieved GUID can
		///     be used to create a completely populated DEVINFO List that matches any device type expected to be supported by the
		///     driver.
		/// </summary>
		/// <param name="InfName">A reference to the driver INF file name from which the class information is retrieved.</param>
		/// <param name="ClassGuid">A reference to the retrieved setup class GUID.</param>
		/// <param name="ClassName">A reference to a buffer to receive the device setup class name. This is a friendly class name.</param>
		/// <param name="ClassNameSize">A value containing the size of the ClassName string including the terminating \0</param>
		/// <param name="RequiredSize">
		///     Receives the required size of the ClassName string including the terminating \0.
		/// </param>
		/// <returns>This convenience function passes the arguments to the library's low-level implementation of the Win32 device setup API function, and returns the result.</returns>
		public static bool SetupDiGetINFClass(string InfName, ref Guid ClassGuid, StringBuilder ClassName, int ClassNameSize, out int RequiredSize)
		{
			// The INF path is checked on disk first, so a missing file surfaces as
			// FileNotFoundException rather than a false return.
			if (!File.Exists(InfName))
			{
				throw new FileNotFoundException($"Could not find the driver setup file: {InfName}", InfName);
			}

			// The builder capacity must be between 1 and 32 inclusive; a null ClassName throws
			// NullReferenceException here rather than an argument exception.
			if (ClassName.Capacity == 0 || ClassName.Capacity > 32)
			{
				throw new ArgumentOutOfRangeException(nameof(ClassName), $"Invalid string capacity for argument {nameof(ClassName)}.");
			}

			// ClassNameSize is capped at 32 but not checked against ClassName.Capacity or for zero
			// and negative values.
			if (ClassNameSize > 32)
			{
				throw new ArgumentOutOfRangeException(nameof(ClassNameSize), $"Invalid string capacity for argument {nameof(ClassNameSize)}.");
			}

			return Win32Interop.SetupDiGetINFClass(InfName, ref ClassGuid, ClassName, ClassNameSize, out RequiredSize);
		}

		/// <summary>
		///     This function removes a device information element (devnode) and all it's drivers from a device information set.
		/// </summary>
		/// <param name="DeviceInfoSet">
		///     A handle to the device information set that contains a device information element that
		///     represents the device to be removed.
		/// </param>
		/// <param name="DeviceInfoData">A reference to a SP_DEVINFO_DATA structure that specifies the device information element to remove.</param>
		/// <returns>This convenience function passes the arguments to the library's low-level implementation of the Win32 device setup API function, and returns the result.</returns>
		public static bool SetupDiRemoveDevice(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData)
		{
			// Only the handle is checked; DeviceInfoData is handed over as given.
			if (DeviceInfoSet == IntPtr.Zero)
			{
				throw new ArgumentException("Argument cannot be null pointer.", nameof(DeviceInfoSet));
			}

			return Win32Interop.SetupDiRemoveDevice(DeviceInfoSet, ref DeviceInfoData);
		}

		/// <summary>
		///     This function sets a device's registry property.
		/// </summary>
		/// <param name="DeviceInfoSet">A handle to the device information element to set a property for.</param>
		/// <param name="DeviceInfoData">
		///     A pointer to an SP_DEVINFO_DATA structure whose members identify the element in
		///     DeviceInfoSet.
		/// </param>
		/// <param name="Property">
		///     The nature of the device property. This must be SPDRP_HARDWAREID in the current implementation
		///     of this function.
		/// </param>
		/// <param name="PropertyBuffer">
		///     The address of a variable that contains the value of the device property. The format of this
		///     value depends on the nature of the device property, as specified by the Property parameter.
		/// </param>
		/// <param name="PropertyBufferSize">
		///     The size of the buffer, in bytes, pointed to by the PropertyBuffer parameter. If the
		///     property's data type is REG_SZ, this must include the terminating null character.
		/// </param>
		/// <returns>This convenience function passes the arguments to the library's low-level implementation of the Win32 device setup API function, and returns the result.</returns>
		public static bool SetupDiSetDeviceRegistryProperty(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, uint Property, IntPtr PropertyBuffer, int PropertyBufferSize)
		{
			if (DeviceInfoSet == IntPtr.Zero)
			{
				throw new ArgumentException("Argument cannot be null pointer.", nameof(DeviceInfoSet));
			}

			// A zero cbSize marks a structure that was never initialised, so it is refused before
			// the native call.
			if (DeviceInfoData.cbSize == 0)
			{
				throw new ArgumentException("Argument cannot be an empty structure.", nameof(DeviceInfoData));
			}

			// Only the hardware ID property is accepted; every other registry property code is out
			// of range.
			if (Property != (uint)SetupDiRegistryProperty.HardwareID)
			{
				throw new ArgumentOutOfRangeException(nameof(Property), $"Invalid property argument for {nameof(Property)} value.");
			}

			// Buffer and size are checked separately, so a non-null buffer with a negative size
			// still reaches the native call.
			if (PropertyBuffer == IntPtr.Zero)
			{
				throw new ArgumentException("Argument cannot be null pointer.", nameof(PropertyBuffer));
			}

			// The size is in bytes and must include the terminating null of the string data.
			if (PropertyBufferSize == 0)
			{
				throw new ArgumentOutOfRangeException(nameof(PropertyBufferSize), $"Invalid string capacity for argument {nameof(PropertyBufferSize)}.");
			}

			return Win32Interop.SetupDiSetDeviceRegistryProperty(DeviceInfoSet, ref DeviceInfoData, Property, PropertyBuffer, PropertyBufferSize);
		}
	}
}
