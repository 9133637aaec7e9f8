/*
 * Covers mailing the PDF and ending processes. The mail tests load Word with a one-line notes.txt
 * and click Create and Email. They detect delivery through files: a message in the folder that
 * MAPI_OUTBOX names, or logs written by scripts that the registry sets as Outlook's server or the
 * mailto handler. The process tests start copies of perl whose visible command line is rewritten
 * through $0, so unload and ProcessesKiller can be checked by name and arguments. Alive reads
 * /proc, and End kills whatever is still running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using PEOfficeAddIn.Util.Install.Langs;
using PEOfficeAddIn.Util.Process;
using Xunit;

namespace PEOfficeAddIn.Tests
{
    public class MailAndCleanupTests
    {
        private static Connect LoadWord(string folder)
        {
            return Host.LoadWord(Host.Write(folder, "notes.txt", "Text"));
        }

        /// <summary>
        /// Starts a perl copied as program, with its command line set to commandLine.
        /// </summary>
        private static Process Fake(string folder, string program, string commandLine, string script = "sleep 60")
        {
            // A copy of perl under the requested name gives the process that program name; a
            // second process with the same name reuses the copy.
            var exe = Path.Combine(folder, program);
            if (!File.Exists(exe))
            {
                File.Copy("/usr/bin/perl", exe);
            }
            // $| = 1 unbuffers stdout so a printed line reaches the test at once, $0 sets the
            // command line other processes see, and the default script keeps the process alive for
            // 60 seconds.
            return Process.Start(new ProcessStartInfo(exe, "-e \"$| = 1; $0 = '" + commandLine + "'; " + script + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
        }

        private static bool Alive(int id)
        {
            try
            {
                // An ended but unreaped process shows state Z after its name in stat and counts as
                // dead; a missing /proc entry throws an IOException and also counts as dead.
                return !File.ReadAllText("/proc/" + id + "/stat").Contains(") Z ");
            }
            catch (IOException)
            {
                return false;
            }
        }

        private static void End(params Process[] processes)
        {
            // Processes that have already exited are skipped.
            foreach (var process in processes.Where(item => !item.HasExited))
            {
                process.Kill();
            }
        }

        [Fact]
        public void CreateAndEmailMailsThePdfThroughSimpleMapi()
        {
            var folder = Host.Fresh();
            // MAPI_OUTBOX names the folder where the message file is expected; it is cleared in
            // finally.
            Environment.SetEnvironmentVariable("MAPI_OUTBOX", folder);
            try
            {
                Assert.Empty(LoadWord(folder).Click(CustomUiIds.ButtonCreateAndEmailId));
                var pdf = Path.Combine(folder, "notes.pdf");
                // The PDF is created and shown, as with Create PDF, before it is mailed.
                Assert.Equal(new[] { "show " + pdf }, Host.WaitForLines(Path.Combine(folder, "explorer.log")));
                // The message file's name is not known in advance, so the test waits for any
                // message-* file and then for its lines.
                Host.WaitFor(() => Directory.GetFiles(folder, "message-*").Any());
                Assert.Contains("Attachment: " + pdf, Host.WaitForLines(Directory.GetFiles(folder, "message-*").Single()));
            }
            finally
            {
                Environment.SetEnvironmentVariable("MAPI_OUTBOX", null);
            }
        }

        [Fact]
        public void WithoutSimpleMapiOutlookOrElseTheMailtoProgramGetsThePdf()
        {
            var folder = Host.Fresh();
            var pdf = Path.Combine(folder, "notes.pdf");
            var mailClient = Path.Combine(folder, "mail client");
            var connect = LoadWord(folder);
            // MAPI_OUTBOX is not set here; Outlook.Application gets a CLSID whose LocalServer32 is
            // a logging script.
            using (var key = Registry.ClassesRoot.CreateSubKey(@"Outlook.Application\CLSID"))
            {
                key.SetValue("", "{0006F03A-0000-0000-C000-000000000046}");
            }
            using (var key = Registry.ClassesRoot.CreateSubKey(@"CLSID\{0006F03A-0000-0000-C000-000000000046}\LocalServer32"))
            {
                key.SetValue("", Host.Script(folder, "outlook.exe"));
            }
            using (var key = Registry.ClassesRoot.CreateSubKey(@"mailto\shell\open\command"))
            {
                // The mailto command points at a quoted script in a folder whose name has a space,
                // with %1 after it.
                key.SetValue("", "\"" + Host.Script(mailClient, "mailer") + "\" %1");
            }
            try
            {
                connect.Click(CustomUiIds.ButtonCreateAndEmailId);
                // Outlook is started with -c IPM.Note, then /a before the PDF path.
                Assert.Equal(new[] { "-c IPM.Note /a " + pdf }, Host.WaitForLines(Path.Combine(folder, "outlook.exe.log")));

                // Only Outlook.Application is removed and CLSID stays, yet the add-in turns to the
                // mailto program, which gets just /a and the path.
                Registry.ClassesRoot.DeleteSubKeyTree("Outlook.Application");
                connect.Click(CustomUiIds.ButtonCreateAndEmailId);
                Assert.Equal(new[] { "/a " + pdf }, Host.WaitForLines(Path.Combine(mailClient, "mailer.log")));
            }
            finally
            {
                // The false argument lets this delete pass when the key is already gone.
                Registry.ClassesRoot.DeleteSubKeyTree("Outlook.Application", false);
                Registry.ClassesRoot.DeleteSubKeyTree("CLSID");
                Registry.ClassesRoot.DeleteSubKeyTree("mailto");
            }
        }

        [Fact]
        public void UnloadEndsAutomationOfficeOnlyAndSavesTheOptions()
        {
            var folder = Host.Fresh();
            // Two excel.exe processes: one with /automation -Embedding on its command line and one
            // opened with a workbook.
            var automation = Fake(folder, "excel.exe", "excel.exe /automation -Embedding");
            var opened = Fake(folder, "excel.exe", "excel.exe book.xlsx");
            try
            {
                Host.Unload(LoadWord(folder));
                // Unloading the add-in from Word ends only the Excel started for automation,
                // leaves the other running and writes the options file.
                Assert.True(automation.WaitForExit(5000));
                Assert.False(opened.HasExited);
                Assert.True(File.Exists(Host.OptionsFile));
            }
            finally
            {
                End(automation, opened);
            }
        }

        [Fact]
        public void ProcessesKillerEndsATreeByIdAndProcessesByName()
        {
            var folder = Host.Fresh();
            // The parent forks a child and prints the child's id, so the test can watch a process
            // it did not start itself.
            var parent = Fake(folder, "peaddin-tree", "peaddin-tree", "if (my $child = fork) { print qq($child\\n); sleep 60 } else { sleep 60 }");
            var child = int.Parse(parent.StandardOutput.ReadLine());
            var named = new[] { Fake(folder, "peaddin-named", "first"), Fake(folder, "peaddin-named", "second") };
            var other = Fake(folder, "peaddin-other", "other");
            try
            {
                Assert.True(Alive(child));
                // Killing by id ends the whole tree, child included.
                ProcessesKiller.FindAndKillProcess(parent.Id);
                Assert.True(parent.WaitForExit(5000));
                Assert.False(Alive(child));

                // A partial name ends both peaddin-named copies but not peaddin-other.
                ProcessesKiller.FindAndKillProcess("peaddin-na");
                Assert.All(named, item => Assert.True(item.WaitForExit(5000)));
                Assert.False(other.HasExited);
            }
            finally
            {
                End(named.Concat(new[] { parent, other }).ToArray());
                // The child has no Process object here, so it is killed by id if it is still
                // alive.
                if (Alive(child))
                {
                    Process.GetProcessById(child).Kill();
                }
            }
        }
    }
}
