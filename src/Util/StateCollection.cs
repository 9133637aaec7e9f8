namespace PEOfficeAddIn.Util
{
    /// <summary>
    /// The export options of one program, one property per ControlEnum value; a class, so a change
    /// made through any reference is the one that is saved.
    /// </summary>
    internal class StateCollection
    {
        public bool ViewPdfResult { get; set; }

        public bool Prompt4FileName { get; set; }

        public bool ConvertDocInfo { get; set; }

        public bool SupportPdfa1BStandard { get; set; }

        public bool CreateBookmark { get; set; }

        public SheetType Sheets { get; set; }
    }
}
