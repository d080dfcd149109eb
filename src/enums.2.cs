namespace Intel.Tools.DeviceManager {
    /// <summary>
    /// Numbers follow the section suffixes: .1 client, .3 server; All is zero.
    /// </summary>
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
