/*
 * Rewrites the translation text in an XML file from a DataTable and saves the file in place.
 * UpdateXml walks two levels below the root element. Each item that has a non-empty ENG child is
 * matched against the table's first column, ignoring case. A matched item's children are filled by
 * position from that row. Unmatched items get the ENG text in every child. Test loads a
 * spreadsheet with ExcelHelper.ExcelToDs and feeds its first table in.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;

namespace PEOfficeAddIn.Util.Install.Langs.Helper
{
    public class XmlHelper
    {
        public void UpdateXml(DataTable dt, String xmlFile)
        {
            try
            {
                // A null or empty table, an empty path or a missing file all return without any
                // change or error.
                if (dt == null || dt.Rows.Count < 1 || string.IsNullOrEmpty(xmlFile) || !File.Exists(xmlFile))
                {
                    return;
                }

                var xmlDoc = new XmlDocument();
                xmlDoc.Load(xmlFile);
                XmlElement root = null;

                root = xmlDoc.DocumentElement;
                if (root == null)
                {
                    return;
                }
                // Only grandchildren of the root count as items, and deeper nodes are never
                // visited.
                foreach (XmlNode group in root.ChildNodes)
                {
                    foreach (XmlNode item in group.ChildNodes)
                    {
                        var xmlNodeEng = item.SelectSingleNode("ENG");
                        if (xmlNodeEng != null && !String.IsNullOrEmpty(xmlNodeEng.InnerText))
                        {
                            bool isFind = false;
                            foreach (DataRow row in dt.Rows)
                            {
                                // Matching compares lowercased strings, so "Save" and "save"
                                // match. If several rows match, each one rewrites the item, and
                                // the last one wins.
                                if (row[0].ToString().ToLower() == xmlNodeEng.InnerText.ToLower())
                                {
                                    var collection = item.ChildNodes;
                                    // Children are filled by position, not by name, so the order
                                    // of the XML children must follow the order of the table
                                    // columns.
                                    for (int i = 0; i < collection.Count; i++)
                                    {
                                        if (i < row.ItemArray.Length)
                                        {
                                            collection[i].InnerText = row[i].ToString();
                                        }
                                        else
                                        {
                                            // Children past the row's last column get the ENG
                                            // text. If ENG is the first child, it already holds
                                            // row[0] at this point, so with children ENG, CHS, FRA
                                            // and the row ["save", "X"], the result is "save",
                                            // "X", "save".
                                            collection[i].InnerText = xmlNodeEng.InnerText;
                                        }
                                    }

                                    isFind = true;
                                }
                            }

                            if (!isFind)
                            {
                                var collection = item.ChildNodes;
                                for (int i = 0; i < collection.Count; i++)
                                {
                                    // With no matching row, every child, ENG included, gets the
                                    // English text.
                                    collection[i].InnerText = xmlNodeEng.InnerText;
                                }
                            }

                        }
                    }

                }
                // The file is written only if the whole walk finishes. Any exception is swallowed
                // by the catch below and leaves the file unchanged.
                xmlDoc.Save(xmlFile);
            }
            catch
            {


            }
        }

        public static void Test()
        {
            var excelHelper = new ExcelHelper();
            XmlHelper xmlHelper = new XmlHelper();
            var xmlFile = @"F:\Git\PDFelement-Windows\Src\PDFElement\Depends\PEOfficeAddInInstall\Install\MutilLangs.xml";
            var excelFile = @"F:\6_工作相关\OfficeAddinMulLangs (6.8.3翻译).xlsx";
            var ds = excelHelper.ExcelToDs(excelFile);
            xmlHelper.UpdateXml(ds.Tables[0], xmlFile);
        }
    }
}
