using System;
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
            this.sql = sql;
            return ASEErrorCode.Success;
        }

        public int Execute(out ISQLCursor cursor, ref short columnCount)
        {
            cursor = null;
            Cancel();
            connection.ClearMessages();
            rowsAffected = -1;

            if (OCS.ct_command(command, OCS.CS_LANG_CMD, sql, OCS.CS_NULLTERM, OCS.CS_UNUSED) != OCS.CS_SUCCEED ||
                OCS.ct_send(command) != OCS.CS_SUCCEED)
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
                OCS.ct_cmd_drop(command);
                command = IntPtr.Zero;
            }

            return ASEErrorCode.Success;
        }
    }
}
