/*
 * Integration tests for NansDB_Connecter. Each test empties the database, inserts its own rows
 * through small parameterized SQL helpers, calls one or more query methods of the connecter, and
 * compares the returned column values, joined with commas, against expected strings. The
 * constructor runs before every test: it deletes from each table named by a CREATE TABLE in
 * schema.sql, then calls DBConnect with the same server, user and catalog the helpers use. Insert
 * and Execute open their own connection for each statement, separate from the connecter, so every
 * row is written before the connecter reads it. Values reads only the first table of a returned
 * DataSet.
 */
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
        /// <summary>
        /// Used only by Execute, which opens its own connections. The connecter gets the same
        /// server, user and catalog through DBConnect in the constructor.
        /// </summary>
        private const string strConnection = "server=127.0.0.1;user id=nans;password=nanspass;initial catalog=nansdb;";
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so each test gets a fresh
        /// connecter. DBConnect in the constructor must run before any of its queries.
        /// </summary>
        private readonly NansDB_Connecter myConnecter = new NansDB_Connecter();

        /// <summary>
        /// Empties every table of src/schema.sql and logs in as the program does.
        /// </summary>
        public NansDB_ConnecterTests()
        {
            // schema.sql has to sit beside the test assembly. If it is missing, ReadAllText throws
            // and every test fails while being constructed.
            string strSchema = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql"));
            // Group 1 is the word right after "CREATE TABLE ". Only names made of letters, digits
            // and underscores that directly follow a single space are found.
            foreach (Match aTable in Regex.Matches(strSchema, @"CREATE TABLE (\w+)"))
            {
                // Rows left by an earlier test would change the row counts and orders the asserts
                // depend on. DELETE empties each table and keeps the schema in place.
                Execute("DELETE FROM " + aTable.Groups[1].Value);
            }
            // The arguments are server, user, password and catalog, in the same order as
            // strConnection. The last test shows that a bad password only surfaces when a query
            // runs.
            myConnecter.DBConnect("127.0.0.1", "nans", "nanspass", "nansdb");
        }

        /// <summary>
        /// Puts rows into a table with a parameterized INSERT: the values fill the columns row by
        /// row, so a multiple of the column count gives several rows.
        /// </summary>
        private static void Insert(string strParamTable, string strParamColumns, params object[] aryParamValues)
        {
            // The column count comes from splitting the list at commas, so spaces after the commas
            // do no harm. For example, 5 columns and 15 values give three rows.
            int intColumns = strParamColumns.Split(',').Length;
            // The value count must be a whole multiple of the column count. Otherwise the last
            // partial row indexes past the end of the array.
            for (int intRow = 0; intRow < aryParamValues.Length; intRow += intColumns)
            {
                // Parameters are named p0, p1 and so on by position. A C# null becomes
                // DBNull.Value so SQL receives NULL, which the result-list test needs for NUMBER1
                // and KIROKU.
                SqlParameter[] aryParams = Enumerable.Range(0, intColumns)
                    .Select(i => new SqlParameter("p" + i, aryParamValues[intRow + i] ?? DBNull.Value)).ToArray();
                // Table and column names are joined into the SQL text, while the values travel as
                // parameters. For example, three columns give VALUES (@p0, @p1, @p2).
                Execute("INSERT INTO " + strParamTable + " (" + strParamColumns + ") VALUES ("
                    + string.Join(", ", aryParams.Select(p => "@" + p.ParameterName)) + ")", aryParams);
            }
        }

        /// <summary>
        /// Runs one statement on a new connection that the using block closes. Called with no
        /// parameters, params yields an empty array and AddRange adds nothing.
        /// </summary>
        private static void Execute(string strParamSQL, params SqlParameter[] aryParams)
        {
            using (SqlConnection cn = new SqlConnection(strConnection))
            {
                cn.Open();
                SqlCommand myCommand = new SqlCommand(strParamSQL, cn);
                myCommand.Parameters.AddRange(aryParams);
                // The affected-row count is ignored. Any SQL error propagates as SqlException and
                // fails the calling test.
                myCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The values of one column of the first table, joined with commas.
        /// </summary>
        private static string Values(DataSet myParamDataSet, string strParamColumn)
        {
            // Rows keep the order the query returned, so the expected strings also check sorting.
            // ToString turns DBNull into an empty string and keeps a decimal's scale, so 6.900 and
            // 7.100 give "6.900,7.100".
            return string.Join(",", myParamDataSet.Tables[0].Rows.Cast<DataRow>().Select(r => r[strParamColumn].ToString()));
        }

        /// <summary>
        /// Inserts meet 1 with its name, codes, venue, eight-digit start and end dates, and
        /// TAIKAIFLG 1. The tests that read meet fields through a join call it first.
        /// </summary>
        private static void InsertMeet()
        {
            Insert("TBL_TAIKAI", "TAIKAINO, TAIKAIMEI, KYOGIKAICODE, KYOGIJOUMEI, KYOGIJOCODE, KAISI, SYURYO, TAIKAIFLG",
                1, "春季大会", "K01", "中央競技場", "J01", "20260501", "20260502", 1);
        }

        /// <summary>
        /// TAIKAIFLG 1, 0 and 2 are expected to show as 開催中, 未開催 and 大会終了. The running meet comes
        /// first, then meet 3, then meet 1.
        /// </summary>
        [Fact]
        public void GetTaikaiList_ShowsDatesAndStatusWithMeetsBeingHeldFirst()
        {
            Insert("TBL_TAIKAI", "TAIKAINO, TAIKAIMEI, KAISI, SYURYO, TAIKAIFLG",
                1, "春季大会", "20260501", "20260502", 2,
                2, "記録会", "2026051", "2026052", 1,
                3, "秋季大会", "20261001", "20261002", 0);

            DataSet myDataSet = myConnecter.GetTaikaiList();

            Assert.Equal("2,3,1", Values(myDataSet, "No"));
            // Eight-digit dates come back with slashes inserted. Meet 2's seven-character values
            // are expected back unchanged, so this test also pins down behaviour on short date
            // strings.
            Assert.Equal("2026051,2026/10/01,2026/05/01", Values(myDataSet, "開始日"));
            Assert.Equal("2026052,2026/10/02,2026/05/02", Values(myDataSet, "終了日"));
            Assert.Equal("開催中,未開催,大会終了", Values(myDataSet, "ｽﾃｰﾀｽ"));
        }

        [Fact]
        public void GetCommonData_maga_CutsDateAndTimeAndTakesTheSubEventOfACombinedEvent()
        {
            // Two events are set up. Event 1 is a 100m in class 1 (PRINTNO 2). Event 2 is a
            // decathlon in class 2 (PRINTNO 1), whose long jump is stored in lanes and results
            // under SUBNO 81.
            InsertMeet();
            Insert("TBL_SYUBETU", "SYUBETUNO, SYUBETUMEI, PRINTNO", 1, "一般", 2, 2, "高校", 1);
            // SYUMOKUKUBUN is 1 for the 100m, 8 for the decathlon and 3 for the long jump. The
            // expected ko_syumokukubun "1,3" takes the sub-event's value, not the combined event's
            // 8.
            Insert("TBL_SYUMOKU_MASTER", "SYUMOKUNO, SYUMOKUMEI, SYUMOKUKUBUN, KIROKUKUBUN",
                10, "100m", 1, 1, 80, "十種競技", 8, 0, 81, "走幅跳", 3, 1);
            Insert("TBL_KYOGI", "TAIKAINO, KYOGINO, KYOGIMEI, SYUMOKUNO, SYUBETUNO, SEIBETUNO",
                1, 1, "一般男子100m", 10, 1, 1, 1, 2, "高校女子十種競技", 80, 2, 2);
            // Only event 1 has a round and a heat with a date and a start time. The first row's
            // expected values show the date cut to month and day and "1030" turned into "10:30".
            Insert("TBL_ROUND", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, ROUNDMEI, HIDUKE, KAISI", 1, 1, 0, 1, "予選", "20260501", "1030");
            Insert("TBL_KUMI", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, KAISI", 1, 1, 0, 1, 1, "1030");
            Insert("TBL_KYOGISYA", "TAIKAINO, KYOGISYANO, KYOGISYAMEI, SEIBETU", 1, 101, "山田太郎", 1, 1, 102, "鈴木花子", 2);
            // Event 1, lane 3 holds competitor 101. Event 2, sub-event 81, lane 1 holds competitor
            // 102. The results on the same keys carry the timing methods 電気 and 手動.
            Insert("TBL_LANE", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, KYOGISYANO", 1, 1, 0, 1, 1, 3, 101, 1, 2, 81, 1, 1, 1, 102);
            Insert("TBL_RESULT", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, JYUNI, EXTEND2",
                1, 1, 0, 1, 1, 3, 1, "電気", 1, 2, 81, 1, 1, 1, 2, "手動");

            // One row per result is expected, in event order. SEIBETUNO 1 and 2 show as 男 and 女.
            DataSet myDataSet = myConnecter.GetCommonData_maga(1);

            DataRow drRow = myDataSet.Tables[0].Rows[0];
            Assert.Equal("05/01", drRow["競技実施月日"]);
            Assert.Equal("10:30", drRow["競技開始時間"]);
            Assert.Equal("男,女", Values(myDataSet, "性別"));
            Assert.Equal("100m,走幅跳", Values(myDataSet, "種目"));
            // On a sub-event row, 種目 holds the sub-event's name and 混成種目 holds the parent event's
            // name. On a plain event row, both hold the same name.
            Assert.Equal("100m,十種競技", Values(myDataSet, "混成種目"));
            Assert.Equal("1,3", Values(myDataSet, "ko_syumokukubun"));
            Assert.Equal("電気,手動", Values(myDataSet, "keisokuhouhou"));

            // This variant orders by the class PRINTNO instead. Class 2 (PRINTNO 1) comes first,
            // so 高校 and its long jump precede 一般 and the 100m.
            myDataSet = myConnecter.GetCommonData_maga_SyubetuTaikai(1);

            Assert.Equal("高校,一般", Values(myDataSet, "クラス"));
            Assert.Equal("走幅跳,100m", Values(myDataSet, "種目"));
        }

        [Fact]
        public void GetCondition_maga_JoinsTheWeatherToItsMeet()
        {
            InsertMeet();
            Insert("TBL_CONDITION", "TAIKAINO, BASYO, HIDUKE, JIKOKU, TENKI, KION, SITUDO, FUKO, FUSOKU",
                1, "スタンド", "20260501", "1000", "晴", "21.5", "40", "北", "1.2");

            // Only the first row is checked. 開催年 is expected to be the year part of the meet's
            // start date, and 風速 is FUSOKU as stored.
            DataRow drRow = myConnecter.GetCondition_maga(1).Tables[0].Rows[0];

            Assert.Equal("春季大会", drRow["競技会名"]);
            Assert.Equal("2026", drRow["開催年"]);
            Assert.Equal("晴", drRow["天候"]);
            Assert.Equal("1.2", drRow["風速"]);
        }

        [Fact]
        public void GetTimetable_LeavesOutRoundsWithoutHeatsWhichTheClassListKeeps()
        {
            Insert("TBL_SYUBETU", "SYUBETUNO, SYUBETUMEI, PRINTNO", 1, "一般", 1);
            Insert("TBL_SYUMOKU_MASTER", "SYUMOKUNO, SYUMOKUMEI, SYUMOKUKUBUN", 10, "100m", 1, 80, "十種競技", 8, 81, "走幅跳", 3);
            Insert("TBL_KYOGI", "TAIKAINO, KYOGINO, KYOGIMEI, SYUMOKUNO, SYUBETUNO, SEIBETUNO, GATTAIFLG",
                1, 1, "男子100m", 10, 1, 1, 1, 1, 2, "男子十種競技", 80, 1, 1, 0);
            // Round 2 of event 1 has a HOST value but no TBL_KUMI row. The decathlon's long jump
            // round has one heat, with KYOGIFLG 6.
            Insert("TBL_ROUND", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, ROUNDMEI, HOST, KUMIWAKEFLG",
                1, 1, 0, 1, "予選", "", 2, 1, 1, 0, 2, "決勝", "PC1", 0, 1, 2, 81, 1, "走幅跳", "", 0);
            Insert("TBL_KUMI", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, KYOGIFLG", 1, 1, 0, 1, 1, 1, 1, 2, 81, 1, 1, 6);

            // Only the two rounds that have heats are expected, round 1 of each event. The
            // sub-event's name is appended to its combined event's name.
            DataSet myDataSet = myConnecter.GetTimetable(1);

            Assert.Equal("1,1", Values(myDataSet, "RCD"));
            Assert.Equal("男子100m,男子十種競技走幅跳", Values(myDataSet, "競技名"));
            // Event 1's row (KUMIWAKEFLG 2, KYOGIFLG 1, GATTAIFLG 1) shows 済, 確定 and 合体中. The
            // sub-event row has 0, 6 and 0 and shows empty strings.
            Assert.Equal("済,", Values(myDataSet, "番編"));
            Assert.Equal("確定,", Values(myDataSet, "ｽﾃｰﾀｽ"));
            Assert.Equal("合体中,", Values(myDataSet, "競技合体"));

            // The class-based list keeps all three rounds: event 1 round 1, event 1 round 2, then
            // the sub-event round.
            myDataSet = myConnecter.GetTimetable_forSyubetuTaikai(1);

            Assert.Equal("1,2,1", Values(myDataSet, "RCD"));
            // The heatless round 2 shows an empty 組. Having a HOST but KUMIWAKEFLG 0, it is
            // expected to show 番編中 and 競技中.
            Assert.Equal("1,,1", Values(myDataSet, "組"));
            Assert.Equal("済,番編中,", Values(myDataSet, "番編"));
            Assert.Equal("確定,競技中,", Values(myDataSet, "ｽﾃｰﾀｽ"));
        }

        [Fact]
        public void GetResultList_SortsAbsentRunnersLastAndMissingResultsFirst()
        {
            Insert("TBL_SYOZOKU", "TAIKAINO, SYOZOKUNO, SYOZOKUMEI", 1, 11, "A高校");
            Insert("TBL_KYOGISYA", "TAIKAINO, KYOGISYANO, NUMBER1, NUMBER2, KYOGISYAMEI, SYOZOKUNO1",
                1, 101, "A", 1, "一", 11, 1, 102, null, 2, "二", 11, 1, 103, "A", 3, "三", 11, 1, 104, "A", 4, "四", 11);
            Insert("TBL_LANE", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, KYOGISYANO, SYUKKETU",
                1, 1, 0, 1, 1, 1, 101, 0, 1, 1, 0, 1, 1, 2, 102, 2, 1, 1, 0, 1, 1, 3, 103, 1, 1, 1, 0, 1, 1, 4, 104, 0);
            Insert("TBL_RESULT", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, JYUNI, KIROKU",
                1, 1, 0, 1, 1, 1, 2, 10.5m, 1, 1, 0, 1, 1, 2, 0, null, 1, 1, 0, 1, 1, 3, 0, null);

            // Lane 4 has no result row and comes first, with JYUNI and KIROKU 0. Lane 1 keeps its
            // rank 2. The rank-0 results come back as 65534 for lane 3 (SYUKKETU 1) and 65535 for
            // lane 2 (SYUKKETU 2), so they sort after every real rank.
            DataSet myDataSet = myConnecter.GetResultList(1, 1, 0, 1, 1);

            Assert.Equal("4,1,3,2", Values(myDataSet, "LANE"));
            Assert.Equal("0,2,65534,65535", Values(myDataSet, "JYUNI"));
            Assert.Equal(0m, myDataSet.Tables[0].Rows[0]["KIROKU"]);
            Assert.Equal(10.5m, myDataSet.Tables[0].Rows[1]["KIROKU"]);
            Assert.Equal("四,一,三,二", Values(myDataSet, "KYOGISYAMEI"));
            // NUMBER1 and NUMBER2 are separate columns; for lane 4, joined, they give A4. The
            // affiliation name is joined through SYOZOKUNO1.
            Assert.Equal("A4", myDataSet.Tables[0].Rows[0]["NUMBER1"].ToString() + myDataSet.Tables[0].Rows[0]["NUMBER2"]);
            Assert.Equal("A高校,A高校,A高校,A高校", Values(myDataSet, "SYOZOKUMEI"));

            // The start list is ordered by lane, with JYUNI 0 on every row whatever the results
            // hold. Competitor 102's NULL NUMBER1 shows as an empty string. The first row carries
            // KIROKU 0 and empty KAZE and COMMENT.
            myDataSet = myConnecter.GetStartList(1, 1, 0, 1, 1);

            Assert.Equal("1,2,3,4", Values(myDataSet, "LANE"));
            Assert.Equal("0,0,0,0", Values(myDataSet, "JYUNI"));
            Assert.Equal("A,,A,A", Values(myDataSet, "NUMBER1"));
            Assert.Equal(0m, myDataSet.Tables[0].Rows[0]["KIROKU"]);
            Assert.Equal("", myDataSet.Tables[0].Rows[0]["KAZE"]);
            Assert.Equal("", myDataSet.Tables[0].Rows[0]["COMMENT"]);
        }

        [Fact]
        public void SelectionLists_NameCombinedEventsAndFollowThePrintOrder()
        {
            Insert("TBL_SYUMOKU_MASTER", "SYUMOKUNO, SYUMOKUMEI, SYUMOKUKUBUN", 10, "100m", 1, 80, "十種競技", 8);
            // Event 1 is women's (SEIBETUNO 2). Events 2 and 3 are men's, and event 2 is a
            // decathlon (SYUMOKUNO 80).
            Insert("TBL_KYOGI", "TAIKAINO, KYOGINO, KYOGIMEI, SYUMOKUNO, SEIBETUNO", 1, 1, "女子100m", 10, 2, 1, 2, "男子十種", 80, 1, 1, 3, "男子100m", 10, 1);
            Insert("TBL_COMMENT", "COMMENTNO, COMMENTRYAKU, COMMENTMEI, BUNRUI, PRINTNO", 1, "DNS", "欠場", 1, 2, 2, "DQ", "失格", 2, 1);
            Insert("TBL_SYOZOKUTI", "SYOZOKUTINO, SYOZOKUTIMEI, PRINTNO", 13, "東京", 2, 27, "大阪", 1);

            DataSet myDataSet = myConnecter.GetKyogiList(1);

            // The men's events come first, the 100m before the decathlon. The combined event's
            // name gets its discipline name appended after a space. サブNo carries its SYUMOKUNO,
            // and 0 on the other rows.
            Assert.Equal("男子100m,男子十種 十種競技,女子100m", Values(myDataSet, "競技名"));
            Assert.Equal("0,80,0", Values(myDataSet, "サブNo"));
            // Comments and regions follow PRINTNO: DQ (1) before DNS (2), and 大阪 (1) before 東京
            // (2).
            Assert.Equal("DQ,DNS", Values(myConnecter.GetCommentList(), "ｺﾒﾝﾄ略称"));
            Assert.Equal("大阪,東京", Values(myConnecter.GetSyozokutiList(), "所属地名"));
        }

        [Fact]
        public void GetTrack_maga_JoinsTheNumberAndMarksQualifiers()
        {
            Insert("TBL_SYOZOKU", "TAIKAINO, SYOZOKUNO, SYOZOKUMEI", 1, 11, "A高校");
            Insert("TBL_KYOGISYA", "TAIKAINO, KYOGISYANO, NUMBER1, NUMBER2, SYOZOKUNO1", 1, 101, "A", 12, 11, 1, 102, "B", 7, 11);
            Insert("TBL_LANE", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, KYOGISYANO", 1, 1, 0, 1, 1, 1, 101, 1, 1, 0, 1, 1, 2, 102);
            Insert("TBL_RESULT", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, PLUS", 1, 1, 0, 1, 1, 1, 1, 1, 1, 0, 1, 1, 2, 2);

            // The last argument picks the lane. Lane 1's NUMBER1 "A" and NUMBER2 12 are joined
            // into "A12", its PLUS 1 shows as Q, and lane 2's PLUS 2 shows as q.
            DataSet myDataSet = myConnecter.GetTrack_maga(1, 1, 0, 1, 1, 1);

            Assert.Equal("A12", Values(myDataSet, "ナンバー"));
            Assert.Equal("A高校", Values(myDataSet, "所属"));
            Assert.Equal("Q", Values(myDataSet, "予選通過の区分"));
            Assert.Equal("q", Values(myConnecter.GetTrack_maga(1, 1, 0, 1, 1, 2), "予選通過の区分"));
        }

        [Fact]
        public void Relays_GiveOneRowPerRunnerInRunningOrder()
        {
            Insert("TBL_KYOGISYA", "TAIKAINO, KYOGISYANO, NUMBER1, NUMBER2, KYOGISYAMEI", 1, 900, "T", 1, "Aチーム",
                1, 201, "A", 21, "一走", 1, 202, "A", 22, "二走", 1, 203, "A", 23, "三走");
            Insert("TBL_LANE", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, KYOGISYANO", 1, 3, 0, 1, 1, 5, 900);
            // The order rows are inserted with SOUJUN 3, 1, 2 to show that the queries sort by
            // running order rather than insertion order.
            Insert("TBL_ORDER", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, SOUJUN, KYOGISYANO",
                1, 3, 0, 1, 1, 5, 3, 203, 1, 3, 0, 1, 1, 5, 1, 201, 1, 3, 0, 1, 1, 5, 2, 202);
            Insert("TBL_TEAM", "TAIKAINO, TEAMNO, ID, KYOGISYANO", 1, 900, 1, 201, 1, 900, 2, 202, 1, 900, 3, 203);

            // One row per leg is expected, in SOUJUN order. 選手 and number come from each runner,
            // while 競技者No stays the team entrant 900 from the lane.
            DataSet myDataSet = myConnecter.GetRely_maga(1, 3, 0, 1, 1, 5);

            Assert.Equal("一走,二走,三走", Values(myDataSet, "選手"));
            Assert.Equal("A21,A22,A23", Values(myDataSet, "number"));
            Assert.Equal("900,900,900", Values(myDataSet, "競技者No"));
            // The order and member queries return each runner's own number. GetTeamMember_maga
            // reads the members of team 900 through TBL_TEAM.
            Assert.Equal("201,202,203", Values(myConnecter.GetRelayOrder(1, 3, 0, 1, 1, 5), "競技者No"));
            Assert.Equal("201,202,203", Values(myConnecter.GetRelayMember_2(1, 3, 0, 1, 1, 5), "競技者No"));
            Assert.Equal("A21,A22,A23", Values(myConnecter.GetTeamMember_maga(1, 900), "ナンバー"));
        }

        [Fact]
        public void LongJump_GivesAttemptsInOrderAndOneEmptyRowForALaneWithoutAttempts()
        {
            Insert("TBL_LANE", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, KYOGISYANO", 1, 4, 0, 1, 1, 1, 101, 1, 4, 0, 1, 1, 2, 102);
            Insert("TBL_RESULT", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE", 1, 4, 0, 1, 1, 1, 1, 4, 0, 1, 1, 2);
            Insert("TBL_RESULT_SIGI", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, SIGINO, KIROKU, EXTEND1",
                1, 4, 0, 1, 1, 1, 2, 7.1m, "+0.5", 1, 4, 0, 1, 1, 1, 1, 6.9m, "-0.3");

            // Lane 1's two attempts, inserted in reverse, come back by SIGINO. KIROKU prints with
            // three decimals and EXTEND1 serves as sigi_wind.
            DataSet myDataSet = myConnecter.GetLJ_maga(1, 4, 0, 1, 1, 1);

            Assert.Equal("1,2", Values(myDataSet, "sigino"));
            Assert.Equal("6.900,7.100", Values(myDataSet, "kiroku"));
            Assert.Equal("-0.3,+0.5", Values(myDataSet, "sigi_wind"));

            // Lane 2 has a result row but no attempts. It still yields a single row with sigino 0,
            // kiroku 0 and an empty wind.
            myDataSet = myConnecter.GetLJ_maga(1, 4, 0, 1, 1, 2);

            Assert.Equal("0", Values(myDataSet, "sigino"));
            Assert.Equal(0m, myDataSet.Tables[0].Rows[0]["kiroku"]);
            Assert.Equal("", Values(myDataSet, "sigi_wind"));
            Assert.Equal("1,2", Values(myConnecter.GetLongJumpSigi(1, 4, 0, 1, 1, 1), "試技No"));
        }

        [Fact]
        public void HighJump_KeepsPlayoffAttemptsOutAndCountsAttemptsAsInt()
        {
            Insert("TBL_LANE", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE", 1, 5, 0, 1, 1, 1);
            Insert("TBL_RESULT", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE", 1, 5, 0, 1, 1, 1);
            Insert("TBL_RESULT_SIGI", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, SIGINO, KIROKU, EXTEND1, EXTEND2",
                1, 5, 0, 1, 1, 1, 1, 1.8m, "XO", "", 1, 5, 0, 1, 1, 1, 2, 1.7m, "O", "", 1, 5, 0, 1, 1, 1, 3, 1.85m, "X", "1");

            // Attempt 3, with EXTEND2 "1", is left out. Attempts 2 and 1 follow, which matches
            // ascending KIROKU (1.7 before 1.8).
            DataSet myDataSet = myConnecter.GetHJ_maga(1, 5, 0, 1, 1, 1);

            Assert.Equal("2,1", Values(myDataSet, "sigino"));
            Assert.Equal("O,XO", Values(myDataSet, "sigi_kekka"));
            // GetHighJumpSigi lists all three attempts by number. The count is an int: 3 for lane
            // 1 and 0 for lane 2, which has no attempts.
            Assert.Equal("1,2,3", Values(myConnecter.GetHighJumpSigi(1, 5, 0, 1, 1, 1), "試技No"));
            Assert.Equal(3, myConnecter.GetHighJumpSigiCnt(1, 5, 0, 1, 1));
            Assert.Equal(0, myConnecter.GetHighJumpSigiCnt(1, 5, 0, 1, 2));
        }

        [Fact]
        public void HighJumpPlayoff_TakesPlayoffAttemptsAndTheHighestHeightBelow200()
        {
            Insert("TBL_LANE", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE", 1, 5, 0, 1, 1, 1);
            Insert("TBL_RESULT", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, EXTEND1, EXTEND2", 1, 5, 0, 1, 1, 1, "", "優勝決定");
            Insert("TBL_RESULT_SIGI", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, SIGINO, KIROKU, EXTEND1, EXTEND2",
                1, 5, 0, 1, 1, 1, 1, 1.8m, "1,80", "", 1, 5, 0, 1, 1, 1, 4, 1.85m, "1,85", "1",
                1, 5, 0, 1, 1, 1, 5, 1.9m, "1,90", "2", 1, 5, 0, 1, 1, 1, 6, 2.5m, "2,50", "3", 1, 5, 0, 1, 1, 1, 7, 1.95m, "1,95", "0");

            // Attempts with EXTEND2 "1", "2" and "3" are returned (4, 5, 6). Attempt 1 (empty) and
            // attempt 7 ("0") are not. ラウンド repeats the result's EXTEND2, and the first row's
            // EXTEND1 is expected as "0".
            DataSet myDataSet = myConnecter.GetHJ_JyuniKetteisen_maga(1, 5, 0, 1, 1, 1);

            Assert.Equal("4,5,6", Values(myDataSet, "sigino"));
            Assert.Equal("優勝決定,優勝決定,優勝決定", Values(myDataSet, "ラウンド"));
            Assert.Equal("0", myDataSet.Tables[0].Rows[0]["EXTEND1"].ToString());

            // Of the playoff attempts at 1.85, 1.9 and 2.5, the expected best is attempt 5 at 1.9.
            // Its EXTEND1 comes back as "190".
            myDataSet = myConnecter.GetHJ_JyuniKetteisen_BestKiroku(1, 5, 0, 1, 1, 1);

            Assert.Equal("190", Values(myDataSet, "EXTEND1"));
            Assert.Equal(1.9m, myDataSet.Tables[0].Rows[0]["KIROKU"]);
        }

        [Fact]
        public void CombinedEvents_TakeTotalsBreakdownsAttemptsAndDays()
        {
            InsertMeet();
            Insert("TBL_SYUMOKU_MASTER", "SYUMOKUNO, SYUMOKUMEI, SYUMOKUKUBUN", 10, "100m", 1, 80, "十種競技", 8, 81, "走幅跳", 3);
            // For discipline 80, ID 1 points to 10 (100m) and ID 2 to 81 (long jump). This ID
            // order drives the breakdown.
            Insert("TBL_KONSEI_MASTER", "SYUMOKUNO, ID, KONSEINO", 80, 2, 81, 80, 1, 10);
            Insert("TBL_KYOGI", "TAIKAINO, KYOGINO, KYOGIMEI, SYUMOKUNO, SYUBETUNO", 1, 1, "男子100m", 10, 1, 1, 2, "男子十種競技", 80, 3);
            Insert("TBL_KYOGISYA", "TAIKAINO, KYOGISYANO, KYOGISYAMEI", 1, 102, "鈴木", 1, 103, "佐藤");
            Insert("TBL_KONSEI_SYUKEI", "TAIKAINO, KYOGINO, KYOGISYANO, JYUNI, TOKUTEN", 1, 2, 102, 1, 1600, 1, 2, 103, 2, 1500);
            Insert("TBL_KONSEI_KOBETU", "TAIKAINO, KYOGINO, KYOGISYANO, SYUMOKUNO, TOKUTEN, KIROKU",
                1, 2, 102, 81, 700, 6.5m, 1, 2, 102, 10, 900, 11.2m);
            Insert("TBL_ROUND", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, HIDUKE, KAISI", 1, 2, 81, 6, "20260502", "0900", 1, 2, 10, 1, "20260501", "1000");
            Insert("TBL_LANE", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, KYOGISYANO, SYUKKETU", 1, 2, 10, 1, 1, 3, 102, 1, 1, 2, 81, 6, 1, 1, 102, 1);
            Insert("TBL_RESULT", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE", 1, 2, 81, 6, 1, 1);
            Insert("TBL_RESULT_SIGI", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, SIGINO, KIROKU", 1, 2, 81, 6, 1, 1, 2, 6.5m, 1, 2, 81, 6, 1, 1, 1, 6.2m);

            // Row order is not asserted, so the rows are sorted by competitor before comparing,
            // and the cast needs kyogisyano as an int. Competitor 102, whose lanes have SYUKKETU
            // 1, is expected as 1. Competitor 103, with no lane row, is expected as 2.
            DataSet myDataSet = myConnecter.GetKonsei_maga(1, 2);

            Assert.Equal("102:1,103:2", string.Join(",", myDataSet.Tables[0].Rows.Cast<DataRow>()
                .OrderBy(r => (int)r["kyogisyano"]).Select(r => r["kyogisyano"] + ":" + r["syukketu"])));
            Assert.Equal("100m,走幅跳", Values(myConnecter.GetKonsei_uchiwake_maga(1, 2, 102), "種目名"));
            // Only event 2 is listed, the one whose discipline has SYUMOKUKUBUN 8.
            Assert.Equal("2", Values(myConnecter.GetKonseiList_maga(1), "kyogino"));
            Assert.Equal("1,2", Values(myConnecter.GetKonseiLjSigi_maga(1, 2, 81, 102), "sigino"));
            // The expected kaisi and syuryo equal both the round dates of sub-events 10 and 81 and
            // the meet's own dates.
            Assert.Equal("20260501", Values(myConnecter.GetKonseiDate_maga(1, 2), "kaisi"));
            Assert.Equal("20260502", Values(myConnecter.GetKonseiDate_maga(1, 2), "syuryo"));
            // Sub-event 10 comes before 81. That matches both SUBNO order and round date order,
            // though 81's round was inserted first.
            Assert.Equal("10,81", Values(myConnecter.GetKonseiStarttime_maga(1, 2), "subno"));
        }

        [Fact]
        public void GetTimelaceShuukeiInf_SortsRankZeroLastAndShowsItAsZero()
        {
            InsertMeet();
            Insert("TBL_KYOGI", "TAIKAINO, KYOGINO, KYOGIMEI", 1, 6, "5000m");
            Insert("TBL_KYOGISYA", "TAIKAINO, KYOGISYANO, KYOGISYAMEI", 1, 301, "一", 1, 302, "二", 1, 303, "三");
            Insert("TBL_TIMERACE", "TAIKAINO, KYOGINO, KUMI, LANE, SENSYUNO, JYUNI", 1, 6, 1, 1, 301, 0, 1, 6, 1, 2, 302, 1, 1, 6, 2, 1, 303, 2);
            Insert("TBL_LANE", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, KYOGISYANO, SYUKKETU",
                1, 6, 0, 1, 1, 1, 301, 1, 1, 6, 0, 1, 1, 2, 302, 1, 1, 6, 0, 1, 2, 1, 303, 1);
            Insert("TBL_SANKAKYOGI", "TAIKAINO, KYOGINO, KYOGISYANO, OPENFLG", 1, 6, 301, 0, 1, 6, 302, 0, 1, 6, 303, 0);
            Insert("TBL_RESULT", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, KIROKU",
                1, 6, 0, 1, 1, 2, 900.5m, 1, 6, 0, 2, 1, 2, 880.1m, 1, 6, 81, 1, 1, 2, 870.2m);

            // Ranks 1 and 2 come first. Competitor 301's rank 0 sorts last and is shown as 0.
            DataSet myDataSet = myConnecter.GetTimelaceShuukeiInf(1, 6, 1);

            Assert.Equal("302,303,301", Values(myDataSet, "競技者No"));
            // Competitor 302 (heat 1, lane 2) gets 900.5, the SUBNO 0 result of heat 1. It does
            // not get heat 2's or SUBNO 81's results, which share the same lane number.
            Assert.Equal(900.5m, myDataSet.Tables[0].Rows[0]["KIROKU"]);
            Assert.Equal("1,2,0", Values(myDataSet, "順位"));
            Assert.Equal("5000m,5000m,5000m", Values(myDataSet, "競技名"));
        }

        [Fact]
        public void TeamContests_MatchResultsBySchoolPlaceAndPersonalPlace()
        {
            InsertMeet();
            Insert("TBL_TAIKOU", "TAIKAINO, TAIKOSENNO, SYUKEIMEI, HOUHOU", 1, 1, "学校対抗", 1, 1, 2, "都道府県対抗", 2, 1, 3, "個人所属地対抗", 3);
            Insert("TBL_SYOZOKUTI", "SYOZOKUTINO, SYOZOKUTIMEI, PRINTNO", 13, "東京", 2, 27, "大阪", 1);
            Insert("TBL_SYOZOKU", "TAIKAINO, SYOZOKUNO, SYOZOKUMEI, SYOZOKUTINO", 1, 11, "A高校", 13, 1, 12, "B高校", 27);
            Insert("TBL_KYOGISYA", "TAIKAINO, KYOGISYANO, KOJINSYOZOKUTIMEI", 1, 101, "東京", 1, 102, "東京");
            Insert("TBL_TAIKOU_KEKKA", "TAIKAINO, TAIKOSENNO, SYUKEINO, SYOZOKU, JYUNI, TOKUTEN",
                1, 1, 1, "11", 2, 30, 1, 1, 1, "12", 1, 40, 1, 2, 1, "13", 1, 50, 1, 2, 1, "27", 2, 20, 1, 3, 1, "大阪", 2, 10, 1, 3, 1, "東京", 1, 60);
            Insert("TBL_KYOGI", "TAIKAINO, KYOGINO, SEIBETUNO", 1, 1, 1, 1, 2, 2);
            Insert("TBL_TAIKOU_KYOGI", "TAIKAINO, TAIKOSENNO, KYOGINO", 1, 1, 1, 1, 1, 2);

            Assert.Equal("学校対抗,都道府県対抗,個人所属地対抗", Values(myConnecter.GetTaikousenList_maga(1), "syukeimei"));
            DataSet myDataSet = myConnecter.GetTaikosenKekkaBySyozoku(1, 1);
            // Rows follow JYUNI, so B高校 (rank 1) comes first. SYOZOKU holds the affiliation number
            // as text, and each region name is joined through SYOZOKUTINO.
            Assert.Equal("B高校,A高校", Values(myDataSet, "SYOZOKUMEI"));
            Assert.Equal("大阪,東京", Values(myDataSet, "SYOZOKUTIMEI"));
            // For contest 2, SYOZOKU holds region numbers: 13 (rank 1), then 27.
            Assert.Equal("東京,大阪", Values(myConnecter.GetTaikosenKekkaBySyozokuti(1, 2), "SYOZOKUTIMEI"));
            myDataSet = myConnecter.GetTaikosenKekkaByKojinSyozokuti(1, 3);
            // Contest 3 matches SYOZOKU to KOJINSYOZOKUTIMEI. 東京 (rank 1) appears once despite two
            // such competitors, and 大阪 matches none and shows empty. PRINTNO still comes from the
            // region table.
            Assert.Equal("東京,", Values(myDataSet, "KOJINSYOZOKUTIMEI"));
            Assert.Equal("2,1", Values(myDataSet, "PRINTNO"));
            // Events 1 and 2 are tied to contest 1 through TBL_TAIKOU_KYOGI and give their
            // SEIBETUNO values.
            Assert.Equal("1,2", Values(myConnecter.GetTaikosenKyogiSeibetu(1, 1), "seibetuno"));
        }

        [Fact]
        public void RoadAndEkiden_FollowLapsAndGiveEachLegItsTwoAttempts()
        {
            Insert("TBL_SYUMOKU_MASTER", "SYUMOKUNO, SYUMOKUMEI, SYUMOKUKUBUN", 90, "駅伝", 9);
            Insert("TBL_KYOGI", "TAIKAINO, KYOGINO, KYOGIMEI, SYUMOKUNO", 1, 7, "駅伝", 90, 1, 8, "ロード", 90);
            Insert("TBL_LAP_MASTER", "LAPNO, LAPMEI, KUBUNFLG, PRINTNO", 1, "5km", 2, 1, 2, "10km", 2, 2, 3, "中間", 1, 0);
            Insert("TBL_LAP", "SYUMOKUNO, ID, LAPNO", 90, 1, 2, 90, 2, 1);
            Insert("TBL_KYOGISYA", "TAIKAINO, KYOGISYANO", 1, 900, 1, 201, 1, 202);
            Insert("TBL_LANE", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, KYOGISYANO", 1, 7, 0, 1, 1, 1, 900, 1, 7, 0, 1, 1, 2, 900);
            Insert("TBL_RESULT", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE", 1, 7, 0, 1, 1, 1);
            Insert("TBL_ORDER", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, SOUJUN, KYOGISYANO", 1, 7, 0, 1, 1, 2, 2, 202, 1, 7, 0, 1, 1, 2, 1, 201);
            Insert("TBL_RESULT_SIGI", "TAIKAINO, KYOGINO, SUBNO, ROUNDNO, KUMINO, LANE, SIGINO, EXTEND2",
                1, 7, 0, 1, 1, 1, 1, "3", 1, 7, 0, 1, 1, 1, 2, "1", 1, 7, 0, 1, 1, 2, 1, "", 1, 7, 0, 1, 1, 2, 2, "",
                1, 7, 0, 1, 1, 2, 3, "", 1, 7, 0, 1, 1, 2, 4, "");

            // The two checkpoint rows of lane 1 are expected with kanmoncd 2 then 1, the LAPNO
            // order given by TBL_LAP's ID for discipline 90. Their jyuni values 1 and 3 come from
            // the attempts' EXTEND2.
            DataSet myDataSet = myConnecter.GetRoad_maga(1, 7, 0, 1, 1, 1);
            Assert.Equal("2,1", Values(myDataSet, "kanmoncd"));
            Assert.Equal("1,3", Values(myDataSet, "jyuni"));
            // Lane 2's four attempts are paired into legs. Attempts 1 and 2 form 第1区 for the
            // SOUJUN 1 runner (201), and attempts 3 and 4 form 第2区 for runner 202.
            myDataSet = myConnecter.GetEkiden_maga(1, 7, 0, 1, 1, 2);
            Assert.Equal("1,2,3,4", Values(myDataSet, "sigino"));
            Assert.Equal("第1区,第1区,第2区,第2区", Values(myDataSet, "区間名"));
            Assert.Equal("201,201,202,202", Values(myDataSet, "競技者No"));
            // With a meet and an event, lap names follow TBL_LAP's ID order, so 10km comes first.
            // GetLapmei(2) gives the two laps with KUBUNFLG 2 in PRINTNO order and leaves out 中間.
            Assert.Equal("10km,5km", Values(myConnecter.GetLapmei(1, 7), "lapmei"));
            Assert.Equal("5km,10km", Values(myConnecter.GetLapmei(2), "lapmei"));
            // The expected count is 2 for 9, which matches discipline 90's SYUMOKUKUBUN and its
            // two TBL_LAP rows. It is 0 for 8.
            Assert.Equal(2, myConnecter.GetKanmonsu(1, 9));
            Assert.Equal(0, myConnecter.GetKanmonsu(1, 8));
        }

        [Fact]
        public void DBConnect_WithAWrongPasswordEndsInSqlException()
        {
            // DBConnect does not throw on a wrong password. The SqlException only appears when the
            // first query opens a connection.
            myConnecter.DBConnect("127.0.0.1", "nans", "wrong", "nansdb");

            Assert.Throws<SqlException>(() => myConnecter.GetTaikaiList());
        }
    }
}
