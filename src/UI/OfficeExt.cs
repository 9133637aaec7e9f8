/*
 * Extension methods that turn Word documents, PowerPoint presentations and Excel workbooks into
 * PDF files through each application's ExportAsFixedFormat. They return true on success and false
 * on a null input or any caught exception. For a workbook, the public ExportPdf first collects the
 * visible and the selected sheets. It then asks the user through FormExcelSheets whether to export
 * the whole workbook, the current selection or chosen sheets, and remembers that choice in
 * StateConfig. Partial exports work on a saved copy opened in a second Excel started through COM;
 * sheets are reordered or deleted there, the copy is exported, and that Excel is quit in a finally
 * block.
 */
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace PEOfficeAddIn.UI
{
    public static class OfficeExt
    {
        /// <summary>
        /// Exports the whole document at print quality, so From and To do not limit it. The
        /// trailing true arguments keep IRM, write structure tags and bitmap missing fonts, pdfa
        /// asks for ISO 19005-1 output, and createBookmark turns headings into bookmarks.
        /// </summary>
        public static bool ExportPdf(this Document doc, string filename, bool open = false, bool docInfo = false, bool createBookmark = false, bool pdfa = false)
        {
            try
            {
                if (doc != null)
                {
                    // The last parameter of Word's ExportAsFixedFormat is a ref object, so Missing
                    // must sit in a local variable to be passed by reference.
                    object Missing = System.Reflection.Missing.Value;
                    doc.ExportAsFixedFormat(filename,
                            WdExportFormat.wdExportFormatPDF, open, WdExportOptimizeFor.wdExportOptimizeForPrint,
                            WdExportRange.wdExportAllDocument, 1, 1,
                            WdExportItem.wdExportDocumentContent,
                            docInfo, true, (createBookmark) ? WdExportCreateBookmarks.wdExportCreateHeadingBookmarks : WdExportCreateBookmarks.wdExportCreateNoBookmarks, true, true, pdfa, ref Missing);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Exports every slide for screen quality, without frames and without hidden slides. The
        /// empty slide show name together with ppPrintAll means no custom range is used, docInfo
        /// adds document properties, and pdfa asks for ISO 19005-1.
        /// </summary>
        public static bool ExportPdf(this Presentation doc, string filename, bool docInfo = false, bool pdfa = false)
        {
            try
            {
                if (doc != null)
                {
                    doc.ExportAsFixedFormat(filename, PpFixedFormatType.ppFixedFormatTypePDF,
                        PpFixedFormatIntent.ppFixedFormatIntentScreen, Microsoft.Office.Core.MsoTriState.msoFalse,
                        PpPrintHandoutOrder.ppPrintHandoutVerticalFirst, PpPrintOutputType.ppPrintOutputSlides,
                        Microsoft.Office.Core.MsoTriState.msoFalse, null, PpPrintRangeType.ppPrintAll, "", docInfo, true, true, true, pdfa, Missing.Value);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns false when the dialog is cancelled, when the Sheets choice comes back with no
        /// names, or on any exception. A null workbook, or one with no sheets, also shows the
        /// blank-document message.
        /// </summary>
        public static bool ExportPdf(this Workbook workbook, string filename, bool open = false, bool docInfo = false)
        {
            try
            {
                if (workbook == null || workbook.Sheets.Count < 1)
                {
                    CustomUI.MsgShow(MessageType.blankDoc);
                    return false;
                }
                // 当前表索引
                var activeSheet = (workbook.Application.ActiveSheet as Worksheet) ?? (workbook.Sheets[1] as Worksheet);
                if (activeSheet == null) { return false; }
                string activeSheetName = activeSheet.Name;

                // 查找页
                string[] sheets, selecteds;
                int[] selectedIdxs;
                OfficeExt.GetAllSheets(workbook, out sheets, true);
                OfficeExt.GetSelectedSheets(workbook, out selecteds, out selectedIdxs);
                // When no worksheet is selected, for example when only a chart sheet is, the
                // active sheet stands in, so the Selection mode always has at least one name.
                if (selecteds == null || selecteds.Length < 1)
                    selecteds = new string[] { activeSheetName };

                FormExcelSheets frmSheetType = new FormExcelSheets(sheets, selecteds, activeSheetName);
                // The dialog opens on the mode remembered from the last export, and the chosen
                // mode is written back only after the user confirms.
                frmSheetType.ExportSheetType = PEOfficeAddIn.Util.StateConfig.Instance.Excel.Sheets;
                if (frmSheetType.ShowDialog() == DialogResult.OK)
                {
                    PEOfficeAddIn.Util.StateConfig.Instance.Excel.Sheets = frmSheetType.ExportSheetType;
                    bool rtn = false;
                    // The three checks are independent, and a mode matching none of them leaves
                    // rtn false.
                    if (frmSheetType.ExportSheetType == PEOfficeAddIn.Util.SheetType.Workbook)
                    {
                        rtn = OfficeExt.ExportWorkbook(workbook, filename, open, docInfo);
                    }

                    if (frmSheetType.ExportSheetType == PEOfficeAddIn.Util.SheetType.Selection && selecteds.Length > 0)
                    {
                        rtn = OfficeExt.ExportSheets2Pdf(workbook, filename, selecteds, open, docInfo);
                    }
                    if (frmSheetType.ExportSheetType == PEOfficeAddIn.Util.SheetType.Sheets && frmSheetType.SheetsSelect != null && frmSheetType.SheetsSelect.Length > 0)
                    {
                        rtn = OfficeExt.ExportSheets2Pdf(workbook, filename, frmSheetType.SheetsSelect, open, docInfo);
                    }
                    return rtn;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Exports every page of the workbook as it stands: From 1 with To missing runs to the last
        /// page, and print areas are honoured because IgnorePrintAreas is false.
        /// </summary>
        private static bool ExportWorkbook(this Workbook workbook, string filename, bool open = false, bool docInfo = false)
        {
            if (workbook == null || string.IsNullOrEmpty(filename))
            {
                CustomUI.MsgShow(MessageType.blankDoc);
                return false;
            }
            try
            {
                object Missing = Type.Missing;
                workbook.ExportAsFixedFormat(XlFixedFormatType.xlTypePDF, filename,
                    XlFixedFormatQuality.xlQualityStandard, docInfo, false, 1, Missing, open, System.Reflection.Missing.Value);
                GC.Collect();
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Exports the named worksheets, in list order, as one PDF. Each named sheet found in the
        /// copy is moved to the front in turn, and pages 1 through the summed page count are
        /// exported, so only those sheets appear. Names that are not found are skipped; if none
        /// match, or the matches have no pages, the blank-document message is shown and false is
        /// returned.
        /// </summary>
        private static bool ExportSheets2Pdf(this Workbook oldWorkbook, string filename, string[] sheets = null, bool open = false, bool docInfo = false)
        {
            if (oldWorkbook == null || string.IsNullOrEmpty(filename))
            {
                CustomUI.MsgShow(MessageType.blankDoc);
                return false;
            }

            Excel.Application excelApplication = null;
            string tempName = null, filenameOld = null;
            try
            {
                string oldName = oldWorkbook.FullName;
                tempName = Path.GetTempFileName();
                // GetTempFileName creates an empty file, and appending the workbook's own
                // extension gives Excel a name it opens in the right format, e.g. X.tmp becomes
                // X.tmp.xlsx.
                filenameOld = tempName + Path.GetExtension(oldName);
                oldWorkbook.SaveCopyAs(filenameOld);

                // The copy is already saved at this point; the finally block removes it.
                if (sheets == null || sheets.Length == 0)
                {
                    CustomUI.MsgShow(MessageType.blankDoc);
                    return false;
                }

                // A separate Excel instance is created from its COM class ID, so moving and saving
                // sheets happens outside the user's workbook.
                excelApplication = (Excel.Application)System.Activator.CreateInstance(System.Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                Excel.Workbooks excelWorkbookList = excelApplication.Workbooks;
                object Missing = Type.Missing;
                var workbook = excelWorkbookList.Open(filenameOld, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing);

                // Alerts are turned off so that moving sheets and saving cannot stop on a dialog
                // in this instance.
                excelApplication.DisplayAlerts = false;

                // Chart sheets are left out of the lookup, so a chart's name in the list is
                // skipped like an unknown name.
                var dict = workbook.Sheets.OfType<Worksheet>().ToDictionary(item => item.Name);

                int movePosit = 0;//0为最左边的位置
                int maxPages = 0;
                foreach (string sheetName in sheets)
                {
                    if (dict.ContainsKey(sheetName))
                    {
                        var curSheet = dict[sheetName];
                        // movePosit is the slot the found sheet must take, and moving it before
                        // the sheet now in that slot gathers the found sheets at the front in list
                        // order. Example: with sheets A,B,C,D and the list D,B, D goes before A
                        // giving D,A,B,C, then B goes before A giving D,B,A,C, and the PDF holds
                        // D's pages, then B's.
                        movePosit++;
                        // Page counts are summed as each sheet is found, so the export range ends
                        // right after the last requested sheet.
                        maxPages += curSheet.PageSetup.Pages.Count;

                        Excel.Worksheet lastSheet = workbook.Sheets[movePosit];
                        if (curSheet != lastSheet)
                        {
                            curSheet.Move(lastSheet, Missing);
                        }
                    }
                }
                if (movePosit == 0 || maxPages == 0)
                {
                    CustomUI.MsgShow(MessageType.blankDoc);
                    return false;
                }
                // The new order is saved in the copy before the export reads it.
                workbook.Save();

                // The export runs from page 1 to maxPages; because the found sheets come first,
                // the pages of the sheets behind them fall outside that range.
                excelApplication.DisplayAlerts = true;
                // 开始导出
                workbook.ExportAsFixedFormat(XlFixedFormatType.xlTypePDF, filename,
                    XlFixedFormatQuality.xlQualityStandard, docInfo, false, 1, maxPages, open, System.Reflection.Missing.Value);

                workbook.Close(Missing, Missing, Missing);
                excelApplication.Workbooks.Close();
                GC.Collect();
                if (File.Exists(filenameOld))
                {
                    File.Delete(filenameOld);
                }
                return true;
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on every exit, including the early returns and caught exceptions, so the
                // Excel started above is quit.
                QuitExcel(excelApplication);
                // Both the empty file that GetTempFileName made and the copy beside it go.
                if (tempName != null)
                {
                    File.Delete(tempName);
                    File.Delete(filenameOld);
                }
            }
            return false;
        }


        /// <summary>
        /// 导出当前工作簿中idx(从0开始)中指定的工作表到新的路径下 临时文件
        /// </summary>
        public static bool SaveSheets(this Workbook oldWorkbook, string filename, int[] idxs = null)
        {
            if (oldWorkbook == null || string.IsNullOrEmpty(filename))
                return false;

            Excel.Application excelApplication = null;
            try
            {
                // The copy at filename is made first, so when idxs is null or empty the call ends
                // here and returns true with every sheet kept.
                oldWorkbook.SaveCopyAs(filename);

                if (idxs == null || idxs.Length == 0)
                {
                    return true;
                }

                excelApplication = (Excel.Application)System.Activator.CreateInstance(System.Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                Excel.Workbooks excelWorkbookList = excelApplication.Workbooks;
                object Missing = Type.Missing;
                var workbook = excelWorkbookList.Open(filename, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing);

                excelApplication.DisplayAlerts = false;

                // 保留哪些，其余删除
                List<int> lstKeeps = new List<int>(idxs);
                List<Worksheet> toDelete = new List<Worksheet>();
                // idxs are 0-based positions in the whole Sheets collection, chart sheets
                // included, while Sheets itself is 1-based, hence i + 1. Only worksheets are
                // removed, so a chart sheet at a dropped position stays. Example: with five sheets
                // and idxs {0,2}, the sheets at 1-based positions 2, 4 and 5 are deleted.
                for (int i = 0; i < workbook.Sheets.Count; i++)
                {
                    if (!lstKeeps.Contains(i))
                    {
                        var curSheet = workbook.Sheets[i + 1] as Excel.Worksheet;
                        if (curSheet != null)
                        {
                            toDelete.Add(curSheet);
                        }
                    }
                }

                // Sheets are collected first and deleted afterwards, so a deletion cannot shift
                // the positions the loop is still checking.
                foreach (var item in toDelete)
                {
                    item.Delete();
                }
                workbook.Save();

                workbook.Close(Missing, Missing, Missing);
                excelApplication.Workbooks.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                QuitExcel(excelApplication);
            }
        }

        /// <summary>
        /// Like SaveSheets, it copies the workbook to filename and keeps only the worksheets at
        /// idxs. It then exports the copy to filename with its extension replaced by .pdf, and
        /// deletes the copy. When idxs is null or empty, it returns true right after the copy is
        /// saved.
        /// </summary>
        public static bool ExportSheets2Pdf(this Workbook oldWorkbook, string filename, int[] idxs = null, bool open = false, bool docInfo = false)
        {
            if (oldWorkbook == null || string.IsNullOrEmpty(filename))
            {
                return false;
            }

            Excel.Application excelApplication = null;
            try
            {
                oldWorkbook.SaveCopyAs(filename);

                if (idxs == null || idxs.Length == 0)
                {
                    return true;
                }

                excelApplication = (Excel.Application)System.Activator.CreateInstance(System.Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                Excel.Workbooks excelWorkbookList = excelApplication.Workbooks;
                object Missing = Type.Missing;
                var workbook = excelWorkbookList.Open(filename, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing, Missing);

                excelApplication.DisplayAlerts = false;

                // 保留哪些，其余删除
                List<int> lstKeeps = new List<int>(idxs);
                List<Worksheet> toDelete = new List<Worksheet>();
                // The positions follow the same 0-based rule as in SaveSheets.
                for (int i = 0; i < workbook.Sheets.Count; i++)
                {
                    if (!lstKeeps.Contains(i))
                    {
                        var curSheet = workbook.Sheets[i + 1] as Excel.Worksheet;
                        if (curSheet != null)
                        {
                            toDelete.Add(curSheet);
                        }
                    }
                }

                foreach (var item in toDelete)
                {
                    item.Delete();
                }

                workbook.Save();


                // The PDF name swaps the copy's extension for ".pdf", so it never is the copy's own path.
                string outPdf = Path.ChangeExtension(filename, ".pdf");

                // 开始导出
                workbook.ExportAsFixedFormat(XlFixedFormatType.xlTypePDF, outPdf,
                    XlFixedFormatQuality.xlQualityStandard, docInfo, false, 1, Missing, open, System.Reflection.Missing.Value);

                workbook.Close(Missing, Missing, Missing);

                excelApplication.Workbooks.Close();
                GC.Collect();
                // The copy is deleted only on the success path; when an exception is caught, it
                // stays at filename.
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
                return true;
            }
            catch (Exception)
            {
            }
            finally
            {
                QuitExcel(excelApplication);
            }
            return false;
        }

        /// <summary>
        /// Quits an Excel that an export started, without prompts, so its unsaved copy is closed
        /// and no hidden process stays behind.
        /// </summary>
        private static void QuitExcel(Excel.Application excelApplication)
        {
            if (excelApplication != null)
            {
                excelApplication.DisplayAlerts = false;
                excelApplication.Quit();
            }
        }

        #region 选择和获取当前excel工作表 sheet

        /// <summary>
        /// 选择特定的sheets
        /// </summary>
        public static bool SelectSheets(this Microsoft.Office.Interop.Excel.Workbook workbook, string[] sheetsNames)
        {
            try
            {
                if (workbook == null)
                    return false;

                // Indexing Worksheets with an array of names returns a Sheets group, and selecting
                // that group selects all of those sheets together; an unknown name throws, so
                // false is returned.
                Sheets sheets = workbook.Worksheets;

                ((Sheets)sheets[sheetsNames]).Select(Missing.Value);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// 获取选择的sheets
        /// </summary>
        public static bool GetSelectedSheets(this Microsoft.Office.Interop.Excel.Workbook workbook, out string[] sheetsNames, out int[] idxs)
        {
            // Both out values start as null and stay null whenever false is returned.
            sheetsNames = null;
            idxs = null;

            try
            {
                if (workbook == null)
                    return false;

                // The selection is read from the application's active window, not from the
                // workbook passed in.
                List<string> sheetNameLst = new List<string>();
                List<int> idxLst = new List<int>();

                // Only worksheets are taken; a selected chart sheet is skipped.
                foreach (Worksheet sheet in workbook.Application.ActiveWindow.SelectedSheets.OfType<Worksheet>())
                {
                    sheetNameLst.Add(sheet.Name);
                }

                // Indices are 0-based positions across all sheets, chart sheets included, which is
                // the form SaveSheets and the public ExportSheets2Pdf expect. Example: for Chart1,
                // S1, S2 with S2 selected, idxs is {2}.
                for (int i = 0; i < workbook.Sheets.Count; i++)
                {
                    Worksheet sheet = workbook.Sheets[i + 1] as Worksheet;
                    if (sheet != null && sheetNameLst.Contains(sheet.Name))
                    {
                        idxLst.Add(i);
                    }
                }

                sheetsNames = sheetNameLst.ToArray();
                idxs = idxLst.ToArray();
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// 获取所有的sheets
        /// </summary>
        public static bool GetAllSheets(this Microsoft.Office.Interop.Excel.Workbook workbook, out string[] sheetsNames, bool onlyVisibleSheets = false)
        {
            sheetsNames = null;

            try
            {
                if (workbook == null)
                    return false;

                List<string> sheetNameLst = new List<string>();

                foreach (Worksheet sheet in workbook.Sheets.OfType<Worksheet>())
                {
                    // Hidden and very hidden sheets are skipped when onlyVisibleSheets is set, and
                    // chart sheets are never listed.
                    if (onlyVisibleSheets && sheet.Visible != XlSheetVisibility.xlSheetVisible)
                        continue;

                    sheetNameLst.Add(sheet.Name);
                }

                sheetsNames = sheetNameLst.ToArray();
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }
        #endregion
    }
}
