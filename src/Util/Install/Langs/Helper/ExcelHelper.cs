/*
 * Reads the first worksheet of an Excel file into a DataSet and appends a DataSet's rows to a
 * workbook sheet, both through the Jet OLE DB provider. OpenExcel wraps the read and returns a
 * single table. Test chains OpenExcel into XmlHelper.UpdateXml for a fixed spreadsheet and XML
 * path.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;

namespace PEOfficeAddIn.Util.Install.Langs.Helper
{
    public partial class ExcelHelper
    {
        /// <summary>
        /// Excel文件转DataSet
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns></returns>
        public DataSet ExcelToDs(string path)
        {
            // The path is concatenated straight into the connection string, and only the sheet
            // named sheet1 is queried.
            string connstring = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path + ";Extended Properties=Excel 8.0;";
            OleDbConnection conn = new OleDbConnection(connstring);
            conn.Open();
            string strExcel = "select * from [sheet1$]";
            // The adapter receives the connection string rather than conn, so Fill opens and
            // closes a connection of its own; the rows land in a table named "table1".
            OleDbDataAdapter adapter = new OleDbDataAdapter(strExcel, connstring);
            DataSet ds = new DataSet();
            adapter.Fill(ds, "table1");
            conn.Close();
            return ds;
        }

        /// <summary>
        /// DataSet导出到excel
        /// </summary>
        /// <param name="path">导出路径</param>
        /// <param name="oldds">DataSet</param>
        public void DsToExcel(String path, DataSet oldds)
        {
            // Rows are appended to the sheet named Sheet1 of the workbook at path.
            String connStr = " Provider = Microsoft.Jet.OLEDB.4.0 ; Data Source =" + path + ";Extended Properties=Excel 8.0";
            OleDbConnection conn = new OleDbConnection(connStr);
            string strExcel = "select * from [Sheet1$]";
            conn.Open();
            OleDbDataAdapter adapter = new OleDbDataAdapter(strExcel, conn);
            //使用CommandBuild，更改填充sheet，要求命令对象属性必须每个单元格都能插入值
            OleDbCommandBuilder builder = new OleDbCommandBuilder(adapter);
            builder.QuotePrefix = "[";//获取或设置一个字符串值，该值指出用于将与数据源一起使用的变量名、存储过程名和其他标记括起来的起始字符
            builder.QuoteSuffix = "]";//与QuotePrefix配对替换
            DataSet ds = new DataSet();
            // Filling first gives the table the sheet's column schema, which the command builder
            // needs to generate an INSERT; the loaded rows are marked Unchanged, so Update writes
            // only the rows appended below.
            adapter.Fill(ds, "Table1");
            for (int i = 0; i < oldds.Tables[0].Rows.Count; i++)
            {
                DataRow dr = ds.Tables["Table1"].NewRow();
                // Values are copied by position up to the target sheet's column count. Extra
                // source columns are dropped, and a source with fewer columns makes the indexer
                // throw IndexOutOfRangeException.
                for (int j = 0; j < ds.Tables[0].Columns.Count; j++)
                {
                    dr[j] = oldds.Tables[0].Rows[i][j];
                }
                ds.Tables["Table1"].Rows.Add(dr);
            }
            // Each row added in the loop becomes one INSERT built by the command builder; the
            // sheet's existing rows are left alone.
            adapter.Update(ds, "Table1");
            conn.Close();

        }

        /// <summary>
        /// Excel文件转DataTable: the first table that ExcelToDs reads, or null when it reads none
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns></returns>
        public System.Data.DataTable OpenExcel(string path)
        {
            DataSet ds = ExcelToDs(path);
            return ds.Tables.Count > 0 ? ds.Tables[0] : null;
        }

        /// <summary>
        /// Reads the spreadsheet and, only when a table came back, hands it to XmlHelper.UpdateXml
        /// with the XML path.
        /// </summary>
        public static void Test()
        {
            string localXml = @"F:\Git\PDFelement-Windows\Src\PDFElement\Depends\PEOfficeAddInInstall\Install\MutilLangs.xml";
            string excelPath = @"F:\6_工作相关\OfficeAddinMulLangs (6.8.3翻译).xlsx";
            ExcelHelper h = new ExcelHelper();
            System.Data.DataTable dt = h.OpenExcel(excelPath);
            if (dt != null)
            {
                XmlHelper x = new XmlHelper();
                x.UpdateXml(dt, localXml);
            }
        }
    }
}
