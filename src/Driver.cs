using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Intel.Tools.DeviceManager
{
    /// <summary>
    ///  A driver package, given by the path of its INF file.
    /// </summary>
    public class Driver
    {
        /// <summary>
        ///  Class contructor.
        /// </summary>
        /// <param name="infFile">Inf file path</param>
        public Driver(string infFile)
        {
            InfFile = infFile;
        }

        /// <summary>
        ///  Inf file path.
        /// </summary>
        public string InfFile { get; private set; }

        /// <summary>
        ///  The path of the package's INF in the driver store; null when the package is not in the store.
        /// </summary>
        public string DriverStoreInfPath
        {
            get
            {
                // The first call learns the size, in characters with the terminating null, through
                // the in/out count; the second fills the path.
                int size = 0;
                if (Win32Interop.DriverPackageGetPath(InfFile, null, out size) != NativeConstants.ERROR_INSUFFICIENT_BUFFER)
                {
                    return null;
                }
                StringBuilder path = new StringBuilder(size);
                if (Win32Interop.DriverPackageGetPath(InfFile, path, out size) != Win32Error.ERROR_SUCCESS)
                {
                    return null;
                }
                return path.ToString();
            }
        }

        /// <summary>
        ///  The INF's setup class, from [Version] ClassGUID.
        /// </summary>
        public Guid ClassGuid
        {
            get
            {
                return ReadInf(inf =>
                {
                    INFCONTEXT context = new INFCONTEXT();
                    string classGuid = null;
                    if (Win32Interop.SetupFindFirstLine(inf, "Version", "ClassGUID", ref context))
                    {
                        Win32Interop.SetupGetStringField(ref context, 1, out classGuid);
                    }
                    return Intel._Guid.Parse(classGuid);
                });
            }
        }

        /// <summary>
        ///  The IDs of the components that the INF lists: the third field of the lines of the
        ///  models sections that [Manufacturer] names, undecorated and with each decoration.
        /// </summary>
        public List<string> ComponentIDs
        {
            get
            {
                return ReadInf(inf =>
                {
                    List<string> ids = new List<string>();
                    INFCONTEXT manufacturer;
                    if (!Win32Interop.SetupFindFirstLine(inf, "Manufacturer", out manufacturer))
                    {
                        return ids;
                    }
                    do
                    {
                        string models, decoration, id;
                        Win32Interop.SetupGetStringField(ref manufacturer, 1, out models);
                        List<string> sections = new List<string> { models };
                        for (int field = 2; Win32Interop.SetupGetStringField(ref manufacturer, field, out decoration); field++)
                        {
                            sections.Add(models + "." + decoration);
                        }
                        foreach (string section in sections)
                        {
                            INFCONTEXT line;
                            if (!Win32Interop.SetupFindFirstLine(inf, section, out line))
                            {
                                continue;
                            }
                            do
                            {
                                if (Win32Interop.SetupGetStringField(ref line, 2, out id) && !ids.Contains(id))
                                {
                                    ids.Add(id);
                                }
                            } while (Win32Interop.SetupFindNextLine(ref line));
                        }
                    } while (Win32Interop.SetupFindNextLine(ref manufacturer));
                    return ids;
                });
            }
        }

        /// <summary>
        ///  Opens the INF, reads it and closes it again.
        /// </summary>
        /// <exception cref="DriverInstallationException">The INF cannot be opened.</exception>
        private T ReadInf<T>(Func<IntPtr, T> read)
        {
            IntPtr inf = Win32Interop.SetupOpenInfFile(InfFile);
            if (inf == new IntPtr(-1))
            {
                throw new DriverInstallationException(Marshal.GetLastWin32Error(), "Failed to open the INF file " + InfFile + ".");
            }
            try
            {
                return read(inf);
            }
            finally
            {
                Win32Interop.SetupCloseInfFile(inf);
            }
        }
    }
}
