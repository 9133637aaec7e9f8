using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Extensibility;
using Microsoft.Office.Core;
using Xunit;

// WinForms under Mono has one UI loop, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PEOfficeAddIn.Tests
{
    /// <summary>
    /// A ribbon control as a host hands it to the add-in.
    /// </summary>
    internal class Control : IRibbonControl
    {
        public Control(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }

    /// <summary>
    /// Does Office's part for the tests: joins the add-in to a stand-in program and answers its dialogs.
    /// The options file and the registry lie in the folders that tests.runsettings names.
    /// </summary>
    internal static class Host
    {
        static Host()
        {
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "stubs", "explorer") + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        /// <summary>
        /// The checkout's top folder.
        /// </summary>
        public static string Root
        {
            get
            {
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
                {
                    dir = dir.Parent;
                }
                return dir.FullName;
            }
        }

        public static string OptionsFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PEOfficeAddIn", "StateConfig.xml"); }
        }

        /// <summary>
        /// Starts a test with no saved options; returns a new folder for its files, where Explorer's stand-in logs.
        /// </summary>
        public static string Fresh()
        {
            File.Delete(OptionsFile);
            var folder = Path.Combine(Path.GetTempPath(), "PEOfficeAddIn.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("EXPLORER_LOG", Path.Combine(folder, "explorer.log"));
            return folder;
        }

        public static string Write(string folder, string name, params string[] lines)
        {
            var path = Path.Combine(Directory.CreateDirectory(folder).FullName, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        public static Connect Load(object application)
        {
            var connect = new Connect();
            Array custom = new object[0];
            connect.OnConnection(application, ext_ConnectMode.ext_cm_Startup, null, ref custom);
            return connect;
        }

        public static Connect LoadWord(string document)
        {
            var word = new Microsoft.Office.Interop.Word.Application();
            word.Open(document);
            return Load(word);
        }

        public static void Unload(Connect connect)
        {
            Array custom = new object[0];
            connect.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        }

        public static bool Pressed(this Connect connect, string id)
        {
            return connect.Checkbox_getPressed(new Control(id));
        }

        public static void Press(this Connect connect, string id, bool pressed = true)
        {
            connect.Checkbox_onAction(new Control(id), pressed);
        }

        public static string CheckBoxes(string customUi)
        {
            return string.Join(",", XDocument.Parse(customUi).Descendants().Where(item => item.Name.LocalName == "checkBox").Select(item => (string)item.Attribute("id")));
        }

        /// <summary>
        /// Clicks a ribbon button; each dialog it opens goes to answer, and each message box is
        /// closed. Returns the texts of the message boxes.
        /// </summary>
        public static List<string> Click(this Connect connect, string id, Action<Form> answer = null)
        {
            var messages = new List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                foreach (var form in Application.OpenForms.Cast<Form>().Where(item => item.Visible).ToList())
                {
                    var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) as string;
                    if (text != null)
                    {
                        messages.Add(text);
                    }
                    if (text != null || answer == null)
                    {
                        form.Close();
                    }
                    else
                    {
                        answer(form);
                    }
                }
                timer.Start();
            };
            timer.Start();
            try
            {
                connect.ButtonAction(new Control(id));
            }
            finally
            {
                timer.Dispose();
            }
            return messages;
        }

        public static T Find<T>(this Form form, string name) where T : System.Windows.Forms.Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// A shell script that writes its arguments to name.log beside it.
        /// </summary>
        public static string Script(string folder, string name)
        {
            var script = Write(folder, name, "#!/bin/sh", "echo \"$@\" > \"" + Path.Combine(folder, name + ".log") + "\"");
            var chmod = System.Diagnostics.Process.Start("chmod", "+x \"" + script + "\"");
            chmod.WaitForExit();
            Assert.Equal(0, chmod.ExitCode);
            return script;
        }

        /// <summary>
        /// The add-in's own registry key, under HKCU, that holds the editor's path.
        /// </summary>
        public static string EditorKey
        {
            get { return (string)typeof(UI.CustomUI).GetField("PERegKeyName", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        /// <summary>
        /// Waits up to ten seconds for what another thread or process does.
        /// </summary>
        public static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The lines of a file that a started process writes, once it has written them.
        /// </summary>
        public static string[] WaitForLines(string path)
        {
            WaitFor(() => File.Exists(path) && new FileInfo(path).Length > 0);
            Thread.Sleep(100);
            return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
        }
    }
}
