using System;
using System.Windows.Forms;

namespace PEOfficeAddIn.UI
{
    internal partial class FormExcelSheets
    {
        private System.Windows.Forms.GroupBox groupBoxCR;
        private System.Windows.Forms.RadioButton rbnSheets;
        private System.Windows.Forms.RadioButton rbnSelection;
        private System.Windows.Forms.RadioButton rbnWorkbook;
        private System.Windows.Forms.GroupBox groupBoxExcel;
        private System.Windows.Forms.ListBox listBoxExcel;
        private System.Windows.Forms.GroupBox groupBoxSelection;
        private System.Windows.Forms.GroupBox groupBoxPdf;
        private System.Windows.Forms.ListBox listBoxPdf;
        private System.Windows.Forms.Button btnConver;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnAddAll;
        private System.Windows.Forms.Button btnRemove;
        private readonly System.Collections.Generic.List<string> _lstSheetAll = new System.Collections.Generic.List<string>();
        private readonly System.Collections.Generic.List<string> _lstSheetSelectAfter = new System.Collections.Generic.List<string>();
        private readonly System.Collections.Generic.List<string> _lstSheetSelectBefore = new System.Collections.Generic.List<string>();

        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FormExcelSheets(string[] sheetsNamesAll,string[] sheetsNamesSelection,string activeSheetName)
        {
            InitializeComponent();
            InitMultiLang();
            _lstSheetAll.Clear();
            _lstSheetSelectBefore.Clear();
            _lstSheetSelectAfter.Clear();
            if (sheetsNamesAll != null)
            {
                _lstSheetAll.AddRange(sheetsNamesAll);
            }
            if (sheetsNamesSelection != null)
            {
                _lstSheetSelectBefore.AddRange(sheetsNamesSelection);
            }
            if (activeSheetName != null)
            {
                _lstSheetSelectAfter.Add(activeSheetName);
            }
            
            InitListBox();
            if (Util.StateConfig.Instance.Excel.Sheets == Util.SheetType.Workbook) {
                rbnWorkbook.Checked = true;
            } else if (Util.StateConfig.Instance.Excel.Sheets == Util.SheetType.Selection){
                rbnSelection.Checked = true;
            }else if (Util.StateConfig.Instance.Excel.Sheets == Util.SheetType.Sheets) {
                rbnSheets.Checked = true;
            }
            rbnWorkbook_Click(this, EventArgs.Empty);
        }

        private void InitMultiLang()
        {
            this.Text = Util.Install.Langs.MultiLangs.Instance.Title;
            this.groupBoxCR.Text = Util.Install.Langs.MultiLangs.Instance.ConversionRange;
            this.groupBoxExcel.Text = Util.Install.Langs.MultiLangs.Instance.SheetsinExcel;
            this.groupBoxSelection.Text = Util.Install.Langs.MultiLangs.Instance.SheetSelection;
            this.groupBoxPdf.Text = Util.Install.Langs.MultiLangs.Instance.SheetsinPdf;
            this.rbnWorkbook.Text = Util.Install.Langs.MultiLangs.Instance.EntireWorkbook;
            this.rbnSelection.Text = Util.Install.Langs.MultiLangs.Instance.Selection;
            this.rbnSheets.Text = Util.Install.Langs.MultiLangs.Instance.Sheets;
            this.btnAdd.Text = Util.Install.Langs.MultiLangs.Instance.AddSheet;
            this.btnRemove.Text = Util.Install.Langs.MultiLangs.Instance.RemoveSheet;
            this.btnAddAll.Text = Util.Install.Langs.MultiLangs.Instance.AddAllSheets;
            this.btnConver.Text= Util.Install.Langs.MultiLangs.Instance.ConverttoPdf;
            this.btnCancel.Text = Util.Install.Langs.MultiLangs.Instance.Cancel;
        }

        private void InitListBox()
        {
            if (_lstSheetAll != null && _lstSheetAll.Count > 0)
            {
                string[] items = _lstSheetAll.ToArray();
                listBoxExcel.Items.AddRange(items);
                listBoxExcel.SelectedIndex = 0;
            }
            if (_lstSheetSelectAfter != null && _lstSheetSelectAfter.Count > 0)
            {
                string[] items = _lstSheetSelectAfter.ToArray();
                listBoxPdf.Items.AddRange(items);
                listBoxPdf.SelectedIndex = 0;
            }
        }

        internal string [] SheetsSelect {
            get{
                return rbnSelection.Checked ? _lstSheetSelectBefore.ToArray() : _lstSheetSelectAfter.ToArray();
            }
        }

