namespace Intel.Tools.DeviceManager
{
    /// <summary>
    /// Plain holder for the Version section values of one driver package. Every field is a public
    /// string with no checks, so each stays null until something assigns it and may hold any text.
    /// </summary>
    public class InfFileInfo
    {
        /// <summary>
        /// These values are stored as given; this class does not check any format, including the
        /// date format described below.
        /// </summary>
        public string Signature;                // This is the signature of the INF file for this specified driver. This value determines if 
                                                // the driver will be listed in INF "Driver Signing Information" dialog box.
        public string DriverVersion;            // This is the driver version.
        public string Class;                    // This is the device setup class to which the device belongs. The same class name can be used 
                                                // for more than one device. See Device Setup Classes for a listing of system-defined device 
                                                // setup class names. If this token is left blank, the device cannot be installed.
        public string ClassGUID;                // The GUID for the class is needed only when creating a new device setup class. 
                                                // This takes a 128-bit GUID value.
        public string Provider;                 // This is the name of the provider of the INF file.
        /// <summary>
        /// Only the catalog file name is kept here; nothing in this class opens or checks the file.
        /// </summary>
        public string CatalogFile;              // The value of this entry gives the name of the catalog file containing the cryptographic 
                                                // signature values for signed drivers. This value is used during driver installation to 
                                                // access the user friendly content description of the driver and check the driver signing information. 
                                                // When used in INF files for installing signed drivers, this directive references a catalog (.cat) 
                                                // file that contains an authenticated signature for the INF file.
        public string DriverVersionDate;        // This parameter is a non-localized string. The string gives the date of the driver release 
                                                // in MM/DD/YYYY format. Non-localized values in a version section cannot be translated into other languages. 
        public string DriverVersionBuild;       // This parameter is the build number.
    }
}
