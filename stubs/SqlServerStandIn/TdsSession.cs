// Stand-in for SQL Server, for tries and tests only; not part of the product.
// Speaks the part of TDS 7.4 that System.Data.SqlClient 4.9.1 uses and runs each statement on MariaDB.
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace SqlServerStandIn
{
    /// <summary>
    /// One client connection: answers PRELOGIN and LOGIN7, then runs SQL batches and
    /// sp_executesql calls on its own MariaDB connection.
    /// </summary>
    class TdsSession
    {
        // Message types (packet header) and tokens of MS-TDS.
        private const byte PKT_SQLBATCH = 0x01;
        private const byte PKT_RPC = 0x03;
        private const byte PKT_REPLY = 0x04;
        private const byte PKT_LOGIN7 = 0x10;
        private const byte PKT_PRELOGIN = 0x12;
        private const byte TOKEN_COLMETADATA = 0x81;
        private const byte TOKEN_ROW = 0xD1;
        private const byte TOKEN_ERROR = 0xAA;
        private const byte TOKEN_LOGINACK = 0xAD;
        private const byte TOKEN_ENVCHANGE = 0xE3;
        private const byte TOKEN_RETURNSTATUS = 0x79;
        private const byte TOKEN_DONE = 0xFD;
        private const byte TOKEN_DONEPROC = 0xFE;
        private const byte TOKEN_DONEINPROC = 0xFF;
        private const ushort DONE_MORE = 0x01;
        private const ushort DONE_ERROR = 0x02;
        private const ushort DONE_COUNT = 0x10;
        private const ushort CMD_SELECT = 0xC1;
        private const byte TYPE_INTN = 0x26;
        private const byte TYPE_DECIMALN = 0x6A;
        private const byte TYPE_NUMERICN = 0x6C;
        private const byte TYPE_NVARCHAR = 0xE7;
        private const byte TYPE_NTEXT = 0x63;

        // SQL_Latin1_General_CP1_CI_AS, sent as the connection's collation and with every nvarchar column.
        private static readonly byte[] aryCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private static readonly Regex regSetOption = new Regex(@"\bSET\s+(FMTONLY|NO_BROWSETABLE)\s+(ON|OFF)\s*;?", RegexOptions.IgnoreCase);

        private readonly TcpClient myClient;
        private readonly NetworkStream myStream;
        private MySqlConnection myConnection;
        private int intPacketSize = 4096;
        // SET options of the connection that SqlClient turns on around FillSchema, by name, while
        // they are on.
        private readonly HashSet<string> setOptionsOn = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public TdsSession(TcpClient tcpParamClient)
        {
            myClient = tcpParamClient;
            myStream = tcpParamClient.GetStream();
        }

        /// <summary>
        /// Answers the client's messages until it closes the connection or its login fails.
        /// </summary>
        public void Run()
        {
            try
            {
                byte bytType;
                byte[] aryMessage;
                while ((aryMessage = ReadMessage(out bytType)) != null)
                {
                    if (bytType == PKT_PRELOGIN)
                    {
                        SendPreloginResponse();
                    }
                    else if (bytType == PKT_LOGIN7)
                    {
                        if (!Login(aryMessage))
                        {
                            break;
                        }
                    }
                    else if (bytType == PKT_SQLBATCH || bytType == PKT_RPC)
                    {
                        RunRequest(bytType == PKT_RPC, aryMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            finally
            {
                myConnection?.Dispose();
                myClient.Dispose();
            }
        }

        #region パケット
        /// <summary>
        /// Reads one message, joining its packets up to the one marked end of message; null at
        /// the end of the stream. The reset-connection flag of a pooled connection is ignored.
        /// </summary>
        private byte[] ReadMessage(out byte bytParamType)
        {
            MemoryStream myMessage = new MemoryStream();
            byte[] aryHeader = new byte[8];
            bytParamType = 0;
            do
            {
                if (!ReadFully(aryHeader))
                {
                    return null;
                }
                bytParamType = aryHeader[0];
                byte[] aryData = new byte[(aryHeader[2] << 8 | aryHeader[3]) - 8];
                if (!ReadFully(aryData))
                {
                    return null;
                }
                myMessage.Write(aryData, 0, aryData.Length);
            } while ((aryHeader[1] & 0x01) == 0);
            return myMessage.ToArray();
        }

        private bool ReadFully(byte[] aryParamBuffer)
        {
            int intRead = 0;
            while (intRead < aryParamBuffer.Length)
            {
                int intCount = myStream.Read(aryParamBuffer, intRead, aryParamBuffer.Length - intRead);
                if (intCount == 0)
                {
                    return false;
                }
                intRead += intCount;
            }
            return true;
        }

        /// <summary>
        /// Writes the tokens that the action produces as one reply, split into packets of the
        /// negotiated size.
        /// </summary>
        private void SendReply(Action<BinaryWriter> actParamTokens)
        {
            MemoryStream myTokens = new MemoryStream();
            actParamTokens(new BinaryWriter(myTokens));
            byte[] aryTokens = myTokens.ToArray();

            int intPos = 0;
            byte bytPacketId = 1;
            do
            {
                int intLength = Math.Min(intPacketSize - 8, aryTokens.Length - intPos);
                bool blnLast = intPos + intLength == aryTokens.Length;
                byte[] aryPacket = new byte[intLength + 8];
                aryPacket[0] = PKT_REPLY;
                aryPacket[1] = (byte)(blnLast ? 0x01 : 0x00);
                aryPacket[2] = (byte)(aryPacket.Length >> 8);
                aryPacket[3] = (byte)aryPacket.Length;
                aryPacket[6] = bytPacketId++;
                Array.Copy(aryTokens, intPos, aryPacket, 8, intLength);
                myStream.Write(aryPacket, 0, aryPacket.Length);
                intPos += intLength;
            } while (intPos < aryTokens.Length);
        }
        #endregion

        #region ログイン
        /// <summary>
        /// PRELOGIN: version 16.0, encryption NOT_SUP (so no TLS is used), no instance, no MARS.
        /// </summary>
        private void SendPreloginResponse()
        {
            SendReply(bw =>
            {
                // Option headers (token, offset, length; big-endian), then their data.
                byte[] aryOptions = { 0x00, 0x00, 0x06, 0x01, 0x00, 0x01, 0x02, 0x00, 0x01, 0x04, 0x00, 0x01 };
                int intOffset = aryOptions.Length / 3 * 5 + 1;
                for (int i = 0; i < aryOptions.Length; i += 3)
                {
                    bw.Write(aryOptions[i]);
                    bw.Write((byte)(intOffset >> 8));
                    bw.Write((byte)intOffset);
                    bw.Write(aryOptions[i + 1]);
                    bw.Write(aryOptions[i + 2]);
                    intOffset += aryOptions[i + 1] << 8 | aryOptions[i + 2];
                }
                bw.Write((byte)0xFF);
                bw.Write(new byte[] { 16, 0, 0, 0, 0, 0 });
                bw.Write((byte)0x02);
                bw.Write((byte)0x00);
                bw.Write((byte)0x00);
            });
        }

        /// <summary>
        /// LOGIN7: opens the MariaDB connection with the user name, password and database of the
        /// login. A refused login ends in an ERROR token and DONE with the error bit, as with SQL
        /// Server.
        /// </summary>
        private bool Login(byte[] aryParamLogin)
        {
            intPacketSize = BitConverter.ToInt32(aryParamLogin, 8);
            string strUser = LoginString(aryParamLogin, 40, false);
            string strPassword = LoginString(aryParamLogin, 44, true);
            string strDatabase = LoginString(aryParamLogin, 68, false);

            MySqlConnectionStringBuilder myBuilder = new MySqlConnectionStringBuilder
            {
                Server = "127.0.0.1",
                Port = 3306,
                UserID = strUser,
                Password = strPassword,
                Database = strDatabase,
                Pooling = false,
                TreatTinyAsBoolean = false
            };
            try
            {
                myConnection = new MySqlConnection(myBuilder.ConnectionString);
                myConnection.Open();
                using (MySqlCommand myCommand = new MySqlCommand("SET SESSION sql_mode = CONCAT(@@sql_mode, ',PIPES_AS_CONCAT')", myConnection))
                {
                    myCommand.ExecuteNonQuery();
                }
            }
            catch (MySqlException ex)
            {
                SendReply(bw =>
                {
                    WriteError(bw, 18456, 14, "Login failed for user '" + strUser + "'. " + ex.Message);
                    WriteDone(bw, TOKEN_DONE, DONE_ERROR, 0, 0);
                });
                return false;
            }

            SendReply(bw =>
            {
                WriteEnvChange(bw, 1, BVarchar(strDatabase), BVarchar("master"));
                WriteEnvChange(bw, 7, Concat(new byte[] { (byte)aryCollation.Length }, aryCollation), new byte[] { 0 });
                byte[] aryLoginAck = Concat(new byte[] { 1, 0x74, 0x00, 0x00, 0x04 }, BVarchar("SQL Server stand-in"), new byte[] { 16, 0, 0, 0 });
                bw.Write(TOKEN_LOGINACK);
                bw.Write((ushort)aryLoginAck.Length);
                bw.Write(aryLoginAck);
                WriteEnvChange(bw, 4, BVarchar(intPacketSize.ToString()), BVarchar("4096"));
                WriteDone(bw, TOKEN_DONE, 0, 0, 0);
            });
            return true;
        }

        /// <summary>
        /// A string of LOGIN7 from its offset and length (in characters) at the given place of
        /// the fixed part; the password is unscrambled as MS-TDS describes (XOR 0xA5, then the
        /// two halves of each byte swapped).
        /// </summary>
        private static string LoginString(byte[] aryParamLogin, int intParamPlace, bool blnParamPassword)
        {
            int intOffset = BitConverter.ToUInt16(aryParamLogin, intParamPlace);
            byte[] aryText = new byte[BitConverter.ToUInt16(aryParamLogin, intParamPlace + 2) * 2];
            Array.Copy(aryParamLogin, intOffset, aryText, 0, aryText.Length);
            if (blnParamPassword)
            {
                for (int i = 0; i < aryText.Length; i++)
                {
                    int intByte = aryText[i] ^ 0xA5;
                    aryText[i] = (byte)(intByte << 4 | intByte >> 4);
                }
            }
            return Encoding.Unicode.GetString(aryText);
        }
        #endregion

        #region SQL実行
        /// <summary>
        /// A SQL batch, or an RPC call of sp_executesql whose first parameter is the statement,
        /// the second the parameter declaration and the rest the values by name.
        /// </summary>
        private void RunRequest(bool blnParamRpc, byte[] aryParamMessage)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(aryParamMessage));
            // ALL_HEADERS: its total length includes its own four bytes.
            br.BaseStream.Position = br.ReadUInt32();
            string strSQL;
            List<KeyValuePair<string, object>> lstParams = new List<KeyValuePair<string, object>>();

            if (blnParamRpc)
            {
                // The procedure, sp_executesql, comes by its id (0xFFFF, then the id) or by name;
                // option flags follow.
                ushort intNameLength = br.ReadUInt16();
                br.ReadBytes(intNameLength == 0xFFFF ? 2 : intNameLength * 2);
                br.ReadUInt16();
                while (br.BaseStream.Position < br.BaseStream.Length)
                {
                    string strName = Encoding.Unicode.GetString(br.ReadBytes(br.ReadByte() * 2));
                    br.ReadByte();
                    lstParams.Add(new KeyValuePair<string, object>(strName, ReadParamValue(br)));
                }
                strSQL = (string)lstParams[0].Value;
                lstParams.RemoveRange(0, Math.Min(2, lstParams.Count));
            }
            else
            {
                strSQL = Encoding.Unicode.GetString(aryParamMessage, (int)br.BaseStream.Position, aryParamMessage.Length - (int)br.BaseStream.Position);
            }

            byte bytDone = blnParamRpc ? TOKEN_DONEINPROC : TOKEN_DONE;
            // As in SQL Server, options set inside sp_executesql end with the call, while those of
            // a batch stay with the connection.
            HashSet<string> setOptions = blnParamRpc ? new HashSet<string>(setOptionsOn, setOptionsOn.Comparer) : setOptionsOn;
            SendReply(bw =>
            {
                ushort intFinal = 0;
                try
                {
                    // The SET options are taken out of the text; the parts between them run with
                    // the options as they stand at that point.
                    int intPos = 0;
                    foreach (Match myMatch in regSetOption.Matches(strSQL))
                    {
                        RunStatement(bw, strSQL.Substring(intPos, myMatch.Index - intPos), lstParams, bytDone, setOptions.Contains("FMTONLY"));
                        if (myMatch.Groups[2].Value.ToUpperInvariant() == "ON")
                        {
                            setOptions.Add(myMatch.Groups[1].Value);
                        }
                        else
                        {
                            setOptions.Remove(myMatch.Groups[1].Value);
                        }
                        intPos = myMatch.Index + myMatch.Length;
                    }
                    RunStatement(bw, strSQL.Substring(intPos), lstParams, bytDone, setOptions.Contains("FMTONLY"));
                }
                catch (MySqlException ex)
                {
                    WriteError(bw, ex.Number, 16, ex.Message);
                    intFinal = DONE_ERROR;
                }
                if (blnParamRpc)
                {
                    bw.Write(TOKEN_RETURNSTATUS);
                    bw.Write(0);
                    WriteDone(bw, TOKEN_DONEPROC, intFinal, 0, 0);
                }
                else
                {
                    WriteDone(bw, TOKEN_DONE, intFinal, 0, 0);
                }
            });
        }

        /// <summary>
        /// A value of an RPC parameter of the types that SqlClient sends for int, decimal and
        /// string values; null for NULL.
        /// </summary>
        private static object ReadParamValue(BinaryReader br)
        {
            byte bytType = br.ReadByte();
            if (bytType == TYPE_INTN)
            {
                br.ReadByte();
                byte[] aryValue = br.ReadBytes(br.ReadByte());
                return aryValue.Length == 0 ? null : (object)BitConverter.ToInt32(aryValue, 0);
            }
            if (bytType == TYPE_DECIMALN || bytType == TYPE_NUMERICN)
            {
                br.ReadByte();
                byte bytPrecision = br.ReadByte();
                byte bytScale = br.ReadByte();
                byte bytLength = br.ReadByte();
                if (bytLength == 0)
                {
                    return null;
                }
                bool blnPositive = br.ReadByte() == 1;
                int[] aryData = new int[4];
                for (int i = 0; i < (bytLength - 1) / 4; i++)
                {
                    aryData[i] = br.ReadInt32();
                }
                return new SqlDecimal(bytPrecision, bytScale, blnPositive, aryData).Value;
            }
            if (bytType == TYPE_NVARCHAR)
            {
                ushort intMaxLength = br.ReadUInt16();
                br.ReadBytes(aryCollation.Length);
                if (intMaxLength != 0xFFFF)
                {
                    ushort intLength = br.ReadUInt16();
                    return intLength == 0xFFFF ? null : Encoding.Unicode.GetString(br.ReadBytes(intLength));
                }
                // nvarchar(max): a total length (all ones for NULL), then chunks up to a zero one.
                if (br.ReadUInt64() == ulong.MaxValue)
                {
                    return null;
                }
                MemoryStream myText = new MemoryStream();
                for (uint intChunk = br.ReadUInt32(); intChunk != 0; intChunk = br.ReadUInt32())
                {
                    myText.Write(br.ReadBytes((int)intChunk), 0, (int)intChunk);
                }
                return Encoding.Unicode.GetString(myText.ToArray());
            }
            if (bytType == TYPE_NTEXT)
            {
                // SqlClient sends a statement of more than 4000 characters as ntext.
                br.ReadInt32();
                br.ReadBytes(aryCollation.Length);
                int intLength = br.ReadInt32();
                return intLength == -1 ? null : Encoding.Unicode.GetString(br.ReadBytes(intLength));
            }
            throw new NotSupportedException("parameter type 0x" + bytType.ToString("X2"));
        }

        /// <summary>
        /// Runs one statement on MariaDB and writes each of its results: COLMETADATA, the rows
        /// unless FMTONLY is on, and a DONE (DONEINPROC in an RPC) with the row count.
        /// </summary>
        private void RunStatement(BinaryWriter bw, string strParamSQL, List<KeyValuePair<string, object>> lstParamValues, byte bytParamDone, bool blnParamFmtOnly)
        {
            if (strParamSQL.Trim(' ', '\t', '\r', '\n', ';').Length == 0)
            {
                return;
            }
            using (MySqlCommand myCommand = new MySqlCommand(TSqlRewriter.Rewrite(strParamSQL), myConnection))
            {
                foreach (KeyValuePair<string, object> aParam in lstParamValues)
                {
                    myCommand.Parameters.AddWithValue(aParam.Key, aParam.Value ?? DBNull.Value);
                }
                using (MySqlDataReader myReader = myCommand.ExecuteReader())
                {
                    bool blnResult = false;
                    do
                    {
                        if (myReader.FieldCount == 0)
                        {
                            continue;
                        }
                        blnResult = true;
                        byte[][] aryTypeInfos = WriteColMetadata(bw, myReader);
                        long intRows = 0;
                        while (!blnParamFmtOnly && myReader.Read())
                        {
                            WriteRow(bw, myReader, aryTypeInfos);
                            intRows++;
                        }
                        WriteDone(bw, bytParamDone, DONE_MORE | DONE_COUNT, CMD_SELECT, intRows);
                    } while (myReader.NextResult());

                    if (!blnResult)
                    {
                        WriteDone(bw, bytParamDone, DONE_MORE | DONE_COUNT, 0, Math.Max(myReader.RecordsAffected, 0));
                    }
                }
            }
        }
        #endregion

        #region トークン
        /// <summary>
        /// COLMETADATA with every column nullable: MariaDB's integer types as int, DECIMAL as
        /// decimal with its precision and scale, all else as nvarchar. Returns the TYPE_INFO of
        /// each column, which the rows follow.
        /// </summary>
        private static byte[][] WriteColMetadata(BinaryWriter bw, MySqlDataReader myParamReader)
        {
            var lstColumns = myParamReader.GetColumnSchema();
            byte[][] aryTypeInfos = new byte[lstColumns.Count][];
            bw.Write(TOKEN_COLMETADATA);
            bw.Write((ushort)lstColumns.Count);
            for (int i = 0; i < lstColumns.Count; i++)
            {
                Type typColumn = lstColumns[i].DataType;
                if (typColumn == typeof(decimal))
                {
                    byte bytPrecision = (byte)Math.Min(Math.Max(lstColumns[i].NumericPrecision ?? 38, 1), 38);
                    aryTypeInfos[i] = new byte[] { TYPE_DECIMALN, 17, bytPrecision, (byte)Math.Min(lstColumns[i].NumericScale ?? 0, bytPrecision) };
                }
                else if (typColumn == typeof(int) || typColumn == typeof(long) || typColumn == typeof(short) || typColumn == typeof(sbyte)
                    || typColumn == typeof(uint) || typColumn == typeof(ulong) || typColumn == typeof(ushort) || typColumn == typeof(byte))
                {
                    aryTypeInfos[i] = new byte[] { TYPE_INTN, 4 };
                }
                else
                {
                    aryTypeInfos[i] = Concat(new byte[] { TYPE_NVARCHAR }, BitConverter.GetBytes((ushort)8000), aryCollation);
                }
                bw.Write(0u);
                bw.Write((ushort)0x0001);
                bw.Write(aryTypeInfos[i]);
                bw.Write(BVarchar(lstColumns[i].ColumnName));
            }
            return aryTypeInfos;
        }

        private static void WriteRow(BinaryWriter bw, MySqlDataReader myParamReader, byte[][] aryParamTypeInfos)
        {
            bw.Write(TOKEN_ROW);
            for (int i = 0; i < aryParamTypeInfos.Length; i++)
            {
                bool blnNull = myParamReader.IsDBNull(i);
                byte[] aryTypeInfo = aryParamTypeInfos[i];
                if (aryTypeInfo[0] == TYPE_INTN)
                {
                    bw.Write((byte)(blnNull ? 0 : 4));
                    if (!blnNull)
                    {
                        bw.Write(Convert.ToInt32(myParamReader.GetValue(i)));
                    }
                }
                else if (aryTypeInfo[0] == TYPE_DECIMALN)
                {
                    bw.Write((byte)(blnNull ? 0 : 17));
                    if (!blnNull)
                    {
                        SqlDecimal sqlValue = SqlDecimal.ConvertToPrecScale(new SqlDecimal(myParamReader.GetDecimal(i)), aryTypeInfo[2], aryTypeInfo[3]);
                        bw.Write((byte)(sqlValue.IsPositive ? 1 : 0));
                        foreach (int intPart in sqlValue.Data)
                        {
                            bw.Write(intPart);
                        }
                    }
                }
                else if (blnNull)
                {
                    bw.Write((ushort)0xFFFF);
                }
                else
                {
                    byte[] aryText = Encoding.Unicode.GetBytes(Convert.ToString(myParamReader.GetValue(i), CultureInfo.InvariantCulture));
                    bw.Write((ushort)aryText.Length);
                    bw.Write(aryText);
                }
            }
        }

        private static void WriteDone(BinaryWriter bw, byte bytParamToken, ushort intParamStatus, ushort intParamCommand, long intParamRows)
        {
            bw.Write(bytParamToken);
            bw.Write(intParamStatus);
            bw.Write(intParamCommand);
            bw.Write(intParamRows);
        }

        private static void WriteError(BinaryWriter bw, int intParamNumber, byte bytParamClass, string strParamMessage)
        {
            byte[] aryMessage = Encoding.Unicode.GetBytes(strParamMessage);
            byte[] aryBody = Concat(BitConverter.GetBytes(intParamNumber), new byte[] { 1, bytParamClass },
                BitConverter.GetBytes((ushort)strParamMessage.Length), aryMessage, BVarchar("stand-in"), BVarchar(""), BitConverter.GetBytes(1));
            bw.Write(TOKEN_ERROR);
            bw.Write((ushort)aryBody.Length);
            bw.Write(aryBody);
        }

        private static void WriteEnvChange(BinaryWriter bw, byte bytParamType, byte[] aryParamNew, byte[] aryParamOld)
        {
            bw.Write(TOKEN_ENVCHANGE);
            bw.Write((ushort)(1 + aryParamNew.Length + aryParamOld.Length));
            bw.Write(bytParamType);
            bw.Write(aryParamNew);
            bw.Write(aryParamOld);
        }

        /// <summary>
        /// B_VARCHAR: a length in characters (one byte), then the UTF-16 text.
        /// </summary>
        private static byte[] BVarchar(string strParam)
        {
            return Concat(new byte[] { (byte)strParam.Length }, Encoding.Unicode.GetBytes(strParam));
        }

        private static byte[] Concat(params byte[][] aryParamParts)
        {
            MemoryStream myBytes = new MemoryStream();
            foreach (byte[] aPart in aryParamParts)
            {
                myBytes.Write(aPart, 0, aPart.Length);
            }
            return myBytes.ToArray();
        }
        #endregion
    }
}
