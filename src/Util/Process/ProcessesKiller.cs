/*
 * Ends processes by id, by name or window-title prefix, or when they are Office instances running
 * with the automation switch. WMI through System.Management supplies each process's parent id and
 * command line. Ending by id walks the whole process table and ends children before their parent,
 * recursing so that grandchildren go first. Failures on single processes are swallowed, so callers
 * learn nothing about which processes ended. GetHardDiskSerialNumber reads operating-system
 * properties from WMI and returns the Caption.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Management;

namespace PEOfficeAddIn.Util.Process
{
    public static class ProcessesKiller
    {
        public static void FindAndKillProcess(int id)
        {
            KillProcess(id);
        }

        public static void FindAndKillProcess(string name)
        {
            // Both checks are culture-sensitive prefix tests, so an empty name matches every
            // process; each match is ended together with its child processes.
            foreach (var currentProcess in System.Diagnostics.Process.GetProcesses())
            {
                if (currentProcess.ProcessName.StartsWith(name, StringComparison.CurrentCulture) ||
                    currentProcess.MainWindowTitle.StartsWith(name, StringComparison.CurrentCulture))
                    KillProcess(currentProcess.Id);
            }
        }

        public static void FindAndKillAutoOfficeProcess()
        {
            System.Diagnostics.Process[] AllProccesses = System.Diagnostics.Process.GetProcesses();
            // An exception outside the per-process kill, such as reading the name of a process
            // that has already exited, ends the whole scan.
            try
            {
                for (int i = 0; i < AllProccesses.Length; i++)
                {
                    // The name test is a quick filter. The command line must then name one of the
                    // three executables and end with "/automation -embedding", so instances whose
                    // command line lacks that switch are left alone.
                    if (AllProccesses[i].ProcessName.ToLower().Contains("excel") ||
                        AllProccesses[i].ProcessName.ToLower().Contains("winword") ||
                        AllProccesses[i].ProcessName.ToLower().Contains("powerpnt"))
                    {
                        // A process WMI cannot read gives an empty string, and Convert.ToString
                        // turns a null command line into an empty string as well, so ToLower never
                        // receives null.
                        string str = GetProcessCommandLine(AllProccesses[i].Id).ToLower();
                        if ((str.Contains("excel.exe") || str.Contains("winword.exe") || str.Contains("powerpnt.exe")) && 
                            str.EndsWith("/automation -Embedding".ToLower()))
                        {
                            // One process that cannot be ended does not stop the others.
                            try
                            {
                                AllProccesses[i].Kill();
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private static void KillProcess(int pid)
        {
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcesses();
            // Example: for pid 100 with child 200 and grandchild 300, the scan for 100 finds 200,
            // the scan for 200 finds 300 and ends it, then 200 ends, then 100.
            for (int i = 0; i < processes.Length; i++)
            {
                if (GetParentProcess(processes[i].Id) == pid)
                    KillProcess(processes[i].Id);
            }

            try
            {
                System.Diagnostics.Process process = System.Diagnostics.Process.GetProcessById(pid);
                process.Kill();
            }
            catch (ArgumentException)
            {
            }
            // The process ended meanwhile, or may not be ended; the rest of the tree goes on.
            catch (InvalidOperationException)
            {
            }
            catch (System.ComponentModel.Win32Exception)
            {
            }
        }

        private static int GetParentProcess(int id)
        {
            int result;
            using (ManagementObject managementObject =
                new ManagementObject("win32_process.handle='" + id.ToString(CultureInfo.InvariantCulture) + "'"))
            {
                try
                {
                    managementObject.Get();
                }
                catch (ManagementException)
                {
                    // -1 marks a process WMI could not read, such as one that has exited, and it
                    // matches no real pid.
                    return -1;
                }
                result = Convert.ToInt32(managementObject["ParentProcessId"], CultureInfo.InvariantCulture);
            }
            return result;
        }

        private static string GetProcessCommandLine(int id)
        {
            string result = "";
            using (ManagementObject managementObject =
                new ManagementObject("win32_process.handle='" + id.ToString(CultureInfo.InvariantCulture) + "'"))
            {
                try
                {
                    managementObject.Get();
                }
                catch (ManagementException)
                {
                    return "";
                }
                result = Convert.ToString(managementObject["CommandLine"], CultureInfo.InvariantCulture);
            }
            return result;
        }

        /// <summary>
        /// Reads the singleton Win32_OperatingSystem instance and returns its Caption. If any
        /// property read here is null, ToString throws, and the exception's message plus stack
        /// trace come back as the result.
        /// </summary>
        private static string GetHardDiskSerialNumber(string drive = "C")
        {
            drive = "C";
            try
            {
                ManagementObject disk = new ManagementObject("Win32_OperatingSystem=@");
                disk.Get();
                string info = disk["Caption"].ToString();
                info = disk["CodeSet"].ToString();
                info = disk["CountryCode"].ToString();
                info = disk["CreationClassName"].ToString();
                info = disk["CSCreationClassName"].ToString();
                info = disk["CSDVersion"].ToString();
                info = disk["CSName"].ToString();
                info = disk["Description"].ToString();
                info = disk["Locale"].ToString();
                info = disk["Manufacturer"].ToString();
                info = disk["Name"].ToString();
                info = disk["Organization"].ToString();
                info = disk["OSArchitecture"].ToString();
                info = disk["RegisteredUser"].ToString();
                info = disk["SerialNumber"].ToString();
                info = disk["SystemDevice"].ToString();
                info = disk["SystemDirectory"].ToString();
                info = disk["SystemDrive"].ToString();
                info = disk["Version"].ToString();
                info = disk["WindowsDirectory"].ToString();
                return disk["Caption"].ToString();
            }
            catch (Exception ex)
            {
                return ex.Message + ex.StackTrace;
            }
        }
    }
}
