/*
 * Queries every Win32_OperatingSystem object through WMI, prints each one, waits for console input
 * and returns 0.
 */
using System;
using System.Management;

namespace PEOfficeAddIn.Util.Process
{
    class QuerySelectQuery
    {
        public static int Test(string[] args)
        {
            //Win32_OperatingSystem 信息类型
            SelectQuery query = new SelectQuery("Win32_OperatingSystem");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(query); //声明一个管理搜索器类的对象、按查询情况进行搜索

            //mobj是一个搜索到的对象
            foreach (ManagementObject mobj in searcher.Get())
            {
                // With no try/catch here, a failing query throws straight to the caller.
                System.Console.WriteLine(mobj.ToString());
            }
            System.Console.ReadLine();
            return 0;
        }
    }
}
