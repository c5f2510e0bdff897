/*
 * Reads a competition database on SQL Server and returns DataSets for building CSV output. The
 * results cover meet lists, per-heat start and result lists, per-lane track, relay, jump and
 * road-relay data, timed-race totals, combined-event totals and breakdowns, team-competition
 * standings and lap names. Call DBConnect first: it only stores the connection string in a public
 * field that every query reads. Each public method builds fixed SQL text, creates fresh
 * SqlParameter objects for the keys it filters on, and passes both to the private SelectRows
 * overloads. SelectRows fills a new DataSet over a connection that is released before it returns.
 * GetHighJumpSigiCnt and GetKanmonsu reduce their DataSet to one int and return 0 when the query
 * yields no row.
 */
using System.Data;
using System.Data.SqlClient;

namespace 記録公認申請用CSVデータ作成ソフト
{
    /// <summary>
    /// The class holds no connection object. Its only state is ConnectionString, so one instance
    /// can serve any number of calls in sequence. Each call gets its own short-lived connection,
    /// created and disposed inside SelectRows.
    /// </summary>
    class NansDB_Connecter
    {
        /// <summary>
        /// Set by DBConnect and read by every query method. While it is still null, SelectRows
        /// hands null to SqlConnection, and the first query fails when Fill tries to open the
        /// connection.
        /// </summary>
        public string ConnectionString;

        /// <summary>
        /// Builds a SQL Server login string from host, user id, password and database name. Nothing
        /// is opened or checked here, so a wrong value only shows up when the first query opens a
        /// connection.
        /// </summary>
        public void DBConnect(string strParamNANSSRVIP, string strParamNANSUSER, string strParamNANSPASS, string strParamNANSDB)
        {
            // The four values are inserted exactly as given. For example, host srv, user u,
            // password p and database d give server=srv;user id=u;password=p;initial catalog=d; so
            // the result is only as valid as its inputs.
            this.ConnectionString = "server=" + strParamNANSSRVIP + ";user id=" + strParamNANSUSER + ";password=" + strParamNANSPASS + ";initial catalog=" + strParamNANSDB + ";";
        }

        /// <summary>
        /// フリーのSELECT文実行メソッド
        /// </summary>
        /// <param name="strParamSQLConnection">接続文字列</param>
        /// <param name="strParamSQL">SQL文</param>
        /// <returns>SQLのSELECT結果</returns>
        private static DataSet SelectRows(string strParamSQLConnection, string strParamSQL)
        {
            DataSet myDataSet = new DataSet();
            // An empty parameter array sends the parameterless queries down the same execution
            // path as the rest. The adding loop in the other overload then adds nothing.
            SqlParameter[] aryParamSQLParams = new SqlParameter[0];

            myDataSet = SelectRows(strParamSQLConnection, strParamSQL, aryParamSQLParams);

            return myDataSet;
        }

        /// <summary>
        /// フリーのSELECT文実行メソッド
        /// </summary>
        /// <param name="strParamSQLConnection">接続文字列</param>
        /// <param name="strParamSQL">SQL文</param>
        /// <param name="aryParamSQLParams">SQLパラメータ</param>
        /// <returns></returns>
        private static DataSet SelectRows(string strParamSQLConnection, string strParamSQL, SqlParameter[] aryParamSQLParams)
        {
            // Each call gets a new DataSet. The caller owns the result and can change it without
            // affecting any later query.
            DataSet ds = new DataSet();

            // The using block disposes the connection when the method returns, and also when
            // FillSchema or Fill throws. No connection outlives a single query.
            using (SqlConnection cn = new SqlConnection(strParamSQLConnection))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                // The command runs the SQL text as given. Caller-supplied numbers reach it only
                // through the parameters added below, never through string building in this class.
                da.SelectCommand = new SqlCommand(strParamSQL, cn);

                //SQLパラメータの追加
                foreach (SqlParameter aParam in aryParamSQLParams)
                {
                    // A SqlParameter can belong to only one command's parameter collection at a
                    // time. That is why each public method creates new SqlParameter objects on
                    // every call instead of keeping them in fields.
                    da.SelectCommand.Parameters.Add(aParam);
                }

                // FillSchema runs first so the table gets the server's column types, lengths and
                // any key information before rows arrive. Mapped applies the adapter's table
                // mappings. With none defined, the table is named Table, and callers reach it as
                // Tables[0].
                da.FillSchema(ds, SchemaType.Mapped);
                // Fill opens the closed connection itself and closes it again. If FillSchema gave
                // the table a primary key, Fill matches incoming rows on that key and overwrites
                // an existing row instead of adding a second one. Errors from the server or the
                // connection are not caught and reach the caller.
                da.Fill(ds);
                // Returning inside the using block still disposes the connection before the caller
                // receives the filled DataSet.
                return ds;

            }
        }
        #region マガジン
        #region 共通データ
        /// <summary>
        /// 共通データ（マガジンCSV）を取得する
        /// </summary>
        /// <returns></returns>
        public DataSet GetCommonData_maga(int intParamTaikaiNo)
        {
            DataSet myDataSet = new DataSet();

            // Lists every lane entry of one meet. TBL_LANE drives the query and every other table
            // is LEFT JOINed, so a lane without a result, heat, athlete or entry row still
            // appears, with NULL or the CASE defaults in those columns. Columns with Japanese
            // aliases match CSV headings. The lowercase columns and the six lane keys carry raw
            // values such as kiroku, syukketu, kumisuu, gattaiflg and OPENFLG. 開催都道府県, 選手区分,
            // 選抜・混成チーム, 新記録 and 国籍 are constant empty strings.
            string strSQL = "SELECT " +
	                        "     TAIKAI.TAIKAIMEI                                                " +
	                        "    AS 競技会名    " +
	                        "    , TAIKAI.KYOGIKAICODE                                             " +
	                        "    AS 競技会コード    " +
	                        "    , TAIKAI.KYOGIJOUMEI                                              " +
	                        "    AS 競技場    " +
	                        "    , TAIKAI.KYOGIJOCODE                                              " +
	                        "    AS 競技場コード    " +
	                        "    , ''                                                              " +
	                        "    AS 開催都道府県    " +
	                        "    , LEFT(TAIKAI.KAISI,4)                                            " +
	                        "    AS 開催年    " +
	                        "    , TAIKAI.KAISI                                                    " +
	                        "    AS taikai_kaisi    " +
	                        "    , TAIKAI.SYURYO                                                   " +
	                        "    AS taikai_syuryo     " +
	                        "    , LEFT(RIGHT(ROUND.HIDUKE, 4), 2) + '/' + RIGHT(ROUND.HIDUKE, 2)  " +
	                        "    AS 競技実施月日    " +
	                        "    , LEFT(KUMI.KAISI, 2) + ':' + RIGHT(KUMI.KAISI, 2)                " +
	                        "    AS 競技開始時間    " +
	                        "    , KYOGI.KYOGIMEI													" +
	                        "    AS 競技名    " +
	                        "    , SYUBETU.SYUBETUMEI												" +
	                        "    AS クラス    " +
                            "    , KYOGI.SEIBETUNO													" +
                            "    AS kyogi_seibetu    " +
	                        "    , CASE WHEN KYOGISYA.SEIBETU = 1 THEN '男'           WHEN KYOGISYA.SEIBETU = 2 THEN '女'           ELSE ''           END " +
	                        "    AS 性別    " +
	                        "    , CASE WHEN SYUMOKU_MASTER.SYUMOKUKUBUN = 8           " +
	                        "           THEN            " +
	                        "           ( " +
                            "                  SELECT SM.SYUMOKUMEI " +
                            "                  FROM TBL_SYUMOKU_MASTER SM " +
                            "                  WHERE SM.SYUMOKUNO = LANE.SUBNO " +
                            "          ) " +
	                        "           ELSE SYUMOKU_MASTER.SYUMOKUMEI " +
	                        "           END " +
	                        "    AS 種目    " +
	                        "    , SYUMOKU_MASTER.SYUMOKUMEI										" +
	                        "	AS 混成種目    " +
	                        "    , CASE WHEN RESULT.JYUNI IS NULL           " +
	                        "           THEN ''           " +
	                        "           ELSE RESULT.JYUNI           " +
	                        "           END												" +
	                        "    AS 順位    " +
	                        "    , ''															" +
	                        "   	AS 選手区分    " +
	                        "    , KYOGISYA.KYOGISYANO											" +
	                        "	AS 競技者No    " +
	                        "    , KYOGISYA.KYOGISYAMEI											" +
	                        "   	AS '選手名／チーム名'    " +
	                        "    , ''															" +
	                        "   	AS 選抜・混成チーム    " +
	                        "    , KYOGISYA.KYOGISYAKANA										" +
	                        "   	AS フリガナ    " +
	                        "    , KYOGISYA.KOJINSYOZOKUTIMEI									" +
	                        "	AS 登録都道府県    " +
	                        "    , RESULT.KIROKU												" +
	                        "   	AS kiroku    " +
	                        "    , SYUMOKU_MASTER.SYUMOKUKUBUN 									" +
	                        "   	AS syumokukubun    " +
	                        "    , CASE WHEN SYUMOKU_MASTER.SYUMOKUKUBUN = 8           " +
                            "           THEN (" +
                            "                     SELECT SYUMOKUKUBUN " +
                            "                     FROM TBL_SYUMOKU_MASTER SM " +
                            "                     WHERE LANE.SUBNO = SM.SYUMOKUNO " +
                            "                ) " +
                            "           ELSE SYUMOKU_MASTER.SYUMOKUKUBUN " +
                            "             END											" +
	                        "        AS ko_syumokukubun    " +
                            "    , SYUMOKU_MASTER.KIROKUKUBUN									" +
	                        "   	AS kirokukubun    " +
	                        "    , CASE WHEN SYUMOKU_MASTER.SYUMOKUKUBUN = 8           " +
                            "           AND (" +
                            "                    SELECT KIROKUKUBUN " +
                            "                    FROM TBL_SYUMOKU_MASTER SM " +
                            "                    WHERE LANE.SUBNO = SM.SYUMOKUNO " +
                            "                 ) IN (1, 2, 5)" +
                            "           THEN RESULT.EXTEND2 " +
	                        "           WHEN SYUMOKU_MASTER.SYUMOKUKUBUN != 8 " +
                            "           AND SYUMOKU_MASTER.KIROKUKUBUN IN (1, 2, 5) " +
                            "           THEN RESULT.EXTEND2 " +
	                        "             ELSE ''           END											" +
	                        "    AS keisokuhouhou    " +
	                        "    , ''															" +
	                        "    AS 新記録    " +
	                        "    , RESULT.rcomment 											" +
	                        "        AS 備考    " +
	                        "    , ''															" +
	                        "    AS 国籍    " +
	                        "    , LANE.TAIKAINO    " +
	                        "    , LANE.KYOGINO    " +
	                        "    , LANE.SUBNO    " +
	                        "    , LANE.ROUNDNO    " +
	                        "    , LANE.KUMINO    " +
	                        "    , LANE.LANE    " +
	                        "    , LANE.SYUKKETU												" +
	                        "    AS syukketu    " +
	                        "    , ROUND.KUMISUU												" +
	                        "    AS kumisuu    " +
                            "    , KYOGI.GATTAIFLG 											" +
	                        "        AS gattaiflg    " +
	                        "    , KYOGI.SYUBETUNO 											" +
	                        "        AS syubetuno    " +
	                        "    , SANKAKYOGI.OPENFLG										" +
	                        "        AS OPENFLG  " +
	                        "FROM TBL_LANE LANE  " +
	                        "LEFT OUTER JOIN TBL_RESULT RESULT ON " +
	                        "     LANE.TAIKAINO = RESULT.TAIKAINO  " +
	                        "AND LANE.KYOGINO = RESULT.KYOGINO  " +
	                        "AND LANE.SUBNO = RESULT.SUBNO  " +
	                        "AND LANE.ROUNDNO = RESULT.ROUNDNO  " +
	                        "AND LANE.KUMINO = RESULT.KUMINO  " +
	                        "AND LANE.LANE = RESULT.LANE  " +
	                        "LEFT OUTER JOIN TBL_TAIKAI TAIKAI ON " +
	                        "     LANE.TAIKAINO = TAIKAI.TAIKAINO  " +
	                        "LEFT OUTER JOIN TBL_ROUND ROUND ON " +
	                        "     LANE.TAIKAINO = ROUND.TAIKAINO  " +
	                        "AND LANE.KYOGINO = ROUND.KYOGINO  " +
	                        "AND LANE.SUBNO = ROUND.SUBNO  " +
	                        "AND LANE.ROUNDNO = ROUND.ROUNDNO  " +
	                        "LEFT OUTER JOIN TBL_KUMI KUMI ON " +
	                        "     LANE.TAIKAINO = KUMI.TAIKAINO  " +
	                        "AND LANE.KYOGINO = KUMI.KYOGINO  " +
	                        "AND LANE.SUBNO = KUMI.SUBNO  " +
	                        "AND LANE.ROUNDNO = KUMI.ROUNDNO  " +
	                        "AND LANE.KUMINO = KUMI.KUMINO  " +
	                        "LEFT OUTER JOIN TBL_KYOGISYA KYOGISYA ON " +
	                        "     LANE.TAIKAINO = KYOGISYA.TAIKAINO  " +
	                        "AND LANE.KYOGISYANO = KYOGISYA.KYOGISYANO  " +
	                        "LEFT OUTER JOIN TBL_KYOGI KYOGI ON " +
	                        "     LANE.TAIKAINO = KYOGI.TAIKAINO  " +
	                        "AND LANE.KYOGINO = KYOGI.KYOGINO  " +
	                        "LEFT OUTER JOIN TBL_SYUMOKU_MASTER SYUMOKU_MASTER ON " +
	                        "     KYOGI.SYUMOKUNO = SYUMOKU_MASTER.SYUMOKUNO  " +
	                        "LEFT OUTER JOIN TBL_SYUBETU SYUBETU ON " +
	                        "     KYOGI.SYUBETUNO = SYUBETU.SYUBETUNO  " +
                            "LEFT OUTER JOIN dbo.TBL_SANKAKYOGI SANKAKYOGI ON " +
                            "     KYOGISYA.TAIKAINO = SANKAKYOGI.TAIKAINO  " +
                            "AND KYOGI.KYOGINO = SANKAKYOGI.KYOGINO  " +
                            "AND KYOGISYA.KYOGISYANO = SANKAKYOGI.KYOGISYANO  " +
	                        "WHERE   " +
	                        "     LANE.TAIKAINO = @TAIKAINO  " +
	                        "ORDER BY  " +
	                        "    TAIKAINO  " +
	                        "  , KYOGINO  " +
	                        "  , SUBNO  " +
	                        "  , ROUNDNO  " +
	                        "  , KUMINO  " +
	                        "  , LANE ";

            // In the query, an event whose own master row has SYUMOKUKUBUN 8 takes 種目,
            // ko_syumokukubun and the KIROKUKUBUN test from the master row whose SYUMOKUNO equals
            // the lane's SUBNO. 混成種目, syumokukubun and kirokukubun keep the event's own master
            // values. For any other category, all of these come from the event's own master row.
            SqlParameter[] aryParams = new SqlParameter[1];
            // The single parameter supplies the meet number for the @TAIKAINO placeholder. Rows
            // are ordered by meet, event, sub, round, heat and lane, so the lanes of one heat
            // arrive together in lane order.
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);

