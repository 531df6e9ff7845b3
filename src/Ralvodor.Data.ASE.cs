/*
 * Helpers for the provider built on the Borland data provider interfaces: a status check for
 * native calls, two routines that run SQL through an ISQLConnection, lookups that turn a native
 * CS_DATAFMT into a provider type, subtype, type name and data length, and console messages. Both
 * SQL routines get a command from the connection, prepare it forward-only, execute it and release
 * the command in a finally block. The mapping methods each switch on CS_DATAFMT.datatype against
 * private constants that mirror the native codes, so a new native type has to be added to every
 * switch to be recognised.
 */
using System;
using System.Text;
using System.Data;
using Borland.Data.Common;
using System.Data.Common;

namespace Ralvodor.Data.ASE
{
    /// <summary>
    /// Adds Fail to the inherited error codes; ExecuteImmediate returns it or the inherited
    /// Success.
    /// </summary>
    class ASEErrorCode : BdpErrorCode
    {
        public const int Fail = -1;
    }

    class Utils
    {
        public const string CAPTION = "Ralvodor .NET provider for Sybase ASE";

        /// <summary>
        /// Check treats only this value as success; any other result, zero included, raises an
        /// exception.
        /// </summary>
        private const int CS_SUCCEED = 1;

        /// <summary>
        /// Private copies of the native datatype codes that the switches below compare with
        /// CS_DATAFMT.datatype; they must match what the native library reports, and codes 18 to 24
        /// and 26 have no constant, so they fall to each switch's default.
        /// </summary>
        private const int CS_CHAR_TYPE = 0;
        private const int CS_BINARY_TYPE = 1;
        private const int CS_LONGCHAR_TYPE = 2;
        private const int CS_LONGBINARY_TYPE = 3;
        private const int CS_TEXT_TYPE = 4;
        private const int CS_IMAGE_TYPE = 5;
        private const int CS_TINYINT_TYPE = 6;
        private const int CS_SMALLINT_TYPE = 7;
        private const int CS_INT_TYPE = 8;
        private const int CS_REAL_TYPE = 9;
        private const int CS_FLOAT_TYPE = 10;
        private const int CS_BIT_TYPE = 11;
        private const int CS_DATETIME_TYPE = 12;
        private const int CS_DATETIME4_TYPE = 13;
        private const int CS_MONEY_TYPE = 14;
        private const int CS_MONEY4_TYPE = 15;
        private const int CS_NUMERIC_TYPE = 16;
        private const int CS_DECIMAL_TYPE = 17;
        private const int CS_UNICHAR_TYPE = 25;
        private const int CS_DATE_TYPE = 27;
        private const int CS_TIME_TYPE = 28;

        /// <summary>
        /// A status of 1 returns silently, while 0, -1 or any other value throws a generic
        /// Exception that does not name the failing call.
        /// </summary>
        public static void Check(int result)
        {
            if (result != CS_SUCCEED)
            {
                throw (new Exception("API call failed"));
            }
        }

        /// <summary>
        /// Runs a statement and discards any rows: it prepares forward-only, executes, releases any
        /// cursor at once and reports only Success or Fail. A prepare failure returns Fail before
        /// Execute is called, and the finally block releases the command on every path, the early
        /// returns included.
        /// </summary>
        public static int ExecuteImmediate(ISQLConnection connection, string sql)
        {
            ISQLCommand cmd = connection.GetSQLCommand();
            try
            {
                if (cmd.Prepare(sql, (short)PrepareOptions.ForwardOnly) != ASEErrorCode.Success)
                {
                    return ASEErrorCode.Fail;
                }

                ISQLCursor cursor;
                short columnCount = 0;
                // columnCount is passed by reference, but its value is not read afterwards.
                int result = cmd.Execute(out cursor, ref columnCount);
                // The cursor is released before the result is checked, so a cursor returned
                // alongside a failing status is still freed.
                if (cursor != null)
                {
                    cursor.Release();
                }
                if (result != ASEErrorCode.Success)
                {
                    return ASEErrorCode.Fail;
                }
            }
            finally
            {
                cmd.Release();
            }

            return ASEErrorCode.Success;
        }

