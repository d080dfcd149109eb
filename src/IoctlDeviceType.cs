namespace Intel.Tools.DeviceManager
{
	/// <summary>
	/// Values run from 0x01 to 0x5D with gaps, such as 0x3C, 0x3D and 0x4A through 0x4F, so not
	/// every number in that range names a member.
	/// </summary>
	public enum IoctlDeviceType : uint
	{
		/// <summary>
		/// The device is a BEEP device.
		/// </summary>
		Beep = 0x0001,

		/// <summary>
		/// The device is a CD-ROM device.
		/// </summary>
		CdRom = 0x0002,

		/// <summary>
		/// The device is a CD-ROM file system device.
		/// </summary>
		CdRomFileSystem = 0x0003,

		/// <summary>
		/// The device is a controller.
		/// </summary>
		Controller = 0x0004,

		/// <summary>
		/// The device is a data link layer (DLL) device.
		/// </summary>
		Datalink = 0x0005,

		/// <summary>
		/// The device is a Distributed File System (DFS) device.
		/// </summary>
		Dfs = 0x0006,

		/// <summary>
		/// The device is a disk device.
		/// </summary>
		Disk = 0x0007,

		/// <summary>
		/// The device is a disk file system device.
		/// </summary>
		DiskFileSystem = 0x0008,

		/// <summary>
		/// The device is a file system device.
		/// </summary>
		FileSystem = 0x0009,

		/// <summary>
		/// The device is an InPort port device.
		/// </summary>
		InportPort = 0x000a,

		/// <summary>
		/// The device is a keyboard device.
		/// </summary>
		Keyboard = 0x000b,

		/// <summary>
		/// The device is a MAILSLOT file system device.
		/// </summary>
		Mailslot = 0x000c,

		/// <summary>
		/// The device is a MIDI-In device.
		/// </summary>
		MidiIn = 0x000d,

		/// <summary>
		/// The device is a MIDI-Out device.
		/// </summary>
		MidiOut = 0x000e,

		/// <summary>
		/// The device is a mouse device.
		/// </summary>
		Mouse = 0x000f,

		/// <summary>
		/// The device is a multi-UNC provider device.
		/// </summary>
		MultiUncProvider = 0x0010,

		/// <summary>
		/// The device is a named pipe device.
		/// </summary>
		NamedPipe = 0x0011,

		/// <summary>
		/// The device is a network device.
		/// </summary>
		Network = 0x0012,

		/// <summary>
		/// The device is a network browser device.
		/// </summary>
		NetworkBrowser = 0x0013,

		/// <summary>
		/// The device is a network file system device.
		/// </summary>
		NetworkFileSystem = 0x0014,

		/// <summary>
		/// The device is a null device.
		/// </summary>
		Null = 0x0015,

		/// <summary>
		/// The device is a parallel port device.
		/// </summary>
		ParallelPort = 0x0016,

		/// <summary>
		/// The device is a physical network card device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		PhysicalNetcard = 0x0017,

		/// <summary>
		/// The device is a printer device.
		/// </summary>
		Printer = 0x0018,

		/// <summary>
		/// The device is a scanner device.
		/// </summary>
		Scanner = 0x0019,

		/// <summary>
		/// The device is a serial mouse port device.
		/// </summary>
		SerialMousePort = 0x001a,

		/// <summary>
		/// The device is a serial port device.
		/// </summary>
		SerialPort = 0x001b,

		/// <summary>
		/// The device is a screen device.
		/// </summary>
		Screen = 0x001c,

		/// <summary>
		/// The device is a sound device.
		/// </summary>
		Sound = 0x001d,

		/// <summary>
		/// The device is a stream device.
		/// </summary>
		Streams = 0x001e,

		/// <summary>
		/// The device is a physical tape device.
		/// </summary>
		Tape = 0x001f,

		/// <summary>
		/// The device is a logical tape device.
		/// </summary>
		TapeFileSystem = 0x0020,

		/// <summary>
		/// The device is a transport device.
		/// </summary>
		Transport = 0x0021,

		/// <summary>
		/// The device type is unknown.
		/// </summary>
		Unknown = 0x0022,

		/// <summary>
		/// The device is a video device.
		/// </summary>
		Video = 0x0023,

		/// <summary>
		/// The device is a virtual disk device.
		/// </summary>
		VirtualDisk = 0x0024,

		/// <summary>
		/// The device is a wave-in device.
		/// </summary>
		WaveIn = 0x0025,

		/// <summary>
		/// The device is a wave-out device.
		/// </summary>
		WaveOut = 0x0026,

		/// <summary>
		/// The device is an 8042 port device.
		/// </summary>
		_8042Port = 0x0027,

		/// <summary>
		/// The device is a network redirector device.
		/// </summary>
		NetworkRedirector = 0x0028,

		/// <summary>
		/// The device is a battery device.
		/// </summary>
		Battery = 0x0029,

		/// <summary>
		/// The device is a bus extender device.
		/// </summary>
		BusExtender = 0x002a,

		/// <summary>
		/// The device is a modem device.
		/// </summary>
		Modem = 0x002b,

		/// <summary>
		/// The device is a virtual DOS machine (VDM) device.
		/// </summary>
		Vdm = 0x002c,

		/// <summary>
		/// The device is a mass storage device.
		/// </summary>
		MassStorage = 0x002d,

		/// <summary>
		/// The device is a SMB device.
		/// </summary>
		Smb = 0x002e,

		/// <summary>
		/// The device is a kernel streaming (KS) device.
		/// </summary>
		Ks = 0x002f,

		/// <summary>
		/// The device is a changer device.
		/// </summary>
		Changer = 0x0030,

		/// <summary>
		/// The device is a smart card device.
		/// </summary>
		Smartcard = 0x0031,

		/// <summary>
		/// The device is an ACPI device.
		/// </summary>
		Acpi = 0x0032,

		/// <summary>
		/// The device is a DVD device.
		/// </summary>
		Dvd = 0x0033,

		/// <summary>
		/// The device is a full-screen video device.
		/// </summary>
		FullscreenVideo = 0x0034,

		/// <summary>
		/// The device is a DFS file system device.
		/// </summary>
		DfsFileSystem = 0x0035,

		/// <summary>
		/// The device is a DFS volume device.
		/// </summary>
		DfsVolume = 0x0036,

		/// <summary>
		/// The device is a serenum device.
		/// </summary>
		Serenum = 0x0037,

		/// <summary>
		/// The device is a remote desktop protocol (RDP) device.
		/// </summary>
		Termsrv = 0x0038,

		/// <summary>
		/// The device is a kernel-mode security support provider interface (SSPI) device.
		/// </summary>
		Ksec = 0x0039,

		/// <summary>
		/// The device is a FIPS device.
		/// </summary>
		Fips = 0x003a,

		/// <summary>
		/// The device is an Infiniband device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		Infiniband = 0x003b,

		/// <summary>
		/// The device is a VMBus device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		Vmbus = 0x003e,

		/// <summary>
		/// The device is a crypt provider device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		CryptProvider = 0x003f,

		/// <summary>
		/// The device is a WPD device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		Wpd = 0x0040,

		/// <summary>
		/// The device is a Bluetooth radio device that uses the custom WDK stack that is implemented by Microsoft. This value is
		/// not in the WDK ntioapi.h header file.
		/// </summary>
		Bluetooth = 0x0041,

		/// <summary>
		/// The device is an MT Composite device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		MtComposite = 0x0042,

		/// <summary>
		/// The device is an MT Transport device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		MtTransport = 0x0043,

		/// <summary>
		/// The device is a biometric device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		Biometric = 0x0044,

		/// <summary>
		/// The device is a Persist Memory Interface device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		Pmi = 0x0045,

		/// <summary>
		/// The device is an Enhanced Storage device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		Ehstor = 0x0046,

		/// <summary>
		/// The device is an Extensible Device Driver API device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		Devapi = 0x0047,

		/// <summary>
		/// The device is a General Purpose I/O driver device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		Gpio = 0x0048,

		/// <summary>
		/// The device is a USB Expansion device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		Usbex = 0x0049,

		/// <summary>
		/// The device is a console device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		Console = 0x0050,

		/// <summary>
		/// The device uses the NFC Protocol Stack. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		Nfp = 0x0051,

		/// <summary>
		/// The device is a System Environment Variable device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		Sysenv = 0x0052,

		/// <summary>
		/// The device is a A Virtual Block device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		VirtualBlock = 0x0053,

		/// <summary>
		/// The device is a Point Of Service device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		PointOfService = 0x0054,

		/// <summary>
		/// The device is a storage replication device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		StorageReplication = 0x0055,

		/// <summary>
		/// The device is a Trust Environment driver device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		TrustEnv = 0x0056,

		/// <summary>
		/// The device is a Universal Connector Device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		Ucm = 0x0057,

		/// <summary>
		/// The device is a TCPC based Universal Connector Device. This value is not in the WDK ntioapi.h header file.
		/// </summary>
		Ucmtcpci = 0x0058,

		/// <summary>
		/// The device is a byte addressable Persistent Memory device.  This value is not in the WDK ntioapi.h header file.
		/// </summary>
		PersistentMemory = 0x0059,

		/// <summary>
		/// The device is a non-volatile dual in-line memory module device.  This value is not in the WDK ntioapi.h header file.
		/// </summary>
		Nvdimm = 0x005a,

		/// <summary>
		/// The device is a holographic device.  This value is not in the WDK ntioapi.h header file.
		/// </summary>
		Holographic = 0x005b,

		/// <summary>
		/// The device is a Scheduling and Distribution Framework USB-extensible Host Controller Interface device.  This value is not in the WDK ntioapi.h header file.
		/// </summary>
		Sdfxhci = 0x005c,

		/// <summary>
		/// The device is a USB Type-C Connector System Software Interface device.  This value is not in the WDK ntioapi.h header file.
		/// </summary>
		Ucmucsi = 0x005d


	}
}
