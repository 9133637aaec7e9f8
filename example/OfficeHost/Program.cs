// The example host: it does Office's part (and the installer's) so that the add-in can be loaded
// and used from a terminal, with the Office stand-in's program objects.
using System;
using System.Linq;
using System.Xml.Linq;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Win32;
using PEOfficeAddIn;
using PEOfficeAddIn.Util.Install;

namespace OfficeHost
{
    /// <summary>
    /// A ribbon control as the host hands it to the add-in's callbacks.
    /// </summary>
    class RibbonControl : IRibbonControl
    {
        public RibbonControl(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }

    static class Program
    {
        private const string Usage = "usage: OfficeHost word|excel|powerpoint|other [document]\n       OfficeHost install";

        /// <summary>
        /// Loads the add-in into the named program, then runs one ribbon command per input line:
        /// a button id, or "checkBoxId on|off"; an empty line or the end of input unloads it.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "install")
            {
                Install.SetupAll();
                foreach (var appType in new[] { "Excel", "Word", "PowerPoint" })
                {
                    var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\" + appType + @"\Addins\PEOfficeAddIn.Connect");
                    Console.WriteLine(appType + ": " + (key == null ? "no key" : string.Join(", ", key.GetValueNames().Select(name => name + "=" + key.GetValue(name)))));
                }
                return 0;
            }
            var application = args.Length == 0 || args.Length > 2 ? null : Open(args[0], args.Length > 1 ? args[1] : null);
            if (application == null)
            {
                Console.Error.WriteLine(Usage);
                return 1;
            }

            var connect = new Connect();
            Array custom = new object[0];
            connect.OnConnection(application, ext_ConnectMode.ext_cm_Startup, null, ref custom);
            var customUi = connect.GetCustomUI(args[0]);
            Console.WriteLine(customUi);
            var checkBoxIds = customUi == "" ? new string[0]
                : XDocument.Parse(customUi).Descendants().Where(item => item.Name.LocalName == "checkBox").Select(item => (string)item.Attribute("id")).ToArray();
            foreach (var id in checkBoxIds)
            {
                Console.WriteLine(id + " " + (connect.Checkbox_getPressed(new RibbonControl(id)) ? "on" : "off"));
            }

            string line;
            while (!string.IsNullOrEmpty(line = Console.ReadLine()))
            {
                var parts = line.Split(' ');
                if (parts.Length == 2)
                {
                    connect.Checkbox_onAction(new RibbonControl(parts[0]), parts[1] == "on");
                    Console.WriteLine(parts[0] + " " + (connect.Checkbox_getPressed(new RibbonControl(parts[0])) ? "on" : "off"));
                }
                else
                {
                    connect.ButtonAction(new RibbonControl(line));
                }
            }
            connect.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
            return 0;
        }

        /// <summary>
        /// Creates the stand-in program object and opens the document in it; any other object for "other".
        /// </summary>
        private static object Open(string program, string document)
        {
            switch (program)
            {
                case "word":
                    var word = new Microsoft.Office.Interop.Word.Application();
                    if (document != null) word.Open(document);
                    return word;
                case "excel":
                    var excel = new Microsoft.Office.Interop.Excel.Application();
                    if (document != null) excel.Workbooks.Open(document);
                    return excel;
                case "powerpoint":
                    var ppt = new Microsoft.Office.Interop.PowerPoint.Application();
                    if (document != null) ppt.Open(document);
                    return ppt;
                case "other":
                    return new object();
                default:
                    return null;
            }
        }
    }
}