        /// <summary>
        /// Returns the first column of the first row as text, or an empty string when the query
        /// yields no rows or fails.
        /// </summary>
        public static string GetStringProperty(ISQLConnection connection, string sql)
        {
            ISQLCommand cmd = connection.GetSQLCommand();
            ISQLCursor cursor = null;
            short columnCount = 0;
            // buf is passed to GetString by reference, so the builder read at the end is whatever
            // that call left there.
            StringBuilder buf = new StringBuilder();
            int numBytes = 0;

            try
            {
                // The && chain stops at the first failing step, so Execute runs only after a
                // successful Prepare and Next only when a cursor came back; only column 0 of the
                // first row is read.
                if (cmd.Prepare(sql, (short)PrepareOptions.ForwardOnly) == BdpErrorCode.Success &&
                    cmd.Execute(out cursor, ref columnCount) == BdpErrorCode.Success &&
                    cursor != null && cursor.Next() == BdpErrorCode.Success)
                {
                    cursor.GetString(0, ref buf, ref numBytes);
                }
            }
            finally
            {
                // cursor stays null when Prepare fails or Execute returns none, and this check
                // covers both cases.
                if (cursor != null)
                {
                    cursor.Release();
                }
                cmd.Release();
            }

            return buf.ToString();
        }

        /// <summary>
        /// Several native types collapse into one provider type, so the mapping cannot be reversed:
        /// MONEY (14) and REAL (9) both yield Double, and UNICHAR (25) gives AnsiString like CHAR
        /// (0). Unlisted codes return Unknown instead of throwing.
        /// </summary>
        public static short ToBdpType(OCSLibrary.CS_DATAFMT dataFmt)
        {
            switch (dataFmt.datatype)
            {
                case CS_CHAR_TYPE:
                case CS_LONGCHAR_TYPE:
                case CS_UNICHAR_TYPE:
                    return (short)BdpDataType.AnsiString;
                case CS_BINARY_TYPE:
                case CS_LONGBINARY_TYPE:
                    return (short)BdpDataType.Binary;
                case CS_TEXT_TYPE:
                case CS_IMAGE_TYPE:
                    return (short)BdpDataType.BDPBlob;
                case CS_TINYINT_TYPE:
                case CS_SMALLINT_TYPE:
                    return (short)BdpDataType.Int16;
                case CS_INT_TYPE:
                    return (short)BdpDataType.Int32;
                case CS_REAL_TYPE:
                case CS_FLOAT_TYPE:
                case CS_MONEY_TYPE:
                case CS_MONEY4_TYPE:
                    return (short)BdpDataType.Double;
                case CS_BIT_TYPE:
                    return (short)BdpDataType.Boolean;
                case CS_DATETIME_TYPE:
                case CS_DATETIME4_TYPE:
                    return (short)BdpDataType.DateTime;
                case CS_DATE_TYPE:
                    return (short)BdpDataType.Date;
                case CS_TIME_TYPE:
                    return (short)BdpDataType.Time;
                case CS_NUMERIC_TYPE:
                case CS_DECIMAL_TYPE:
                    return (short)BdpDataType.BDPDecimal;
                default:
                    return (short)BdpDataType.Unknown;
            }
        }

        /// <summary>
        /// Only TEXT and IMAGE get a subtype, matching the BDPBlob that ToBdpType gives them; every
        /// other code, binary included, returns BdpSubType.None. The values come from two enums,
        /// BdpBlobType and BdpSubType, each cast to short.
        /// </summary>
        public static short ToBdpSubType(OCSLibrary.CS_DATAFMT dataFmt)
        {
            switch (dataFmt.datatype)
            {
                case CS_IMAGE_TYPE:
                    return (short)BdpBlobType.Image;
                case CS_TEXT_TYPE:
                    return (short)BdpBlobType.Text;
                default:
                    return (short)BdpSubType.None;
            }
        }

