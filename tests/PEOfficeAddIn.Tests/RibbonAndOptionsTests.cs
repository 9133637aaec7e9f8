/*
 * Checks the ribbon and the options. The ribbon XML must hold the right check boxes for Word,
 * Excel and PowerPoint, and an empty ribbon for any other host. The button images must load. Check
 * box states are kept for each program, written to the options file on unload and read back on the
 * next load. Each test starts with Host.Fresh, so no options file is left from earlier tests.
 */
using System.IO;
using PEOfficeAddIn.Util.Install.Langs;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace PEOfficeAddIn.Tests
{
    public class RibbonAndOptionsTests
    {
        /// <summary>
        /// The check box ids that all three programs show, in ribbon order; Word and PowerPoint add
        /// theirs after these.
        /// </summary>
        private const string Common = "ViewPdfResults,PromptForFileName,ConvertDocumentInformation";

        [Fact]
        public void RibbonShowsTheCheckBoxesOfEachProgramAndNoneForOthers()
        {
            Host.Fresh();
            // The ribbon XML returned depends on the program the add-in was loaded into.
            var word = Host.Load(new Word.Application()).GetCustomUI("");
            Assert.Equal(Common + ",SupportPDFA1bStandard,CreateBookmark", Host.CheckBoxes(word));
            Assert.Contains("<button id=\"CreatePDF\"", word);
            Assert.Contains("<button id=\"CreateAndEmail\"", word);
            Assert.Equal(Common, Host.CheckBoxes(Host.Load(new Excel.Application()).GetCustomUI("")));
            Assert.Equal(Common + ",SupportPDFA1bStandard", Host.CheckBoxes(Host.Load(new PowerPoint.Application()).GetCustomUI("")));
            // An object that is none of the three programs gets an empty ribbon.
            Assert.Equal("", Host.Load(new object()).GetCustomUI(""));
        }

        [Fact]
        public void ButtonImagesLoad()
        {
            Assert.Equal(32, Properties.Resources.create_2x.Width);
            Assert.Equal(32, Properties.Resources.email_2x.Width);
        }

        [Fact]
        public void CheckBoxIsKeptPerProgramAndSavedOnUnload()
        {
            Host.Fresh();
            var word = Host.Load(new Word.Application());
            // Fresh removed the options file, so every box starts unchecked.
            Assert.False(word.Pressed(CustomUiIds.CheckBoxCreateBookmarkId));
            word.Press(CustomUiIds.CheckBoxCreateBookmarkId);
            Assert.True(word.Pressed(CustomUiIds.CheckBoxCreateBookmarkId));
            Host.Unload(word);

            var excel = Host.Load(new Excel.Application());
            // Word's saved box does not show in Excel, because states are kept per program.
            Assert.False(excel.Pressed(CustomUiIds.CheckBoxCreateBookmarkId));
            excel.Press(CustomUiIds.CheckBoxViewPdfResultsId);
            Assert.True(excel.Pressed(CustomUiIds.CheckBoxViewPdfResultsId));
            Host.Unload(excel);

            word = Host.Load(new Word.Application());
            Assert.True(word.Pressed(CustomUiIds.CheckBoxCreateBookmarkId));
            Assert.False(word.Pressed(CustomUiIds.CheckBoxViewPdfResultsId));
            // Press with false unchecks the box, and the unchecked state is saved as well.
            word.Press(CustomUiIds.CheckBoxCreateBookmarkId, false);
            Host.Unload(word);
            // Each load reads the file written by the last unload, so Word sees its cleared box
            // and Excel its pressed one.
            Assert.False(Host.Load(new Word.Application()).Pressed(CustomUiIds.CheckBoxCreateBookmarkId));
            Assert.True(Host.Load(new Excel.Application()).Pressed(CustomUiIds.CheckBoxViewPdfResultsId));
        }

        [Fact]
        public void OptionsFileEntriesThatAreMissingOrUnreadableLeaveTheDefault()
        {
            Host.Fresh();
            Directory.CreateDirectory(Path.GetDirectoryName(Host.OptionsFile));
            // Entries are matched by element, Control name and a Value of True. ConvertDocInfo
            // loads, "yes" is not read as true, and a RadioButton entry does not set a check box.
            File.WriteAllText(Host.OptionsFile, "<StateConfig><Word>" +
                "<CheckBox Control=\"ConvertDocInfo\" Value=\"True\" />" +
                "<CheckBox Control=\"ViewPdfResult\" Value=\"yes\" />" +
                "<RadioButton Control=\"CreateBookmark\" Value=\"True\" />" +
                "</Word></StateConfig>");
            var word = Host.Load(new Word.Application());
            Assert.True(word.Pressed(CustomUiIds.CheckBoxConvertDocumentInformationId));
            Assert.False(word.Pressed(CustomUiIds.CheckBoxViewPdfResultsId));
            Assert.False(word.Pressed(CustomUiIds.CheckBoxCreateBookmarkId));
            // Entries under Word do not reach PowerPoint.
            Assert.False(Host.Load(new PowerPoint.Application()).Pressed(CustomUiIds.CheckBoxConvertDocumentInformationId));
        }
    }
}
