/*
 * Adds a PDF tab to the ribbon of Excel, Word or PowerPoint and handles its callbacks, turning the
 * active document into a PDF that can also be mailed, opened or shown in Explorer. Init stores the
 * host application and its type, and every other member branches on that type. GetCustomUiStr
 * builds the ribbon XML that names ButtonImage, ButtonAction, Checkbox_getPressed and
 * Checkbox_onAction as callbacks. A button click picks a target path, from the document's own path
 * or a save dialog, then exports and post-processes the result. Checkbox state is read from and
 * written to the per-program option sets in StateConfig.Instance.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using PEOfficeAddIn.Util;
using PEOfficeAddIn.Util.Converter;
using PEOfficeAddIn.Util.Install;
using PEOfficeAddIn.Util.Install.Langs;
using PEOfficeAddIn.Util.Mail;
using PEOfficeAddIn.Util.Process;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using stdole;

namespace PEOfficeAddIn.UI
{
    static class CustomUI
    {
        /// <summary>
        /// When true, OpenPDF launches the program found under PERegKeyName if that file exists,
        /// and falls back to explorer otherwise.
        /// </summary>
        private static bool OpenByPeDefault = true;//should be true;
        /// <summary>
        /// Subkey read under HKEY_CURRENT_USER by GetPEPath.
        /// </summary>
        private static string PERegKeyName = "SOFTWARE\\Syromex\\PDFelement";

        /// <summary>
        /// WinExec runs a command line. RunMethon uses it with SW_SHOW, which has the same value as
        /// ShowWindowCommands.SW_SHOW.
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern uint WinExec(string lpCmdLine, uint uCmdShow);
        static uint SW_SHOW = 5;
        [DllImport("shell32.dll", EntryPoint = "ShellExecute")]
        private static extern IntPtr ShellExecute(IntPtr hwnd, string lpszOp, string lpszFile, string lpszParams, string lpszDir, ShowWindowCommands fsShowCmd);
        private enum ShowWindowCommands : int
        {
            /// <summary>
            /// Hides the window and activates another window.
            /// </summary>
            SW_HIDE = 0,
            /// <summary>
            /// Activates and displays a window. If the window is minimized or 
            /// maximized, the system restores it to its original size and position.
            /// An application should specify this flag when displaying the window 
            /// for the first time.
            /// </summary>
            SW_SHOWNORMAL = 1,
            /// <summary>
            /// Same as SW_SHOWNORMAL.
            /// </summary>
            SW_NORMAL = 1,
            /// <summary>
            /// Activates the window and displays it as a minimized window.
            /// </summary>
            SW_SHOWMINIMIZED = 2,
            /// <summary>
            /// Activates the window and displays it as a maximized window.
            /// </summary>       
            SW_SHOWMAXIMIZED = 3,
            /// <summary>
            /// Maximizes the specified window.
            /// </summary>
            SW_MAXIMIZE = 3,
            /// <summary>
            /// Displays a window in its most recent size and position. This value 
            /// is similar to the Windows.SHOW_NORMAL, except the window is not 
            /// actived.
            /// </summary>
            SW_SHOWNOACTIVATE = 4,
            /// <summary>
            /// Activates the window and displays it in its current size and position. 
            /// </summary>
            SW_SHOW = 5,
            /// <summary>
            /// Minimizes the specified window and activates the next top-level 
            /// window in the Z order.
            /// </summary>
            SW_MINIMIZE = 6,
            /// <summary>
            /// Displays the window as a minimized window. This value is similar to
            /// the Windows.SHOW_MINIMIZED, except the window is not activated.
            /// </summary>
            SW_SHOWMINNOACTIVE = 7,
            /// <summary>
            /// Displays the window in its current size and position. This value is 
            /// similar to the Windows.SHOW_NORMAL, except the window is not activated.
            /// </summary>
            SW_SHOWNA = 8,
            /// <summary>
            /// Activates and displays the window. If the window is minimized or 
            /// maximized, the system restores it to its original size and position. 
            /// An application should specify this flag when restoring a minimized window.
            /// </summary>
            SW_RESTORE = 9,
            /// <summary>
            /// Sets the show state based on the SW_* value specified in the 
            /// STARTUPINFO structure passed to the CreateProcess function by the 
            /// program that started the application.
            /// </summary>
            SW_SHOWDEFAULT = 10,
            SW_MAX = 10
        }

        #region UI

        /// <summary>
        /// Host application objects set by Init. Each use checks the reference for null and checks
        /// that an active document, workbook or presentation exists before touching it.
        /// </summary>
        private static Microsoft.Office.Interop.Excel.Application _excel = null;
        private static Microsoft.Office.Interop.Word.Application _word = null;
        private static Microsoft.Office.Interop.PowerPoint.Application _ppt = null;
        /// <summary>
        /// Chooses the ribbon layout, the option set and the export call. AppType.Others produces
        /// no ribbon and makes the checkbox callbacks do nothing.
        /// </summary>
        private static AppType _appType;

        /// <summary>
        /// Must run before the ribbon XML is requested or any callback fires, because all of them
        /// read these statics.
        /// </summary>
        public static void Init(AppType appType, Microsoft.Office.Interop.Excel.Application excel, Microsoft.Office.Interop.Word.Application word, Microsoft.Office.Interop.PowerPoint.Application ppt)
        {
            _appType = appType;
            _excel = excel;
            _word = word;
            _ppt = ppt;
        }

        /// <summary>
        /// Returns an empty string for AppType.Others, so no tab is added. Otherwise it builds one
        /// tab with a create group and a settings group. The PDF/A checkbox is added only for Word
        /// and PowerPoint, and the bookmark checkbox only for Word. The callback names in onAction,
        /// getImage and getPressed must match the methods below. Labels and tips come from
        /// MultiLangs and are inserted into the XML as they are.
        /// </summary>
        public static string GetCustomUiStr()
        {
            return (_appType == AppType.Others) ? "" :
                "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" +
                "<customUI xmlns=\"http://schemas.microsoft.com/office/2006/01/customui\">" +
                "<ribbon>" +
                "<tabs>" +
                "<tab id=\"" + CustomUiIds.TabId + "\" label=\"" + MultiLangs.Instance.TabPage + "\">" +
                "<group id=\"" + CustomUiIds.GroupCreatePdfId + "\" label=\"" + MultiLangs.Instance.GroupCreatePdf + "\">" +
                "<button id=\"" + CustomUiIds.ButtonCreatePdfId + "\" label=\"" + MultiLangs.Instance.ButtonCreatePdf + "\" size=\"large\"" +
                " screentip=\"" + MultiLangs.Instance.ButtonCreatePdf + "\" supertip=\"" + MultiLangs.Instance.ButtonCreatePdfTip + "\"" +
                " onAction=\"ButtonAction\" getImage=\"ButtonImage\" />" +
                "<button id=\"" + CustomUiIds.ButtonCreateAndEmailId + "\"  label=\"" + MultiLangs.Instance.ButtonCreateAndEmail + "\" size=\"large\"" +
                " screentip=\"" + MultiLangs.Instance.ButtonCreateAndEmail + "\" supertip=\"" + MultiLangs.Instance.ButtonCreateAndEmailTip + "\"" +
                " onAction=\"ButtonAction\" getImage=\"ButtonImage\" />" +
                "</group >" +
                "<group id=\"" + CustomUiIds.GroupGeneralSettingsId + "\" label=\"" + MultiLangs.Instance.GroupGeneralSettings + "\"> " +
                "<checkBox id=\"" + CustomUiIds.CheckBoxViewPdfResultsId + "\" label=\"" + MultiLangs.Instance.CheckBoxViewPdfResults + "\"" +
                " getPressed=\"Checkbox_getPressed\"  screentip=\"" + MultiLangs.Instance.CheckBoxViewPdfResults + "\"" +
                " supertip=\"" + MultiLangs.Instance.CheckBoxViewPdfResultsTip + "\" onAction=\"Checkbox_onAction\" />" +
                "<checkBox id=\"" + CustomUiIds.CheckBoxPromptForFileNameId + "\" label=\"" + MultiLangs.Instance.CheckBoxPromptForFileName + "\"" +
                " getPressed=\"Checkbox_getPressed\"  screentip=\"" + MultiLangs.Instance.CheckBoxPromptForFileName + "\"" +
                " supertip=\"" + MultiLangs.Instance.CheckBoxPromptForFileNameTip + "\" onAction=\"Checkbox_onAction\" />" +
                "<checkBox id=\"" + CustomUiIds.CheckBoxConvertDocumentInformationId + "\" label=\"" + MultiLangs.Instance.CheckBoxConvertDocumentInformation + "\"" +
                " getPressed=\"Checkbox_getPressed\"  screentip=\"" + MultiLangs.Instance.CheckBoxConvertDocumentInformation + "\"" +
                " supertip=\"" + MultiLangs.Instance.CheckBoxConvertDocumentInformationTip + "\" onAction=\"Checkbox_onAction\" />" +
                              ((_appType == AppType.Word || _appType == AppType.Ppt) ?
                              "<checkBox id=\"" + CustomUiIds.CheckBoxSupportPdfa1BStandardId + "\" label=\"" + MultiLangs.Instance.CheckBoxSupportPdfa1BStandard + "\"" +
                              " getPressed=\"Checkbox_getPressed\"  screentip=\"" + MultiLangs.Instance.CheckBoxSupportPdfa1BStandard + "\"" +
                              " supertip=\"" + MultiLangs.Instance.CheckBoxSupportPdfa1BStandardTip + "\" onAction=\"Checkbox_onAction\" />" : "") +
                              ((_appType == AppType.Word) ?
                              "<checkBox id=\"" + CustomUiIds.CheckBoxCreateBookmarkId + "\" label=\"" + MultiLangs.Instance.CheckBoxCreateBookmark + "\"" +
                              " getPressed=\"Checkbox_getPressed\"  screentip=\"" + MultiLangs.Instance.CheckBoxCreateBookmark + "\"" +
                              " supertip=\"" + MultiLangs.Instance.CheckBoxCreateBookmarkTip + "\" onAction=\"Checkbox_onAction\" />" : "") +
                "</group ></tab></tabs></ribbon></customUI>";
        }

        /// <summary>
        /// Uses the email image for the create-and-email button and the create image for any other
        /// control id.
        /// </summary>
        public static IPictureDisp ButtonImage(IRibbonControl control)
        {
            if (control.Id == CustomUiIds.ButtonCreateAndEmailId)
            {
                return PictureConverter.ImageToIPictureDisp(Properties.Resources.email_2x);
            }
            return PictureConverter.ImageToIPictureDisp(Properties.Resources.create_2x);
        }

        /// <summary>
        /// Both create buttons run the same path: pick a target, check it can be written, export,
        /// then mail and open the file, or show it in Explorer. Any exception, including a locked
        /// target file, is caught and shown as a warning box.
        /// </summary>
        public static void ButtonAction(IRibbonControl control)
        {
            try
            {
                if (control.Id.Equals(CustomUiIds.ButtonCreatePdfId)
                    || control.Id.Equals(CustomUiIds.ButtonCreateAndEmailId) )
                {
                    bool noDoc;
                    // noDoc covers a missing document, an empty workbook or presentation, and any
                    // failure while reading the document.
                    var pdfName = GetSaveFileName(out noDoc);
                    if (noDoc)
                    {
                        MsgShow(MessageType.noDoc);
                        return;
                    }

                    // An empty name here means the save dialog was cancelled, so the method
                    // returns without a message.
                    if (string.IsNullOrEmpty(pdfName))
                    {
                        return; 
                    }
                    var appPath = Install.GetPdfAppPath();
                    var isMail = control.Id.Equals(CustomUiIds.ButtonCreateAndEmailId);
                    var ret = false;
                    var isOpen = false;
                    // isOpen and ret stay false unless the matching host has an active document,
                    // so in that case nothing further happens after the export step.
                    if (_appType == AppType.Excel)
                    {
                        if (_excel != null && _excel.ActiveWorkbook != null)
                        {
                            isOpen = StateConfig.Instance.Excel.ViewPdfResult;
                            // Called before exporting so that an existing target that cannot be
                            // opened for writing throws, and the outer catch reports it, before
                            // any export is attempted.
                            CheckFileWritePermission(pdfName);
                            ret = OfficeExt.ExportPdf(_excel.ActiveWorkbook, pdfName, false, StateConfig.Instance.Excel.ConvertDocInfo);
                        }
                    }
                    else if (_appType == AppType.Word)
                    {
                        if (_word != null && _word.ActiveDocument != null)
                        {
                            isOpen = StateConfig.Instance.Word.ViewPdfResult;
                            CheckFileWritePermission(pdfName);
                            ret = OfficeExt.ExportPdf(_word.ActiveDocument, pdfName, false, StateConfig.Instance.Word.ConvertDocInfo,
                                StateConfig.Instance.Word.CreateBookmark, StateConfig.Instance.Word.SupportPdfa1BStandard);
                        }
                    }
                    else if (_appType == AppType.Ppt) 
                    {
                        if (_ppt != null && _ppt.ActivePresentation != null)
                        {
                            isOpen = StateConfig.Instance.Ppt.ViewPdfResult;
                            CheckFileWritePermission(pdfName);
                            ret = OfficeExt.ExportPdf(_ppt.ActivePresentation, pdfName, StateConfig.Instance.Ppt.ConvertDocInfo,
                                StateConfig.Instance.Ppt.SupportPdfa1BStandard);
                        }
                    }
                    // Mailing and opening happen only when the export reported success and the
                    // file is actually on disk.
                    if (ret && File.Exists(pdfName))
                    {
                        if (isMail)
                        {
                            // Sending runs on a thread-pool task, so the ribbon callback returns
                            // without waiting for the mail step.
                            Task.Factory.StartNew(() =>
                            {
                                Mail.Send(pdfName);
                            });
                        }
                        // View PDF Results chooses between opening the PDF and selecting it in an
                        // Explorer window.
                        if (isOpen)
                        {
                            OpenPDF(pdfName);
                        }
                        else
                        {
                            ExplorerFile(pdfName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MsgShow(ex.Message, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// For an existing file, it opens the file in append mode and closes it again. This throws
        /// if the file is read-only or held by another process. A path that does not exist yet is
        /// not checked.
        /// </summary>
        private static void CheckFileWritePermission(string fileName)
        {
            if(File.Exists(fileName)) File.Open(fileName, FileMode.Append).Dispose();
        }
        /// <summary>
        /// Passing the quoted path to explorer opens it with the shell's default handler. When the
        /// registry gives an existing executable, that program gets the path as its argument
        /// instead.
        /// </summary>
        private static void OpenPDF(string pdfFileName)
        {
            if (File.Exists(pdfFileName))
            {
                var p = new Process();
                p.StartInfo.Arguments = "\"" + pdfFileName + "\"";
                p.StartInfo.FileName = "explorer";
                if (OpenByPeDefault) 
                {
                    var pePath = GetPEPath();
                    if (File.Exists(pePath))
                    {
                        p.StartInfo.FileName = pePath;
                    }
                }
                p.Start();
                p.Dispose();
            }
        }
        /// <summary>
        /// Returns the InstallName value from the HKCU key, or an empty string when the key is
        /// missing. An empty result fails File.Exists in OpenPDF, which then keeps explorer.
        /// </summary>
        private static string GetPEPath()
        {
            var pdfKey = Registry.CurrentUser.OpenSubKey(PERegKeyName);
            if (pdfKey != null)
            {
                // The default of "" keeps ToString from failing when the key exists but the value
                // does not.
                var installName = pdfKey.GetValue("InstallName", "").ToString();
                pdfKey.Close();
                return installName;
            }
            return "";
        }

        /// <summary>
        /// "/select," opens the folder with the given item highlighted. The path is quoted so that
        /// spaces survive.
        /// </summary>
        static private void ExplorerFile(string filepath)
        {
            if (File.Exists(filepath) || Directory.Exists(filepath))
            {
                // Process.Start can return null when no new process is started, hence the
                // null-conditional Dispose.
                Process.Start("explorer.exe", "/select,\"" + filepath + "\"")?.Dispose();
            }
        }

        /// <summary>
        /// Ribbon toggle callback. It maps the control id to one flag of the current program's
        /// option set. Ids that match none of the flags leave the set unchanged.
        /// </summary>
        public static void Checkbox_onAction(IRibbonControl control, bool pressed)
        {
            // state is the per-program option set, so each program keeps its own checkbox states.
            StateCollection state;
            if (_appType == AppType.Word)
            {
                state = StateConfig.Instance.Word;
            }
            else if (_appType == AppType.Excel)
            {
                state = StateConfig.Instance.Excel;
            }
            else if (_appType == AppType.Ppt)
            {
                state = StateConfig.Instance.Ppt;
            }
            else
            {
                return;
            }

            if (control.Id.Equals(CustomUiIds.CheckBoxViewPdfResultsId))
            {
                state.ViewPdfResult = pressed;
            }

            if (control.Id.Equals(CustomUiIds.CheckBoxPromptForFileNameId))
            {
                state.Prompt4FileName = pressed;
            }

            if (control.Id.Equals(CustomUiIds.CheckBoxConvertDocumentInformationId))
            {
                state.ConvertDocInfo = pressed;
            }
            if (control.Id.Equals(CustomUiIds.CheckBoxSupportPdfa1BStandardId))
            {
                state.SupportPdfa1BStandard = pressed;
            }
            if (control.Id.Equals(CustomUiIds.CheckBoxCreateBookmarkId))
            {
                state.CreateBookmark = pressed;
            }
            // For Word and PowerPoint, the changed set is assigned back through the StateConfig
            // property. The Excel set is only changed in place.
            if (_appType == AppType.Word)
            {
                StateConfig.Instance.Word = state;
            }
            else if (_appType == AppType.Ppt)
            {
                StateConfig.Instance.Ppt = state;
            }
        }



        /// <summary>
        /// Ribbon getPressed callback, the mirror of Checkbox_onAction. It returns false for
        /// AppType.Others, for unknown ids and when reading an option throws.
        /// </summary>
        public static bool Checkbox_getPressed(IRibbonControl control)
        {
            StateCollection state;
            if (_appType == AppType.Word)
            {
                state = StateConfig.Instance.Word;
            }
            else if (_appType == AppType.Excel)
            {
                state = StateConfig.Instance.Excel;
            }
            else if (_appType == AppType.Ppt)
            {
                state = StateConfig.Instance.Ppt;
            }
            else
            {
                return false;
            }

            try
            {
                if (control.Id.Equals(CustomUiIds.CheckBoxViewPdfResultsId))
                {
                    return state.ViewPdfResult;
                }

                if (control.Id.Equals(CustomUiIds.CheckBoxPromptForFileNameId))
                {
                    return state.Prompt4FileName;
                }

                if (control.Id.Equals(CustomUiIds.CheckBoxConvertDocumentInformationId))
                {
                    return state.ConvertDocInfo;
                }
                if (control.Id.Equals(CustomUiIds.CheckBoxSupportPdfa1BStandardId))
                {
                    return state.SupportPdfa1BStandard;
                }
                if (control.Id.Equals(CustomUiIds.CheckBoxCreateBookmarkId))
                {
                    return state.CreateBookmark;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;

        }

        #endregion

        /// <summary>
        /// An empty message shows no box and returns DialogResult.None. Otherwise it shows a box
        /// titled with the localized title.
        /// </summary>
        public static DialogResult MsgShow(string msg, MessageBoxIcon icon = MessageBoxIcon.None, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            if (string.IsNullOrEmpty(msg))
            {
                return DialogResult.None;
            }

            return MessageBox.Show(msg, MultiLangs.Instance.Title, buttons, icon);
        }

        /// <summary>
        /// Maps a message kind to localized text and shows it as a warning.
        /// </summary>
        public static DialogResult MsgShow(MessageType msgType)
        {
            var msg = "";
            switch (msgType)
            {
                case MessageType.noDoc:
                    msg = MultiLangs.Instance.HasNoDoc;
                    break;
                case MessageType.blankDoc:
                    // Only Excel has a dedicated blank-document text. The other programs reuse the
                    // no-document text.
                    msg = _appType == AppType.Excel ? MultiLangs.Instance.BlankExcelDoc : MultiLangs.Instance.HasNoDoc;
                    break;
                case MessageType.notSave:
                    msg = MultiLangs.Instance.NotSave;
                    break;
                // Unknown kinds leave msg empty, so the call below shows nothing and returns None.
                default:
                    break;
            }

            return MsgShow(msg, MessageBoxIcon.Warning);
        }
        /// <summary>
        /// Filter string for the dialog: display text ".pdf", pattern "*.pdf".
        /// </summary>
        private static readonly string PdfFilter = ".pdf|*.pdf";
        private static readonly string PdfExt = ".pdf";
        /// <summary>
        /// Shows a save dialog pre-filled from the document path and returns the chosen path, or an
        /// empty string unless the result is OK or Yes.
        /// </summary>
        private static string GetSaveFileName(string fileName)
        {
            var dialog = new System.Windows.Forms.SaveFileDialog
            {
                Filter = PdfFilter,
                DefaultExt = PdfExt,
                RestoreDirectory = true,
            };
            if (!string.IsNullOrEmpty(fileName))
            {
                //1.设置预设文件名和保存类型
                var pureFileName = System.IO.Path.GetFileName(fileName);
                var dirName = System.IO.Path.GetDirectoryName(fileName);
                if (!string.IsNullOrEmpty(pureFileName))
                {
                    // For example, "C:\Docs\Report.docx" gives the file name "Report.pdf" and the
                    // initial folder "C:\Docs", if that folder exists. An unsaved "Document1" has
                    // no folder, so only "Document1.pdf" is filled in.
                    dialog.FileName = System.IO.Path.ChangeExtension(pureFileName, PdfExt);
                }
                if (!string.IsNullOrEmpty(dirName) && Directory.Exists(dirName))
                {
                    dialog.InitialDirectory = dirName;
                }
            }
            var dialgResult = dialog.ShowDialog();
            if (dialgResult == DialogResult.OK || dialgResult == DialogResult.Yes)
            {
                return dialog.FileName;
            }
            return "";
        }
        /// <summary>
        /// Decides the target PDF path. When Prompt for File Name is off and the document has a
        /// rooted path, the path is derived without a dialog: "C:\Docs\Book.xlsx" becomes
        /// "C:\Docs\Book.pdf". Otherwise the save dialog is shown. The result is empty when noDoc
        /// is set or the dialog is cancelled.
        /// </summary>
        private static string GetSaveFileName(out bool noDoc)
        {
            var fileName = "";
            noDoc = false;
            var filePath = "";
            try
            {
                if (_appType == AppType.Word && _word != null && _word.ActiveDocument != null)
                {
                    fileName = _word.ActiveDocument.FullName;
                    filePath = (!StateConfig.Instance.Word.Prompt4FileName && Path.IsPathRooted(fileName)) ? Path.ChangeExtension(fileName, PdfExt) : GetSaveFileName(fileName);
                }
                else if (_appType == AppType.Excel && _excel != null && _excel.ActiveWorkbook != null)
                {
                    // A workbook with no sheets is treated as having no document, so no dialog is
                    // shown.
                    if (_excel.Sheets.Count == 0)
                    {
                        noDoc = true;
                        return string.Empty;
                    }
                    fileName = _excel.ActiveWorkbook.FullName;
                    filePath = (!StateConfig.Instance.Excel.Prompt4FileName && Path.IsPathRooted(fileName)) ? Path.ChangeExtension(fileName, PdfExt) : GetSaveFileName(fileName);
                }
                else if (_appType == AppType.Ppt && _ppt != null && _ppt.ActivePresentation != null)
                {
                    // A presentation with zero slides is likewise reported as having no document.
                    if (_ppt.ActivePresentation.Slides.Count == 0)
                    {
                        noDoc = true;
                        return string.Empty;
                    }
                    fileName = _ppt.ActivePresentation.FullName;
                    filePath = (!StateConfig.Instance.Ppt.Prompt4FileName && Path.IsPathRooted(fileName)) ? Path.ChangeExtension(fileName, PdfExt) : GetSaveFileName(fileName);
                }
                else
                {
                    noDoc = true;
                }
            }
            catch (Exception)
            {
                // Any exception here, including one thrown while the dialog is open, is reported
                // as noDoc rather than passed on.
                noDoc = true;
            }
            return filePath;
        }
        /// <summary>
        /// Asks a Yes/No question with the not-saved text and returns true only for Yes.
        /// </summary>
        private static bool ConfirmSave()
        {
            return MsgShow(MultiLangs.Instance.NotSave, MessageBoxIcon.Warning, MessageBoxButtons.YesNo) == DialogResult.Yes;
        }

        #region RunCmd
        /// <summary>
        /// Shared with RunMethon, which runs on its own thread and takes no arguments. The command
        /// string is therefore placed here before the thread starts.
        /// </summary>
        private static string _runCmds = "";
        private static string _programName = "";
        private static string _fileName = "";
        /// <summary>
        /// Builds a quoted command line. For example, program C:\a.exe with file d.pdf gives
        /// "C:\a.exe"  "d.pdf", with two spaces between the two quoted parts.
        /// </summary>
        private static void RunCmd(string program, string file)
        {
            _programName = program;
            _fileName = file;
            var runStr = "\"" + program + (!string.IsNullOrEmpty(file) ? "\"  \"" + file + "\"" : "");
            RunCmd(runStr); 
        }

        /// <summary>
        /// Stores the command, pumps messages for 300 ms, and runs WinExec on a new thread. It then
        /// pumps messages for another 2000 ms, aborts the thread if it is still running, and
        /// finally calls ProcessesKiller.FindAndKillAutoOfficeProcess. An empty command returns
        /// after only storing it.
        /// </summary>
        private static void RunCmd(string runStr)
        {
            _runCmds = runStr;
            if (string.IsNullOrEmpty(runStr))
            {
                return;
            }
            BogusSleep(300);
            var t1 = new Thread(RunMethon);
            t1.Start();
            BogusSleep(2000);
            if (t1.IsAlive)
            {
                // The thread is aborted only if WinExec has not returned within the second wait.
                t1.Abort();
            }
            ProcessesKiller.FindAndKillAutoOfficeProcess();
        }

        /// <summary>
        /// Runs the command stored in _runCmds and shows its window with SW_SHOW.
        /// </summary>
        static void RunMethon()
        {
            WinExec(_runCmds, SW_SHOW);
        }
        /// <summary>
        /// Waits by looping on Application.DoEvents until more than numMs milliseconds have passed.
        /// The UI thread keeps handling messages while it waits, and the loop runs without pausing
        /// the whole time.
        /// </summary>
        private static void BogusSleep(uint numMs)
        {
            DateTime start = DateTime.Now;
            while (true)
            {
                System.Windows.Forms.Application.DoEvents();
                if ((DateTime.Now - start).TotalMilliseconds > numMs)
                    return;
            }
        }
        #endregion
    }
}