        /// <summary>
        /// Names follow the native code, not the provider type: CHAR and LONGCHAR both read
        /// VARCHAR, BINARY and LONGBINARY both read BINARY, UNICHAR gets UNIVARCHAR, and unknown
        /// codes give UNKNOWN.
        /// </summary>
        public static string GetTypeName(OCSLibrary.CS_DATAFMT dataFmt)
        {
            switch (dataFmt.datatype)
            {
                case CS_CHAR_TYPE:
                case CS_LONGCHAR_TYPE:
                    return "VARCHAR";
                case CS_UNICHAR_TYPE:
                    return "UNIVARCHAR";
                case CS_BINARY_TYPE:
                case CS_LONGBINARY_TYPE:
                    return "BINARY";
                case CS_TEXT_TYPE:
                    return "TEXT";
                case CS_IMAGE_TYPE:
                    return "IMAGE";
                case CS_TINYINT_TYPE:
                    return "TINYINT";
                case CS_SMALLINT_TYPE:
                    return "SMALLINT";
                case CS_INT_TYPE:
                    return "INT";
                case CS_REAL_TYPE:
                    return "REAL";
                case CS_FLOAT_TYPE:
                    return "FLOAT";
                case CS_MONEY_TYPE:
                    return "MONEY";
                case CS_MONEY4_TYPE:
                    return "SMALLMONEY";
                case CS_BIT_TYPE:
                    return "BIT";
                case CS_DATETIME_TYPE:
                    return "DATETIME";
                case CS_DATETIME4_TYPE:
                    return "SMALLDATETIME";
                case CS_DATE_TYPE:
                    return "DATE";
                case CS_TIME_TYPE:
                    return "TIME";
                case CS_NUMERIC_TYPE:
                    return "NUMERIC";
                case CS_DECIMAL_TYPE:
                    return "DECIMAL";
                default:
                    return "UNKNOWN";
            }
        }

        /// <summary>
        /// String and binary types pass maxlength through, UNICHAR halves it with integer division
        /// (a maxlength of 20 or 21 gives 10), NUMERIC and DECIMAL return precision, fixed-size
        /// types return constants and unknown codes return 0.
        /// </summary>
        public static unsafe int GetDataLength(OCSLibrary.CS_DATAFMT dataFmt)
        {
            switch (dataFmt.datatype)
            {
                case CS_CHAR_TYPE:
                case CS_BINARY_TYPE:
                case CS_LONGCHAR_TYPE:
                case CS_LONGBINARY_TYPE:
                case CS_TEXT_TYPE:
                case CS_IMAGE_TYPE:
                    return dataFmt.maxlength;
                case CS_UNICHAR_TYPE:
                    return dataFmt.maxlength / 2;
                case CS_TINYINT_TYPE:
                case CS_SMALLINT_TYPE:
                case CS_BIT_TYPE:
                    // TINYINT and BIT report the same 2 as SMALLINT, even though ToBdpType maps
                    // BIT to Boolean rather than Int16.
                    return 2;
                case CS_INT_TYPE:
                    return 4;
                case CS_REAL_TYPE:
                case CS_FLOAT_TYPE:
                case CS_MONEY_TYPE:
                case CS_MONEY4_TYPE:
                    // ToBdpType maps all four of these to Double, and 8 is the size of a double.
                    return 8;
                case CS_DATETIME_TYPE:
                case CS_DATETIME4_TYPE:
                case CS_DATE_TYPE:
                case CS_TIME_TYPE:
                    // sizeof(DateTime) needs the method's unsafe context because DateTime is not a
                    // built-in type; it gives the managed DateTime size, so all four date and time
                    // codes return the same number whatever their native layout.
                    return sizeof(DateTime);
                case CS_NUMERIC_TYPE:
                case CS_DECIMAL_TYPE:
                    return dataFmt.precision;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Both helpers only write to standard output, with an "Error:" or "Info:" prefix; they
        /// neither throw nor return a status.
        /// </summary>
        public static void ShowError(string msg)
        {
            Console.WriteLine("Error: {0}", msg);
        }

        public static void ShowInfo(string msg)
        {
            Console.WriteLine("Info: {0}", msg);
        }
    }
}
