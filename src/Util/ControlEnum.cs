/*
 * Enumerates option controls, from viewing the PDF result to sheets.
 */
namespace PEOfficeAddIn.Util
{
    internal enum ControlEnum
    {
        ViewPdfResult,
        Prompt4FileName,
        ConvertDocInfo,
        SupportPdfa1BStandard,
        CreateBookmark,
        Sheets,
    }
}
