/*
 * Defines the enumerations of the device manager code, some of which carry their numbers straight
 * into native Windows setup calls. DeviceRegistryProperty is cast to uint by the registry-property
 * wrappers, and DifxApiLog arrives as the event type of the DIFxAPI log callback. The [Flags]
 * enums hold single-bit values that are meant to be combined with bitwise OR.
 */
using System;
namespace Intel.Tools.DeviceManager {

	/// <summary>
	/// These values are single bits, so several can be set at once.
	/// </summary>
	[Flags]
	internal enum ConfigFlags {
		Disabled = 1,
		Removed = 2,
		ManualInstall = 4,
		IgnoreBootLC = 8,
		NetBoot = 16,
		Reinstall = 32,
		FailedInstall = 64,
		CantStopAChild = 128,
		OKRemoveFrom = 256,
		NoRemoveExit = 512,
		FinishInstall = 1024,
		NeedsForcedConfig = 2048,
		NetBootCard = 4096,
		PartialLogConf = 8192,
		SuppressSurprise = 16384,
		VerifyHardware = 32768,
		FinishInstallUI = 65536,
		FinishInstallAction = 131072
	}
	[Flags]
	internal enum DeviceInfoSetType : int {
		Default = 1,
		Present = 2,
		AllClasses = 4,
		Profile = 8,
		DeviceInterface = 16
	}
	/// <summary>
	/// Only DeviceDesc has an explicit value, and each later member counts up by one. So HardwareID
	/// is 1, Service is 4 and Base_ContainerID is 36, with the Unused entries holding their places.
	/// Adding, removing or reordering a member shifts every value after it.
	/// </summary>
	internal enum DeviceRegistryProperty : uint {
		DeviceDesc = 0,
		HardwareID,
		CompatibleIDs,
		Unused0,
		Service,
		Unused1,
		Unused2,
		Class,
		ClassGUID,
		Driver,
		ConfigFlags,
		Mfg,
		FriendlyName,
		LocationInformation,
		PhysicalDeviceObjectName,
		Capabilities,
		UiNumber,
		UpperFilters,
		LowerFilters,
		BusTypeGUID,
		LegacyBusType,
		BusNumber,
		EnumeratorName,
		Security,
		SecuritySDS,
		DevType,
		Exclusive,
		Characteristics,
		Address,
		UI_Number_Desc_Format,
		Device_Power_Data,
		Removal_Policy,
		Removal_Policy_HW_Default,
		Removal_Policy_Override,
		Install_State,
		Location_Paths,
		Base_ContainerID
	}
	internal enum DifxApiLog {
		Success,
		Info,
		Warning,
		Error
	}
	/// <summary>
	/// None is zero, so it stands for no option, and combined flags add their values; for example,
	/// Silent | Force is 6.
	/// </summary>
	[Flags]
	public enum DriverPackageInstallFlags {
		None = 0,
		Repair = 0x00000001,
		Silent = 0x00000002,
		Force = 0x00000004,
		OnlyIfDevicePresent = 0x00000008,
		LegacyMode = 0x00000010,
		DeleteFiles = 0x00000020
	}
	internal enum ENUM_BINDING_PATHS_FLAGS : int {
		EBP_ABOVE = 0x00000001, // paths above the adapter
		EBP_BELOW = 0x00000002  // paths below the adapter
	}
	public enum HardwareIDParseFormat {
		PCI4Field,
		PCI3FieldSubsys,
		PCI3FieldCC,
		PCI2Field,
		PCINoDelimiter,
		Generic,
		Unformatted,
		UnformattedUnenumerated
	}
    public enum ProductType : int
    {
        All = 0,
        Server = 3,
        DomainController = 2,
        Client = 1
    }

    public enum Architecture : int
    {
        x86 = 0,
        x64 = 1,
        both = 2,
        undefined = 3
    }
}
