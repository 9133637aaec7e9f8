/*
 * Selects what to process: whole workbook, current selection, or sheets.
 */
namespace PEOfficeAddIn.Util
{
    internal enum SheetType
    {
        Workbook,
        Selection,
        Sheets,
    }
}
