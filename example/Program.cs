using System;
using System.Data;
using System.Linq;

namespace 記録公認申請用CSVデータ作成ソフト.Example
{
    class Program
    {
        /// <summary>
        /// Logs in with server, user, password and database, then prints the meet list and the
        /// common data of the given meet (taikaino) as CSV.
        /// </summary>
        static void Main(string[] aryArgs)
        {
            NansDB_Connecter myConnecter = new NansDB_Connecter();
            myConnecter.DBConnect(aryArgs[0], aryArgs[1], aryArgs[2], aryArgs[3]);

            PrintCsv(myConnecter.GetTaikaiList());
            PrintCsv(myConnecter.GetCommonData_maga(int.Parse(aryArgs[4])));
        }

        /// <summary>
        /// Each table: a header line of column names, then one line per row.
        /// </summary>
        private static void PrintCsv(DataSet myParamDataSet)
        {
            foreach (DataTable aTable in myParamDataSet.Tables)
            {
                Console.WriteLine(string.Join(",", aTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                foreach (DataRow aRow in aTable.Rows)
                {
                    Console.WriteLine(string.Join(",", aRow.ItemArray));
                }
            }
        }
    }
}
