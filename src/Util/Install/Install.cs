/*
 * Installs the Office integration of the PDF application and finds its install folder through the
 * registry. SetupAll copies the PDF and XPS export DLLs into the Office 2007 shared folder when
 * that Office version is present. It then registers the add-in assembly with regasm from the .NET
 * Framework install root and writes the add-in keys for Excel, Word and PowerPoint. The copy step
 * and the registration step both derive the PDF application's folder from the open command of its
 * document class. The path lookups return an empty string when nothing usable is found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using PEOfficeAddIn.Properties;

namespace PEOfficeAddIn.Util.Install
{
    static class Install
    {
        /// <summary>
        /// The CLSID that GetAddInPath looks up, first in the native CLSID branch and then in the
        /// Wow6432Node branch.
        /// </summary>
        public const string ClassGuid = "0AB6CE26-ED92-47B3-AC4A-24BCECE80A53";

        /// <summary>
        /// 安装PDF、XPS和OfficeAddIn
        /// </summary>
        public static void SetupAll()
        {
            // The DLL copy runs first, then the COM registration and the add-in keys; the two
            // steps share no state apart from the PDF folder lookup.
            SetupPdfAndxpsAddIn();
            SetupWsOfficeAddIn();
        }

        /// <summary>
        /// 安装PDF和XPS相关的插件
        /// </summary>
        private static void SetupPdfAndxpsAddIn()
        {
            // The placeholder becomes " (X86)" on 64-bit systems, giving C:\Program Files
            // (X86)\Common Files\microsoft shared\OFFICE12, or is removed on XP and 32-bit
            // systems, giving C:\Program Files\Common Files\microsoft shared\OFFICE12.
            var setupPath = @"C:\Program Files[win7SetupPart]\Common Files\microsoft shared\OFFICE12";
            var pre = "[win7SetupPart]";
            var subfix = " (X86)";
            var curOsVersion = VersionInfo.CurOsVersion;
            var officeVersions = VersionInfo.SetupedOffices;
            if (officeVersions == null || officeVersions.Length <= 0)
            {
                return;
            }
            var lst = new List<OfficeVersion>(officeVersions);
            // Nothing is copied unless Office 2007 is among the installed versions and the OS
            // version is recognised.
            if (!lst.Contains(OfficeVersion.Office2007) || curOsVersion == OsVersion.Unknow)
            {
                return;
            }
            if (curOsVersion == OsVersion.WinXp || VersionInfo.CurOsBits == OsBits.X86)
            {
                subfix = "";
            }
            setupPath = setupPath.Replace(pre, subfix);
            // The copy result is ignored, so a missing source or destination folder silently
            // leaves the DLLs uncopied.
            CopyPdfAndXpsDlls(GetPdfSetupPath(), setupPath);
        }

        /// <summary>
        /// 获取Pdf安装路径
        /// </summary>
        /// <returns></returns>
        public static string GetPdfSetupPath()
        {
            try
            {
                string appPath = GetPdfAppPath();
                if (!string.IsNullOrEmpty(appPath) && File.Exists(appPath))
                {
                    // GetPdfAppPath has already turned backslashes into slashes, so cutting at the
                    // last "/" yields the folder, for example c:/app/pdf.exe gives c:/app. A path
                    // with no "/" makes Substring throw, which is caught and turns into "".
                    return appPath.Substring(0, appPath.LastIndexOf("/", StringComparison.Ordinal)).Replace("\"", "");
                }
            }
            catch (Exception)
            {
            }
            return "";
        }

        /// <summary>
        /// 获取Pdf安装路径
        /// </summary>
        /// <returns></returns>
        public static string GetPdfAppPath()
        {
            //打开pdf的应用程序
            var pdfAppPath = @"SyromexPDF.Document\shell\open\command";

            var comKey = Registry.ClassesRoot.OpenSubKey(pdfAppPath);
            if (comKey != null)
            {
                var appStr = comKey.GetValue("") as string;
                if (!string.IsNullOrEmpty(appStr))
                {
                    if (appStr.Contains("\\"))
                    {
                        // For the value "C:\App\pdf.exe" "%1", lowercasing and removing the quoted
                        // %1 argument leaves "c:\app\pdf.exe. Swapping the slashes and dropping
                        // the file prefix and the quotes then gives c:/app/pdf.exe.
                        appStr = appStr.ToLower().Replace("\" \"%1\"", "").Replace(@"\", "/")
                            .Replace(pathPre, "").Replace(@"""", "");
                        if (File.Exists(appStr))
                        {
                            return appStr;
                        }
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// 复制Pdf和Xps的D封装动态库文件到响应的指定路径
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="descPath"></param>
        /// <returns></returns>
        private static bool CopyPdfAndXpsDlls(string srcPath, string descPath)
        {
            // Neither folder is created here, so both must already exist.
            if (string.IsNullOrEmpty(srcPath) || !Directory.Exists(srcPath) || !Directory.Exists(descPath))
                return false;
            var pdfPath = "EXP_PDF.dll";
            var xpsPath = "EXP_XPS.dll";
            try
            {
                // Each DLL is copied only if it exists in the source, and an existing copy at the
                // destination is overwritten. The method still returns true when neither file was
                // present.
                if (File.Exists(Path.Combine(srcPath, pdfPath)))
                    File.Copy(Path.Combine(srcPath, pdfPath), Path.Combine(descPath, pdfPath), true);
                if (File.Exists(Path.Combine(srcPath, xpsPath)))
                    File.Copy(Path.Combine(srcPath, xpsPath), Path.Combine(descPath, xpsPath), true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获取AddIn绝对路径
        /// </summary>
        /// <returns></returns>
        public static string GetAddInPath()
        {
            try
            {
                var path32 = @"CLSID\{" + ClassGuid + @"}\InprocServer32";
                var path64 = @"Wow6432Node\CLSID\{" + ClassGuid + @"}\InprocServer32";
                var key = "CodeBase";
                // If the native CLSID key is missing, the 32-bit registry view under Wow6432Node
                // is tried instead.
                var comKey = Registry.ClassesRoot.OpenSubKey(path32) ?? Registry.ClassesRoot.OpenSubKey(path64);

                if (comKey != null)
                {
                    var result = "";
                    var lst = new List<string>(comKey.GetValueNames());
                    if (lst.Contains(key) || lst.Contains(key.ToLower()) || lst.Contains(key.ToUpper()))
                    {
                        result = comKey.GetValue(key) as string;
                        if (!string.IsNullOrEmpty(result))
                        {
                            result = result.ToLower().Replace(pathPre, "");
                        }
                    }
                    if (!string.IsNullOrEmpty(result) && File.Exists(result))
                    {
                        return result;
                    }
                }
            }
            catch (Exception)
            {
                return "";
            }
            return "";
        }

        /// <summary>
        /// 安装OfficeAddIn
        /// </summary>
        private static void SetupWsOfficeAddIn()
        {
            // The add-in assembly is registered before its Office add-in keys are written.
            RegComDll(false);

            RegWsOfficeAddIn(false);  //修改add_in 注册表
        }

        /// <summary>
        /// 注册PDF的com相关的插件
        /// </summary>
        /// <param name="uninstall"></param>
        private static void RegComDll(bool uninstall = false)
        {
            // The assembly is expected in the AddIn subfolder of the PDF application's folder.
            var comDll = Path.Combine(GetPdfSetupPath(),"AddIn\\PEOfficeAddIn.dll");
            var netfxRootPath = @"SOFTWARE\Microsoft\.NETFramework";
            var netfxKey = "InstallRoot";
            var regasmFile = @"regasm.exe" + (uninstall ? " /u" : "");
            var netfxRootKey=Registry.LocalMachine.OpenSubKey(netfxRootPath);
            if (netfxRootKey != null)
            {
                var netfxRoot = netfxRootKey.GetValue(netfxKey) as string;
                if (!string.IsNullOrEmpty(netfxRoot) && Directory.Exists(netfxRoot))
                {
                    // The version subfolders of InstallRoot are searched in enumeration order, and
                    // only the first one that contains regasm.exe is used, after which the method
                    // returns.
                    foreach (var dir in new DirectoryInfo(netfxRoot).GetDirectories())
                    {
                        var regasmFilePath = Path.Combine(dir.FullName, regasmFile);
                        if (File.Exists(regasmFilePath) && File.Exists(comDll))
                        {
                            RunCmd(regasmFilePath, comDll);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 安装在线转换Office-PDF插件
        /// </summary>
        /// <param name="uninstall"></param>
        private static void RegWsOfficeAddIn(bool uninstall = false)
        {
            var addInsPath = @"SOFTWARE\Microsoft\Office\[AppType]\Addins\PEOfficeAddIn.Connect";
            var appTypes = new[] { "Excel", "Word", "PowerPoint" };
            var subKeys = new[] { "Description", "FriendlyName", "LoadBehavior" };
            // These values line up by index with subKeys and RegTypes. LoadBehavior 3 makes Office
            // load the add-in at startup.
            var subValues = new object[] { "SyroMex PDFElement AddIn", "SyroMex PDFElement AddIn", 3 };
            var RegTypes = new[] { RegistryValueKind.String, RegistryValueKind.String, RegistryValueKind.DWord };
            foreach (var appType in appTypes)
            {
                var path = addInsPath.Replace("[AppType]", appType);
                // The key is opened writable only when installing.
                var regKey = Registry.LocalMachine.OpenSubKey(path, !uninstall);
                // During uninstall, a missing key ends the whole loop, so the applications later
                // in the list are not visited.
                if (regKey == null && uninstall)
                {
                    return;
                }
                // When installing, a missing key is created before its values are set.
                regKey = regKey ?? Registry.LocalMachine.CreateSubKey(path);
                if (regKey == null) continue;
                if (!uninstall)
                {
                    for (var i = 0; i < subKeys.Length; i++)
                    {
                        regKey.SetValue(subKeys[i], subValues[i], RegTypes[i]);
                    }
                }
                else
                {
                    // The whole add-in key is removed, including any values other than the three
                    // written above.
                    Registry.LocalMachine.DeleteSubKeyTree(path);
                }
                regKey.Close();
                
            }
        }

        /// <summary>
        /// 调用命令行+参数运行.exe
        /// </summary>
        /// <param name="program"></param>
        /// <param name="file"></param>
        private static void RunCmd(string program,string file)
        {
            try
            {
                // The program and the file are each quoted so that paths with spaces stay single
                // arguments, for example "C:\...\regasm.exe"  "c:/app/AddIn\PEOfficeAddIn.dll".
                var cmd = "\"" + program + "\"" + "  " + "\"" + file + "\"";
                const uint SW_HIDE = 0x00000000;

                // SW_HIDE runs the command without showing a window. The WinExec return value is
                // not checked, and any exception is ignored.
                WinExec(cmd, SW_HIDE);
            }
            catch (Exception)
            {
            }
        }

        [DllImport("Kernel32.dll")]
        private static extern UInt32 WinExec(String lpCmdLine, UInt32 uCmdShow);

        /// <summary>
        /// Stays lowercase because it is only matched against strings that have already been
        /// lowercased.
        /// </summary>
        private static string pathPre = "file:///"; //file path prefix
    }
}