            // Date and time columns are cut from stored text. 競技実施月日 splits the last four
            // characters of ROUND.HIDUKE into two pairs joined by a slash. 競技開始時間 turns a
            // KUMI.KAISI of 1430 into 14:30. A NULL source value gives NULL.
            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            // keisokuhouhou carries RESULT.EXTEND2 only when the governing master row, chosen by
            // the category-8 rule, has KIROKUKUBUN 1, 2 or 5; every other row gets an empty
            // string. 順位 turns a NULL rank into an empty string.
            return myDataSet;
        }

        /// <summary>
        /// 共通データ（マガジンCSV）を取得する
        /// </summary>
        /// <returns></returns>
        public DataSet GetCommonData_maga_SyubetuTaikai(int intParamTaikaiNo)
        {
            DataSet myDataSet = new DataSet();

            // Uses the same joins, filter and row set as GetCommonData_maga, but omits the 競技者No
            // and 混成種目 columns. Rows are ordered by the class's PRINTNO and the event's SEIBETUNO
            // before event, round, heat and lane, so the events of one class come together. SUBNO
            // is not a sort key here.
            string strSQL = " SELECT  " +
            "    TAIKAI.TAIKAIMEI										" +
        	"	AS 競技会名    " +
        	"    , TAIKAI.KYOGIKAICODE									" +
        	"	AS 競技会コード    " +
        	"    , TAIKAI.KYOGIJOUMEI									" +
        	"	AS 競技場    " +
        	"    , TAIKAI.KYOGIJOCODE									" +
        	"	AS 競技場コード    " +
        	"    , ''													" +
        	"	AS 開催都道府県    " +
        	"    , LEFT(TAIKAI.KAISI,4)									" +
        	"    AS 開催年    " +
            "    , TAIKAI.KAISI											" +
        	"    AS taikai_kaisi    " +
            "    , TAIKAI.SYURYO										" +
        	"    AS taikai_syuryo    " +
            "    , LEFT(RIGHT(ROUND.HIDUKE, 4), 2)		" +
        	" + '/' + RIGHT(ROUND.HIDUKE, 2)			" +
        	"    AS 競技実施月日    " +
            "    , LEFT(KUMI.KAISI, 2) + ':'			" +
        	" + RIGHT(KUMI.KAISI, 2)					" +
        	"    AS 競技開始時間    " +
            "    , KYOGI.KYOGIMEI						" +
        	"	AS 競技名    " +
            "    , SYUBETU.SYUBETUMEI					" +
        	"	AS クラス    " +
            "    , KYOGI.SEIBETUNO						" +
        	"    AS kyogi_seibetu    " +
            "    , CASE WHEN KYOGISYA.SEIBETU = 1" +
        	" THEN '男'           WHEN KYOGISYA.SEIBETU = 2 THEN '女'           ELSE ''           END" +
        	"		AS 性別    " +
            "    , CASE WHEN SYUMOKU_MASTER.SYUMOKUKUBUN = 8           " +
        	"	THEN                 (    " +
    		"		        SELECT SM.SYUMOKUMEI    " +
    		"		        FROM TBL_SYUMOKU_MASTER SM    " +
    		"		        WHERE SM.SYUMOKUNO = LANE.SUBNO    " +
    		"	        )            " +
        	"	ELSE SYUMOKU_MASTER.SYUMOKUMEI           END" +
            "		AS 種目    " +
            "    , CASE WHEN RESULT.JYUNI IS NULL           " +
        	"	THEN ''           " +
        	"	ELSE RESULT.JYUNI           " +
        	"	END					" +
        	"    AS 順位    " +
        	"    , ''					" +
        	"    AS 選手区分    " +
            "    , KYOGISYA.KYOGISYAMEI	" +
        	"    AS '選手名／チーム名'    " +
        	"    , ''					" +
        	"    AS 選抜・混成チーム    " +
            "    , KYOGISYA.KYOGISYAKANA	" +
        	"				AS フリガナ    " +
        	"    , KYOGISYA.KOJINSYOZOKUTIMEI						" +
        	"			AS 登録都道府県    " +
        	"    , RESULT.KIROKU							" +
        	"			AS kiroku    " +
            "    , SYUMOKU_MASTER.SYUMOKUKUBUN						" +
        	"	AS syumokukubun    " +
        	"    , CASE WHEN SYUMOKU_MASTER.SYUMOKUKUBUN = 8           " +
    		"	THEN (    " +
    		"		        SELECT SM.SYUMOKUKUBUN    " +
    		"		        FROM TBL_SYUMOKU_MASTER SM    " +
    		"		        WHERE LANE.SUBNO = SM.SYUMOKUNO    " +
    		"	        )            " +
	        "	ELSE SYUMOKU_MASTER.SYUMOKUKUBUN           END" +
            "		AS ko_syumokukubun    " +
        	"    , SYUMOKU_MASTER.KIROKUKUBUN						" +
        	"	AS kirokukubun     " +
            "    , CASE WHEN SYUMOKU_MASTER.SYUMOKUKUBUN = 8            AND (" +
            "		        SELECT SM.kirokukubun    " +
            "		        FROM TBL_SYUMOKU_MASTER SM    " +
            "		        WHERE LANE.SUBNO = SM.SYUMOKUNO    " +
            "	        ) in (1, 2, 5) " +
        	"           THEN RESULT.extend2           WHEN SYUMOKU_MASTER.SYUMOKUKUBUN != 8            AND SYUMOKU_MASTER.kirokukubun IN (1, 2, 5)           THEN RESULT.EXTEND2            ELSE ''           END" +
	        "		AS keisokuhouhou    " +
	        "    , ''		" +
	        "    AS 新記録    " +
        	"    , RESULT.RCOMMENT	" +
        	"    AS 備考    " +
	        "    , ''	" +
	        "    AS 国籍    " +
	        "    , LANE.TAIKAINO    " +
	        "    , LANE.KYOGINO    " +
	        "    , LANE.SUBNO    " +
	        "    , LANE.ROUNDNO    " +
	        "    , LANE.KUMINO    " +
	        "    , LANE.LANE    " +
            "    , LANE.SYUKKETU						" +
        	"		AS syukketu    " +
            "    , ROUND.kumisuu						" +
        	"		AS kumisuu    " +
            "    , KYOGI.GATTAIFLG						" +
        	"    AS gattaiflg    " +
            "    , KYOGI.SYUBETUNO						" +
        	"    AS syubetuno    " +
            "    , SANKAKYOGI.OPENFLG					" +
        	"    AS OPENFLG   " +
	        "FROM TBL_LANE LANE   " +
	        "LEFT JOIN TBL_RESULT RESULT ON      " +
	        " LANE.TAIKAINO = RESULT.TAIKAINO   " +
	        "AND LANE.KYOGINO = RESULT.KYOGINO   " +
	        "AND LANE.SUBNO = RESULT.SUBNO   " +
	        "AND LANE.ROUNDNO = RESULT.ROUNDNO  " +
	        "AND LANE.KUMINO = RESULT.KUMINO   " +
	        "AND LANE.LANE = RESULT.LANE   " +
	        "LEFT JOIN TBL_TAIKAI TAIKAI ON      " +
	        " LANE.TAIKAINO = TAIKAI.TAIKAINO   " +
	        "LEFT JOIN TBL_ROUND ROUND ON      " +
	        " LANE.TAIKAINO = ROUND.TAIKAINO   " +
	        "AND LANE.KYOGINO = ROUND.KYOGINO   " +
	        "AND LANE.SUBNO = ROUND.SUBNO   " +
	        "AND LANE.ROUNDNO = ROUND.ROUNDNO   " +
	        "LEFT JOIN TBL_KUMI KUMI ON      " +
	        " LANE.TAIKAINO = KUMI.TAIKAINO   " +
	        "AND LANE.KYOGINO = KUMI.KYOGINO   " +
	        "AND LANE.SUBNO = KUMI.SUBNO   " +
	        "AND LANE.ROUNDNO = KUMI.ROUNDNO   " +
	        "AND LANE.KUMINO = KUMI.KUMINO   " +
	        "LEFT JOIN TBL_KYOGISYA KYOGISYA ON      " +
	        " LANE.TAIKAINO = KYOGISYA.TAIKAINO   " +
	        "AND LANE.KYOGISYANO = KYOGISYA.KYOGISYANO   " +
	        "LEFT JOIN TBL_KYOGI KYOGI ON      " +
	        " LANE.TAIKAINO = KYOGI.TAIKAINO   " +
	        "AND LANE.KYOGINO = KYOGI.KYOGINO   " +
	        "LEFT JOIN TBL_SYUMOKU_MASTER SYUMOKU_MASTER ON      " +
	        " KYOGI.SYUMOKUNO = SYUMOKU_MASTER.SYUMOKUNO   " +
	        "LEFT JOIN TBL_SYUBETU SYUBETU ON      " +
	        " KYOGI.SYUBETUNO = SYUBETU.SYUBETUNO  " +
            "LEFT OUTER JOIN dbo.TBL_SANKAKYOGI SANKAKYOGI ON " +
            "     KYOGISYA.TAIKAINO = SANKAKYOGI.TAIKAINO  " +
            "AND KYOGI.KYOGINO = SANKAKYOGI.KYOGINO  " +
            "AND KYOGISYA.KYOGISYANO = SANKAKYOGI.KYOGISYANO  " +
	        "WHERE LANE.TAIKAINO = @TAIKAINO   " +
	        "ORDER BY       TAIKAINO   " +
	        ", SYUBETU.PRINTNO    " +
	        ", KYOGI.SEIBETUNO    " +
	        ", KYOGINO    " +
	        ", ROUNDNO    " +
	        ", KUMINO    " +
	        ", LANE ";

	    // The meet number is the only filter, as in the unsorted variant, so the result covers
	    // every lane of every event in the meet.
	    SqlParameter[] aryParams = new SqlParameter[1];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// 大会一覧を取得し、コンボボックスに表示するためのデータを取得する
        /// </summary>
        /// <returns></returns>
        public DataSet GetTaikaiList()
        {
            DataSet myDataSet = new DataSet();

            // Dates are shown as yyyy/mm/dd only when kaisi has exactly 8 characters, otherwise
            // the stored text is shown as it is; the end date is tested by its own length.
            string strSQL = "select taikaino as No,taikaimei as 大会名,case when len(kaisi) = 8 then SUBSTRING(kaisi,1,4)+'/'+SUBSTRING(kaisi,5,2)+'/'+SUBSTRING(kaisi,7,2) else kaisi end as 開始日,case when len(syuryo) = 8 then SUBSTRING(syuryo,1,4)+'/'+SUBSTRING(syuryo,5,2)+'/'+SUBSTRING(syuryo,7,2) else syuryo end as 終了日, case when taikaiflg = 2 then '大会終了' when taikaiflg = 1 then '開催中' else '未開催' end as ｽﾃｰﾀｽ from tbl_taikai order by case when taikaiflg = 1 then 1 when taikaiflg = 2 then 3 else 2 end";

            // Uses the parameterless overload because the list spans every row of tbl_taikai. Rows
            // are grouped by taikaiflg: 1 first (開催中), any other value second (未開催), 2 last
            // (大会終了). Within a group the query fixes no order.
            myDataSet = SelectRows(this.ConnectionString, strSQL);

            return myDataSet;
        }
        #endregion
        #region 気象
        /// <summary>
        /// 気象を取得する（マガジンCSV用）
        /// </summary>
        /// <returns></returns>
        public DataSet GetCondition_maga(int intParamTaikaiNo)
        {
            DataSet myDataSet = new DataSet();
            // Starts from tbl_condition, so a meet with no measurement rows returns an empty table
            // even when tbl_taikai holds the meet. Each measurement row repeats the meet's name,
            // codes, year and dates. No ORDER BY is given, so measurements come in whatever order
            // the server returns.
            string strSQL = "select tai.taikaimei as 競技会名, tai.kyogikaicode as 競技会コード, tai.kyogijoumei as 競技場, tai.kyogijocode as 競技場コード, left(tai.kaisi,4) as 開催年, tai.kaisi as 開始日, tai.syuryo as 終了日, con.basyo as 計測場所, con.hiduke as 計測日, con.jikoku as 計測時刻, con.tenki as 天候, con.kion as 気温, con.situdo as 湿度, con.fuko as 風向, con.fusoku as 風速 from tbl_condition as con left join tbl_taikai tai on tai.taikaino = con.taikaino where con.taikaino = @taikaino";

            SqlParameter[] aryParams = new SqlParameter[1];
            // The meet number is bound to the @taikaino placeholder, the only filter of the query.
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// 予定表を取得
        /// </summary>
        /// <returns></returns>
        public DataSet GetTimetable(int intParamTaikaiNo)
        {
            DataSet myDataSet = new DataSet();

            // Gives one row per heat of each round of the meet; km.kumino is not null removes
            // rounds without a heat row. 番編 shows 番編中 whenever host is non-empty, before
            // kumiwakeflg is tested, and shows 済 only for kumiwakeflg 2. ステータス is 確定 for kyogiflg
            // 1, empty for 6 and 競技中 for any other value.
            string strSQL = "select r.kyogino as 競技No, r.subno as サブNo, case when r.subno != 0 then k.kyogimei + sm.syumokumei else k.kyogimei end as 競技名, r.roundno as RCD, r.roundmei as ﾗｳﾝﾄﾞ名, km.kumino as 組, case when  r.host != '' then '番編中' when r.kumiwakeflg = 2 then '済' else '' end as 番編, case when km.kyogiflg = 1 then '確定' when km.kyogiflg = 6 then '' else '競技中' end as ｽﾃｰﾀｽ, case when k.gattaiflg = 1 then '合体中' when k.gattaiflg = 2 then '合体競技' else '' end as 競技合体,sm2.syumokukubun as syumokukubun, k.syumokuno from tbl_round r left join tbl_kyogi k on r.taikaino = k.taikaino and r.kyogino = k.kyogino left join tbl_kumi km on r.taikaino = km.taikaino and r.kyogino = km.kyogino and r.subno = km.subno and r.roundno = km.roundno left join tbl_syumoku_master sm on r.subno = sm.syumokuno left join tbl_syumoku_master sm2 on k.syumokuno = sm2.syumokuno where r.taikaino = @taikaino and km.kumino is not null order by r.kyogino, r.subno, r.roundno, km.kumino";

            SqlParameter[] aryParams = new SqlParameter[1];
            // For a sub number other than 0, 競技名 is the event name directly followed by the sub's
            // master name, with no separator. syumokukubun comes from the event's own master row
            // (sm2), not from the sub's.
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// 予定表を取得（種別・種目順）
        /// </summary>
        /// <returns></returns>
        public DataSet GetTimetable_forSyubetuTaikai(int intParamTaikaiNo)
        {
            DataSet myDataSet = new DataSet();

            // Same columns as GetTimetable plus the class number and name, but without the heat
            // filter. A round with no heat row still appears, with a NULL 組 and, because its
            // kyogiflg is NULL, the status 競技中.
            string strSQL = "select r.kyogino as 競技No, r.subno as サブNo, sb.syubetuno as syubetuno, sb.syubetumei as '種別名', case when r.subno != 0 then k.kyogimei + sm.syumokumei else k.kyogimei end as 競技名, r.roundno as RCD, r.roundmei as ﾗｳﾝﾄﾞ名, km.kumino as 組, case when r.host != '' then '番編中' when r.kumiwakeflg = 2 then '済' else '' end as 番編, case when km.kyogiflg = 1 then '確定' when km.kyogiflg = 6 then '' else '競技中' end as ｽﾃｰﾀｽ, case when k.gattaiflg = 1 then '合体中' when k.gattaiflg = 2 then '合体競技' else '' end as 競技合体, sm2.syumokukubun as syumokukubun, k.syumokuno from tbl_round r left join tbl_kyogi k on r.taikaino = k.taikaino and r.kyogino = k.kyogino left join tbl_kumi km on r.taikaino = km.taikaino and r.kyogino = km.kyogino and r.subno = km.subno and r.roundno = km.roundno left join tbl_syumoku_master sm on r.subno = sm.syumokuno left join tbl_syumoku_master sm2 on k.syumokuno = sm2.syumokuno left join tbl_syubetu sb on sb.syubetuno = k.syubetuno where r.taikaino = @taikaino order by sb.printno, k.seibetuno, r.kyogino, r.subno, r.roundno, km.kumino";

            SqlParameter[] aryParams = new SqlParameter[1];
            // Rows are ordered by the class's printno, the event's seibetuno, then event, sub,
            // round and heat, which puts each class's events together. Events without a class row
            // have a NULL printno and sort first.
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }
        #endregion
        #region トラック
        /// <summary>
        /// 結果一覧データを取得する
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <param name="intParamSubNo"></param>
        /// <param name="intParamRoundNo"></param>
        /// <param name="intParamKumino"></param>
        /// <returns></returns>
        public DataSet GetResultList(int intParamTaikaiNo ,int intParamKyougiNo, int intParamSubNo, int intParamRoundNo, int intParamKumino)
        {
            DataSet myDataSet = new DataSet();

            string strSQL = "SELECT l.kyogino as KYOGINO, l.subno as SUBNO, l.roundno as ROUNDNO, l.kumino as KUMI, CASE WHEN r.jyuni = 0 AND l.syukketu = 2 THEN 65535 WHEN r.jyuni = 0 AND l.syukketu = 1 THEN 65534 WHEN r.jyuni is null THEN 0 ELSE r.jyuni END as JYUNI, CASE WHEN r.extend2 is null THEN '' ELSE r.extend2 END as KEISOKUKUBUN, CASE WHEN r.kiroku is null THEN CAST(CAST('0,000' AS money) AS decimal(15,3)) ELSE r.kiroku END as KIROKU, r.extend1 as KAZE, r.extend3 as TOKUTEN, CASE WHEN r.extend5 is null THEN '' ELSE r.extend5 END as REACTIONTIME, CASE WHEN r.rcomment is null THEN '' ELSE r.rcomment END as COMMENT, l.syukketu as SYUKKETU, ks.number1 as NUMBER1, ks.number2 as NUMBER2, ks.kyogisyamei as KYOGISYAMEI, ks.kyogisyakana as KYOGISYAKANA, st.syozokutimei as SYOZOKUTI, ks.syozokuno1 as SYOZOKUNO, s.syozokumei as SYOZOKUMEI, l.lane as LANE, l.kyogisyano as KYOGISYANO, sm.syumokukubun as SYUMOKUKUBUN	FROM tbl_lane l left join tbl_result r on r.taikaino = l.taikaino and r.kyogino = l.kyogino and r.subno = l.subno and r.roundno = l.roundno and r.kumino = l.kumino and r.lane = l.lane left join tbl_kyogisya ks on l.taikaino = ks.taikaino and l.kyogisyano = ks.kyogisyano left join tbl_syozoku s on l.taikaino = s.taikaino and ks.syozokuno1 = s.syozokuno left join tbl_kyogi kg on l.taikaino = kg.taikaino and l.kyogino = kg.kyogino left join tbl_syumoku_master sm on kg.syumokuno = sm.syumokuno left join tbl_syozokuti st on s.syozokutino = st.syozokutino WHERE l.taikaino = @taikaino and l.kyogino = @kyogino and l.subno = @subno and l.roundno = @roundno and l.kumino = @kumino ORDER BY r.kumino, jyuni, l.lane";

            // KIROKU falls back to a zero decimal(15,3), made from the text 0,000 through money.
            // KEISOKUKUBUN, REACTIONTIME and COMMENT fall back to empty strings. KAZE and TOKUTEN
            // have no fallback and can be NULL.
            SqlParameter[] aryParams = new SqlParameter[5];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);
            aryParams[2] = new SqlParameter("subno", intParamSubNo);
            aryParams[3] = new SqlParameter("roundno", intParamRoundNo);
            // All five keys must match the lane row. A wrong sub or round number returns an empty
            // table rather than an error.
            aryParams[4] = new SqlParameter("kumino", intParamKumino);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// スタートリストデータを取得する
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <param name="intParamSubNo"></param>
        /// <param name="intParamRoundNo"></param>
        /// <param name="intParamKumino"></param>
        /// <returns></returns>
        public DataSet GetStartList(int intParamTaikaiNo, int intParamKyougiNo, int intParamSubNo, int intParamRoundNo, int intParamKumino)
        {
            DataSet myDataSet = new DataSet();

            // Returns the same column names as GetResultList except REACTIONTIME, but never reads
            // tbl_result. JYUNI is always 0, KIROKU is a zero decimal and the other result columns
            // are empty, so the ORDER BY sorts only by heat and lane. NUMBER1 and NUMBER2 are
            // turned from NULL into empty strings here, which GetResultList does not do.
            string strSQL = "SELECT l.kyogino as KYOGINO, l.subno as SUBNO, l.roundno as ROUNDNO, l.kumino as KUMI, 0 as JYUNI, '' as KEISOKUKUBUN, CAST(CAST('0,000' AS money) AS decimal(15,3)) as KIROKU, '' as KAZE, '' as TOKUTEN, '' as COMMENT, l.syukketu as SYUKKETU, CASE WHEN ks.number1 is null THEN '' ELSE ks.number1 END as NUMBER1, CASE WHEN ks.number2 is null THEN '' ELSE ks.number2 END as NUMBER2, ks.kyogisyamei as KYOGISYAMEI, ks.kyogisyakana as KYOGISYAKANA, st.syozokutimei as SYOZOKUTI, ks.syozokuno1 as SYOZOKUNO, s.syozokumei as SYOZOKUMEI, l.lane as LANE, l.kyogisyano as KYOGISYANO, sm.syumokukubun as SYUMOKUKUBUN	FROM tbl_lane l left join tbl_kyogisya ks on l.taikaino = ks.taikaino and l.kyogisyano = ks.kyogisyano left join tbl_syozoku s on l.taikaino = s.taikaino and ks.syozokuno1 = s.syozokuno left join tbl_kyogi kg on l.taikaino = kg.taikaino and l.kyogino = kg.kyogino left join tbl_syumoku_master sm on kg.syumokuno = sm.syumokuno left join tbl_syozokuti st on s.syozokutino = st.syozokutino WHERE l.taikaino = @taikaino and l.kyogino = @kyogino and l.subno = @subno and l.roundno = @roundno and l.kumino = @kumino ORDER BY l.kumino, jyuni, l.lane";

            SqlParameter[] aryParams = new SqlParameter[5];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);
            aryParams[2] = new SqlParameter("subno", intParamSubNo);
            aryParams[3] = new SqlParameter("roundno", intParamRoundNo);
            // The heat keys are bound exactly as in GetResultList, so the two methods select the
            // same lanes for the same arguments.
            aryParams[4] = new SqlParameter("kumino", intParamKumino);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// 競技一覧を取得し、コンボボックスに表示するためのデータを取得する
        /// </summary>
        /// <returns></returns>
        public DataSet GetKyogiList(int intParamTaikaiNo)
        {
            DataSet myDataSet = new DataSet();

            // Gives one row per event of the meet. For an event whose master row has SYUMOKUKUBUN
            // 8, 競技名 is the event name, a space and the master name, and サブNo is that master
            // number; every other event gets サブNo 0. Rows are ordered by the event's seibetuno and
            // then the master number.
            string strSQL = "SELECT case when s.syumokukubun = 8 then k.kyogimei + ' ' + s.syumokumei else k.kyogimei end as 競技名, k.kyogino as 競技No, case when s.syumokukubun = 8 then s.syumokuno else 0 end as サブNo FROM tbl_kyogi k left join tbl_syumoku_master s on k.syumokuno = s.syumokuno WHERE k.taikaino = @taikaino order by k.seibetuno, s.syumokuno";

            SqlParameter[] aryParams = new SqlParameter[1];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// 結果のコメント一覧を取得し、コンボボックスに表示するためのデータを取得する
        /// </summary>
        /// <returns></returns>
        public DataSet GetCommentList()
        {
            DataSet myDataSet = new DataSet();

            // Uses the parameterless overload because tbl_comment is read whole, with no meet
            // filter, in printno order.
            string strSQL = "SELECT commentryaku as ｺﾒﾝﾄ略称, commentmei as ｺﾒﾝﾄ表示名, commentno as ｺﾒﾝﾄNo, bunrui as 分類 FROM tbl_comment order by printno";

            myDataSet = SelectRows(this.ConnectionString, strSQL);

            return myDataSet;
        }

        /// <summary>
        /// 所属地の一覧を取得し、コンボボックスに表示するためのデータを取得する
        /// </summary>
        /// <returns></returns>
        public DataSet GetSyozokutiList()
        {
            DataSet myDataSet = new DataSet();

            // Also parameterless: every row of tbl_syozokuti is listed in printno order, with no
            // meet filter.
            string strSQL = "SELECT syozokutimei as 所属地名, syozokutino as 所属地No FROM tbl_syozokuti order by printno";

            myDataSet = SelectRows(this.ConnectionString, strSQL);

            return myDataSet;
        }
        /// <summary>
        /// トラック競技データを取得する（マガジンCSV用）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <param name="intParamSubNo"></param>
        /// <param name="intParamRoundNo"></param>
        /// <param name="intParamKumino"></param>
        /// <param name="intParamLane"></param>
        /// <returns></returns>
        public DataSet GetTrack_maga(int intParamTaikaiNo ,int intParamKyougiNo, int intParamSubNo, int intParamRoundNo, int intParamKumino, int intParamLane)
        {
            DataSet myDataSet = new DataSet();

            // Reads one lane, chosen by meet, event, sub, round, heat and lane. There is one row
            // per matching lane row, and none when the lane is absent. ナンバー joins number1 with
            // number2 converted to varchar, so a NULL in either gives NULL. 予選通過の区分 maps
            // result.plus 1 to Q, 2 to q, and any other value, NULL included, to an empty string.
            string strSQL = " SELECT  " +
            "      ''					" +
        	"		AS ハードルの規格    " +
        	"    , round.roundmei	" +
        	"    AS ラウンド    " +
        	"    , ''					" +
        	"		AS 通過基準    " +
        	"    , lane.kumino			" +
        	"    AS 組    " +
        	"    , lane.lane			" +
        	"    AS 'レーン／試技順'    " +
        	"    , kyogisya.number1 + CAST(kyogisya.number2 as varchar)" +
        	"						" +
        	"    AS ナンバー    " +
        	"    , ''					" +
        	"    AS アルファベット    " +
        	"    , syozoku.syozokumei	" +
        	"    AS 所属    " +
        	"    , kyogisya.gakunen		" +
        	" 	AS 学年    " +
            "    , result.extend1		" +
        	"    AS 風速    " +
        	"    , round.tyakudori	" +
        	"    AS tyakudori    " +
        	"    , round.plus	" +
        	"    AS plus    " +
        	"    , CASE WHEN result.plus = 1 " +
            "           THEN 'Q' " +
            "           WHEN result.plus = 2 " +
            "           THEN 'q' " +
            "           ELSE '' " +
            "           END " +
            "		AS 予選通過の区分    " +
        	"    , kyogisya.seinen			" +
        	"    AS seinen    " +
        	"    , kyogisya.gappi			" +
        	"    AS gappi    " +
        	"    , ''						" +
        	"    AS 時計    " +
        	"    , result.extend5			" +
        	 "	 AS リアクションタイム  " +
            "FROM TBL_LANE lane  " +
            "LEFT JOIN TBL_RESULT result ON " +
            "    lane.taikaino = result.taikaino  " +
            " AND lane.kyogino = result.kyogino  " +
            " AND lane.subno = result.subno  " +
            " AND lane.roundno = result.roundno  " +
            " AND lane.kumino = result.kumino  " +
            " AND lane.lane = result.lane  " +
            "LEFT JOIN TBL_ROUND round ON " +
            " lane.taikaino = round.taikaino  " +
            "AND lane.kyogino = round.kyogino  " +
            "AND lane.subno = round.subno  " +
            "AND lane.roundno = round.roundno  " +
            "LEFT JOIN TBL_KUMI kumi ON " +
            " lane.taikaino = kumi.taikaino  " +
            "AND lane.kyogino = kumi.kyogino  " +
            "AND lane.subno = kumi.subno  " +
            "AND lane.roundno = kumi.roundno  " +
            "AND lane.kumino = kumi.kumino  " +
            "LEFT JOIN TBL_KYOGISYA kyogisya ON " +
            " lane.taikaino = kyogisya.taikaino  " +
            "AND lane.kyogisyano = kyogisya.kyogisyano  " +
            "LEFT JOIN TBL_KYOGI kyogi ON " +
            " lane.taikaino = kyogi.taikaino  " +
            "AND lane.kyogino = kyogi.kyogino  " +
            "LEFT JOIN TBL_SYOZOKU syozoku ON " +
            " lane.taikaino = syozoku.taikaino  " +
            "AND kyogisya.syozokuno1 = syozoku.syozokuno  " +
            "LEFT JOIN TBL_SYUMOKU_MASTER syumoku_master ON " +
            " kyogi.syumokuno = syumoku_master.syumokuno  " +
            "WHERE  " +
            "    lane.taikaino = @taikaino  " +
            "AND lane.kyogino = @kyogino  " +
            "AND lane.subno = @subno  " +
            "AND lane.roundno = @roundno  " +
            "AND lane.kumino = @kumino  " +
            "AND lane.lane = @lane ";

	    // ハードルの規格, 通過基準, アルファベット and 時計 are constant empty strings in the query. 風速 and リアクションタイム
	    // are the raw extend1 and extend5 of the lane's result row, NULL when the lane has no
	    // result.
	    SqlParameter[] aryParams = new SqlParameter[6];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);
            aryParams[2] = new SqlParameter("subno", intParamSubNo);
            aryParams[3] = new SqlParameter("roundno", intParamRoundNo);
            aryParams[4] = new SqlParameter("kumino", intParamKumino);
            aryParams[5] = new SqlParameter("lane", intParamLane);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }
        /// <summary>
        /// トラックリレーデータを取得する（マガジンCSV用）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <param name="intParamSubNo"></param>
        /// <param name="intParamRoundNo"></param>
        /// <param name="intParamKumino"></param>
        /// <param name="intParamLane"></param>
        /// <returns></returns>
        public DataSet GetRely_maga(int intParamTaikaiNo, int intParamKyougiNo, int intParamSubNo, int intParamRoundNo, int intParamKumino, int intParamLane)
        {
            DataSet myDataSet = new DataSet();

            // Gives one row per runner listed in TBL_ORDER for the given lane, ordered by soujun.
            // Runner details come through ordr.kyogisyano, while 競技者No is the lane's own entry
            // number. A lane with no order rows still gives one row, with NULL runner columns.
            string strSQL = "SELECT  " +
            "       round.roundmei	" +
        	"	AS ラウンド " +
        	" , lane.kumino			" +
        	"    AS 組 " +
    		" , lane.lane			" +
    		"    AS 'レーン／試技順' " +
    		" , round.tyakudori	" +
    		"    AS tyakudori " +
    		" , round.plus		" +
    		"	AS plus " +
    		" , CASE WHEN result.plus = 1 " +
            "        THEN 'Q' " +
            "        WHEN result.plus = 2 " +
            "        THEN 'q' " +
            "        ELSE '' " +
            "        END " +
            "	AS 予選通過の区分 " +
    		" , lane.kyogisyano	" +
    		"    AS 競技者No " +
    		" , ordr.soujun		" +
    		"    AS soujun " +
    		" , kyogisya.kyogisyano	" +
    		"    AS kyogisyano " +
    		" , kyogisya.number1 + CAST(kyogisya.number2 as varchar)" +
    		"					" +
    		"    AS number " +
    		" , kyogisya.kyogisyamei	" +
    		"    AS 選手 " +
    		" , kyogisya.kyogisyakana	" +
    		"    AS フリガナ " +
    		" , syozoku.syozokumei		" +
    		"    AS 所属 " +
    		" , kyogisya.kojinsyozokutimei	" +
    		"    AS 登録都道府県 " +
    		" , kyogisya.gakunen	" +
    		"    AS 学年 " +
    		" , kyogisya.seinen		" +
    		"    AS seinen " +
    		" , kyogisya.gappi		" +
    		"    AS gappi " +
    		" , CASE WHEN kyogisya.seibetu = 1 " +
    		"        THEN '男子' " +
    		"        WHEN kyogisya.seibetu = 2 " +
    		"        THEN '女子' " +
    		"        ELSE '' " +
    		"        END " +
    		"	AS 性別 " +
    		" , result.extend5	" +
    		"	AS リアクションタイム " +
            "FROM TBL_LANE lane  " +
            "LEFT JOIN TBL_RESULT result ON " +
            "     lane.taikaino = result.taikaino  " +
            "AND lane.kyogino = result.kyogino  " +
            "AND lane.subno = result.subno  " +
            "AND lane.roundno = result.roundno  " +
            "AND lane.kumino = result.kumino  " +
            "AND lane.lane = result.lane  " +
            "LEFT JOIN TBL_ROUND round ON " +
            "     lane.taikaino = round.taikaino  " +
            "AND lane.kyogino = round.kyogino  " +
            "AND lane.subno = round.subno  " +
            "AND lane.roundno = round.roundno  " +
            "LEFT JOIN TBL_ORDER ordr ON " +
            "     lane.taikaino = ordr.taikaino  " +
            "AND lane.kyogino = ordr.kyogino  " +
            "AND lane.subno = ordr.subno  " +
            "AND lane.roundno = ordr.roundno  " +
            "AND lane.kumino = ordr.kumino  " +
            "AND lane.lane = ordr.lane  " +
            "LEFT JOIN TBL_KYOGISYA kyogisya ON " +
            "     lane.taikaino = kyogisya.taikaino  " +
            "AND ordr.kyogisyano = kyogisya.kyogisyano  " +
            "LEFT JOIN TBL_KYOGI kyogi ON " +
            "     lane.taikaino = kyogi.taikaino  " +
            "AND lane.kyogino = kyogi.kyogino  " +
            "LEFT JOIN TBL_SYOZOKU syozoku ON " +
            "     lane.taikaino = syozoku.taikaino  " +
            "AND kyogisya.syozokuno1 = syozoku.syozokuno  " +
            "LEFT JOIN TBL_SYUMOKU_MASTER syumoku_master ON " +
            "     kyogi.syumokuno = syumoku_master.syumokuno  " +
            "WHERE " +
            "    lane.taikaino = @taikaino  " +
            "AND lane.kyogino = @kyogino   " +
            "AND lane.subno = @subno   " +
            "AND lane.roundno = @roundno   " +
            "AND lane.kumino = @kumino   " +
            "AND lane.lane = @lane   " +
            "ORDER BY      " +
            " ordr.soujun ";

            // 性別 is spelled 男子 or 女子 here, while GetCommonData_maga uses 男 or 女. Callers combining
            // both results see two spellings.
            SqlParameter[] aryParams = new SqlParameter[6];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);
            aryParams[2] = new SqlParameter("subno", intParamSubNo);
            aryParams[3] = new SqlParameter("roundno", intParamRoundNo);
            aryParams[4] = new SqlParameter("kumino", intParamKumino);
            aryParams[5] = new SqlParameter("lane", intParamLane);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// 走順データを取得する
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <param name="intParamSubNo"></param>
        /// <param name="intParamRoundNo"></param>
        /// <param name="intParamKumino"></param>
        /// <param name="intParamLane"></param>
        /// <returns></returns>
        public DataSet GetRelayOrder(int intParamTaikaiNo, int intParamKyougiNo, int intParamSubNo, int intParamRoundNo, int intParamKumino, int intParamLane)
        {
            DataSet myDataSet = new DataSet();

            // Reads tbl_order directly for one lane, joined to the athlete and the athlete's
            // syozoku row, and ordered by the 走順 alias. Unlike GetRely_maga, it returns no row
            // when the lane has no order rows. It exposes number1 and number2 separately instead
            // of a joined ナンバー.
            string strSQL = "SELECT o.taikaino as 大会No, o.kyogino as 競技No, o.subno as サブNo, o.roundno as ラウンドNo,o.kumino as 組, o.lane as レーン, o.soujun as 走順, o.kyogisyano as 競技者No, ks.number1 as ナンバー1, ks.number2 as ナンバー2, ks.kyogisyamei as 競技者名, ks.kyogisyakana as 競技者カナ, ks.kojinsyozokutimei as 個人所属地,s.syozokumei as 所属名, s.syozokuno as 所属No FROM tbl_order o left join tbl_kyogisya ks on o.taikaino = ks.taikaino and o.kyogisyano = ks.kyogisyano left join tbl_syozoku s on o.taikaino = s.taikaino and ks.syozokuno1 = s.syozokuno WHERE o.taikaino = @taikaino and kyogino = @kyogino and subno = @subno and o.roundno = @roundno and o.kumino = @kumino and o.lane = @lane ORDER BY 走順";

            SqlParameter[] aryParams = new SqlParameter[6];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);
            aryParams[2] = new SqlParameter("subno", intParamSubNo);
            aryParams[3] = new SqlParameter("roundno", intParamRoundNo);
            aryParams[4] = new SqlParameter("kumino", intParamKumino);
            aryParams[5] = new SqlParameter("lane", intParamLane);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// Takes the same keys as GetRelayOrder, but members come from tbl_team through the lane's
        /// entry number rather than from the running order.
        /// </summary>
        public DataSet GetRelayMember_2(int intParamTaikaiNo, int intParamKyougiNo, int intParamSubNo, int intParamRoundNo, int intParamKumino, int intParamLane)
        {
            DataSet myDataSet = new DataSet();

            // Matches the lane's kyogisyano to tbl_team.teamno and lists each member's athlete and
            // syozoku data. No ORDER BY is given, so members come in server order. A lane with no
            // team rows still yields one row with NULL member columns.
            string strSQL = "SELECT l.taikaino as 大会No, l.kyogino as 競技No, l.subno as サブNo, l.roundno as ラウンドNo, l.kumino as 組, l.lane as レーン, t.kyogisyano as 競技者No, ks.number1 as Number1, ks.number2 as Number2, ks.kyogisyamei as 競技者名, ks.kyogisyakana as 競技者カナ, ks.kojinsyozokutimei as 個人所属地, case when ks.seibetu = 1 then '男子' when ks.seibetu = 2 then '女子' else '' end as 性別, ks.gakunen as 学年, ks.seinen as seinen, ks.gappi as gappi, s.syozokumei as 所属, s.syozokuno as 所属No FROM tbl_lane l left join tbl_team t on l.taikaino = t.taikaino and l.kyogisyano = t.teamno left join tbl_kyogisya ks on l.taikaino = ks.taikaino and t.kyogisyano = ks.kyogisyano left join tbl_syozoku s on l.taikaino = s.taikaino and ks.syozokuno1 = s.syozokuno WHERE l.taikaino = @taikaino and l.kyogino = @kyogino and l.subno = @subno and l.roundno = @roundno and l.kumino = @kumino and l.lane = @lane";

            SqlParameter[] aryParams = new SqlParameter[6];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);
            aryParams[2] = new SqlParameter("subno", intParamSubNo);
            aryParams[3] = new SqlParameter("roundno", intParamRoundNo);
            aryParams[4] = new SqlParameter("kumino", intParamKumino);
            aryParams[5] = new SqlParameter("lane", intParamLane);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }
        #endregion
        #region フィールド
        /// <summary>
        /// 走幅跳び競技データを取得する（マガジンCSV用）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <param name="intParamSubNo"></param>
        /// <param name="intParamRoundNo"></param>
        /// <param name="intParamKumino"></param>
        /// <param name="intParamLane"></param>
        /// <returns></returns>
        public DataSet GetLJ_maga(int intParamTaikaiNo, int intParamKyougiNo, int intParamSubNo, int intParamRoundNo, int intParamKumino, int intParamLane)
        {
            DataSet myDataSet = new DataSet();

            // Gives one row per attempt of the lane, from tbl_result_sigi through tbl_result,
            // ordered by sigino. Every row repeats the lane's round, heat, number and
            // qualification columns. A lane without attempts or without a result row still gives
            // one row with sigino 0, kiroku 0.000 and an empty sigi_wind.
            string strSQL = "select " +
                            "'' as 投てきの規格, " +
                            "round.roundmei as ラウンド, " +
                            "round.tukakiroku as 通過基準, " +
                            "lane.kumino as 組, " +
                            "lane.lane as 'レーン／試技順', " +
                            "kyogisya.number1 + cast(kyogisya.number2 as varchar) as ナンバー, " +
                            "'' as アルファベット, " +
                            "syozoku.syozokumei as 所属," +
                            "kyogisya.gakunen as 学年," +
                            "case when result.extend1 is null then '' else result.extend1 end as 風速, " +
                            "round.plus as plus, " +
                            "case when result.plus = 1 then 'Q' when result.plus = 2 then 'q' else '' end as 予選通過の区分," +
                            "kyogisya.seinen as seinen, " +
                            "kyogisya.gappi as gappi," +
                            "case when sigi.sigino is null then 0  " +
                            "else sigi.sigino  " +
                            "end as sigino," +
                            "case when sigi.kiroku is null then 0.000  " +
                            "else sigi.kiroku  " +
                            "end as kiroku, " +
                            " case when sigi.extend1 is null then ''  " +
                            "else sigi.extend1  " +
                            "end as sigi_wind  " +
                            "from tbl_lane lane " +
                            "left join tbl_result result on lane.taikaino = result.taikaino and lane.kyogino = result.kyogino and lane.subno = result.subno and lane.roundno = result.roundno and lane.kumino = result.kumino and lane.lane = result.lane " +
                            "left join tbl_round round on lane.taikaino = round.taikaino and lane.kyogino = round.kyogino and lane.subno = round.subno and lane.roundno = round.roundno " +
                            "left join tbl_kumi kumi on lane.taikaino = kumi.taikaino and lane.kyogino = kumi.kyogino and lane.subno = kumi.subno and lane.roundno = kumi.roundno and lane.kumino = kumi.kumino " +
                            "left join tbl_kyogisya kyogisya on lane.taikaino = kyogisya.taikaino and lane.kyogisyano = kyogisya.kyogisyano " +
                            "left join tbl_kyogi kyogi on lane.taikaino = kyogi.taikaino and lane.kyogino = kyogi.kyogino " +
                            "left join tbl_syozoku syozoku on lane.taikaino = syozoku.taikaino and kyogisya.syozokuno1 = syozoku.syozokuno " +
                            "left join tbl_syumoku_master syumoku_master on kyogi.syumokuno = syumoku_master.syumokuno " +
                            "left join tbl_result_sigi sigi on result.taikaino = sigi.taikaino and result.kyogino = sigi.kyogino and result.subno = sigi.subno and result.roundno = sigi.roundno and result.kumino = sigi.kumino and result.lane = sigi.lane " +
                            "where lane.taikaino = @taikaino and lane.kyogino = @kyogino and lane.subno = @subno "+
                            "and lane.roundno = @roundno and lane.kumino = @kumino and lane.lane = @lane " +
                            "order by sigi.sigino ";

            // 風速 is the lane result's extend1 with NULL turned into an empty string; sigi_wind is
            // the per-attempt extend1. 通過基準 is the round's tukakiroku and plus is the round's
            // plus, shown next to the athlete's own Q or q.
            SqlParameter[] aryParams = new SqlParameter[6];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);
            aryParams[2] = new SqlParameter("subno", intParamSubNo);
            aryParams[3] = new SqlParameter("roundno", intParamRoundNo);
            aryParams[4] = new SqlParameter("kumino", intParamKumino);
            aryParams[5] = new SqlParameter("lane", intParamLane);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// 走高跳競技（一致決定優勝競技含む）データを取得する（マガジンCSV用）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <param name="intParamSubNo"></param>
        /// <param name="intParamRoundNo"></param>
        /// <param name="intParamKumino"></param>
        /// <param name="intParamLane"></param>
        /// <returns></returns>
        public DataSet GetHJ_maga(int intParamTaikaiNo, int intParamKyougiNo, int intParamSubNo, int intParamRoundNo, int intParamKumino, int intParamLane)
        {
            DataSet myDataSet = new DataSet();

            // Only attempts whose extend2 is an empty string are joined, because that test sits in
            // the ON clause of tbl_result_sigi. The lane is kept even when none qualify, and then
            // gives one row with sigino 0 and kiroku 0.000. For every joined attempt sort is 0, so
            // rows are ordered by kiroku and then sigino. Example: attempts 1 and 2 at 1.70 and
            // attempt 3 at 1.75 come out as 1, 2, 3.
            string strSQL = "SELECT   " +
            "  round.roundmei		" +
        	"		AS ラウンド " +
        	", round.tukakiroku    " +
        	"      AS 通過基準 " +
        	", lane.kumino			" +
        	"    AS 組 " +
        	", lane.lane			" +
        	"    AS 'レーン／試技順' " +
        	", kyogisya.number1 + cast(kyogisya.number2 as varchar)" +
        	"		AS ナンバー " +
        	", ''		" +
        	"    AS アルファベット " +
        	", syozoku.syozokumei	" +
        	"    AS 所属 " +
        	", kyogisya.gakunen		" +
        	"	AS 学年 " +
        	", round.plus			" +
        	"    AS plus " +
        	", CASE WHEN result.plus = 1 " +
            "       THEN 'Q' " +
            "       WHEN result.plus = 2 " +
            "       THEN 'q' " +
            "       ELSE '' " +
            "       END " +
            "		AS 予選通過の区分 " +
        	", kyogisya.seinen		" +
        	"    AS seinen " +
        	" , kyogisya.gappi		" +
        	"    AS gappi " +
        	", CASE WHEN sigi.sigino is null " +
            "       THEN 0 " +
            "       ELSE sigi.sigino " +
            "       END " +
            "		AS sigino " +

        	", CASE WHEN sigi.kiroku is null " +
            "       THEN 0.000 " +
            "       ELSE sigi.kiroku " +
            "       END " +
            "		AS kiroku " +
        	", CASE WHEN sigi.extend1 is null " +
            "       THEN '' " +
            "       ELSE sigi.extend1 " +
            "       END " +
            "		AS sigi_kekka " +
        	", CASE WHEN sigi.extend2 = '' " +
            "       THEN 0 " +
            "       ELSE sigi.sigino " +
            "       END " +
            "		AS sort " +

            "FROM tbl_lane lane " +
            "LEFT OUTER JOIN tbl_round round ON " +
            " lane.taikaino = round.taikaino " +
            "AND lane.kyogino = round.kyogino " +
            "AND lane.subno = round.subno " +
            "AND lane.roundno = round.roundno " +
            "LEFT OUTER JOIN tbl_kumi kumi ON " +
            "lane.taikaino = kumi.taikaino " +
            "AND lane.kyogino = kumi.kyogino " +
            "AND lane.subno = kumi.subno " +
            "AND lane.roundno = kumi.roundno " +
            "AND lane.kumino = kumi.kumino " +
            "LEFT OUTER JOIN tbl_kyogisya kyogisya ON " +
            "lane.taikaino = kyogisya.taikaino " +
            "AND lane.kyogisyano = kyogisya.kyogisyano " +
            "left join tbl_kyogi kyogi on " +
            " lane.taikaino = kyogi.taikaino " +
            "AND lane.kyogino = kyogi.kyogino " +
            "LEFT OUTER JOIN tbl_syozoku syozoku ON " +
            "lane.taikaino = syozoku.taikaino " +
            "AND kyogisya.syozokuno1 = syozoku.syozokuno " +
            "LEFT OUTER JOIN tbl_syumoku_master syumoku_master ON " +
            "kyogi.syumokuno = syumoku_master.syumokuno " +
            "LEFT OUTER JOIN tbl_result result ON " +
            " lane.taikaino = result.taikaino " +
            "AND lane.kyogino = result.kyogino " +
            "AND lane.subno = result.subno " +
            "AND lane.roundno = result.roundno " +
            "AND lane.kumino = result.kumino " +
            "AND lane.lane = result.lane " +
            "LEFT OUTER JOIN tbl_result_sigi sigi ON " +
            "result.taikaino = sigi.taikaino " +
            "AND result.kyogino = sigi.kyogino " +
            "AND result.subno = sigi.subno " +
            "AND result.roundno = sigi.roundno " +
            "AND result.kumino = sigi.kumino " +
            "AND result.lane = sigi.lane " +
            "AND sigi.extend2 = '' " +
            "WHERE " +
            "    lane.taikaino = @taikaino " +
            "AND lane.kyogino = @kyogino " +
            "AND lane.subno = @subno " +
            "AND lane.roundno = @roundno " +
            "AND lane.kumino = @kumino " +
            "AND lane.lane = @lane " +
            "ORDER BY " +
            "   sort" +
            " , sigi.kiroku" +
            " , sigi.sigino ";

            // Attempts with a non-empty extend2 are excluded here. GetHJ_JyuniKetteisen_maga reads
            // those whose extend2 is greater than 0.
            SqlParameter[] aryParams = new SqlParameter[6];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);
            aryParams[2] = new SqlParameter("subno", intParamSubNo);
            aryParams[3] = new SqlParameter("roundno", intParamRoundNo);
            aryParams[4] = new SqlParameter("kumino", intParamKumino);
            aryParams[5] = new SqlParameter("lane", intParamLane);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// 走高跳競技の優勝決定会での順位決定戦結果データを取得する（マガジンCSV用）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <param name="intParamSubNo"></param>
        /// <param name="intParamRoundNo"></param>
        /// <param name="intParamKumiNo"></param>
        /// <param name="intParamLane"></param>
        /// <returns></returns>
        public DataSet GetHJ_JyuniKetteisen_maga(int intParamTaikaiNo, int intParamKyougiNo, int intParamSubNo, int intParamRoundNo, int intParamKumiNo, int intParamLane)
        {
            DataSet myDataSet = new DataSet();

            // Reads attempts whose extend2 is greater than 0. Because that test is in the WHERE
            // clause, a lane with no such attempt returns no row at all, not a zero row. ラウンド
            // carries result.EXTEND2 instead of the round name. sort equals sigino, so rows come
            // in attempt order. EXTEND1 turns NULL or an empty string into 0 and otherwise returns
            // the stored value.
            string strSQL = 
                "SELECT " +
            "     result.EXTEND2                              " +
            "				AS ラウンド " +
            "  , rnd.tukakiroku							" +
            "					AS 通過基準 " +
            "  , lane.kumino								" +
            "				AS 組 " +
            "  , lane.lane									" +
            "				AS 'レーン／試技順' " +
            "  , kyogisya.number1 " +
            "  + cast(kyogisya.number2 as varchar)			" +
            "			AS ナンバー " +
            "  , ''											" +
            "				AS アルファベット " +
            "  , syozoku.syozokumei							" +
            "				AS 所属 " +
            "  , kyogisya.gakunen							" +
            "				AS 学年 " +
            "  , rnd.plus									" +
            "				AS plus " +
            "  , CASE WHEN result.plus = 1 " +
            "          THEN 'Q' " +
            "          WHEN result.plus = 2 " +
            "          THEN 'q' " +
            "          ELSE '' " +
            "          END                                                 " +
            "	AS 予選通過の区分 " +

            "  ,kyogisya.seinen								" +
            "				AS seinen " +

            "  , kyogisya.gappi								" +
            "				AS gappi " +

            "  , CASE WHEN sigi.sigino is null " +
            "          THEN 0 " +
            "          ELSE sigi.sigino " +
            "          END									" +
            "			AS sigino " +

            "  , CASE WHEN sigi.kiroku is null " +
            "          THEN 0.000 " +
            "          ELSE sigi.kiroku " +
            "          END									" +
            "			AS kiroku " +

            "  , CASE WHEN sigi.extend1 is null " +
            "          THEN '' " +
            "          ELSE sigi.extend1 " +
            "          END									" +
            "			AS sigi_kekka " +

            "  , CASE WHEN sigi.extend2 = '' " +
            "          THEN 0 " +
            "          ELSE sigi.sigino " +
            "          END									" +
            "			AS sort " +
            "  , CASE WHEN result.EXTEND1 IS NULL " +
            "          THEN 0 " +
            "          ELSE CASE WHEN result.EXTEND1 = '' " +
            "                    THEN 0 " +
            "                    ELSE result.EXTEND1 " +
            "                    END " +
            "          END                                                 " +
            "	AS EXTEND1 " +

            "FROM tbl_lane lane " +
            "LEFT OUTER JOIN tbl_result result ON " +
            "    lane.taikaino = result.taikaino " +
            "AND lane.kyogino = result.kyogino " +
            "AND lane.subno = result.subno " +
            "AND lane.roundno = result.roundno " +
            "AND lane.kumino = result.kumino " +
            "AND lane.lane = result.lane " +
            "LEFT OUTER JOIN tbl_round rnd ON " +
            "    lane.taikaino = rnd.taikaino " +
            "AND lane.kyogino = rnd.kyogino " +
            "AND lane.subno = rnd.subno " +
            "AND lane.roundno = rnd.roundno " +
            "LEFT OUTER JOIN tbl_kumi kumi ON " +
            "    lane.taikaino = kumi.taikaino " +
            "AND lane.kyogino = kumi.kyogino " +
            "AND lane.subno = kumi.subno " +
            "AND lane.roundno = kumi.roundno " +
            "AND lane.kumino = kumi.kumino " +
            "LEFT OUTER JOIN tbl_kyogisya kyogisya ON " +
            "    lane.taikaino = kyogisya.taikaino " +
            "AND lane.kyogisyano = kyogisya.kyogisyano " +
            "LEFT OUTER JOIN tbl_kyogi kyogi ON " +
            "    lane.taikaino = kyogi.taikaino " +
            "AND lane.kyogino = kyogi.kyogino " +
            "LEFT OUTER JOIN tbl_syozoku syozoku ON " +
            "    lane.taikaino = syozoku.taikaino " +
            "AND kyogisya.syozokuno1 = syozoku.syozokuno " +
            "LEFT OUTER JOIN tbl_syumoku_master syumoku_master ON " +
            "    kyogi.syumokuno = syumoku_master.syumokuno " +
            "LEFT OUTER JOIN tbl_result_sigi sigi ON " +
            "    result.taikaino = sigi.taikaino " +
            "AND result.kyogino = sigi.kyogino " +
            "AND result.subno = sigi.subno " +
            "AND result.roundno = sigi.roundno " +
            "AND result.kumino = sigi.kumino " +
            "AND result.lane = sigi.lane " +
            "WHERE " +
            "    lane.taikaino = @taikaino " +
            "AND lane.kyogino = @kyogino " +
            "AND lane.subno = @subno " +
            "AND lane.roundno = @roundno " +
            "AND lane.kumino = @kumino " +
            "AND lane.lane = @lane " +
            "AND sigi.extend2 > 0 " +
            "ORDER BY " +
            "    sort" +
            "  , sigi.kiroku" +
            "  , sigi.sigino ";

            SqlParameter[] aryParams = new SqlParameter[6];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);
            aryParams[2] = new SqlParameter("subno", intParamSubNo);
            aryParams[3] = new SqlParameter("roundno", intParamRoundNo);
            aryParams[4] = new SqlParameter("kumino", intParamKumiNo);
            // The heat key arrives as intParamKumiNo and is bound to the kumino placeholder, like
            // the other heat queries.
            aryParams[5] = new SqlParameter("lane", intParamLane);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

             return myDataSet;
        }


        /// <summary>
        /// 走高跳競技の優勝決定会での順位決定戦結果データを取得する（マガジンCSV用） ※備考取得用のSQL
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <param name="intParamSubNo"></param>
        /// <param name="intParamRoundNo"></param>
        /// <param name="intParamKumiNo"></param>
        /// <param name="intParamLane"></param>
        /// <returns></returns>
        public DataSet GetHJ_JyuniKetteisen_BestKiroku(int intParamTaikaiNo, int intParamKyougiNo, int intParamSubNo, int intParamRoundNo, int intParamKumiNo, int intParamLane)
        {
            DataSet myDataSet = new DataSet();

            // Returns at most one attempt of the lane. Among attempts with extend2 greater than 0,
            // commas are removed from extend1 and only values strictly between 0 and 200 are kept.
            // The highest extend1, read as an int, wins, and ties go to the higher kiroku.
            // Example: extend1 values 150, 1,20 and 250 become 150, 120 and 250; 250 is dropped
            // and the attempt with 150 is returned. With nothing left the table is empty.
            string strSQL =
"SELECT " +
"     TOP 1 " +
"   KEKKA.TAIKAINO " +
"  , KEKKA.KYOGINO " +
"  , KEKKA.SUBNO " +
"  , KEKKA.ROUNDNO " +
"  , KEKKA.KUMINO " +
"  , KEKKA.LANE " +
"  , KEKKA.EXTEND2 " +
"  , KEKKA.KIROKU " +
"  , KEKKA.EXTEND1 " +
"FROM ( " +
"     SELECT " +
"       RESULT_SIGI.TAIKAINO " +
"     , RESULT_SIGI.KYOGINO " +
"     , RESULT_SIGI.SUBNO " +
"     , RESULT_SIGI.ROUNDNO " +
"     , RESULT_SIGI.KUMINO " +
"     , RESULT_SIGI.LANE " +
"     , RESULT_SIGI.EXTEND2 " +
"     , RESULT_SIGI.KIROKU " +
"     , REPLACE(RESULT_SIGI.EXTEND1, ',', '') AS EXTEND1 " +
"     FROM TBL_RESULT_SIGI RESULT_SIGI " +
"     WHERE " +
"         RESULT_SIGI.TAIKAINO = @TAIKAINO " +
"     AND RESULT_SIGI.KYOGINO = @KYOGINO " +
"     AND RESULT_SIGI.SUBNO = @SUBNO " +
"     AND RESULT_SIGI.ROUNDNO = @ROUNDNO " +
"     AND RESULT_SIGI.KUMINO = @KUMINO " +
"     AND RESULT_SIGI.LANE = @LANE " +
"     AND RESULT_SIGI.EXTEND2 > 0 " +
"     AND REPLACE(RESULT_SIGI.EXTEND1, ',', '') > 0 " +
"     AND REPLACE(RESULT_SIGI.EXTEND1, ',', '') < 200 " +
" ) KEKKA " +
"ORDER BY " +
"     CAST(KEKKA.EXTEND1 AS int) DESC, KEKKA.KIROKU DESC ";

            SqlParameter[] aryParams = new SqlParameter[6];
            aryParams[0] = new SqlParameter("TAIKAINO", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("KYOGINO", intParamKyougiNo);
            aryParams[2] = new SqlParameter("SUBNO", intParamSubNo);
            aryParams[3] = new SqlParameter("ROUNDNO", intParamRoundNo);
            aryParams[4] = new SqlParameter("KUMINO", intParamKumiNo);
            // The six keys select one lane. The inner query applies all of its filters before TOP
            // 1 picks the first row of the outer ordering.
            aryParams[5] = new SqlParameter("LANE", intParamLane);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// 試技データを取得する（走幅跳び競技専用）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <param name="intParamSubNo"></param>
        /// <param name="intParamRoundNo"></param>
        /// <param name="intParamKumiNo"></param>
        /// <param name="intParamLane"></param>
        /// <returns></returns>
        public DataSet GetLongJumpSigi(int intParamTaikaiNo, int intParamKyougiNo, int intParamSubNo, int intParamRoundNo, int intParamKumiNo, int intParamLane)
        {
            DataSet myDataSet = new DataSet();

            // Returns the raw attempts of one lane in attempt order, with extend1 as 風. An empty
            // table means no attempt rows are stored for that lane.
            string strSQL = "select sigino as 試技No, kiroku as 記録, extend1 as 風 from tbl_result_sigi where taikaino = @taikaino and kyogino = @kyogino and subno = @subno and roundno = @roundno and kumino = @kumino and lane = @lane order by sigino";

            SqlParameter[] aryParams = new SqlParameter[6];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);
            aryParams[2] = new SqlParameter("subno", intParamSubNo);
            aryParams[3] = new SqlParameter("roundno", intParamRoundNo);
            aryParams[4] = new SqlParameter("kumino", intParamKumiNo);
            aryParams[5] = new SqlParameter("lane", intParamLane);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// 試技データを取得する（走高跳び競技専用）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <param name="intParamSubNo"></param>
        /// <param name="intParamRoundNo"></param>
        /// <param name="intParamKumiNo"></param>
        /// <param name="intParamLane"></param>
        /// <returns></returns>
        public DataSet GetHighJumpSigi(int intParamTaikaiNo, int intParamKyougiNo, int intParamSubNo, int intParamRoundNo, int intParamKumiNo, int intParamLane)
        {
            DataSet myDataSet = new DataSet();

            // Reads the same attempts as GetLongJumpSigi but names extend1 判定 and extend2 順位決定戦,
            // and passes extend3 through. Every attempt is returned, including both groups that
            // GetHJ_maga and GetHJ_JyuniKetteisen_maga separate by extend2.
            string strSQL = 
                "select " +
                "   sigino as 試技No" +
                " , kiroku as 記録" +
                " , extend1 as 判定" +
                " , extend2 as 順位決定戦" +
                " , extend3 as EXTEND3" +
                " from tbl_result_sigi" +
                " where taikaino = @taikaino" +
                " and kyogino = @kyogino" +
                " and subno = @subno" +
                " and roundno = @roundno" +
                " and kumino = @kumino" +
                " and lane = @lane"+
                " order by sigino";

            SqlParameter[] aryParams = new SqlParameter[6];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);
            aryParams[2] = new SqlParameter("subno", intParamSubNo);
            aryParams[3] = new SqlParameter("roundno", intParamRoundNo);
            aryParams[4] = new SqlParameter("kumino", intParamKumiNo);
            aryParams[5] = new SqlParameter("lane", intParamLane);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// 走高跳競技の試技数を取得する（マガジンCSV用）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <param name="intParamSubNo"></param>
        /// <param name="intParamRoundNo"></param>
        /// <param name="intParamKumiNo"></param>
        /// <returns></returns>
        public int GetHighJumpSigiCnt(int intParamTaikaiNo, int intParamKyougiNo, int intParamSubNo, int intParamRoundNo, int intParamKumiNo)
        {
            DataSet myDataSet = new DataSet();

            // max(sigino) runs over every lane of the heat because the lane is not a filter, so
            // the result is the highest attempt number stored for anyone in the heat. Example:
            // lanes with 4, 7 and 5 attempts give 7. Grouping by the five filtered keys yields at
            // most one row.
            string strSQL = "select " +
            "	max(sigino) as 試技数" +
            " FROM tbl_result_sigi" +
            " WHERE taikaino = @taikaino" +
            " AND kyogino = @kyogino" +
            " AND subno = @subno" +
            " AND roundno = @roundno" +
            " AND kumino = @kumino" +
            " GROUP BY taikaino, kyogino, subno, roundno, kumino" ;

            SqlParameter[] aryParams = new SqlParameter[5];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);
            aryParams[2] = new SqlParameter("subno", intParamSubNo);
            aryParams[3] = new SqlParameter("roundno", intParamRoundNo);
            aryParams[4] = new SqlParameter("kumino", intParamKumiNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);
            // A heat without attempt rows has no group and so no row: it counts 0 attempts.
            if (myDataSet.Tables[0].Rows.Count == 0)
            {
                return 0;
            }
            DataRow drSigiCnt = myDataSet.Tables[0].Rows[0];
            // The cast unboxes the value, so it needs max(sigino) to arrive as a 32-bit integer
            // column. The row exists here because the empty case has already returned.
            return (int)drSigiCnt["試技数"];
        }

        #endregion
        #region 混成
        /// <summary>
        /// 混成得点計算集計データを取得する（マガジンその3 CSV用）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <returns></returns>
        public DataSet GetKonsei_maga(int intParamTaikaiNo, int intParamKyougiNo)
        {
            DataSet myDataSet = new DataSet();

            // Starts from TBL_KONSEI_SYUKEI and adds meet, event, class, athlete and syozoku data
            // for one event. 競技実施月日 and 競技開始時間 are empty strings here. The event's round date
            // range and start times come from GetKonseiDate_maga and GetKonseiStarttime_maga. 順位
            // turns a NULL rank into an empty string, and tokuten is passed through raw.
            string strSQL = " SELECT  " +
        	"      TAIKAI.TAIKAIMEI												" +
        	"	      AS 競技会名 " +
        	"	, TAIKAI.KYOGIKAICODE											" +
        	"		  AS 競技会コード " +
        	"	, TAIKAI.KYOGIJOUMEI											" +
        	"		  AS 競技場 " +
        	"	, TAIKAI.KYOGIJOCODE											" +
        	"		  AS 競技場コード " +
        	"	, ''															" +
        	"		  AS 開催都道府県 " +
        	"	, LEFT(TAIKAI.KAISI, 4)						" +
        	"			  AS 開催年 " +
        	"	, TAIKAI.KAISI									" +
        	"				  AS taikai_kaisi " +
        	"	, TAIKAI.SYURYO									" +
        	"				  AS taikai_syuryo " +
        	"	, ''																" +
        	"			  AS 競技実施月日 " +
        	"	, ''																" +
        	"			  AS 競技開始時間 " +
        	"	, KYOGI.KYOGIMEI											" +
        	"		  AS 競技名 " +
        	"	, SYUBETU.SYUBETUNO											" +
        	"		  AS syubetuno " +
        	"	, SYUBETU.SYUBETUMEI										" +
        	"		  AS クラス " +
        	"	, KYOGI.SEIBETUNO											" +
        	"		  AS kyogi_seibetu " +
        	"	, CASE WHEN KYOGISYA.SEIBETU = 1 " +
        	"				   THEN '男' " +
        	"				  WHEN KYOGISYA.SEIBETU = 2 " +
        	"				  THEN '女' " +
        	"			  ELSE ''  END " +
        	"			  AS 性別 " +
        	"	, SYUMOKU_MASTER.SYUMOKUMEI " +
        	"		  AS 種目 " +
        	"	, case WHEN KONSEI_SYUKEI.JYUNI IS NULL " +
        	"			   THEN '' " +
        	"			   ELSE KONSEI_SYUKEI.JYUNI  END " +
        	"		  AS 順位 " +
        	"	, '' " +
        	"		  AS 選手区分 " +
        	"	, KYOGISYA.KYOGISYAMEI " +
        	"		  AS '選手名／チーム名' " +
        	"	, '' " +
        	"		  AS 選抜・混成チーム " +
        	"	, KYOGISYA.KYOGISYAKANA										" +
        	"		  AS フリガナ " +
        	"	, KYOGISYA.KOJINSYOZOKUTIMEI								" +
        	"		  AS 登録都道府県 " +
        	"	, KONSEI_SYUKEI.TOKUTEN " +
        	"		  AS tokuten " +
        	"	, SYUMOKU_MASTER.SYUMOKUKUBUN " +
        	"		  AS syumokukubun " +
        	"	, SYUMOKU_MASTER.KIROKUKUBUN " +
        	"		  AS kirokukubun " +
        	"	, '' " +
        	"		  AS 新記録 " +
        	"	, KONSEI_SYUKEI.RCOMMENT " +
        	"		  AS 備考 " +
        	"	, '' " +
        	"		  AS 国籍 " +
        	"	, KONSEI_SYUKEI.TAIKAINO " +
        	"	, KONSEI_SYUKEI.KYOGINO " +
        	"	, ISNULL(LANE.SYUKKETU, 2) " +
        	"		  AS syukketu " +
        	"	, KYOGISYA.NUMBER1 + CAST(KYOGISYA.NUMBER2 AS varchar) " +
        	"		  AS ナンバー " +
        	"	, KYOGISYA.GAKUNEN " +
        	"		  AS 学年 " +
        	"	, SYOZOKU.SYOZOKUMEI " +
        	"		  AS 所属 " +
        	"	, KYOGISYA.SEINEN " +
        	"		  AS seinen " +
        	"	, KYOGISYA.GAPPI " +
        	"		  AS gappi " +
        	"	, KYOGISYA.KYOGISYANO " +
        	"		  AS kyogisyano " +
        	"   , SANKAKYOGI.OPENFLG								" +
        	"	        AS OPENFLG  " +
            "FROM TBL_KONSEI_SYUKEI KONSEI_SYUKEI" +
        	" LEFT JOIN TBL_TAIKAI TAIKAI ON" +
        	"		KONSEI_SYUKEI.TAIKAINO = TAIKAI.TAIKAINO" +
        	" LEFT JOIN TBL_KYOGISYA KYOGISYA ON" +
        	"		KONSEI_SYUKEI.TAIKAINO = KYOGISYA.TAIKAINO" +
        	"	AND KONSEI_SYUKEI.KYOGISYANO = KYOGISYA.KYOGISYANO" +
        	" LEFT JOIN TBL_KYOGI KYOGI ON" +
        	"		KONSEI_SYUKEI.TAIKAINO = KYOGI.TAIKAINO" +
        	"	AND KONSEI_SYUKEI.KYOGINO = KYOGI.KYOGINO " +
        	" LEFT JOIN TBL_SYUMOKU_MASTER SYUMOKU_MASTER ON" +
        	"		KYOGI.SYUMOKUNO = SYUMOKU_MASTER.SYUMOKUNO " +
        	" LEFT JOIN TBL_SYUBETU SYUBETU ON" +
        	"		KYOGI.SYUBETUNO = SYUBETU.SYUBETUNO " +
        	" LEFT JOIN TBL_KONSEI_MASTER KO_MASTER ON " +
        	"		SYUMOKU_MASTER.SYUMOKUNO = KO_MASTER.SYUMOKUNO" +
        	"	AND KO_MASTER.ID = 1" +
        	" LEFT JOIN TBL_LANE LANE ON" +
        	"		KONSEI_SYUKEI.TAIKAINO = LANE.TAIKAINO" +
        	"	AND KYOGI.KYOGINO = LANE.KYOGINO" +
        	"	AND KO_MASTER.KONSEINO = LANE.SUBNO" +
        	"	AND KONSEI_SYUKEI.KYOGISYANO = LANE.KYOGISYANO " +
        	" LEFT JOIN TBL_SYOZOKU SYOZOKU ON" +
        	"		KYOGISYA.SYOZOKUNO1 = SYOZOKU.SYOZOKUNO" +
        	"	AND KYOGISYA.TAIKAINO = SYOZOKU.TAIKAINO " +
            "LEFT OUTER JOIN dbo.TBL_SANKAKYOGI SANKAKYOGI ON " +
            "          KYOGISYA.TAIKAINO = SANKAKYOGI.TAIKAINO " +
            "      AND KYOGI.KYOGINO = SANKAKYOGI.KYOGINO " +
            "      AND KYOGISYA.KYOGISYANO = SANKAKYOGI.KYOGISYANO " +
        	"WHERE " +
        	"	KONSEI_SYUKEI.TAIKAINO = @TAIKAINO" +
        	" AND KONSEI_SYUKEI.KYOGINO = @KYOGINO ";


            // The lane join takes the TBL_KONSEI_MASTER row with ID 1 for the event's master
            // number and uses its KONSEINO as the lane's SUBNO. syukketu therefore reflects the
            // athlete's lane entry in that one sub, and ISNULL reports 2 when no such lane row
            // exists. The query has no ORDER BY, so row order is not fixed.
            SqlParameter[] aryParams = new SqlParameter[2];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// 混成得点計算内訳データを取得する（マガジンその4 CSV用）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <param name="intParamKyougishaNo"></param>
        /// <returns></returns>
        public DataSet GetKonsei_uchiwake_maga(int intParamTaikaiNo, int intParamKyougiNo, int intParamKyougishaNo)
        {
            DataSet myDataSet = new DataSet();

            // Gives one row per tbl_konsei_kobetu line of one athlete in one event. ko_master is
            // matched on both the sub number and the event's master number to supply id, which
            // drives the order. The kyogi and kyogisya filters sit in WHERE, so a missing kyogi or
            // kyogisya row returns nothing. An athlete without kobetu rows still returns one row
            // with NULL sub columns.
            string strSQL = "select kyogi.kyogimei as 競技名, kyogisya.kyogisyamei as 競技者名, ko_syukei.tokuten as 総合得点, ko_master.id as id, syumoku.syumokumei as 種目名, ko_kobetu.tokuten as 内訳得点, ko_kobetu.kiroku as 記録, syumoku.syumokukubun as syumokukubun, ko_kobetu.kirokuflg , ko_kobetu.kaze as 風, syumoku.syumokuno as syumokuno  from tbl_konsei_syukei ko_syukei left join tbl_konsei_kobetu ko_kobetu on ko_syukei.taikaino = ko_kobetu.taikaino and ko_syukei.kyogisyano = ko_kobetu.kyogisyano and ko_syukei.kyogino = ko_kobetu.kyogino  left join tbl_kyogi kyogi on ko_syukei.taikaino = kyogi.taikaino and ko_syukei.kyogino = kyogi.kyogino left join tbl_syumoku_master syumoku on ko_kobetu.syumokuno = syumoku.syumokuno left join tbl_kyogisya kyogisya on ko_syukei.taikaino = kyogisya.taikaino and ko_syukei.kyogisyano = kyogisya.kyogisyano left join tbl_konsei_master ko_master on ko_kobetu.syumokuno = ko_master.konseino and kyogi.syumokuno = ko_master.syumokuno where ko_syukei.taikaino = @taikaino and kyogi.kyogino = @kyogino and kyogisya.kyogisyano = @kyogisyano order by kyogi.kyogino, kyogisya.kyogisyano, id";

            SqlParameter[] aryParams = new SqlParameter[3];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);
            aryParams[2] = new SqlParameter("kyogisyano", intParamKyougishaNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// 混成競技一覧データを取得する（マガジンその3 CSV用）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <returns></returns>
        public DataSet GetKonseiList_maga(int intParamTaikaiNo)
        {
            DataSet myDataSet = new DataSet();

            // Lists the meet's events whose master row has SYUMOKUKUBUN 8, returning only kyogino
            // and syubetuno. The category test in WHERE also drops events that have no master row.
            string strSQL = "select kyogino, syubetuno from tbl_kyogi kyogi left join tbl_syumoku_master syumoku on kyogi.syumokuno = syumoku.syumokuno where syumoku.syumokukubun = 8 and taikaino = @taikaino ";

            SqlParameter[] aryParams = new SqlParameter[1];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }
        /// <summary>
        /// 混成幅跳び試技データを取得する（マガジンその3 CSV用）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <param name="intParamSubNo"></param>
        /// <param name="intParamKyougishaNo"></param>
        /// <returns></returns>
        public DataSet GetKonseiLjSigi_maga(int intParamTaikaiNo, int intParamKyougiNo, int intParamSubNo, int intParamKyougishaNo)
        {
            DataSet myDataSet = new DataSet();

            // Returns attempts for one athlete's lane in one sub of an event. The round number is
            // fixed at 6 in the SQL rather than passed in. The lane is found by athlete number,
            // not by heat and lane. Attempts come in sigino order. A lane without attempts gives
            // one row of 0, 0.000 and an empty string, and an athlete without such a lane gives
            // none.
            string strSQL = 
            "select " +
            " case when sigi.sigino is null " +
            "      then 0 " +
            " else sigi.sigino " +
            " end " +
            " as sigino," +
            "  case when sigi.kiroku is null " +
            " then 0.000 " +
            " else sigi.kiroku " +
            " end " +
            "as kiroku, " +
            " case when sigi.extend1 is null " +
            " then '' " +
            " else sigi.extend1 " +
            " end " +
            "as sigi_wind " +
            " from tbl_lane lane " +
            " left join tbl_result result " +
            " on lane.taikaino = result.taikaino " +
            " and lane.kyogino = result.kyogino " +
            " and lane.subno = result.subno " +
            " and lane.roundno = result.roundno " +
            " and lane.kumino = result.kumino " +
            " and lane.lane = result.lane " +
            " left join tbl_result_sigi sigi " +
            " on result.taikaino = sigi.taikaino " +
            " and result.kyogino = sigi.kyogino " +
            " and result.subno = sigi.subno " +
            " and result.roundno = sigi.roundno " +
            " and result.kumino = sigi.kumino " +
            " and result.lane = sigi.lane " +
            " where lane.taikaino = @taikaino " +
            " and lane.kyogino = @kyogino " +
            " and lane.subno = @subno " +
            " and lane.roundno = 6 " +
            " and lane.kyogisyano = @kyogisyano " +
            " order by sigi.sigino";

            SqlParameter[] aryParams = new SqlParameter[4];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);
            aryParams[2] = new SqlParameter("subno", intParamSubNo);
            aryParams[3] = new SqlParameter("kyogisyano", intParamKyougishaNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// 混成競技日にちデータを取得する（マガジンその3 CSV用）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <returns></returns>
        public DataSet GetKonseiDate_maga(int intParamTaikaiNo, int intParamKyougiNo)
        {
            DataSet myDataSet = new DataSet();

            // An aggregate without GROUP BY always returns exactly one row. kaisi and syuryo are
            // the smallest and largest round hiduke of the event, and both are NULL when the event
            // has no rounds or does not exist.
            string strSQL = "select min(hiduke) as kaisi, max(hiduke) as syuryo from tbl_kyogi kyogi left join tbl_round round on kyogi.taikaino = round.taikaino and kyogi.kyogino = round.kyogino where kyogi.taikaino = @taikaino and kyogi.kyogino = @kyogino";

            SqlParameter[] aryParams = new SqlParameter[2];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// 混成競技開始時刻データを取得する（マガジンその3 CSV用）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <returns></returns>
        public DataSet GetKonseiStarttime_maga(int intParamTaikaiNo, int intParamKyougiNo)
        {
            DataSet myDataSet = new DataSet();

            // Lists every round of the event across all sub numbers, ordered by hiduke and then
            // kaisi. Because subno comes with each row, the first row of a given subno holds that
            // sub's earliest start.
            string strSQL = "select round.subno, round.hiduke, round.kaisi from tbl_kyogi kyogi left join tbl_round round on kyogi.taikaino = round.taikaino and kyogi.kyogino = round.kyogino where kyogi.taikaino = @taikaino and kyogi.kyogino = @kyogino order by hiduke, kaisi";

            SqlParameter[] aryParams = new SqlParameter[2];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }
        #endregion
        #region 記録集計用
        /// <summary>
        /// 集計用時間計測データを取得する（マガジンその7 CSV用）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <param name="intParamRoundNo"></param>
        /// <returns></returns>
        public DataSet GetTimelaceShuukeiInf(int intParamTaikaiNo, int intParamKyougiNo, int intParamRoundNo)
        {
            DataSet myDataSet = new DataSet();

            // Builds rows from TBL_TIMERACE for one event and round. They use the column names of
            // the common data, plus IS_TIMERACE_TOTAL fixed to 1. The inner query maps rank 0 to
            // int.MaxValue so unranked rows sort after ranked ones, and the outer CASE maps it
            // back to 0 for output. Example: ranks 2, 0 and 1 sort as 1, 2, int.MaxValue and print
            // as 1, 2, 0.
            string strSQL =
        "SELECT " +
	        "      KEKKA.競技会名 " +
	        "    , KEKKA.競技会コード " +
	        "    , KEKKA.競技場 " +
	        "    , KEKKA.競技場コード " +
	        "    , KEKKA.開催都道府県 " +
	        "    , KEKKA.開催年 " +
	        "    , KEKKA.TAIKAI_KAISI " +
	        "    , KEKKA.TAIKAI_SYURYO " +
	        "    , KEKKA.競技実施月日  " +
	        "    , KEKKA.競技開始時間 " +
	        "    , KEKKA.競技名 " +
	        "    , KEKKA.クラス " +
	        "    , KEKKA.KYOGI_SEIBETU " +
	        "    , KEKKA.性別 " +
	        "    , KEKKA.種目 " +
	        "    , KEKKA.混成種目 " +
	        "    , KEKKA.選手区分 " +
	        "    , CASE WHEN KEKKA.順位 = " + int.MaxValue.ToString() +
	        "            THEN 0" +
	        "            ELSE KEKKA.順位" +
	        "            END                                       " +
	        "    AS 順位 " +
	        "    , KEKKA.競技者No " +
	        "    , KEKKA.選手名                            " +
	        "    AS '選手名／チーム名' " +
	        "    , KEKKA.選抜・混成チーム " +
	        "    , KEKKA.フリガナ " +
	        "    , KEKKA.登録都道府県  " +
	        "    , KEKKA.KIROKU " +
	        "    , KEKKA.SYUMOKUKUBUN  " +
	        "    , KEKKA.KO_SYUMOKUKUBUN " +
	        "    , KEKKA.kirokukubun " +
	        "    , KEKKA.KEISOKUHOUHOU  " +
	        "    , KEKKA.新記録 " +
	        "    , KEKKA.備考 " +
	        "    , KEKKA.国籍 " +
	        "    , KEKKA.TAIKAINO " +
	        "    , KEKKA.KYOGINO " +
	        "    , KEKKA.SUBNO " +
	        "    , KEKKA.ROUNDNO  " +
	        "    , KEKKA.KUMINO " +
	        "    , KEKKA.LANE " +
	        "    , KEKKA.SYUKKETU " +
	        "    , KEKKA.KUMISUU  " +
	        "    , KEKKA.GATTAIFLG  " +
	        "    , KEKKA.SYUBETUNO  " +
	        "    , KEKKA.OPENFLG " +
	        "    , 1 AS IS_TIMERACE_TOTAL " +
        "FROM " +
        " (" +
        "     SELECT " +
	        "           TK.TAIKAIMEI                                     " +
	        "         AS 競技会名    " +
	        "         , TK.KYOGIKAICODE                                  " +
	        "         AS 競技会コード    " +
	        "         , TK.KYOGIJOUMEI                                   " +
	        "         AS 競技場    " +
	        "         , TK.KYOGIJOCODE                                   " +
	        "         AS 競技場コード    " +
	        "         , ''                                               " +
	        "         AS 開催都道府県    " +
	        "         , LEFT(TK.KAISI,4)                                 " +
	        "         AS 開催年    " +
	        "         , TK.KAISI                                         " +
	        "         AS TAIKAI_KAISI    " +
	        "         , TK.SYURYO                                        " +
	        "         AS TAIKAI_SYURYO    " +
	        "         , LEFT(RIGHT(RD.hiduke, 4), 2) " +
            "         + '/' + RIGHT(RD.hiduke, 2)  " +
	        "         AS 競技実施月日     " +
	        "         , LEFT(KM.KAISI, 2) + ':' + RIGHT(KM.KAISI, 2)     " +
	        "         AS 競技開始時間     " +
	        "         , K.KYOGIMEI                                       " +
	        "         AS 競技名     " +
	        "         , SB.SYUBETUMEI                                    " +
	        "         AS クラス     " +
	        "         , K.SEIBETUNO                                      " +
	        "         AS KYOGI_SEIBETU     " +
	        "         , CASE WHEN D.SEIBETU = 1" +
            "               THEN '男'" +
            "               WHEN D.SEIBETU = 2" +
            "              THEN '女'" +
            "              ELSE ''" +
            "              END                                           " +
            "          AS 性別     " +
            "         , SM.SYUMOKUMEI                                    " +
            "     AS 種目     " +
            "         , SM.SYUMOKUMEI                                    " +
            "     AS 混成種目     " +
	        "         , ''                                               " +
	        "         AS 選手区分    " +
	        "         , CASE WHEN A.JYUNI = 0" +
	        "                THEN " + int.MaxValue.ToString() +
	        "                ELSE A.JYUNI" +
	        "                END                                         " +
	        "         AS 順位    " +
	        "         , D.KYOGISYANO                                     " +
	        "         AS 競技者No     " +
	        "         , D.KYOGISYAMEI                                    " +
	        "     AS 選手名      " +
	        "         , ''                                               " +
	        "         AS 選抜・混成チーム     " +
	        "         , D.KYOGISYAKANA                                   " +
	        "         AS フリガナ     " +
	        "         , D.KOJINSYOZOKUTIMEI                              " +
	        "     AS 登録都道府県      " +
	        "         , RS.KIROKU                                        " +
	        "     AS KIROKU   " +
            "		  , SM.SYUMOKUKUBUN                                  " +
            "     AS SYUMOKUKUBUN    " +
	        "         , SM.SYUMOKUKUBUN                                  " +
	        "     AS KO_SYUMOKUKUBUN    " +
            "		  , SM.KIROKUKUBUN                                   " +
            "     AS kirokukubun    " +
	        "         , CASE WHEN SM.KIROKUKUBUN IN (1, 2, 5)" +
            "                THEN RS.EXTEND2" +
            "                ELSE ''" +
            "                END                                         " +
	        "         AS KEISOKUHOUHOU      " +
            "         , ''                                               " +
            "     AS 新記録     " +
	        "         , RS.RCOMMENT                                      " +
	        "         AS 備考    " +
	        "         , ''                                               " +
	        "         AS 国籍     " +
	        "         , A.TAIKAINO                                       " +
	        "         AS TAIKAINO    " +
	        "         , A.KYOGINO                                        " +
	        "         AS KYOGINO    " +
	        "         , B.SUBNO       " +
	        "                                   " +
	        "         AS SUBNO    " +
	        "         , B.ROUNDNO                                        " +
	        "         AS ROUNDNO     " +
	        "         , B.KUMINO       " +
	        "                                 AS KUMINO      " +
	        "     , B.LANE              " +
	        "                             AS LANE    " +
	        "         , B.SYUKKETU" +
            "                                   " +
            "     AS SYUKKETU      " +
	        "         , RD.KUMISUU     " +
	        "                                   AS KUMISUU     " +
	        "     , K.GATTAIFLG " +
            "                                 AS GATTAIFLG     " +
	        "     , K.SYUBETUNO " +
            "                                 AS SYUBETUNO     " +
	        "     , C.OPENFLG " +
            "                                  AS OPENFLG" +
        "     FROM TBL_TIMERACE AS A " +
        "     LEFT OUTER JOIN TBL_RESULT RS ON" +
        "         A.TAIKAINO = RS.TAIKAINO" +
        "     AND A.KYOGINO = RS.KYOGINO" +
        "     AND A.KUMI = RS.KUMINO" +
        "     AND A.LANE = RS.LANE" +
        "     AND RS.SUBNO = 0" +
        "     AND RS.ROUNDNO = @ROUNDNO" +
        "     LEFT JOIN TBL_LANE AS B ON " +
        "         A.TAIKAINO = B.TAIKAINO" +
        "     AND A.KYOGINO = B.KYOGINO " +
        "     AND A.SENSYUNO = B.KYOGISYANO" +
        "     AND A.KUMI = B.KUMINO" +
        "     AND A.LANE = B.LANE " +
        "     LEFT JOIN TBL_KUMI AS KM ON " +
        "         B.TAIKAINO = KM.TAIKAINO" +
        "     AND B.KYOGINO = KM.KYOGINO " +
        "     AND B.SUBNO = KM.SUBNO" +
        "     AND B.ROUNDNO = KM.ROUNDNO" +
        "     AND B.KUMINO = KM.KUMINO" +
        "     LEFT OUTER JOIN TBL_ROUND RD ON" +
        "         B.TAIKAINO = RD.TAIKAINO" +
        "     AND B.KYOGINO = RD.KYOGINO" +
        "     AND B.SUBNO = RD.SUBNO" +
        "     AND B.ROUNDNO = RD.ROUNDNO" +
        "     LEFT JOIN TBL_SANKAKYOGI AS C ON" +
        "         A.TAIKAINO = C.TAIKAINO "+
        "     AND B.KYOGINO = C.KYOGINO " +
        "     AND A.SENSYUNO = C.KYOGISYANO" +
        "     LEFT JOIN TBL_KYOGISYA AS D ON " +
        "         A.TAIKAINO = D.TAIKAINO" +
        "     AND A.SENSYUNO = D.KYOGISYANO" +
        "     LEFT JOIN TBL_SYOZOKU AS E ON " +
        "         A.TAIKAINO = E.TAIKAINO" +
        "     AND D.SYOZOKUNO1 = E.SYOZOKUNO" +
        "     LEFT OUTER JOIN TBL_KYOGI K ON" +
        "         C.TAIKAINO = K.TAIKAINO" +
        "     AND C.KYOGINO = K.KYOGINO" +
        "     LEFT OUTER JOIN TBL_SYUMOKU_MASTER SM ON " +
        "         K.SYUMOKUNO = SM.SYUMOKUNO" +
        "     LEFT OUTER JOIN TBL_SYUBETU SB ON" +
        "         K.SYUBETUNO = SB.SYUBETUNO " +
        "     LEFT OUTER JOIN TBL_TAIKAI TK ON " +
        "       K.TAIKAINO = TK.TAIKAINO" +
        "     WHERE " +
        "         A.TAIKAINO = @TAIKAINO" +
        "     AND A.KYOGINO = @KYOGINO" +
        "     AND B.SUBNO = 0" +
        "     AND B.ROUNDNO = @ROUNDNO " +
        "     AND B.SYUKKETU IN (1, 2)" +
        "     AND (C.OPENFLG IS NULL OR C.OPENFLG IN (0, 1))" +
        " ) KEKKA" +
        " ORDER BY " +
        "     KEKKA.SYUKKETU ASC" +
        "   , KEKKA.OPENFLG ASC" +
        "   , KEKKA.順位 ASC" +
        "   , KEKKA.KIROKU ASC" +
        "   , KEKKA.KUMINO ASC" +
        "   , KEKKA.LANE ASC ";

            // Rows are filtered to SUBNO 0, the given round, syukketu 1 or 2, and OPENFLG NULL, 0
            // or 1. Because these tests sit in WHERE, timed-race rows without a matching lane row
            // are dropped. Sorting is by syukketu and OPENFLG first, so rank orders rows only
            // within each of those groups; record, heat and lane then break ties.
            SqlParameter[] aryParams = new SqlParameter[3];
            // Event, class and meet names come through TBL_SANKAKYOGI (C), not from the timed-race
            // row. A row that passes the OPENFLG IS NULL test because it has no C row also has
            // NULL event, class, category and meet columns.
            aryParams[0] = new SqlParameter("TAIKAINO", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("KYOGINO", intParamKyougiNo);
            // The round number is used twice: once in the TBL_RESULT join, which also fixes SUBNO
            // 0, and once in the WHERE filter on the lane.
            aryParams[2] = new SqlParameter("ROUNDNO", intParamRoundNo);
            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }
        #endregion
        #region 対抗戦
        /// <summary>
        /// 対抗戦一覧を取得（総合データ）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <returns></returns>
        public DataSet GetTaikousenList_maga(int intParamTaikaiNo)
        {
            DataSet myDataSet = new DataSet();
            // Starts from tbl_taikai. A meet with no tbl_taikou rows still gives one row, with its
            // meet data and NULL taikosenno, syukeimei, houhou and sentaku; otherwise there is one
            // row per tbl_taikou row of the meet.
            string strSQL = "select taikai.taikaimei as 競技会名, taikai.kyogikaicode as 競技会コード, taikai.kyogijoumei as 競技場, taikai.kyogijocode as 競技場コード, left(taikai.kaisi,4) as 開催年, taikai.kaisi as 開始日, taikai.syuryo as 終了日, taikou.taikosenno, taikou.syukeimei, taikou.houhou, taikou.sentaku from tbl_taikai as taikai left join tbl_taikou as taikou on taikou.taikaino = taikai.taikaino where taikai.taikaino = @taikaino";

            SqlParameter[] aryParams = new SqlParameter[1];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }
        
        /// <summary>
        /// 対校戦結果を取得（所属別）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <returns></returns>
        public DataSet GetTaikosenKekkaBySyozoku(int intParamTaikaiNo,int intParamTaikousenNo)
        {
            DataSet myDataSet = new DataSet();
            // Returns the standings of one competition, ordered by JYUNI, then TOKUTEN ascending,
            // then SYOZOKUNO. Here B.SYOZOKU is compared with TBL_SYOZOKU.SYOZOKUNO. A competition
            // without result rows still gives one row carrying TAIKOSENNO and HOUHOU, with NULL in
            // the rest.
            string strSQL = "SELECT " +
	                        "A.TAIKOSENNO," +
	                        "A.HOUHOU, " +
	                        "C.SYOZOKUNO," +
	                        "C.SYOZOKUMEI," +
	                        "D.SYOZOKUTIMEI," +
	                        "B.SYUKEINO," +
	                        "B.JYUNI," +
	                        "B.TOKUTEN, " +
	                        "B.BONUS," +
	                        "B.SANKA " +
                        "FROM TBL_TAIKOU AS A " +
                        "        LEFT JOIN TBL_TAIKOU_KEKKA AS B ON A.TAIKAINO = B.TAIKAINO      " +
                        "                                       AND A.TAIKOSENNO = B.TAIKOSENNO " +
                        "        LEFT JOIN TBL_SYOZOKU AS C ON    A.TAIKAINO = C.TAIKAINO      " +
                        "                                       AND B.SYOZOKU = C.SYOZOKUNO     " +
                        "        LEFT JOIN TBL_SYOZOKUTI AS D ON C.SYOZOKUTINO = D.SYOZOKUTINO " +
                        "WHERE " +
                        "A.TAIKAINO = @TAIKAINO" +
                        " AND A.TAIKOSENNO = @TAIKOSENNO" +
                        " ORDER BY B.JYUNI,B.TOKUTEN,C.SYOZOKUNO"
                        ;

            SqlParameter[] aryParams = new SqlParameter[2];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("taikosenno", intParamTaikousenNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }
       

        /// <summary>
        /// 対校戦結果を取得（所属地別）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <returns></returns>
        public DataSet GetTaikosenKekkaBySyozokuti(int intParamTaikaiNo, int intParamTaikousenNo)
        {
            DataSet myDataSet = new DataSet();
            // Here B.SYOZOKU is compared with TBL_SYOZOKUTI.SYOZOKUTINO, with no meet condition,
            // as in every join to TBL_SYOZOKUTI in this class. Ties on JYUNI and TOKUTEN are
            // ordered by that table's PRINTNO.
            string strSQL = "SELECT" +
                            " A.TAIKOSENNO," +
                            " A.HOUHOU," +
                            " C.SYOZOKUTINO," +
                            " C.SYOZOKUTIMEI," +
                            " B.SYUKEINO," +
                            " B.JYUNI," +
                            " B.TOKUTEN," +
                            " B.BONUS," +
                            " B.SANKA," +
                            " C.PRINTNO" +
                            " FROM" +
                            " TBL_TAIKOU AS A LEFT JOIN TBL_TAIKOU_KEKKA AS B ON A.TAIKAINO = B.TAIKAINO AND A.TAIKOSENNO = B.TAIKOSENNO" +
                            " LEFT JOIN TBL_SYOZOKUTI AS C ON B.SYOZOKU = C.SYOZOKUTINO" +
                            " WHERE" +
                            " A.TAIKAINO = @TAIKAINO AND A.TAIKOSENNO = @TAIKOSENNO" +
                            " ORDER BY B.JYUNI,B.TOKUTEN,C.PRINTNO";

            SqlParameter[] aryParams = new SqlParameter[2];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("taikosenno", intParamTaikousenNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// 対校戦結果を取得（個人所属地別）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <returns></returns>
        public DataSet GetTaikosenKekkaByKojinSyozokuti(int intParamTaikaiNo, int intParamTaikousenNo)
        {
            DataSet myDataSet = new DataSet();
            // Here B.SYOZOKU is compared with names. The derived table lists each distinct
            // KOJINSYOZOKUTIMEI among the meet's athletes, and TBL_SYOZOKUTI is matched on
            // SYOZOKUTIMEI to supply PRINTNO for ordering. A stored value used by no athlete of
            // the meet keeps its row, with NULL KOJINSYOZOKUTIMEI.
            string strSQL = "SELECT" +
                            " A.TAIKOSENNO,A.HOUHOU,KOJINSYOZOKU.KOJINSYOZOKUTIMEI,B.SYUKEINO,B.JYUNI,B.TOKUTEN, B.BONUS,B.SANKA,D.PRINTNO" +
                            " FROM TBL_TAIKOU AS A" +
                            " LEFT JOIN TBL_TAIKOU_KEKKA AS B ON A.TAIKAINO = B.TAIKAINO AND A.TAIKOSENNO = B.TAIKOSENNO" +
                            " LEFT JOIN (SELECT C.KOJINSYOZOKUTIMEI FROM TBL_KYOGISYA AS C WHERE C.TAIKAINO = @TAIKAINO GROUP BY C.KOJINSYOZOKUTIMEI) AS KOJINSYOZOKU ON B.SYOZOKU = KOJINSYOZOKU.KOJINSYOZOKUTIMEI" +
                            " LEFT JOIN TBL_SYOZOKUTI AS D ON D.SYOZOKUTIMEI = B.SYOZOKU" +
                            " WHERE" +
                            " A.TAIKAINO = @TAIKAINO AND A.TAIKOSENNO = @TAIKOSENNO" +
                            " ORDER BY B.JYUNI,B.TOKUTEN,D.PRINTNO";

            SqlParameter[] aryParams = new SqlParameter[2];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("taikosenno", intParamTaikousenNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }
        #endregion
        #region 混成内訳
        /// <summary>
        /// 対校戦の対象競技の性別を取得
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamTaikousenNo"></param>
        /// <returns></returns>
        public DataSet GetTaikosenKyogiSeibetu(int intParamTaikaiNo, int intParamTaikousenNo)
        {
            DataSet myDataSet = new DataSet();
            // Returns one seibetuno per tbl_taikou_kyogi row of the competition, so the same value
            // repeats when several linked events share it. An empty table means no events are
            // linked.
            string strSQL = "select seibetuno from tbl_taikou_kyogi as taikou left join tbl_kyogi as kyg on kyg.taikaino = taikou.taikaino and kyg.kyogino = taikou.kyogino where taikou.taikaino = @taikaino and taikou.taikosenno = @taikosenno";

            SqlParameter[] aryParams = new SqlParameter[2];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("taikosenno", intParamTaikousenNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }
        #endregion
        #region 駅伝
        /// <summary>
        /// 駅伝競技データを取得する（マガジンCSV用）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <param name="intParamSubNo"></param>
        /// <param name="intParamRoundNo"></param>
        /// <param name="intParamKumiNo"></param>
        /// <param name="intParamLane"></param>
        /// <returns></returns>
        public DataSet GetRoad_maga(int intParamTaikaiNo, int intParamKyougiNo, int intParamSubNo, int intParamRoundNo, int intParamKumiNo, int intParamLane)
        {
            DataSet myDataSet = new DataSet();

            // Gives one row per attempt row of the lane, with sigino exposed as kanmoncd and
            // extend2 as jyuni. Rows are ordered by the id of the tbl_lap row whose lapno equals
            // sigino. Attempts without a matching lap row have a NULL id, which sorts first in
            // ascending order. A lane without attempts gives one row with NULL attempt columns.
            string strSQL = "select kyogisya.number1 + cast(kyogisya.number2" +
            " as varchar) as ナンバー, '' as アルファベット, syozoku.syozokumei as 所属, kyogisya" +
            ".gakunen as 学年, kyogisya.seinen as seinen, kyogisya.gappi as gappi, sigi.sigino as kanmoncd, sigi.kiroku as kiroku, sigi.extend2 as jyuni from tbl_lane lane left join " +
            " tbl_result result on lane.taikaino = result.taikaino and lane.kyogino = result.kyogino and lane.subno = result.subno and lane.roundno = result.roundno and lane.kumino = result.kumino and lane.lane = result.lane left join tbl_round round on lane.taikaino = round.taikaino and lane.kyogino = round.kyogino and lane" +
            ".subno = round.subno and lane.roundno = round.roundno left join tbl_kumi kumi on lane" +
            ".taikaino = kumi.taikaino and lane.kyogino = kumi.kyogino and lane.subno = kumi.subno and lane.roundno = kumi.roundno and lane.kumino = kumi.kumino left join tbl_kyogisya kyogisya on lane.taikaino = kyogisya.taikaino and lane.kyogisyano = kyogisya.kyogisyano left join tbl_kyogi kyogi on lane.taikaino = kyogi.taikaino and lane.kyogino = kyogi.kyogino left join tbl_syozoku syozoku on lane.taikaino = syozoku.taikaino and kyogisya.syozokuno1 = syozoku.syozokuno left join tbl_syumoku_master syumoku_master on kyogi.syumokuno = syumoku_master.syumokuno left join tbl_result_sigi sigi on result.taikaino = sigi.taikaino and result.kyogino = sigi.kyogino and result.subno = sigi.subno and result.roundno = sigi.roundno and result.kumino = sigi.kumino and result.lane = sigi.lane left join tbl_lap lap on lap.syumokuno = kyogi.syumokuno and lap.lapno = sigi.sigino where lane.taikaino = @taikaino and lane.kyogino = @kyogino and lane.subno = @subno and lane.roundno = @roundno and lane.kumino = @kumino and lane.lane = @lane order by lane.taikaino, lane.kyogino, lane.subno, lane.roundno, lane.kumino, lane.lane, lap.id";
            // The lap join only affects ordering; no tbl_lap column is selected.
            SqlParameter[] aryParams = new SqlParameter[6];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);
            aryParams[2] = new SqlParameter("subno", intParamSubNo);
            aryParams[3] = new SqlParameter("roundno", intParamRoundNo);
            aryParams[4] = new SqlParameter("kumino", intParamKumiNo);
            aryParams[5] = new SqlParameter("lane", intParamLane);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }
        /// <summary>
        /// 駅伝ロードマガジンCSV用データを取得
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <param name="intParamSubNo"></param>
        /// <param name="intParamRoundNo"></param>
        /// <param name="intParamKumiNo"></param>
        /// <param name="intParamLane"></param>
        /// <returns></returns>
        public DataSet GetEkiden_maga(int intParamTaikaiNo, int intParamKyougiNo, int intParamSubNo, int intParamRoundNo, int intParamKumiNo, int intParamLane)
        {
            DataSet myDataSet = new DataSet();

            // Expands one team lane into its runners. Each TBL_ORDER row is a leg, and 区間名 is
            // built from SOUJUN. Runner columns come from K and S, while チーム所属 comes from the
            // lane's own entry through KT and ST. Attempt rows are joined by a pair of numbers per
            // leg: leg n takes SIGINO 2n-1 and 2n, so leg 3 takes 5 and 6 and can produce two
            // rows.
            string strSQL = "SELECT RS.SIGINO AS sigino, '' AS アルファベット, ST.SYOZOKUMEI AS チーム所属, '' AS チーム学年, '' AS チーム生年月日, '' AS 地区代表, '第' + CAST(O.SOUJUN AS VARCHAR) + '区' AS 区間名, '' AS 距離, K.KYOGISYANO as 競技者No, K.NUMBER1 + CAST(K.NUMBER2 AS VARCHAR) AS ナンバー, K.KYOGISYAMEI AS 選手, K.KYOGISYAKANA AS フリガナ, case when K.SEIBETU = 1 then '男子' when K.SEIBETU = 2 then '女子' else '' end as 性別 ,S.SYOZOKUMEI AS 所属, K.KOJINSYOZOKUTIMEI AS 個人所属地名, K.GAKUNEN AS 学年, K.SEINEN AS seinen, K.GAPPI AS gappi, RS.KIROKU, RS.EXTEND3 AS 区間順位, RS.EXTEND1 AS 区間備考, RS.EXTEND4 AS 通過順位, '' AS 通過備考 FROM TBL_LANE AS L LEFT JOIN TBL_ORDER AS O ON L.TAIKAINO = O.TAIKAINO AND L.KYOGINO = O.KYOGINO AND L.SUBNO = O.SUBNO AND L.ROUNDNO = O.ROUNDNO AND L.KUMINO = O.KUMINO AND L.LANE = O.LANE LEFT JOIN TBL_KUMI AS KM ON KM.TAIKAINO = L.TAIKAINO AND KM.KYOGINO = L.KYOGINO AND KM.SUBNO = L.SUBNO AND KM.ROUNDNO = L.ROUNDNO AND KM.KUMINO = L.KUMINO LEFT JOIN TBL_KYOGISYA AS K ON K.TAIKAINO = O.TAIKAINO AND K.KYOGISYANO = O.KYOGISYANO LEFT JOIN TBL_KYOGISYA AS KT ON KT.TAIKAINO = L.TAIKAINO AND KT.KYOGISYANO = L.KYOGISYANO LEFT JOIN TBL_SANKAKYOGI AS SK ON SK.TAIKAINO = O.TAIKAINO AND SK.KYOGINO = O.KYOGINO AND SK.KYOGISYANO = O.KYOGISYANO LEFT JOIN TBL_SANKAKYOGI AS SKT ON SKT.TAIKAINO = L.TAIKAINO AND SKT.KYOGINO = L.KYOGINO AND SKT.KYOGISYANO = L.KYOGISYANO LEFT JOIN TBL_SYOZOKU AS S ON S.TAIKAINO = K.TAIKAINO AND S.SYOZOKUNO = K.SYOZOKUNO1 LEFT JOIN TBL_SYOZOKU AS ST ON ST.TAIKAINO = KT.TAIKAINO AND ST.SYOZOKUNO = KT.SYOZOKUNO1 LEFT JOIN TBL_SYOZOKUTI AS STI ON STI.SYOZOKUTINO = S.SYOZOKUTINO LEFT JOIN TBL_SYOZOKUTI AS STIT ON STIT.SYOZOKUTINO = ST.SYOZOKUTINO LEFT JOIN TBL_RESULT_SIGI AS RS ON RS.TAIKAINO = L.TAIKAINO AND RS.KYOGINO = L.KYOGINO AND RS.SUBNO = L.SUBNO AND RS.ROUNDNO = L.ROUNDNO AND RS.KUMINO = L.KUMINO AND RS.LANE = L.LANE AND RS.SIGINO IN (O.SOUJUN * 2 - 1, O.SOUJUN * 2) WHERE L.TAIKAINO = @TAIKAINO AND L.KYOGINO = @KYOGINO AND L.SUBNO = @SUBNO AND L.ROUNDNO = @ROUNDNO AND L.KUMINO = @KUMINO AND L.LANE = @LANE ORDER BY sigino";
            // Rows come in sigino order, so the two rows of a leg sit next to each other. A leg
            // with no attempt rows has NULL sigino and sorts before all others.
            SqlParameter[] aryParams = new SqlParameter[6];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);
            aryParams[2] = new SqlParameter("subno", intParamSubNo);
            aryParams[3] = new SqlParameter("roundno", intParamRoundNo);
            aryParams[4] = new SqlParameter("kumino", intParamKumiNo);
            aryParams[5] = new SqlParameter("lane", intParamLane);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        #endregion

        /// <summary>
        /// 種目名分取得
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougiNo"></param>
        /// <returns></returns>
        public DataSet GetLapmei(int intParamTaikaiNo, int intParamKyougiNo)
        {
            DataSet myDataSet = new DataSet();
            // Returns the lap names for the event's master number in lap.id order. tbl_kyogi
            // drives the query, so an event without laps still gives one row with a NULL lapmei.
            string strSQL = "select lap_master.lapmei as lapmei from tbl_kyogi kyogi left join tbl_lap lap on lap.syumokuno = kyogi.syumokuno left join tbl_lap_master lap_master on lap_master.lapno = lap.lapno where kyogi.taikaino = @taikaino and kyogi.kyogino = @kyogino order by lap.id";

            SqlParameter[] aryParams = new SqlParameter[2];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogino", intParamKyougiNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// 指定した個人種目区分別の種目名・number取得
        /// </summary>
        /// <param name="intParamLapFlg"></param>
        /// <returns></returns>
        public DataSet GetLapmei(int intParamLapFlg)
        {
            DataSet myDataSet = new DataSet();
            // This overload filters by kubunflg instead of by an event. It returns lapno and
            // lapmei of every tbl_lap_master row with that flag, ordered by printno.
            string strSQL = "select lm.lapno, lm.lapmei as lapmei from tbl_lap_master lm where lm.kubunflg = @kubunflg order by lm.printno";

            SqlParameter[] aryParams = new SqlParameter[1];
            aryParams[0] = new SqlParameter("kubunflg", intParamLapFlg);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }

        /// <summary>
        /// Counts the events of the meet whose master row has the given SYUMOKUKUBUN.
        /// </summary>
        public int GetKanmonsu(int intParamTaikaiNo, int intParamShumokuKB)
        {
            DataSet myDataSet = new DataSet();
            // Grouping by meet and category, both fixed by the WHERE clause, yields at most one
            // row. Events with no master row drop out because the category test sits in WHERE.
            string strSQL = "select count(ky.syumokuno) as kanmonsu from tbl_kyogi as ky left join tbl_syumoku_master as sm on ky.syumokuno = sm.syumokuno where ky.taikaino = @taikaino and sm.syumokukubun = @syumokukubun group by ky.taikaino, sm.syumokukubun";


            SqlParameter[]aryParams = new SqlParameter[2];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("syumokukubun", intParamShumokuKB);
            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            // The grouped count yields one row when any event of that category exists in the meet,
            // and no row (0 events) otherwise; the cast needs count() to arrive as int, which it does.
            if (myDataSet.Tables[0].Rows.Count == 0)
            {
                return 0;
            }
            DataRow drKanmonsu = myDataSet.Tables[0].Rows[0];
            return (int)drKanmonsu["kanmonsu"];
        }

        /// <summary>
        /// チームメンバーデータを取得する（マガジンCSV用）
        /// </summary>
        /// <param name="intParamTaikaiNo"></param>
        /// <param name="intParamKyougishaNo"></param>
        /// <returns></returns>
        public DataSet GetTeamMember_maga(int intParamTaikaiNo, int intParamKyougishaNo)
        {
            DataSet myDataSet = new DataSet();

            // Lists the members of one team, found by tbl_team.teamno equal to the given number;
            // the placeholder named kyogisyano carries that team number. No ORDER BY is given, so
            // members come in server order, with tm.id returned alongside. An unknown team number
            // gives an empty table.
            string strSQL = "    select tm.id" +
                            "        , tm.kyogisyano as 競技者No" +
                            "        , ks.number1 + CAST(ks.number2 AS VARCHAR) AS ナンバー" +
                            "        , ks.kyogisyamei as 競技者名" +
                            "        , ks.kyogisyakana as フリガナ" +
                            "        , case when ks.seibetu = 1 then '男子' when ks.seibetu = 2 then '女子' else '' end as 性別" +
                            "        , sz.syozokumei as 所属" +
                            "        , ks.kojinsyozokutimei as 個人所属地名" +
                            "        , ks.gakunen as 学年" +
                            "        , ks.seinen as 生年" +
                            "        , ks.gappi as 月日" +
                            "        from tbl_team as tm" +
                            "        left join tbl_kyogisya as ks on ks.taikaino = tm.taikaino and ks.kyogisyano = tm.kyogisyano" +
                            "        left join tbl_syozoku as sz on sz.taikaino = ks.taikaino and sz.syozokuno = ks.syozokuno1" +
                            "        where tm.taikaino = @taikaino and tm.teamno = @kyogisyano";


            SqlParameter[] aryParams = new SqlParameter[2];
            aryParams[0] = new SqlParameter("taikaino", intParamTaikaiNo);
            aryParams[1] = new SqlParameter("kyogisyano", intParamKyougishaNo);

            myDataSet = SelectRows(this.ConnectionString, strSQL, aryParams);

            return myDataSet;
        }
        #endregion

    }
}
