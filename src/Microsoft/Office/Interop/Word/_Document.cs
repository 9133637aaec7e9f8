/*
 * Declares the part of Word's COM document interface the add-in calls: reading a document's full
 * path and exporting it to a fixed-format file.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// ComImport with TypeIdentifier makes this an embedded, type-equivalent interop interface: the
    /// runtime matches it to Word's type by the GUID below, so no Word interop assembly is needed
    /// at run time.
    /// </summary>
    [ComImport]
    [Guid("0002096B-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    [DefaultMember("Name")]
    public interface _Document
    {
        /// <summary>
        /// Read-only; the BStr return marshaling turns Word's COM string into a managed string.
        /// </summary>
        string FullName { [DispId(29)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// Only OutputFileName and ExportFormat are required; callers may omit the rest and the
        /// compiler supplies the declared defaults, such as exporting the whole document optimized
        /// for print without opening it afterward.
        /// </summary>
        [DispId(552)]
        void ExportAsFixedFormat([In] [MarshalAs(UnmanagedType.BStr)] string OutputFileName, [In] WdExportFormat ExportFormat, [In] [Optional] [DefaultParameterValue(false)] bool OpenAfterExport, [In] [Optional] [DefaultParameterValue(WdExportOptimizeFor.wdExportOptimizeForPrint)] WdExportOptimizeFor OptimizeFor, [In] [Optional] [DefaultParameterValue(WdExportRange.wdExportAllDocument)] WdExportRange Range, [In] [Optional] [DefaultParameterValue(1)] int From, [In] [Optional] [DefaultParameterValue(1)] int To, [In] [Optional] [DefaultParameterValue(WdExportItem.wdExportDocumentContent)] WdExportItem Item, [In] [Optional] [DefaultParameterValue(false)] bool IncludeDocProps, [In] [Optional] [DefaultParameterValue(true)] bool KeepIRM, [In] [Optional] [DefaultParameterValue(WdExportCreateBookmarks.wdExportCreateNoBookmarks)] WdExportCreateBookmarks CreateBookmarks, [In] [Optional] [DefaultParameterValue(true)] bool DocStructureTags, [In] [Optional] [DefaultParameterValue(true)] bool BitmapMissingFonts, [In] [Optional] [DefaultParameterValue(false)] bool UseISO19005_1, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object FixedFormatExtClassPtr);
    }
}
