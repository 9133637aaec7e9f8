using System.Management;

namespace PEOfficeAddIn.Util
{
    /// <summary>
    /// 操作系统类型
    /// </summary>
    internal enum OsVersion
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknow,

        /// <summary>
        /// Win95
        /// </summary>
        Win95,

        /// <summary>
        /// Win98
        /// </summary>
        Win98,

        /// <summary>
        /// WinMe
        /// </summary>
        WinMe,

        /// <summary>
        /// WinNt3.51
        /// </summary>
        WinNt35,

        /// <summary>
        /// WinNt4.0
        /// </summary>
        WinNt40,

        /// <summary>
        /// Win2000
        /// </summary>
        Win2000,

        /// <summary>
        /// WinXP
        /// </summary>
        WinXp,

        /// <summary>
        /// Win2003
        /// </summary>
        Win2003,

        /// <summary>
        /// WinVista
        /// </summary>
        WinVista,

        /// <summary>
        /// Win7
        /// </summary>
        Win7,

        /// <summary>
        /// Win8
        /// </summary>
        Win8,

        /// <summary>
        /// Win8.1
        /// </summary>
        Win81,

        /// <summary>
        /// Win10
        /// </summary>
        Win10
    }
}
