/*
 * Reports the process pointer width, a coarse Windows family taken from Environment.OSVersion, and
 * the Office versions registered under HKLM. GetOffices first calls GetRegOfficeVers, which also
 * returns the opened Office root key through an out parameter. It then checks each version's
 * InstallRoot and maps the key name with ConvertVer. Every property recomputes on each read, and
 * nothing is cached. Failures and empty results come back as null rather than an empty array.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace PEOfficeAddIn.Util.Install
{
    internal static class VersionInfo
    {
        public static OsBits CurOsBits
        {
            get
            {
                // IntPtr.Size reflects the running process, so a 32-bit process on 64-bit Windows
                // still reports X86.
                return (IntPtr.Size == 4) ? OsBits.X86 : (IntPtr.Size == 8) ? OsBits.X64 : OsBits.Others;
            }
        }

        public static OsVersion CurOsVersion
        {
            get {
                return Os();
            }
        }
        /// <summary>
        /// The ranges are half-open: 5.1 up to 5.2 gives WinXp, 6.0 up to 6.2 gives Win7, and 6.2
        /// up to 11.0 gives Win10. For example, 6.1 maps to Win7, while 5.2 or any non-NT platform
        /// falls through to Unknow.
        /// </summary>
        private static OsVersion Os() {
            var os = Environment.OSVersion;
            var platform = os.Platform;
            switch (platform)
            {
                case PlatformID.Win32NT://windows
                    if (os.Version.CompareTo(new Version(5, 1)) >= 0 && os.Version.CompareTo(new Version(5, 2)) < 0)
                    {
                        return OsVersion.WinXp;
                    }
                    else if (os.Version.CompareTo(new Version(6, 0)) >= 0 && os.Version.CompareTo(new Version(6, 2)) < 0)
                    {
                        return OsVersion.Win7;
                    }
                    else if (os.Version.CompareTo(new Version(6, 2)) >= 0 && os.Version.CompareTo(new Version(11, 0)) < 0)
                    {
                        return OsVersion.Win10;
                    }
                    else { break; }
                default:
                    break;
            }
            return OsVersion.Unknow;
        }
        public static OfficeVersion[] SetupedOffices { 
            get{
                return GetOffices();
            }
        }
        private static OfficeVersion[] GetOffices() {
            try
            {
                // An unrecognised OS skips the whole lookup and reaches the final null.
                if (CurOsVersion != OsVersion.Unknow)
                {
                    RegistryKey regMachine;
                    var vers = GetRegOfficeVers(out regMachine);
                    // regMachine is the Office root key opened by GetRegOfficeVers, and both it
                    // and the version list must be present.
                    if (vers == null || regMachine == null) { return null; }
                    var lstVer = new List<string>(vers);
                    if (lstVer.Count < 1)
                    {
                        return null;
                    }
                    List<OfficeVersion> results = new List<OfficeVersion>();
                    foreach (string verCur in lstVer)
                    {
                        // A version counts only when its InstallRoot has a value named path,
                        // matched case-insensitively, that points at an existing directory.
                        var regInstall = regMachine.OpenSubKey(verCur + "\\Common\\InstallRoot");
                        if (regInstall != null)
                        {
                            var names = regInstall.GetValueNames();
                            foreach (string nameCur in names)
                            {
                                if (nameCur.ToLower().Equals("path"))
                                {
                                    string path = regInstall.GetValue(nameCur) as string;
                                    if (!string.IsNullOrEmpty(path) && System.IO.Directory.Exists(path))
                                    {
                                        // A key that passes the check but has no matching enum
                                        // value still adds Unknow.
                                        results.Add(ConvertVer(verCur));
                                    }
                                }
                            }
                            regInstall.Close();
                        }
                    }
                    // Callers get null instead of an empty array when no version qualifies.
                    if (results.Count < 1)
                    {
                        return null;
                    }
                    return results.ToArray();
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }
        private static string[] GetRegOfficeVers(out RegistryKey reg) {
            reg = null;
            // Subkeys whose names contain .0, such as 14.0, are treated as versions, and all
            // others are ignored.
            string root = "SOFTWARE\\Microsoft\\Office";
            string match = ".0";
            var curOsVersion = CurOsVersion;
            try
            {
                // The registry is read only for the three recognised OS families; any other OS
                // returns null with reg left null.
                if (curOsVersion == OsVersion.WinXp || curOsVersion == OsVersion.Win7 || curOsVersion == OsVersion.Win10)
                {
                    reg = Registry.LocalMachine.OpenSubKey(root);
                    if (reg == null)
                    {
                        return null;
                    }
                    var subKeys = reg.GetSubKeyNames();
                    List<string> lstVer = new List<string>();
                    foreach (string curKey in subKeys)
                    {
                        if (curKey.Contains(match))
                        {
                            lstVer.Add(curKey);
                        }
                    }
                    if (lstVer.Count > 0)
                    {
                        return lstVer.ToArray();
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }
        private static OfficeVersion ConvertVer(string ver) {
            if (!string.IsNullOrEmpty(ver))
            {
                try
                {
                    int value;
                    string match = ".0";
                    // Removing .0 turns 14.0 into 14. The number is cast to OfficeVersion only if
                    // it lies between the Office2007 and Office2016 values inclusive, otherwise
                    // the result is Unknow.
                    if (Int32.TryParse(ver.Replace(match, ""), out value) && value != 0)
                    {
                        if (value >= (int)OfficeVersion.Office2007 && value <= (int)OfficeVersion.Office2016)
                        {
                            return (OfficeVersion)value;
                        }
                    }
                }
                catch (Exception)
                {
                    return OfficeVersion.Unknow;
                }
            }
            // Empty input, unparsable text or zero also yield Unknow.
            return OfficeVersion.Unknow;
        }

    }
}
