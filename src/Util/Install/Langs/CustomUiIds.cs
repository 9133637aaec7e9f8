/*
 * Holds fixed identifier strings for one ribbon tab, two groups, three buttons and five check
 * boxes. Every member is static, so nothing here depends on an instance.
 */
using System;

namespace PEOfficeAddIn.Util.Install.Langs
{
    public class CustomUiIds
    {
        /// <summary>
        /// The constructor does nothing because the class holds no instance state.
        /// </summary>
        public CustomUiIds()
        {

        }
        /// <summary>
        /// These are static readonly rather than const, so other assemblies read each value at run
        /// time instead of copying it in when they compile.
        /// </summary>
        public static readonly String TabId = "TabPDFElement";

        public static readonly String GroupCreatePdfId = "GroupCreatePDF";
        public static readonly String GroupGeneralSettingsId = "GroupGeneralSettings";

        public static readonly String ButtonCreatePdfId = "CreatePDF";
        public static readonly String ButtonCreateAndEmailId = "CreateAndEmail";
        public static readonly String ButtonAdvancedId = "Advanced";

        public static readonly String CheckBoxViewPdfResultsId = "ViewPdfResults";
        public static readonly String CheckBoxPromptForFileNameId = "PromptForFileName";
        public static readonly String CheckBoxConvertDocumentInformationId = "ConvertDocumentInformation";
        public static readonly String CheckBoxSupportPdfa1BStandardId = "SupportPDFA1bStandard";
        public static readonly String CheckBoxCreateBookmarkId = "CreateBookmark";
    }
}
