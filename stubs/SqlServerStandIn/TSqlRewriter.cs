// Stand-in for SQL Server, for tries and tests only; not part of the product.
// Rewrites the T-SQL that src/NansDB_Connecter.cs uses into SQL that MariaDB runs.
using System.Collections.Generic;
using System.Text;

namespace SqlServerStandIn
{
    static class TSqlRewriter
    {
        /// <summary>
        /// Rewrites one T-SQL statement for MariaDB, leaving string literals alone: + becomes ||
        /// (the session runs with PIPES_AS_CONCAT), ISNULL( becomes IFNULL(, LEN( becomes
        /// CHAR_LENGTH(, varchar and nvarchar after AS inside CAST become CHAR, money after AS
        /// becomes DECIMAL(19,4), the dbo. prefix is dropped and SELECT TOP n moves to LIMIT n.
        /// </summary>
        /// <param name="strParamSQL">T-SQL文</param>
        /// <returns>MariaDB用のSQL文</returns>
        public static string Rewrite(string strParamSQL)
        {
            StringBuilder sbSQL = new StringBuilder();
            // One entry per open parenthesis: true where it opened a CAST.
            Stack<bool> stkCast = new Stack<bool>();
            bool blnCastCall = false;
            string strPrevWord = "";
            string strLimit = null;
            int intPos = 0;

            while (intPos < strParamSQL.Length)
            {
                char chrNow = strParamSQL[intPos];

                if (chrNow == '\'')
                {
                    // A doubled quote inside the literal stands for one quote and does not end it.
                    int intEnd = intPos + 1;
                    while (intEnd < strParamSQL.Length)
                    {
                        if (strParamSQL[intEnd] == '\'' && (intEnd + 1 == strParamSQL.Length || strParamSQL[intEnd + 1] != '\''))
                        {
                            intEnd++;
                            break;
                        }
                        intEnd += strParamSQL[intEnd] == '\'' ? 2 : 1;
                    }
                    sbSQL.Append(strParamSQL, intPos, intEnd - intPos);
                    intPos = intEnd;
                    strPrevWord = "";
                    continue;
                }

                if (IsWordChar(chrNow))
                {
                    int intStart = intPos;
                    while (intPos < strParamSQL.Length && IsWordChar(strParamSQL[intPos]))
                    {
                        intPos++;
                    }
                    string strWord = strParamSQL.Substring(intStart, intPos - intStart);
                    string strUpper = strWord.ToUpperInvariant();
                    bool blnCall = NextNonSpace(strParamSQL, intPos) == '(';

                    if (strUpper == "DBO" && intPos < strParamSQL.Length && strParamSQL[intPos] == '.')
                    {
                        intPos++;
                        continue;
                    }
                    if (strUpper == "TOP" && strPrevWord == "SELECT")
                    {
                        while (intPos < strParamSQL.Length && char.IsWhiteSpace(strParamSQL[intPos]))
                        {
                            intPos++;
                        }
                        intStart = intPos;
                        while (intPos < strParamSQL.Length && char.IsDigit(strParamSQL[intPos]))
                        {
                            intPos++;
                        }
                        strLimit = strParamSQL.Substring(intStart, intPos - intStart);
                        continue;
                    }

                    if (strUpper == "ISNULL" && blnCall)
                    {
                        strWord = "IFNULL";
                    }
                    else if (strUpper == "LEN" && blnCall)
                    {
                        strWord = "CHAR_LENGTH";
                    }
                    else if (strPrevWord == "AS" && stkCast.Count > 0 && stkCast.Peek())
                    {
                        if (strUpper == "VARCHAR" || strUpper == "NVARCHAR")
                        {
                            strWord = "CHAR";
                        }
                        else if (strUpper == "MONEY")
                        {
                            strWord = "DECIMAL(19,4)";
                        }
                    }
                    blnCastCall = strUpper == "CAST" && blnCall;
                    sbSQL.Append(strWord);
                    strPrevWord = strUpper;
                    continue;
                }

                if (chrNow == '(')
                {
                    stkCast.Push(blnCastCall);
                    blnCastCall = false;
                }
                else if (chrNow == ')' && stkCast.Count > 0)
                {
                    stkCast.Pop();
                }
                if (!char.IsWhiteSpace(chrNow))
                {
                    strPrevWord = "";
                }
                sbSQL.Append(chrNow == '+' ? "||" : chrNow.ToString());
                intPos++;
            }

            if (strLimit != null)
            {
                string strSQL = sbSQL.ToString().TrimEnd(' ', '\t', '\r', '\n', ';');
                return strSQL + " LIMIT " + strLimit;
            }
            return sbSQL.ToString();
        }

        /// <summary>
        /// 識別子・キーワード・パラメータ名を構成する文字か
        /// </summary>
        private static bool IsWordChar(char chrParam)
        {
            return char.IsLetterOrDigit(chrParam) || chrParam == '_' || chrParam == '@' || chrParam == '#' || chrParam == '$';
        }

        /// <summary>
        /// 指定位置以降で最初の空白以外の文字（なければ\0）
        /// </summary>
        private static char NextNonSpace(string strParamSQL, int intParamPos)
        {
            while (intParamPos < strParamSQL.Length && char.IsWhiteSpace(strParamSQL[intParamPos]))
            {
                intParamPos++;
            }
            return intParamPos < strParamSQL.Length ? strParamSQL[intParamPos] : '\0';
        }
    }
}
