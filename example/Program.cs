/*
 * Installs one named section of the INF given on the command line and reports the result by exit
 * code: 2 for a wrong argument count, 1 when installation throws DriverInstallationException, 0 on
 * success.
 */
using System;
using Intel.Tools.DeviceManager;

namespace Example
{
    /// <summary>
    ///  Runs one section of an INF through DriverSectionSetup: mono Example.exe file.inf Section
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: mono Example.exe <file.inf> <section>");
                return 2;
            }

            // Set before Install; otherwise the library drops its log lines.
            Log.Receiver = Console.WriteLine;
            var setup = new DriverSectionSetup(args[0]);
            try
            {
                setup.Install(args[1]);
            }
            catch (DriverInstallationException ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
            // Prints an empty path when the package is not in the store.
            Console.WriteLine("Driver store path: " + setup.Driver.DriverStoreInfPath);
            return 0;
        }
    }
}
