/*
 * Drives the add-in's Create PDF button in Word, PowerPoint and Excel. Each test starts from
 * Host.Fresh, with no saved options and a new folder. It loads the add-in into a program holding a
 * text file and sets ribbon check boxes with Press. It then clicks the button through Host.Click,
 * which hands each dialog to a callback and returns the texts of the message boxes it closed, so
 * an empty list means no message box appeared. Results are read from the text lines written into
 * the produced .pdf, from the explorer.log and editor.log files that launched programs write, and
 * from the saved options file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using PEOfficeAddIn.UI;
using PEOfficeAddIn.Util.Install.Langs;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace PEOfficeAddIn.Tests
{
    public class CreatePdfTests
    {
        /// <summary>
        /// The message box text for a missing document in Word and for an empty presentation in
        /// PowerPoint; both cases expect exactly this one message.
        /// </summary>
        private const string NothingToPrint = "There is nothing to print in the document.";

        [Fact]
        public void WordPdfGoesBesideTheSourceWithTheCheckedOptionsAndIsShownInExplorer()
        {
            var folder = Host.Fresh();
            // The two lines of the source are expected back in the PDF as "Line:" entries, after a
            // Source line naming the file.
            var document = Host.Write(folder, "notes.txt", "Heading", "Body text");
            var connect = Host.LoadWord(document);
            // Press checks each box through Checkbox_onAction; the three options show up in the
            // PDF as IncludeDocProps, CreateBookmarks with heading bookmarks, and UseISO19005_1.
            connect.Press(CustomUiIds.CheckBoxConvertDocumentInformationId);
            connect.Press(CustomUiIds.CheckBoxCreateBookmarkId);
            connect.Press(CustomUiIds.CheckBoxSupportPdfa1BStandardId);

            Assert.Empty(connect.Click(CustomUiIds.ButtonCreatePdfId));

            // The output keeps the source's name and folder with .pdf as the extension, so
            // notes.txt gives notes.pdf.
            var pdf = Path.Combine(folder, "notes.pdf");
            var lines = File.ReadAllLines(pdf);
            // Only the first three lines have a fixed order; the option lines may come anywhere
            // after them, hence Contains.
            Assert.Equal(new[] { "Source: " + document, "Line: Heading", "Line: Body text" }, lines.Take(3));
            Assert.Contains("Option IncludeDocProps: True", lines);
            Assert.Contains("Option CreateBookmarks: wdExportCreateHeadingBookmarks", lines);
            Assert.Contains("Option UseISO19005_1: True", lines);
            // With View PDF Results off, Explorer is still launched with a show argument for the
            // new file; WaitForLines polls because Explorer runs as a separate process.
            Assert.Equal(new[] { "show " + pdf }, Host.WaitForLines(Path.Combine(folder, "explorer.log")));
        }

        [Fact]
        public void ViewPdfResultsOpensThePdfInTheRegisteredEditorElseInExplorer()
        {
            var folder = Host.Fresh();
            var pdf = Path.Combine(folder, "notes.pdf");
            // Host.Script makes an executable shell script named editor that writes its arguments
            // to editor.log, so the test can see which path the add-in passed.
            var editor = Host.Script(folder, "editor");
            var connect = Host.LoadWord(Host.Write(folder, "notes.txt", "Text"));
            connect.Press(CustomUiIds.CheckBoxViewPdfResultsId);
            // The editor is found through InstallName under the add-in's own HKCU key; the finally
            // block removes the key so later tests see no editor.
            using (var key = Registry.CurrentUser.CreateSubKey(Host.EditorKey))
            {
                key.SetValue("InstallName", editor);
            }
            try
            {
                connect.Click(CustomUiIds.ButtonCreatePdfId);
                // With the editor registered, the PDF path is its only argument.
                Assert.Equal(new[] { pdf }, Host.WaitForLines(Path.Combine(folder, "editor.log")));

                // The registry value still names the deleted script, and the add-in is expected to
                // fall back to Explorer, now with open instead of show.
                File.Delete(editor);
                connect.Click(CustomUiIds.ButtonCreatePdfId);
                Assert.Equal(new[] { "open " + pdf }, Host.WaitForLines(Path.Combine(folder, "explorer.log")));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(Host.EditorKey);
            }
        }

        [Fact]
        public void PromptForFileNameOpensTheSaveDialogAndCancelEndsSilently()
        {
            var folder = Host.Fresh();
            var connect = Host.LoadWord(Host.Write(folder, "notes.txt", "Text"));
            connect.Press(CustomUiIds.CheckBoxPromptForFileNameId);
            var dialogs = new List<string>();

            // The callback records each form that is not a message box and closes it, which
            // cancels the save dialog.
            var messages = connect.Click(CustomUiIds.ButtonCreatePdfId, form =>
            {
                dialogs.Add(form.GetType().Name);
                form.Close();
            });

            // Exactly one dialog, no message box and no file besides the source show that
            // cancelling ends the export without a PDF and without an error.
            Assert.Single(dialogs);
            Assert.Empty(messages);
            Assert.Equal(new[] { "notes.txt" }, Directory.GetFiles(folder).Select(Path.GetFileName));
        }

        [Fact]
        public void PowerPointPdfHasOnePagePerSlideAndAnEmptyPresentationNone()
        {
            var folder = Host.Fresh();
            var powerPoint = new PowerPoint.Application();
            var deck = Host.Write(folder, "deck.txt", "Title", "Agenda");
            // The two lines of deck.txt come out as Page 1 and Page 2 of the PDF.
            powerPoint.Open(deck);
            var connect = Host.Load(powerPoint);
            connect.Press(CustomUiIds.CheckBoxSupportPdfa1BStandardId);

            Assert.Empty(connect.Click(CustomUiIds.ButtonCreatePdfId));
            var lines = File.ReadAllLines(Path.Combine(folder, "deck.pdf"));
            Assert.Equal(new[] { "Source: " + deck, "Page 1: Title", "Page 2: Agenda" }, lines.Take(3));
            // Document information was left unchecked, so PowerPoint's option reads False; its
            // name differs from Word's IncludeDocProps.
            Assert.Contains("Option IncludeDocProperties: False", lines);
            Assert.Contains("Option UseISO19005_1: True", lines);

            // Write with no lines gives an empty file, and opening it makes it the presentation
            // the second click uses. That click shows only the nothing-to-print message and writes
            // no empty.pdf.
            powerPoint.Open(Host.Write(folder, "empty.txt"));
            Assert.Equal(new[] { NothingToPrint }, connect.Click(CustomUiIds.ButtonCreatePdfId));
            Assert.False(File.Exists(Path.Combine(folder, "empty.pdf")));
        }

        [Fact]
        public void ExcelSheetDialogShowsTheVisibleSheetsAndStoresTheChosenMode()
        {
            var folder = Host.Fresh();
            var excel = new Excel.Application();
            // Each line names a sheet; a count after ';' gives its pages (Data has 2), and a third
            // field marks it hidden or a chart sheet, as the dialog list and page lines below
            // show.
            var book = Host.Write(folder, "book.txt", "Summary", "Data;2", "Secret;1;hidden", "Graph;1;chart", "Chart");
            // Graph and Chart are then selected together; Selection keeps only the worksheet among
            // them, Chart.
            var workbook = excel.Workbooks.Open(book);
            ((Excel.Sheets)workbook.Sheets[new[] { "Graph", "Chart" }]).Select();
            var connect = Host.Load(excel);
            var shown = new List<string>();
            var pdfLists = new List<string>();
            var listsEnabled = new List<bool>();

            // The dialog opens on Entire Workbook, which lists every worksheet for the PDF; Selection
            // lists the selected worksheet. Sheet(s) is picked, then the dialog is cancelled: the
            // choice is kept, nothing is exported.
            Assert.Empty(connect.Click(CustomUiIds.ButtonCreatePdfId, form =>
            {
                // listBoxExcel holds only visible worksheets, so the hidden Secret and the chart
                // sheet Graph are left out.
                shown.AddRange(form.Find<ListBox>("listBoxExcel").Items.Cast<string>());
                pdfLists.Add(string.Join(",", form.Find<ListBox>("listBoxPdf").Items.Cast<string>()));
                // On Entire Workbook the sheet lists are disabled, so this first entry is expected
                // to be false.
                listsEnabled.Add(form.Find<GroupBox>("groupBoxExcel").Enabled);
                form.Find<RadioButton>("rbnSelection").PerformClick();
                pdfLists.Add(string.Join(",", form.Find<ListBox>("listBoxPdf").Items.Cast<string>()));
                form.Find<RadioButton>("rbnSheets").PerformClick();
                form.Find<Button>("btnCancel").PerformClick();
            }));
            Assert.Equal(new[] { "Summary", "Data", "Chart" }, shown);
            Assert.False(File.Exists(Path.Combine(folder, "book.pdf")));

            // The next dialog opens on Sheet(s), with its lists in use; Entire Workbook is picked and converted.
            var wasSheets = false;
            Assert.Empty(connect.Click(CustomUiIds.ButtonCreatePdfId, form =>
            {
                // The kept Sheet(s) choice is read before switching away, and the lists are
                // expected to be enabled this time.
                wasSheets = form.Find<RadioButton>("rbnSheets").Checked;
                listsEnabled.Add(form.Find<GroupBox>("groupBoxExcel").Enabled);
                form.Find<RadioButton>("rbnWorkbook").PerformClick();
                // btnConver is the button's name as the form has it.
                form.Find<Button>("btnConver").PerformClick();
            }));
            Assert.True(wasSheets);
            Assert.Equal(new[] { "Summary,Data,Chart", "Chart" }, pdfLists);
            Assert.Equal(new[] { false, true }, listsEnabled);
            // Entire Workbook exports every visible sheet, the chart sheet Graph included but the
            // hidden Secret not; pages are numbered within their sheet, so Data's two pages read
            // 1/2 and 2/2.
            Assert.Equal(new[] { "Source: " + book, "Page 1: Summary 1/1", "Page 2: Data 1/2", "Page 3: Data 2/2", "Page 4: Graph 1/1", "Page 5: Chart 1/1" },
                File.ReadAllLines(Path.Combine(folder, "book.pdf")).Take(6));
            // Options are written on unload; the Sheets radio entry stores the last chosen mode,
            // Workbook.
            Host.Unload(connect);
            Assert.Contains("<RadioButton Control=\"Sheets\" Value=\"Workbook\" />", File.ReadAllText(Host.OptionsFile));
        }

        [Fact]
        public void SheetDialogAddAddAllAndRemoveKeepThePdfList()
        {
            Host.Fresh();
            Host.Load(new Excel.Application());
            // As the asserts show, Sheet(s) starts from the third argument, A, and Selection from
            // the second, B.
            using (var form = new FormExcelSheets(new[] { "A", "B", "C" }, new[] { "B" }, "A"))
            {
                form.Show();
                var excelList = form.Find<ListBox>("listBoxExcel");
                var pdfList = form.Find<ListBox>("listBoxPdf");
                form.Find<RadioButton>("rbnSheets").PerformClick();
                Assert.Equal(new[] { "A" }, form.SheetsSelect);
                // Add starts disabled because no item in the Excel list is selected.
                Assert.False(form.Find<Button>("btnAdd").Enabled);

                // Adding B moves the Excel list's selection on to the next item, C.
                excelList.SelectedIndex = 1;
                form.Find<Button>("btnAdd").PerformClick();
                Assert.Equal(new[] { "A", "B" }, form.SheetsSelect);
                Assert.Equal("C", excelList.SelectedItem);

                form.Find<Button>("btnAddAll").PerformClick();
                Assert.Equal(new[] { "A", "B", "C" }, form.SheetsSelect);
                // Add All appends only the sheets not yet listed, giving A, B, C with no
                // duplicate, and then disables itself.
                Assert.False(form.Find<Button>("btnAddAll").Enabled);

                // Removing the last item, C, moves the selection back to B.
                pdfList.SelectedIndex = 2;
                form.Find<Button>("btnRemove").PerformClick();
                Assert.Equal(new[] { "A", "B" }, form.SheetsSelect);
                Assert.Equal("B", pdfList.SelectedItem);

                // Switching mode replaces the PDF list with that mode's sheets and drops the edits
                // made under Sheet(s).
                form.Find<RadioButton>("rbnSelection").PerformClick();
                Assert.Equal(new[] { "B" }, form.SheetsSelect);
                Assert.Equal(new[] { "B" }, pdfList.Items.Cast<string>());
            }
        }

        [Fact]
        public void NoDocumentOrALockedPdfShowsAMessageAndExportsNothing()
        {
            var folder = Host.Fresh();
            // A Word with no open document gives the nothing-to-print message.
            Assert.Equal(new[] { NothingToPrint }, Host.Load(new Word.Application()).Click(CustomUiIds.ButtonCreatePdfId));

            var connect = Host.LoadWord(Host.Write(folder, "notes.txt", "Text"));
            var pdf = Host.Write(folder, "notes.pdf", "old");
            // An exclusive handle keeps the old PDF locked. The expected text is the runtime's
            // IOException message for opening that file, which the add-in is expected to show
            // unchanged.
            using (new FileStream(pdf, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                var expected = Assert.ThrowsAny<IOException>(() => File.Open(pdf, FileMode.Append)).Message;
                Assert.Equal(new[] { expected }, connect.Click(CustomUiIds.ButtonCreatePdfId));
            }
            // The old content remains, so a failed export leaves the existing file as it was.
            Assert.Equal(new[] { "old" }, File.ReadAllLines(pdf));
        }
    }
}
