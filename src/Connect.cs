using System;
using System.Runtime.InteropServices;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Word;
using PEOfficeAddIn.UI;
using PEOfficeAddIn.Util;
using PEOfficeAddIn.Util.Process;
using _PowerPoint = Microsoft.Office.Interop.PowerPoint;
using System.Diagnostics;


namespace PEOfficeAddIn
{
    /// <summary>
    /// The object for implementing an Add-in.
    /// </summary>
    [Guid("0AB6CE26-ED92-47B3-AC4A-24BCECE80A53"), ProgId("PEOfficeAddIn.Connect")]
    public class Connect : IDTExtensibility2, IRibbonExtensibility
    {
        private object _app;
        private Microsoft.Office.Interop.Excel.Application _excel;

        private _PowerPoint.Application _ppt;
        private Microsoft.Office.Interop.Word.Application _word;

        private object _addIn;
        private AppType _appType;//The type of the current application 

        /// <summary>
        /// Helper process started elsewhere; it is killed and cleared when the add-in disconnects.
        /// </summary>
        internal static System.Diagnostics.Process OpenFileProcess = null;
        /// <summary>
        /// Constructor with no parameter
        /// </summary>
        public Connect()
        {
            this._appType = AppType.Others;
        }

        /// <summary>
        /// Loader (load the add-in object)
        /// </summary>
        /// <param name="application">The object of the application hosting the add-in</param>
        /// <param name="connectMode"></param>
        /// <param name="addInInst"></param>
        /// <param name="custom"></param>
        public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
        {
            // Exceptions are swallowed so a failed start does not reach the host application.
            try
            {
                this._app = application;
                this._addIn = addInInst;
                //init App
                this.InitApp();
                // Settings are initialized after the host type is known.
                StateConfig.Instance.Init();
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Unloader(when disable the add-in object)
        /// </summary>
        /// <param name="disconnectMode"></param>
        /// <param name="custom"></param>
        public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom)
        {
            // References are dropped before the settings are saved; an exception from Save skips
            // the process cleanup below.
            try
            {
                //clear variable
                this._excel = null;
                this._word = null;
                this._ppt = null;
                this._addIn = null;
                this._app = null;
                //save property value and resource
                StateConfig.Instance.Save();
                // Ends leftover automation Office processes when the add-in unloads.
                ProcessesKiller.FindAndKillAutoOfficeProcess();

                if (OpenFileProcess != null)
                {
                    // Kill throws if the process has already exited; the catch below then leaves
                    // the field set.
                    OpenFileProcess.Kill();
                    OpenFileProcess = null;
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Update when the COM Add-ins dialog box is displayed
        /// </summary>
        /// <param name="custom"></param>
        public void OnAddInsUpdate(ref Array custom)
        {
        }

        /// <summary>
        /// Update when the host(the office application) has completely loaded
        /// </summary>
        /// <param name="custom"></param>
        public void OnStartupComplete(ref Array custom)
        {
        }

        /// <summary>
        /// Update when the host begin closing
        /// </summary>
        /// <param name="custom"></param>
        public void OnBeginShutdown(ref Array custom)
        {
        }

        /// <summary>
        /// get custom UI xml string
        /// </summary>
        /// <param name="ribbonId"></param>
        /// <returns></returns>
        public string GetCustomUI(string ribbonId)
        {
            // An empty string is returned on failure; Office then shows no custom tab.
            try
            {
                //get CustomUI
                return CustomUI.GetCustomUiStr();
            }
            catch (Exception e)
            {
                return "";
            }
        }

        /// <summary>
        /// Generate the image for button
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public stdole.IPictureDisp ButtonImage(IRibbonControl control)
        {
            try
            {
                return CustomUI.ButtonImage(control);
            }
            catch (Exception e)
            {
                // A null image leaves the button without an icon.
                return null;
            }
        }

        /// <summary>
        /// Callback for custom UI
        /// </summary>
        /// <param name="control">Control parameter</param>
        public void ButtonAction(IRibbonControl control)
        {
            try
            {
                CustomUI.ButtonAction(control);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Callback for check box checking 
        /// </summary>
        /// <param name="control">Control parameter</param>
        /// <param name="pressed">Status </param>
        public void Checkbox_onAction(IRibbonControl control, bool pressed)
        {
            try
            {
                CustomUI.Checkbox_onAction(control, pressed);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Callback for check box load status
        /// </summary>
        /// <param name="control">Control parameter</param>
        /// <returns></returns>
        public bool Checkbox_getPressed(IRibbonControl control)
        {
            try
            {
                return CustomUI.Checkbox_getPressed(control);
            }
            catch (Exception e)
            {
                // Any failure shows the check box as unchecked.
                return false;
            }
        }
        #region Private method
        /// <summary>
        /// Init the application obejct
        /// </summary>
        private void InitApp()
        {
            this._word = this._app as Microsoft.Office.Interop.Word.Application;
            this._excel = this._app as Microsoft.Office.Interop.Excel.Application;
            this._ppt = this._app as _PowerPoint.Application;
            // Checked in the order Word, Excel, PowerPoint; any other host falls back to Others.
            this._appType = this._word != null ? AppType.Word
                : this._excel != null ? AppType.Excel
                : this._ppt != null ? AppType.Ppt
                : AppType.Others;

            // Receives whichever interop objects are non-null; the others stay null.
            CustomUI.Init(this._appType, this._excel, this._word, this._ppt);
        }

        #endregion   
    }
}
