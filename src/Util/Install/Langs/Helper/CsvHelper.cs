/*
 * Reads a comma-separated text file into a DataTable that the caller supplies. The first n lines
 * are skipped, the next line gives the column names, and every later line becomes one row. Fields
 * are split with a regular expression rather than String.Split, so a quoted field can contain
 * commas. Test loads a file from a fixed path with n = 0.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace PEOfficeAddIn.Util.Install.Langs.Helper
{
    public class CsvHelper
    {
        public DataTable Csv2Dt(string filePath, int n, DataTable dt)
        {
            //读取CSV文件中所有的记录，并存入DataTable中
            const string reg = "(?<=^|,)(\"(?:[^\"]|\"\")*\"|[^,]*)";
            // Encoding.Default is the system code page, and false turns off byte-order-mark
            // detection.
            StreamReader reader = new StreamReader(filePath, Encoding.Default, false);

            int k;
            int i = 0;
            reader.Peek();
            while (reader.Peek() > 0)//一直循环读取每一行，直到文件结束 
            {
                i++; //i表示文件的行数
                String line = reader.ReadLine();
                if (i >= n + 1) //表示当前行大于第n行，因为第一行数0
                {
                    if (i == n + 1) //表示第一行为表头
                    {
                        MatchCollection mcs = Regex.Matches(line, reg);
                        foreach (Match mc in mcs)
                        {
                            // A repeated header name makes Columns.Add throw.
                            dt.Columns.Add(mc.Value);
                        }
                    }
                    else //表示真正数据的开始行
                    {
                        MatchCollection mcs = Regex.Matches(line, reg);
                        k = 0;
                        DataRow dr = dt.NewRow(); //一个DataRow也就是一排数据
                        foreach (Match mc in mcs)
                        {
                            // Fields are placed by position, so a line with more fields than there
                            // are header columns makes this indexer throw.
                            dr[k] = mc.Value;
                            k++;
                        }

                        dt.Rows.Add(dr);
                    }
                }
            }
            return dt;
        }

        public static void Test()
        {
            var csvHelper = new CsvHelper();
            DataTable dt = new DataTable();
            string filePath = @"F:\6_工作相关\OfficeAddinMulLangs (6.8.3翻译).csv";
            var dt2 = csvHelper.Csv2Dt(filePath, 0, dt);
        }
    }
}
