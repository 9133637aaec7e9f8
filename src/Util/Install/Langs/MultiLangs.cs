/*
 * Holds the add-in's UI strings as public fields whose initializers are the English defaults, and
 * replaces them with translations on construction. The constructor parses an embedded XML resource
 * into items keyed by element name, resolves the language from the root's Lang attribute, and
 * copies that language's text into fields whose names match the keys. Any failure, an unknown
 * language or DEFAULT leaves the English text in place. Instance returns the shared object held in
 * a nested class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PEOfficeAddIn.Util.Install.Langs
{
    public class MultiLangs
    {

        /// <summary>
        /// The shared instance is created by this nested class's type initializer, once per
        /// AppDomain. The constructor stays public, so other instances can still be made.
        /// </summary>
        private class MultiLangsFactory
        {
            public static readonly MultiLangs Instance = new MultiLangs();
        }
        public static MultiLangs Instance { get { return MultiLangsFactory.Instance; } }

        #region CustomUI

        /// <summary>
        /// UpdateValues matches translations to fields by field name, not by this attribute's path,
        /// so an XML element named TabPage in any group updates this field.
        /// </summary>
        [MultiLangsAttribute("CustomUI/TabPage")]
        public string TabPage = "PDFelement";

        [MultiLangsAttribute("CustomUI/GroupCreatePdf")]
        public string GroupCreatePdf = "Create PDF";

        [MultiLangsAttribute("CustomUI/GroupGeneralSettings")]
        public string GroupGeneralSettings = "General Settings";

        [MultiLangsAttribute("CustomUI/ButtonCreatePdf")]
        public string ButtonCreatePdf = "Create PDF";

        [MultiLangsAttribute("CustomUI/ButtonCreatePdfTip")]
        public string ButtonCreatePdfTip = "Convert the current file to PDF";

        [MultiLangsAttribute("CustomUI/ButtonCreateAndEmail")]
        public string ButtonCreateAndEmail = "Create and email";

        [MultiLangsAttribute("CustomUI/ButtonCreateAndEmailTip")]
        public string ButtonCreateAndEmailTip = "Convert the current document to PDF and attach to an email.";

        [MultiLangsAttribute("CustomUI/ButtonAdvanced")]
        public string ButtonAdvanced = "Advanced";

        [MultiLangsAttribute("CustomUI/ButtonAdvancedTip")]
        public string ButtonAdvancedTip = "Advanced";

        [MultiLangsAttribute("CustomUI/CheckBoxViewPdfResults")]
        public string CheckBoxViewPdfResults = "View PDF Results";

        [MultiLangsAttribute("CustomUI/CheckBoxViewPdfResultsTip")]
        public string CheckBoxViewPdfResultsTip = "Open the newly created file in your default PDF viewer.";

        [MultiLangsAttribute("CustomUI/CheckBoxPromptForFileName")]
        public string CheckBoxPromptForFileName = "Prompt for File Name";

        [MultiLangsAttribute("CustomUI/CheckBoxPromptForFileNameTip")]
        public string CheckBoxPromptForFileNameTip = "Gives you the choice of naming the file during creation.";

        [MultiLangsAttribute("CustomUI/CheckBoxConvertDocumentInformation")]
        public string CheckBoxConvertDocumentInformation = "Convert Document Information";

        [MultiLangsAttribute("CustomUI/CheckBoxConvertDocumentInformationTip")]
        public string CheckBoxConvertDocumentInformationTip = "Include the title, author, keywords and description information from your Office file in the PDF file.";

        [MultiLangsAttribute("CustomUI/CheckBoxSupportPdfa1BStandard")]
        public string CheckBoxSupportPdfa1BStandard = "Support PDF/A-1b Standard";

        [MultiLangsAttribute("CustomUI/CheckBoxSupportPdfa1BStandardTip")]
        public string CheckBoxSupportPdfa1BStandardTip = "Make output PDF comply with the PDF/A-1b ISO standard.";

        [MultiLangsAttribute("CustomUI/CheckBoxCreateBookmark")]
        public string CheckBoxCreateBookmark = "Create Bookmark";

        [MultiLangsAttribute("CustomUI/CheckBoxCreateBookmarkTip")]
        public string CheckBoxCreateBookmarkTip = "Generate a set of bookmarks based on the heading in your Word file.";
        #endregion

        #region Form

        [MultiLangsAttribute("Form/Title")]
        public string Title = "PDFelement Add-In";

        /// <summary>
        /// 导出范围
        /// </summary>
        [MultiLangsAttribute("Form/ConversionRange")]
        public string ConversionRange = "Conversion Range";

        [MultiLangsAttribute("Form/SheetsinExcel")]
        public string SheetsinExcel = "Sheets in Excel";

        [MultiLangsAttribute("Form/SheetSelection")]
        public string SheetSelection = "Sheet Selection";

        [MultiLangsAttribute("Form/SheetsinPdf")]
        public string SheetsinPdf = "Sheets in PDF";

        /// <summary>
        /// 整个工作簿
        /// </summary>
        [MultiLangsAttribute("Form/EntireWorkbook")]
        public string EntireWorkbook = "Entire Workbook";

        /// <summary>
        /// 选定区域
        /// </summary>
        [MultiLangsAttribute("Form/Selection")]
        public string Selection = "Selection";

        /// <summary>
        /// 表
        /// </summary>
        [MultiLangsAttribute("Form/Sheets")]
        public string Sheets = "Sheet(s)";

        /// <summary>
        /// 添加>
        /// </summary>
        [MultiLangsAttribute("Form/AddSheet")]
        public string AddSheet = "Add>";

        /// <summary>
        /// <删除
        /// </summary>
        [MultiLangsAttribute("Form/RemoveSheet")]
        public string RemoveSheet = "<Remove";

        /// <summary>
        /// 全部添加>>
        /// </summary>
        [MultiLangsAttribute("Form/AddAllSheets")]
        public string AddAllSheets = "Add All >>";

        [MultiLangsAttribute("Form/Cancel")]
        public string Cancel = "Cancel";

        [MultiLangsAttribute("Form/ConverttoPdf")]
        public string ConverttoPdf = "Convert to PDF";
        #endregion

        #region Message

        [MultiLangsAttribute("Message/HasNoDoc")]
        public string HasNoDoc = "There is nothing to print in the document.";

        [MultiLangsAttribute("Message/BlankExcelDoc")]
        public string BlankExcelDoc = "Can't print blank excel document.";

        [MultiLangsAttribute("Message/NotSave")]
        public string NotSave = "Your document needs to be saved befroe converting.\nDo you wish to save the document and continue?";
        #endregion

        #region Constructor

        /// <summary>
        /// 实例化
        /// </summary>
        public MultiLangs()
        {
            // Fields are already set to their initializer values here, so translations overwrite
            // the English text.
            InitValues();
        }

        #endregion


        #region Func

        private void InitValues()
        {
            // Any exception is swallowed, and every field not yet overwritten keeps its English
            // default.
            try
            {
                MultiLangType curMultiLang;
                Dictionary<string, MultiLangItem> dict = XmlParse(out curMultiLang);

                // Enum.TryParse also accepts numeric text, so a Lang attribute such as "99" parses
                // to an undefined value. Anything outside DEFAULT to SYSTEM falls back to DEFAULT.
                if (curMultiLang < MultiLangType.DEFAULT || curMultiLang > MultiLangType.SYSTEM)
                    curMultiLang = MultiLangType.DEFAULT;

                // SYSTEM is replaced by the language that LangHelper.CurLang reports before any
                // lookup.
                if (curMultiLang == MultiLangType.SYSTEM)
                    curMultiLang = Helper.LangHelper.CurLang;

                UpdateValues(dict, curMultiLang);
            }
            catch { }
        }

        /// <summary>
        /// 加载Xml文件
        /// </summary>
        /// <returns></returns>
        private string LoadXmlFile()
        {
            // The XML comes from an embedded resource string, not from a file on disk.
            return Properties.Resources.MutilLangs;
        }

        /// <summary>
        /// 解析Xml文件
        /// </summary>
        /// <param name="curMultiLang"></param>
        /// <returns></returns>
        private Dictionary<string, MultiLangItem> XmlParse(out MultiLangType curMultiLang)
        {
            // On any early return or exception, the caller gets whatever has been collected so far
            // and DEFAULT as the language.
            Dictionary<string, MultiLangItem> dict = new Dictionary<string, MultiLangItem>();
            curMultiLang = MultiLangType.DEFAULT;
            try
            {
                ///读取 Xml 文件
                System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
                xDoc.LoadXml(LoadXmlFile());
                System.Xml.XmlElement root = null;

                //获取节点
                root = xDoc.DocumentElement;
                if (root == null)
                    return dict;

                //读取 Xml 中的当前语言设置信息
                var lang = "Lang";
                // The Lang attribute is parsed case-insensitively. When it is missing or does not
                // parse, the language falls back to DEFAULT.
                if (!root.HasAttribute(lang) || !Enum.TryParse<MultiLangType>(root.GetAttribute(lang) ?? "", true, out curMultiLang))
                    curMultiLang = MultiLangType.DEFAULT;

                //获取语言对象的属性
                var pInfos = (typeof(MultiLangItem)).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty);
                MultiLangItem mLangItem;
                bool has;
                System.Xml.XmlNode node;
                string value;

                // The expected layout is root, then group elements, then one element per string,
                // then one sub-element per language. Only the group level is walked, and nothing
                // deeper than the language level is read.
                foreach (System.Xml.XmlNode nodes in root.ChildNodes)
                {
                    foreach (System.Xml.XmlNode child in nodes.ChildNodes)
                    {
                        // The element name becomes the item's Id, which is the key UpdateValues
                        // compares against field names.
                        mLangItem = new MultiLangItem(child.Name);
                        has = false;
                        foreach (PropertyInfo info in pInfos)
                        {
                            // Only three-letter properties are treated as language codes, so a
                            // two-letter property such as Id is never overwritten here.
                            if (info.Name.Length != 3) //不为三个字母 ，排除掉ID节点
                                continue;
                            node = child.SelectSingleNode(info.Name);
                            value = "";
                            if (node != null)
                            {
                                value = node.InnerText ?? "";
                                has = true;
                            }
                            // A language with no sub-element is stored as an empty string, so
                            // UpdateValues later skips it and keeps the default.
                            info.SetValue(mLangItem, value, null);
                        }
                        // Elements with no language sub-element at all are skipped. A name
                        // repeated in another group makes Add throw, the catch ends parsing, and
                        // only the items gathered up to that point are returned.
                        if (has)
                            dict.Add(mLangItem.Id, mLangItem);
                    }
                }

            }
            catch { }

            return dict;

        }

        /// <summary>
        /// 根据语言类型更新对象的值
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="curMultiLang"></param>
        private void UpdateValues(Dictionary<string, MultiLangItem> dict, MultiLangType curMultiLang)
        {
            // With DEFAULT, nothing is copied and every field keeps its initializer text.
            if (curMultiLang == MultiLangType.DEFAULT)
                return;

            ///语言对象的属性集
            List<PropertyInfo> pInfos =
                new List<PropertyInfo>((typeof(MultiLangItem)).GetProperties(BindingFlags.Public |
            BindingFlags.Instance | BindingFlags.GetProperty));

            //this类型的，修改值的字段集
            var fInfos = typeof(MultiLangs).GetFields(BindingFlags.Public
                   | BindingFlags.Instance | BindingFlags.SetField);

            // The language is mapped to a property of MultiLangItem whose name equals the enum
            // name. If there is no such property, no field changes.
            var langProperty = pInfos.Find(o => o.Name == curMultiLang.ToString());
            if (langProperty == null)
                return;


            // For example, for the field Cancel the code looks up dict["Cancel"] and reads that
            // item's property for the chosen language. A missing item or empty text leaves
            // "Cancel"; otherwise the translated text replaces it.
            foreach (FieldInfo fInfo in fInfos)
            {
                if (!dict.ContainsKey(fInfo.Name))
                    continue;
                MultiLangItem item = dict[fInfo.Name];
                if (item == null)
                    continue;

                var val = langProperty.GetValue(item, null);

                if (val == null || string.IsNullOrEmpty(val.ToString()))
                    continue;

                // Every public instance field of this class is a string, so the string value can
                // be assigned to each one the loop reaches.
                fInfo.SetValue(this, val.ToString());
            }
        }
        #endregion


    }
}
