using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Borland.Data.Common;
using Ralvodor.Data.ASE.OCSLibrary;

namespace Ralvodor.Data.ASE
{
    /// <summary>
    /// One ct-lib command handle: runs a statement as a language command and hands out the first
    /// row result as a cursor.
    /// </summary>
    public class ASECommand : ISQLCommand
    {
        internal readonly ASEConnection connection;
        internal IntPtr command = IntPtr.Zero;
        private string sql;
        private int rowsAffected = -1;

        // A statement with ? markers is prepared as dynamic SQL under this id, and run with the
        // values set for its markers.
        private static int statements;
        private string dynamicId;
        private readonly List<object> parameters = new List<object>();

        // True while a cursor has results of this command still unread.
        internal bool pending;

        public ASECommand(ASEConnection connection)
        {
            this.connection = connection;
            Utils.Check(OCS.ct_cmd_alloc(connection.connection, out command));
        }

        public int Prepare(string sql, short options)
        {
            connection.ClearMessages();
            Deallocate();
            this.sql = sql;
            parameters.Clear();
            if (!HasMarkers(sql))
            {
                return ASEErrorCode.Success;
            }

            dynamicId = "stmt" + System.Threading.Interlocked.Increment(ref statements);
            if (OCS.ct_dynamic(command, OCS.CS_PREPARE, dynamicId, OCS.CS_NULLTERM, sql, OCS.CS_NULLTERM) != OCS.CS_SUCCEED ||
                OCS.ct_send(command) != OCS.CS_SUCCEED)
            {
                return ASEErrorCode.Fail;
            }

            ASECursor none;
            return ReadResults(out none, false);
        }

