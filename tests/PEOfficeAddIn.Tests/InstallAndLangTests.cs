/*
 * Checks the installer and language helpers against the registry and the culture. SetupAll must
 * register the add-in for Excel, Word and PowerPoint, and the PDF editor's paths are read from a
 * registered open command. The language follows the current culture, and the texts follow the
 * language. CSV translations are merged into a copy of the language XML. Tests that change the
 * registry or the thread culture undo the change in finally.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Win32;
using PEOfficeAddIn.Util.Install;
using PEOfficeAddIn.Util.Install.Langs;
using PEOfficeAddIn.Util.Install.Langs.Helper;
using Xunit;

namespace PEOfficeAddIn.Tests
{
    public class InstallAndLangTests
    {
        [Fact]
        public void SetupAllRegistersTheAddInToLoadAtStartupInExcelWordAndPowerPoint()
        {
            try
            {
                Install.SetupAll();
                foreach (var program in new[] { "Excel", "Word", "PowerPoint" })
                {
                    using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\" + program + @"\Addins\PEOfficeAddIn.Connect"))
                    {
                        // Each program's Addins key must carry LoadBehavior 3 and non-empty name
                        // and description texts.
                        Assert.Equal(3, key.GetValue("LoadBehavior"));
                        Assert.NotEmpty((string)key.GetValue("FriendlyName"));
                        Assert.NotEmpty((string)key.GetValue("Description"));
                    }
                }
            }
            finally
            {
                // Deleting the whole Office tree undoes SetupAll for all three programs, even when
                // an assert fails midway.
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Office");
            }
        }

        [Fact]
        public void PdfAppAndSetupPathsComeFromTheRegisteredOpenCommandWhileTheFileExists()
        {
            // A unique folder keeps runs from finding each other's editor file.
            var folder = Path.Combine(Path.GetTempPath(), "peofficeaddin-" + Guid.NewGuid().ToString("n"));
            var app = Host.Write(folder, "editor.exe");
            // The editor's document type is named by its maker, the second part of the add-in's own key.
            var documentType = Host.EditorKey.Split('\\')[1] + "PDF.Document";
            using (var key = Registry.ClassesRoot.CreateSubKey(documentType + @"\shell\open\command"))
            {
                // The default value is the quoted path followed by "%1", with slashes turned to
                // backslashes; the paths read back are expected to match the file's local path.
                key.SetValue("", "\"" + app.Replace('/', '\\') + "\" \"%1\"");
            }
            try
            {
                Assert.Equal(app, Install.GetPdfAppPath());
                // The setup path is the folder that holds the editor.
                Assert.Equal(folder, Install.GetPdfSetupPath());
                // Once the file is gone, both paths come back empty although the registry entry
                // remains.
                File.Delete(app);
                Assert.Equal("", Install.GetPdfAppPath());
                Assert.Equal("", Install.GetPdfSetupPath());
            }
            finally
            {
                Registry.ClassesRoot.DeleteSubKeyTree(documentType);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SystemLanguageFollowsTheCulture()
        {
            // CurLang is read from the thread culture at each use, so the culture is saved here
            // and restored in finally.
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("zh-CN");
                Assert.Equal(MultiLangType.CHS, LangHelper.CurLang);
                // A MultiLangs built now keeps its Chinese texts after the culture changes, as the
                // checks after the French switch show.
                var chinese = new MultiLangs();

                // The language XML holds no French, so the English texts stay.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
                Assert.Equal(MultiLangType.FRA, LangHelper.CurLang);
                var english = new MultiLangs();
                Assert.Equal("Create PDF", english.ButtonCreatePdf);

                Assert.Equal("创建PDF", chinese.ButtonCreatePdf);
                Assert.Equal("文档中没有可打印的内容。", chinese.HasNoDoc);
                Assert.Equal(english.TabPage, chinese.TabPage);

                // Portuguese and Japanese check only the mapping to a language type, not the
                // texts.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
                Assert.Equal(MultiLangType.PTG, LangHelper.CurLang);
                Thread.CurrentThread.CurrentCulture = new CultureInfo("ja-JP");
                Assert.Equal(MultiLangType.JPN, LangHelper.CurLang);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CsvTranslationsUpdateTheLanguageXmlByEnglishText()
        {
            var folder = Host.Fresh();
            // The header row names the language columns, and the two data rows are keyed by their
            // English text.
            var csv = Host.Write(folder, "langs.csv", "ENG,CHS", "Create PDF,Chuangjian PDF", "cancel,Quxiao");
            var xml = Path.Combine(folder, "MutilLangs.xml");
            File.Copy(Path.Combine(Host.Root, "src", "Properties", "MutilLangs.xml"), xml);

            // Csv2Dt is expected to leave out the header, giving two rows.
            var table = new CsvHelper().Csv2Dt(csv, 0, new DataTable());
            Assert.Equal(2, table.Rows.Count);
            // UpdateXml sets the CHS text of every entry whose English text matches a row. Both
            // ButtonCreatePdf and GroupCreatePdf change. The lower-case "cancel" matches Cancel,
            // whose ENG text is also "cancel".
            new XmlHelper().UpdateXml(table, xml);

            var root = XDocument.Load(xml).Root;
            Assert.Equal("Chuangjian PDF", root.Element("CustomUI").Element("ButtonCreatePdf").Element("CHS").Value);
            Assert.Equal("Chuangjian PDF", root.Element("CustomUI").Element("GroupCreatePdf").Element("CHS").Value);
            Assert.Equal("Quxiao", root.Element("Form").Element("Cancel").Element("CHS").Value);
            Assert.Equal("cancel", root.Element("Form").Element("Cancel").Element("ENG").Value);
            // GroupGeneralSettings has no row in the CSV, so its CHS text stays as the copied XML
            // holds it.
            Assert.Equal("General Settings", root.Element("CustomUI").Element("GroupGeneralSettings").Element("CHS").Value);
        }
    }
}
