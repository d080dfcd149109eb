namespace Intel.Tools.DeviceManager {
	/// <summary>
	/// The OS that an INF device's sections are checked against.
	/// </summary>
	public class OSInfo {
		private readonly int majorVer;
		private readonly int minorVer;
		private readonly ProductType productType;

		public OSInfo(int majorVer, int minorVer, ProductType productType, Architecture arch) {
			this.majorVer = majorVer;
			this.minorVer = minorVer;
			this.productType = productType;
			Arch = arch;
		}

		public Architecture Arch { get; private set; }

		/// <summary>
		/// True for the OS's own architecture, and for either one when Arch is both.
		/// </summary>
		public bool checkArch(Architecture arch) {
			return Arch == arch || Arch == Architecture.both;
		}

		/// <summary>
		/// True when productType is All or the OS's own type.
		/// </summary>
		public bool checkProductType(ProductType productType) {
			return productType == ProductType.All || productType == this.productType;
		}

		/// <summary>
		/// True when the OS is that version or later.
		/// </summary>
		public bool checkVersion(int majorVer, int minorVer) {
			return OSSupport.MajMin_To_Int(this.majorVer, this.minorVer) >= OSSupport.MajMin_To_Int(majorVer, minorVer);
		}
	}
}