        // True when the statement has a ? marker outside its quoted text.
        private static bool HasMarkers(string sql)
        {
            char quote = '\0';
            foreach (char c in sql)
            {
                if (quote != '\0')
                {
                    quote = c == quote ? '\0' : quote;
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                }
                else if (c == '?')
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the value of the ? marker at index (from 0) of the prepared statement; a null or
        /// DBNull value is sent as NULL.
        /// </summary>
        public int SetParameter(int index, object value)
        {
            while (parameters.Count <= index)
            {
                parameters.Add(DBNull.Value);
            }

            parameters[index] = value ?? DBNull.Value;
            return ASEErrorCode.Success;
        }

        // Hands one value to ct_param in the ct-lib type that holds it.
        private unsafe int SendParameter(object value)
        {
            OCSLibrary.CS_DATAFMT format = new OCSLibrary.CS_DATAFMT();
            format.status = OCS.CS_INPUTVALUE;
            byte[] data;
            switch (value)
            {
                case DBNull _:
                    format.datatype = OCS.CS_CHAR_TYPE;
                    return OCS.ct_param(command, ref format, null, 0, OCS.CS_NULLDATA);
                case short _:
                case int _:
                case byte _:
                    format.datatype = OCS.CS_INT_TYPE;
                    data = BitConverter.GetBytes(Convert.ToInt32(value));
                    break;
                case float _:
                case double _:
                    format.datatype = OCS.CS_FLOAT_TYPE;
                    data = BitConverter.GetBytes(Convert.ToDouble(value));
                    break;
                case bool flag:
                    format.datatype = OCS.CS_BIT_TYPE;
                    data = new byte[] { (byte)(flag ? 1 : 0) };
                    break;
                case DateTime stamp:
                    // As text that keeps the seconds: FreeTDS writes a datetime value into the
                    // statement in a format without them.
                    format.datatype = OCS.CS_CHAR_TYPE;
                    data = Encoding.ASCII.GetBytes(stamp.ToString(stamp.Millisecond == 0 ? "yyyy-MM-dd HH:mm:ss" :
                        "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    break;
                case byte[] bytes:
                    format.datatype = OCS.CS_BINARY_TYPE;
                    data = bytes;
                    break;
                case decimal number:
                    return SendDecimal(number);
                case long number:
                    return SendDecimal(number);
                default:
                    format.datatype = OCS.CS_CHAR_TYPE;
                    data = Encoding.UTF8.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                    break;
            }

            format.maxlength = data.Length;
            fixed (byte* p = data)
            {
                return OCS.ct_param(command, ref format, p, data.Length, 0);
            }
        }

        // A CS_NUMERIC's size: precision, scale and the digits.
        private const int NumericSize = 2 + OCS.CS_MAX_NUMLEN;

        // A decimal goes as a ct-lib numeric, converted from its text by cs_convert.
        private unsafe int SendDecimal(decimal number)
        {
            byte[] text = Encoding.ASCII.GetBytes(number.ToString(CultureInfo.InvariantCulture));
            OCSLibrary.CS_DATAFMT source = new OCSLibrary.CS_DATAFMT();
            source.datatype = OCS.CS_CHAR_TYPE;
            source.maxlength = text.Length;
            OCSLibrary.CS_DATAFMT numeric = new OCSLibrary.CS_DATAFMT();
            numeric.datatype = OCS.CS_NUMERIC_TYPE;
            numeric.status = OCS.CS_INPUTVALUE;
            numeric.precision = 38;
            numeric.scale = number.Scale;
            numeric.maxlength = NumericSize;
            byte* data = stackalloc byte[NumericSize];
            int length = 0;
            fixed (byte* p = text)
            {
                Utils.Check(OCS.cs_convert(connection.context, ref source, p, ref numeric, data, &length));
            }

            return OCS.ct_param(command, ref numeric, data, NumericSize, 0);
        }

        // Frees the dynamic statement of the previous Prepare.
        private void Deallocate()
        {
            if (dynamicId == null)
            {
                return;
            }

            Cancel();
            if (OCS.ct_dynamic(command, OCS.CS_DEALLOC, dynamicId, OCS.CS_NULLTERM, null, OCS.CS_UNUSED) == OCS.CS_SUCCEED &&
                OCS.ct_send(command) == OCS.CS_SUCCEED)
            {
                ASECursor none;
                ReadResults(out none, false);
            }

            dynamicId = null;
        }

        public int Execute(out ISQLCursor cursor, ref short columnCount)
        {
            cursor = null;
            Cancel();
            connection.ClearMessages();
            rowsAffected = -1;

            if (dynamicId != null)
            {
                if (OCS.ct_dynamic(command, OCS.CS_EXECUTE, dynamicId, OCS.CS_NULLTERM, null, OCS.CS_UNUSED) != OCS.CS_SUCCEED)
                {
                    return ASEErrorCode.Fail;
                }

                foreach (object value in parameters)
                {
                    if (SendParameter(value) != OCS.CS_SUCCEED)
                    {
                        return ASEErrorCode.Fail;
                    }
                }
            }
            else if (OCS.ct_command(command, OCS.CS_LANG_CMD, sql, OCS.CS_NULLTERM, OCS.CS_UNUSED) != OCS.CS_SUCCEED)
            {
                return ASEErrorCode.Fail;
            }

            if (OCS.ct_send(command) != OCS.CS_SUCCEED)
            {
                return ASEErrorCode.Fail;
            }

            ASECursor rows;
            int result = ReadResults(out rows);
            if (rows != null)
            {
                columnCount = (short)rows.ColumnCount;
                cursor = rows;
            }

            return result;
        }

        /// <summary>
        /// Reads the results of the command sent. With a cursor asked for, it stops at the first
        /// row result and returns it; the other row results are discarded. Rows affected are taken
        /// from each finished statement that counts them.
        /// </summary>
        internal unsafe int ReadResults(out ASECursor cursor, bool openCursor = true)
        {
            cursor = null;
            bool failed = false;
            int resultType;
            int ret;

            while ((ret = OCS.ct_results(command, &resultType)) == OCS.CS_SUCCEED)
            {
                switch (resultType)
                {
                    case OCS.CS_ROW_RESULT:
                        if (openCursor)
                        {
                            pending = true;
                            cursor = new ASECursor(this);
                            return failed ? ASEErrorCode.Fail : ASEErrorCode.Success;
                        }
                        OCS.ct_cancel(IntPtr.Zero, command, OCS.CS_CANCEL_CURRENT);
                        break;
                    case OCS.CS_CMD_DONE:
                        int count;
                        if (OCS.ct_res_info(command, OCS.CS_ROW_COUNT, &count, sizeof(int), null) == OCS.CS_SUCCEED &&
                            count != OCS.CS_NO_COUNT)
                        {
                            rowsAffected = count;
                        }
                        break;
                    case OCS.CS_CMD_FAIL:
                        failed = true;
                        break;
                    case OCS.CS_CMD_SUCCEED:
                        break;
                    default:
                        // Status, parameter and compute results are not handed on.
                        OCS.ct_cancel(IntPtr.Zero, command, OCS.CS_CANCEL_CURRENT);
                        break;
                }
            }

            pending = false;
            if (ret != OCS.CS_END_RESULTS)
            {
                OCS.ct_cancel(IntPtr.Zero, command, OCS.CS_CANCEL_ALL);
                failed = true;
            }

            return failed ? ASEErrorCode.Fail : ASEErrorCode.Success;
        }

        // Discards the results that a cursor left unread.
        internal void Cancel()
        {
            if (pending)
            {
                OCS.ct_cancel(IntPtr.Zero, command, OCS.CS_CANCEL_ALL);
                pending = false;
            }
        }

        public int GetRowsAffected(ref int rows)
        {
            rows = rowsAffected;
            return ASEErrorCode.Success;
        }

        public int GetErrorMessage(ref StringBuilder message)
        {
            return connection.GetErrorMessage(ref message);
        }

        public int Release()
        {
            if (command != IntPtr.Zero)
            {
                Cancel();
                Deallocate();
                OCS.ct_cmd_drop(command);
                command = IntPtr.Zero;
            }

            return ASEErrorCode.Success;
        }
    }
}
