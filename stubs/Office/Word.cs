// Stand-in for Word's interop types (Microsoft.Office.Interop.Word): a document is a plain text file of lines.
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// The Word program object that the add-in is loaded into.
    /// </summary>
    public class Application
    {
        public Document ActiveDocument { get; private set; }

        /// <summary>
        /// Opens a document file and makes it the active document; the host does this part.
        /// </summary>
        public Document Open(string FileName)
        {
            ActiveDocument = new Document(FileName);
            return ActiveDocument;
        }
    }

    /// <summary>
    /// An open document; its text is read when it is opened.
    /// </summary>
    public class Document
    {
        private readonly string[] _lines;

        internal Document(string fileName)
        {
            FullName = Path.GetFullPath(fileName);
            _lines = File.ReadAllLines(FullName);
        }

        public string FullName { get; }

        /// <summary>
        /// Writes the document's lines and every option to OutputFileName.
        /// </summary>
        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport, WdExportOptimizeFor OptimizeFor,
            WdExportRange Range, int From, int To, WdExportItem Item, bool IncludeDocProps, bool KeepIRM, WdExportCreateBookmarks CreateBookmarks,
            bool DocStructureTags, bool BitmapMissingFonts, bool UseISO19005_1, ref object FixedFormatExtClassPtr)
        {
            FixedFormatFile.Write(OutputFileName, FullName, _lines.Select(line => "Line: " + line),
                nameof(ExportFormat), ExportFormat, nameof(OpenAfterExport), OpenAfterExport, nameof(OptimizeFor), OptimizeFor,
                nameof(Range), Range, nameof(From), From, nameof(To), To, nameof(Item), Item, nameof(IncludeDocProps), IncludeDocProps,
                nameof(KeepIRM), KeepIRM, nameof(CreateBookmarks), CreateBookmarks, nameof(DocStructureTags), DocStructureTags,
                nameof(BitmapMissingFonts), BitmapMissingFonts, nameof(UseISO19005_1), UseISO19005_1);
        }
    }

    public enum WdExportFormat
    {
        wdExportFormatPDF,
    }

    public enum WdExportOptimizeFor
    {
        wdExportOptimizeForPrint,
    }

    public enum WdExportRange
    {
        wdExportAllDocument,
    }

    public enum WdExportItem
    {
        wdExportDocumentContent,
    }

    public enum WdExportCreateBookmarks
    {
        wdExportCreateNoBookmarks,
        wdExportCreateHeadingBookmarks,
    }
}
