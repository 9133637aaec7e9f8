/*
 * Runs a WMI query for every Win32_BIOS object. Each object is written to the console and joined
 * into one string. The method waits for a line of console input, then shows the string in a
 * message box. Any exception shows "Failed!" instead. It always returns 0.
 */
using System.Management;

namespace PEOfficeAddIn.Util.Process
{
    class QuerySelectFullString
    {
        public static int Test(string[] args)
        {
            try
            {
                //打印bios详细信息
                WqlObjectQuery biosQuery = new WqlObjectQuery("SELECT * FROM win32_bios");
                ManagementObjectSearcher biosSearcher = new ManagementObjectSearcher(biosQuery);
                string r = "";
                foreach (ManagementObject bios in biosSearcher.Get())
                {
                    System.Console.WriteLine(bios);
                    // Each object is turned into text with ToString and appended, with no
                    // separator between objects.
                    r += bios;
                }
                System.Console.ReadLine();
                System.Windows.Forms.MessageBox.Show(r);
            }
            catch (System.Exception)
            {
                System.Windows.Forms.MessageBox.Show("Failed!");
            }
            return 0;
        }
    }
}
