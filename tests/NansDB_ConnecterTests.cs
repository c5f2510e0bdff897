using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace 記録公認申請用CSVデータ作成ソフト.Tests
{
    /// <summary>
    /// Runs each query of NansDB_Connecter against the SQL Server stand-in (stubs/start.sh) on rows
    /// that the test puts in itself. The tests share one database, so they run one after another.
    /// </summary>
    public class NansDB_ConnecterTests
    {
        private const string strConnection = "server=127.0.0.1;user id=nans;password=nanspass;initial catalog=nansdb;";
        private readonly NansDB_Connecter myConnecter = new NansDB_Connecter();

        /// <summary>
        /// Empties every table of src/schema.sql and logs in as the program does.
        /// </summary>
        public NansDB_ConnecterTests()
        {
            string strSchema = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql"));
            foreach (Match aTable in Regex.Matches(strSchema, @"CREATE TABLE (\w+)"))
            {
                Execute("DELETE FROM " + aTable.Groups[1].Value);
            }
            myConnecter.DBConnect("127.0.0.1", "nans", "nanspass", "nansdb");
        }

        /// <summary>
        /// Puts rows into a table with a parameterized INSERT: the values fill the columns row by
        /// row, so a multiple of the column count gives several rows.
        /// </summary>
        private static void Insert(string strParamTable, string strParamColumns, params object[] aryParamValues)
        {
            int intColumns = strParamColumns.Split(',').Length;
            for (int intRow = 0; intRow < aryParamValues.Length; intRow += intColumns)
            {
                SqlParameter[] aryParams = Enumerable.Range(0, intColumns)
                    .Select(i => new SqlParameter("p" + i, aryParamValues[intRow + i] ?? DBNull.Value)).ToArray();
                Execute("INSERT INTO " + strParamTable + " (" + strParamColumns + ") VALUES ("
                    + string.Join(", ", aryParams.Select(p => "@" + p.ParameterName)) + ")", aryParams);
            }
        }

        private static void Execute(string strParamSQL, params SqlParameter[] aryParams)
        {
            using (SqlConnection cn = new SqlConnection(strConnection))
            {
                cn.Open();
                SqlCommand myCommand = new SqlCommand(strParamSQL, cn);
                myCommand.Parameters.AddRange(aryParams);
                myCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The values of one column of the first table, joined with commas.
        /// </summary>
        private static string Values(DataSet myParamDataSet, string strParamColumn)
        {
            return string.Join(",", myParamDataSet.Tables[0].Rows.Cast<DataRow>().Select(r => r[strParamColumn].ToString()));
        }

        private static void InsertMeet()
        {
            Insert("TBL_TAIKAI", "TAIKAINO, TAIKAIMEI, KYOGIKAICODE, KYOGIJOUMEI, KYOGIJOCODE, KAISI, SYURYO, TAIKAIFLG",
                1, "春季大会", "K01", "中央競技場", "J01", "20260501", "20260502", 1);
        }

        [Fact]
        public void GetTaikaiList_ShowsDatesAndStatusWithMeetsBeingHeldFirst()
        {
            Insert("TBL_TAIKAI", "TAIKAINO, TAIKAIMEI, KAISI, SYURYO, TAIKAIFLG",
                1, "春季大会", "20260501", "20260502", 2,
                2, "記録会", "2026051", "2026052", 1,
                3, "秋季大会", "20261001", "20261002", 0);

            DataSet myDataSet = myConnecter.GetTaikaiList();

            Assert.Equal("2,3,1", Values(myDataSet, "No"));
            Assert.Equal("2026051,2026/10/01,2026/05/01", Values(myDataSet, "開始日"));
            Assert.Equal("2026052,2026/10/02,2026/05/02", Values(myDataSet, "終了日"));
            Assert.Equal("開催中,未開催,大会終了", Values(myDataSet, "ｽﾃｰﾀｽ"));
        }
    }
}