        internal Util.SheetType ExportSheetType{ 
            set{
                try
                {
                    this.RefreshRadios(value);
                }
                catch (Exception)
                {
                }
            }
            get{
                return (rbnWorkbook.Checked ? Util.SheetType.Workbook : rbnSelection.Checked ? Util.SheetType.Selection : Util.SheetType.Sheets);
            }
        }
        public static void Test(){
            SaveFileDialog d = new SaveFileDialog();
            d.Filter=".pdf|*.pdf";
            d.DefaultExt = ".pdf";
            d.ShowDialog();
        }
        private void rbnWorkbook_Click(object sender, EventArgs e)
        {
            var b = rbnSheets.Checked;
            groupBoxExcel.Enabled = b;
            groupBoxPdf.Enabled = b;
            groupBoxSelection.Enabled = b;
            RefreshListBox();
            Util.StateConfig.Instance.Excel.Sheets = (rbnWorkbook.Checked ? Util.SheetType.Workbook : rbnSelection.Checked ? Util.SheetType.Selection : Util.SheetType.Sheets);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (listBoxExcel.Items.Count > 0 && listBoxExcel.SelectedItem != null)
            {
                if (!listBoxPdf.Items.Contains(listBoxExcel.SelectedItem.ToString()))
                {
                    listBoxPdf.Items.Add(listBoxExcel.SelectedItem.ToString());
                    if (listBoxExcel.Items.Count > 1)
                    {
                        listBoxExcel.SelectedIndex = (listBoxExcel.SelectedIndex + 1) % listBoxExcel.Items.Count;
                    }
                    UpdateListBox();
                }
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (listBoxPdf.Items.Count > 0 && listBoxPdf.SelectedItem!=null)
            {
                int index = listBoxPdf.SelectedIndex;
                listBoxPdf.Items.RemoveAt(index);
                index = listBoxPdf.Items.Count > index ? index : index - 1;
                if (index >= 0)
                {
                    listBoxPdf.SelectedIndex = index;
                }
                UpdateListBox();
            }
        }

        private void btnAddAll_Click(object sender, EventArgs e)
        {
            if (listBoxExcel.Items.Count > 0)
            {
                foreach (var itmCur in listBoxExcel.Items)
                {
                    if (!listBoxPdf.Items.Contains(itmCur.ToString()))
                    {
                        listBoxPdf.Items.Add(itmCur.ToString());
                        UpdateListBox();
                    }
                }
            }
        }

        private void listBoxExcel_SelectedValueChanged(object sender, EventArgs e)
        {
            CheckStatus();
        }

        private void RefreshListBox()
        {
            if (rbnWorkbook.Checked)
            {
                this.listBoxPdf.Items.Clear();
                foreach (string nameCur in _lstSheetAll)
                {
                    listBoxPdf.Items.Add(nameCur);
                }
            }
            if (rbnSelection.Checked)
            {
                this.listBoxPdf.Items.Clear();
                foreach (string nameCur in _lstSheetSelectBefore)
                {
                    listBoxPdf.Items.Add(nameCur);
                }
            }
            if (rbnSheets.Checked)
            {
                this.listBoxPdf.Items.Clear();
                foreach (string nameCur in _lstSheetSelectAfter)
                {
                    listBoxPdf.Items.Add(nameCur);
                }
            }
            if (listBoxExcel.Items.Count > 0)
            {
                listBoxExcel.SelectedIndex = 0;
            }
            if (listBoxPdf.Items.Count > 0)
            {
                listBoxPdf.SelectedIndex = 0;
            }
            CheckStatus();
        }

        private void UpdateListBox()
        {
            if (rbnSheets.Checked)
            {
                this._lstSheetSelectAfter.Clear();
                foreach (var itmCur in listBoxPdf.Items)
                {
                    this._lstSheetSelectAfter.Add(itmCur.ToString());
                }
            }
            CheckStatus();
        }

        private void CheckStatus()
        {
            btnConver.Enabled = (ExportSheetType == Util.SheetType.Workbook && _lstSheetAll.Count > 0)
                || (ExportSheetType != Util.SheetType.Workbook && SheetsSelect.Length > 0);
            bool isSheetAll = (this._lstSheetAll != null && this._lstSheetAll.Count > 0);
            btnAdd.Enabled = isSheetAll;
            btnAddAll.Enabled = isSheetAll;
            bool isSheetsSelect = (this._lstSheetSelectAfter != null && this._lstSheetSelectAfter.Count > 0);
            btnRemove.Enabled = isSheetsSelect;
            if (isSheetsSelect && this.listBoxExcel.Items.Count > 0 && this.listBoxExcel.SelectedIndex >= 0
                && this._lstSheetSelectAfter.Contains(listBoxExcel.SelectedItem.ToString()))
            {
                btnAdd.Enabled = false;
            }
            if ((isSheetAll && isSheetsSelect) && this._lstSheetSelectAfter.Count == this._lstSheetAll.Count)
            {
                btnAddAll.Enabled = false;
            }
        }

        private void RefreshRadios(Util.SheetType sheetType)
        {
            if (sheetType == Util.SheetType.Workbook)
            {
                rbnWorkbook.Checked = true;
            }
            else if (sheetType == Util.SheetType.Selection)
            {
                rbnSelection.Checked = true;
            }
            else if (sheetType == Util.SheetType.Sheets)
            {
                rbnSheets.Checked = true;
            }
            rbnWorkbook_Click(this, EventArgs.Empty);
        }

        private void btnConver_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBoxCR = new System.Windows.Forms.GroupBox();
            this.rbnSheets = new System.Windows.Forms.RadioButton();
            this.rbnSelection = new System.Windows.Forms.RadioButton();
            this.rbnWorkbook = new System.Windows.Forms.RadioButton();
            this.groupBoxExcel = new System.Windows.Forms.GroupBox();
            this.listBoxExcel = new System.Windows.Forms.ListBox();
            this.groupBoxSelection = new System.Windows.Forms.GroupBox();
            this.btnAddAll = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.groupBoxPdf = new System.Windows.Forms.GroupBox();
            this.listBoxPdf = new System.Windows.Forms.ListBox();
            this.btnConver = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBoxCR.SuspendLayout();
            this.groupBoxExcel.SuspendLayout();
            this.groupBoxSelection.SuspendLayout();
            this.groupBoxPdf.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxCR
            // 
            this.groupBoxCR.Controls.Add(this.rbnSheets);
            this.groupBoxCR.Controls.Add(this.rbnSelection);
            this.groupBoxCR.Controls.Add(this.rbnWorkbook);
            this.groupBoxCR.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBoxCR.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBoxCR.Location = new System.Drawing.Point(18, 13);
            this.groupBoxCR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBoxCR.Name = "groupBoxCR";
            this.groupBoxCR.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBoxCR.Size = new System.Drawing.Size(402, 113);
            this.groupBoxCR.TabIndex = 0;
            this.groupBoxCR.TabStop = false;
            this.groupBoxCR.Text = "Conversion Rang";
            // 
            // rbnSheets
            // 
            this.rbnSheets.AutoSize = true;
            this.rbnSheets.Location = new System.Drawing.Point(26, 82);
            this.rbnSheets.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbnSheets.Name = "rbnSheets";
            this.rbnSheets.Size = new System.Drawing.Size(81, 17);
            this.rbnSheets.TabIndex = 2;
            this.rbnSheets.Text = "Sheet(s)";
            this.rbnSheets.UseVisualStyleBackColor = true;
            this.rbnSheets.Click += new System.EventHandler(this.rbnWorkbook_Click);
            // 
            // rbnSelection
            // 
            this.rbnSelection.AutoSize = true;
            this.rbnSelection.Location = new System.Drawing.Point(26, 55);
            this.rbnSelection.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbnSelection.Name = "rbnSelection";
            this.rbnSelection.Size = new System.Drawing.Size(88, 17);
            this.rbnSelection.TabIndex = 1;
            this.rbnSelection.Text = "Selection";
            this.rbnSelection.UseVisualStyleBackColor = true;
            this.rbnSelection.Click += new System.EventHandler(this.rbnWorkbook_Click);
            // 
            // rbnWorkbook
            // 
            this.rbnWorkbook.AutoSize = true;
            this.rbnWorkbook.Checked = true;
            this.rbnWorkbook.Location = new System.Drawing.Point(26, 28);
            this.rbnWorkbook.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbnWorkbook.Name = "rbnWorkbook";
            this.rbnWorkbook.Size = new System.Drawing.Size(130, 17);
            this.rbnWorkbook.TabIndex = 0;
            this.rbnWorkbook.TabStop = true;
            this.rbnWorkbook.Text = "Entire Workbook";
            this.rbnWorkbook.UseVisualStyleBackColor = true;
            this.rbnWorkbook.Click += new System.EventHandler(this.rbnWorkbook_Click);
            // 
            // groupBoxExcel
            // 
            this.groupBoxExcel.Controls.Add(this.listBoxExcel);
            this.groupBoxExcel.Location = new System.Drawing.Point(18, 142);
            this.groupBoxExcel.Name = "groupBoxExcel";
            this.groupBoxExcel.Size = new System.Drawing.Size(130, 204);
            this.groupBoxExcel.TabIndex = 1;
            this.groupBoxExcel.TabStop = false;
            this.groupBoxExcel.Text = "Sheets in Excel";
            // 
            // listBoxExcel
            // 
            this.listBoxExcel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listBoxExcel.FormattingEnabled = true;
            this.listBoxExcel.Location = new System.Drawing.Point(9, 21);
            this.listBoxExcel.Name = "listBoxExcel";
            this.listBoxExcel.Size = new System.Drawing.Size(112, 171);
            this.listBoxExcel.TabIndex = 0;
            this.listBoxExcel.SelectedValueChanged += new System.EventHandler(this.listBoxExcel_SelectedValueChanged);
            // 
            // groupBoxSelection
            // 
            this.groupBoxSelection.Controls.Add(this.btnAddAll);
            this.groupBoxSelection.Controls.Add(this.btnRemove);
            this.groupBoxSelection.Controls.Add(this.btnAdd);
            this.groupBoxSelection.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBoxSelection.Location = new System.Drawing.Point(158, 142);
            this.groupBoxSelection.Name = "groupBoxSelection";
            this.groupBoxSelection.Size = new System.Drawing.Size(122, 204);
            this.groupBoxSelection.TabIndex = 2;
            this.groupBoxSelection.TabStop = false;
            this.groupBoxSelection.Text = "Sheet Selection";
            // 
            // btnAddAll
            // 
            this.btnAddAll.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnAddAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAddAll.Location = new System.Drawing.Point(12, 150);
            this.btnAddAll.Name = "btnAddAll";
            this.btnAddAll.Size = new System.Drawing.Size(99, 29);
            this.btnAddAll.TabIndex = 7;
            this.btnAddAll.Text = "Add All >>";
            this.btnAddAll.UseVisualStyleBackColor = false;
            this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnRemove.Location = new System.Drawing.Point(12, 91);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(99, 29);
            this.btnRemove.TabIndex = 6;
            this.btnRemove.Text = "<Remove";
            this.btnRemove.UseVisualStyleBackColor = false;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAdd.Location = new System.Drawing.Point(12, 32);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(99, 29);
            this.btnAdd.TabIndex = 5;
            this.btnAdd.Text = "Add>";
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // groupBoxPdf
            // 
            this.groupBoxPdf.Controls.Add(this.listBoxPdf);
            this.groupBoxPdf.Location = new System.Drawing.Point(290, 142);
            this.groupBoxPdf.Name = "groupBoxPdf";
            this.groupBoxPdf.Size = new System.Drawing.Size(130, 204);
            this.groupBoxPdf.TabIndex = 2;
            this.groupBoxPdf.TabStop = false;
            this.groupBoxPdf.Text = "Sheets in PDF";
            // 
            // listBoxPdf
            // 
            this.listBoxPdf.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listBoxPdf.FormattingEnabled = true;
            this.listBoxPdf.Location = new System.Drawing.Point(9, 21);
            this.listBoxPdf.Name = "listBoxPdf";
            this.listBoxPdf.Size = new System.Drawing.Size(112, 171);
            this.listBoxPdf.TabIndex = 0;
            // 
            // btnConver
            // 
            this.btnConver.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnConver.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnConver.Location = new System.Drawing.Point(198, 364);
            this.btnConver.Name = "btnConver";
            this.btnConver.Size = new System.Drawing.Size(121, 29);
            this.btnConver.TabIndex = 3;
            this.btnConver.Text = "Convert to PDF";
            this.btnConver.UseVisualStyleBackColor = true;
            this.btnConver.Click += new System.EventHandler(this.btnConver_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(331, 364);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(89, 29);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormExcelSheets
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(437, 407);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConver);
            this.Controls.Add(this.groupBoxPdf);
            this.Controls.Add(this.groupBoxSelection);
            this.Controls.Add(this.groupBoxExcel);
            this.Controls.Add(this.groupBoxCR);
            this.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormExcelSheets";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Syromex PDFElement PDF Office Add-in";
            this.TopMost = true;
            this.groupBoxCR.ResumeLayout(false);
            this.groupBoxCR.PerformLayout();
            this.groupBoxExcel.ResumeLayout(false);
            this.groupBoxSelection.ResumeLayout(false);
            this.groupBoxPdf.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
