/*
 * Declares the constants and native entry points of a C client library for managed callers. The
 * library comes in two shared libraries: libcs for common services such as contexts, conversion,
 * locales, dates and diagnostics, and libct for connections and commands. Work goes through three
 * opaque IntPtr handles. cs_ctx_alloc makes a context, ct_con_alloc takes that context and makes a
 * connection, and ct_cmd_alloc takes the connection and makes a command. Each handle must
 * therefore exist before the next one is made, and teardown runs the other way. The integer
 * constants are the action, type, property and option arguments for these externs, or the codes
 * their int results are compared with. Four helpers each pull one byte out of a packed int, and
 * two find and test a bit in a capability mask.
 */
namespace Ralvodor.Data.ASE.OCSLibrary
{
    using System;
    using System.Runtime.InteropServices;

    #pragma warning disable IDE1006

    /// <summary>
    /// Has only const and static members, so no instance is needed; the default constructor exists
    /// only because the class is not declared static. The IDE1006 suppression above stays on for
    /// the rest of the file, which lets the members keep the library's upper-case underscore
    /// spelling without naming-rule warnings.
    /// </summary>
    public class OCS {
        /// <summary>
        /// CS_SUCCEED is the only positive code in this return-code block; failure is 0 and every
        /// other outcome is negative. A check must therefore compare against CS_SUCCEED rather than
        /// test for nonzero. For example, CS_PENDING (-2) is nonzero yet means the call has not
        /// finished.
        /// </summary>
        public const int CS_SUCCEED = 1;
        public const int CS_FAIL = 0;
        public const int CS_MEM_ERROR = -1;
        public const int CS_PENDING = -2;
        public const int CS_QUIET = -3;
        public const int CS_BUSY = -4;
        public const int CS_INTERRUPT = -5;
        public const int CS_BLK_HAS_TEXT = -6;
        public const int CS_CONTINUE = -7;
        public const int CS_FATAL = -8;
        public const int CS_RET_HAFAILOVER = -9;
        /// <summary>
        /// The four base codes mark families spaced 100 apart: -100 conversion, -200 external, -300
        /// internal, -400 common. The conversion details below run from -101 to -117, and the
        /// external results run from -202 to -216, just under their bases. A code can therefore be
        /// placed by range; for example, CS_TRUNCATED (-113) lies between -100 and -200.
        /// </summary>
        public const int CS_CONV_ERR = -100;
        public const int CS_EXTERNAL_ERR = -200;
        public const int CS_INTERNAL_ERR = -300;
        public const int CS_COMN_ERR = -400;
        /// <summary>
        /// Within this run, CS_END_DATA and CS_END_RESULTS end normal loops over ct_fetch and
        /// ct_results and are not failures. A loop that treats every non-CS_SUCCEED return as an
        /// error would report the natural end of every result set.
        /// </summary>
        public const int CS_CANCELED = -202;
        public const int CS_ROW_FAIL = -203;
        public const int CS_END_DATA = -204;
        public const int CS_END_RESULTS = -205;
        public const int CS_END_ITEM = -206;
        public const int CS_NOMSG = -207;
        public const int CS_TIMED_OUT = -208;
        public const int CS_PASSTHRU_EOM = -210;
        public const int CS_PASSTHRU_MORE = -211;
        public const int CS_TRYING = -213;
        public const int CS_EBADPARAM = -214;
        public const int CS_EBADLEN = -215;
        public const int CS_ENOCNVRT = -216;
        public const int CS_EOVERFLOW = -101;
        public const int CS_EUNDERFLOW = -102;
        public const int CS_EPRECISION = -103;
        public const int CS_ESCALE = -104;
        public const int CS_ESYNTAX = -105;
        public const int CS_EFORMAT = -106;
        public const int CS_EDOMAIN = -107;
        public const int CS_EDIVZERO = -108;
        public const int CS_ERESOURCE = -109;
        public const int CS_ENULLNOIND = -110;
        public const int CS_ETRUNCNOIND = -111;
        public const int CS_ENOBIND = -112;
        public const int CS_TRUNCATED = -113;
        public const int CS_ESTYLE = -114;
        public const int CS_EBADXLT = -115;
        public const int CS_ENOXLT = -116;
        public const int CS_USEREP = -117;
        /// <summary>
        /// Severities are ordered from 0 to 7. A numeric test such as severity &gt;=
        /// CS_SV_COMM_FAIL (5) therefore selects communication, internal and fatal failures
        /// together. CS_SEVERITY below yields a byte from 0 to 255 that can be compared with these
        /// values.
        /// </summary>
        public const int CS_SV_INFORM = 0;
        public const int CS_SV_API_FAIL = 1;
        public const int CS_SV_RETRY_FAIL = 2;
        public const int CS_SV_RESOURCE_FAIL = 3;
        public const int CS_SV_CONFIG_FAIL = 4;
        public const int CS_SV_COMM_FAIL = 5;
        public const int CS_SV_INTERNAL_FAIL = 6;
        public const int CS_SV_FATAL = 7;
        /// <summary>
        /// Size limits for caller-supplied buffers behind the void* and string parameters, such as
        /// a name buffer of CS_MAX_NAME (132) or a password of CS_MAX_PASS (30). Pass a buffer's
        /// real length alongside it so the library never writes past it.
        /// </summary>
        public const int CS_MAX_LOCALE = 68;
        public const int CS_MAX_NAME = 132;
        public const int CS_MAX_PASS = 30;
        public const int CS_MAX_CHAR = 256;
        public const int CS_MAX_DS_STRING = 512;
        public const int CS_MAX_NUMLEN = 33;
        /// <summary>
        /// Booleans are ints here because the void* property buffers below hold a native int, not a
        /// C# bool. Store CS_TRUE or CS_FALSE in an int and pass its address with a length of
        /// sizeof(int).
        /// </summary>
        public const int CS_TRUE = 1;
        public const int CS_FALSE = 0;
        /// <summary>
        /// Negative sentinels that go where a length or count is expected, so they cannot collide
        /// with a real length. CS_NULLTERM (-9) in a length argument, such as buflen of ct_command
        /// or snamelen of ct_connect, tells the library to measure a null-terminated string.
        /// CS_UNUSED (-99999) fills arguments that a call ignores.
        /// </summary>
        public const int CS_NULLTERM = -9;
        public const int CS_WILDCARD = -99;
        public const int CS_NO_LIMIT = -9999;
        public const int CS_UNUSED = -99999;
        public const int CS_UNEXPIRED = -999999;
        public const int USER_UNICHAR_TYPE = 34;
        public const int USER_UNIVARCHAR_TYPE = 35;
        /// <summary>
        /// Datatype codes for the datatype, srctype and desttype arguments of cs_calc, cs_cmp,
        /// cs_will_convert and cs_set_convert. The built-in codes run without gaps from
        /// CS_CHAR_TYPE (0) to CS_TIME_TYPE (28). CS_ILLEGAL_TYPE (-1) lies outside that run, so a
        /// range check rejects it.
        /// </summary>
        public const int CS_ILLEGAL_TYPE = -1;
        public const int CS_CHAR_TYPE = 0;
        public const int CS_BINARY_TYPE = 1;
        public const int CS_LONGCHAR_TYPE = 2;
        public const int CS_LONGBINARY_TYPE = 3;
        public const int CS_TEXT_TYPE = 4;
        public const int CS_IMAGE_TYPE = 5;
        public const int CS_TINYINT_TYPE = 6;
        public const int CS_SMALLINT_TYPE = 7;
        public const int CS_INT_TYPE = 8;
        public const int CS_REAL_TYPE = 9;
        public const int CS_FLOAT_TYPE = 10;
        public const int CS_BIT_TYPE = 11;
        public const int CS_DATETIME_TYPE = 12;
        public const int CS_DATETIME4_TYPE = 13;
        public const int CS_MONEY_TYPE = 14;
        public const int CS_MONEY4_TYPE = 15;
        public const int CS_NUMERIC_TYPE = 16;
        public const int CS_DECIMAL_TYPE = 17;
        public const int CS_VARCHAR_TYPE = 18;
        public const int CS_VARBINARY_TYPE = 19;
        public const int CS_LONG_TYPE = 20;
        public const int CS_SENSITIVITY_TYPE = 21;
        public const int CS_BOUNDARY_TYPE = 22;
        public const int CS_VOID_TYPE = 23;
        public const int CS_USHORT_TYPE = 24;
        public const int CS_UNICHAR_TYPE = 25;
        public const int CS_BLOB_TYPE = 26;
        public const int CS_DATE_TYPE = 27;
        public const int CS_TIME_TYPE = 28;
        /// <summary>
        /// CS_MAX_SYBTYPE is the last valid code (28), and CS_MAXSYB_TYPE is one past it (29),
        /// which suits an array length: a table indexed by type codes 0 to 28 needs 29 entries.
        /// Using one name where the other is meant gives an off-by-one bound. User-defined types
        /// start at CS_USER_TYPE (100).
        /// </summary>
        public const int CS_MIN_SYBTYPE = 0;
        public const int CS_MAX_SYBTYPE = 28;
        public const int CS_MAXSYB_TYPE = 29;
        public const int CS_USER_TYPE = 100;
        /// <summary>
        /// Format bits are distinct powers of two, with 0 for none, so they combine with |. For
        /// example, CS_FMT_NULLTERM | CS_FMT_PADBLANK is 1 | 4 = 5, and each bit can be tested with
        /// &amp;.
        /// </summary>
        public const int CS_FMT_UNUSED = 0;
        public const int CS_FMT_NULLTERM = 1;
        public const int CS_FMT_PADNULL = 2;
        public const int CS_FMT_PADBLANK = 4;
        public const int CS_FMT_JUSTIFY_RT = 8;
        public const int CS_FMT_STRIPBLANKS = 16;
        public const int CS_FMT_SAFESTR = 32;
        /// <summary>
        /// Column status bits, each a single power of two from 1 to 32768. The exceptions are
        /// CS_RETURN_CANBENULL, which is the combination CS_RETURN | CS_CANBENULL = 1024 | 32 =
        /// 1056, and CS_SRC_VALUE, which is negative and not a flag. A status usually carries
        /// several bits, so test with &amp; rather than ==.
        /// </summary>
        public const int CS_HIDDEN = 1;
        public const int CS_KEY = 2;
        public const int CS_VERSION_KEY = 4;
        public const int CS_NODATA = 8;
        public const int CS_UPDATABLE = 16;
        public const int CS_CANBENULL = 32;
        public const int CS_DESCIN = 64;
        public const int CS_DESCOUT = 128;
        public const int CS_INPUTVALUE = 256;
        public const int CS_UPDATECOL = 512;
        public const int CS_RETURN = 1024;
        public const int CS_RETURN_CANBENULL = 1056;
        public const int CS_TIMESTAMP = 8192;
        public const int CS_NODEFAULT = 16384;
        public const int CS_IDENTITY = 32768;
        public const int CS_EXPRESSION = 2048;
        public const int CS_RENAMED = 4096;
        public const int CS_SRC_VALUE = -2562;
        /// <summary>
        /// Precision ranges from 1 to 77 and defaults to 18; scale ranges from 0 to 77 and defaults
        /// to 0. Values outside these bounds are not valid numeric or decimal shapes.
        /// </summary>
        public const int CS_MIN_PREC = 1;
        public const int CS_MAX_PREC = 77;
        public const int CS_DEF_PREC = 18;
        public const int CS_MIN_SCALE = 0;
        public const int CS_MAX_SCALE = 77;
        public const int CS_DEF_SCALE = 0;
        /// <summary>
        /// Date-conversion styles. Each four-digit-year style is its two-digit counterpart plus
        /// 100; for example, CS_DATES_MDY1 is 1 and CS_DATES_MDY1_YYYY is 101. The _ALT names fill
        /// the same +100 slots for styles 0, 8, 9 and 16. Styles 17 to 20 have no +100 form, so
        /// adding 100 to them yields no named code.
        /// </summary>
        public const int CS_DATES_SHORT = 0;
        public const int CS_DATES_MDY1 = 1;
        public const int CS_DATES_YMD1 = 2;
        public const int CS_DATES_DMY1 = 3;
        public const int CS_DATES_DMY2 = 4;
        public const int CS_DATES_DMY3 = 5;
        public const int CS_DATES_DMY4 = 6;
        public const int CS_DATES_MDY2 = 7;
        public const int CS_DATES_HMS = 8;
        public const int CS_DATES_LONG = 9;
        public const int CS_DATES_MDY3 = 10;
        public const int CS_DATES_YMD2 = 11;
        public const int CS_DATES_YMD3 = 12;
        public const int CS_DATES_YDM1 = 13;
        public const int CS_DATES_MYD1 = 14;
        public const int CS_DATES_DYM1 = 15;
        public const int CS_DATES_MDYHMS = 16;
        public const int CS_DATES_HMA = 17;
        public const int CS_DATES_HM = 18;
        public const int CS_DATES_HMSZA = 19;
        public const int CS_DATES_HMSZ = 20;
        public const int CS_DATES_SHORT_ALT = 100;
        public const int CS_DATES_MDY1_YYYY = 101;
        public const int CS_DATES_YMD1_YYYY = 102;
        public const int CS_DATES_DMY1_YYYY = 103;
        public const int CS_DATES_DMY2_YYYY = 104;
        public const int CS_DATES_DMY3_YYYY = 105;
        public const int CS_DATES_DMY4_YYYY = 106;
        public const int CS_DATES_MDY2_YYYY = 107;
        public const int CS_DATES_HMS_ALT = 108;
        public const int CS_DATES_LONG_ALT = 109;
        public const int CS_DATES_MDY3_YYYY = 110;
        public const int CS_DATES_YMD2_YYYY = 111;
        public const int CS_DATES_YMD3_YYYY = 112;
        public const int CS_DATES_YDM1_YYYY = 113;
        public const int CS_DATES_MYD1_YYYY = 114;
        public const int CS_DATES_DYM1_YYYY = 115;
        public const int CS_DATES_MDYHMS_ALT = 116;
        /// <summary>
        /// CS_SYB_SORTORDER and CS_SYB_COLLATE share the value 10. They are one category to the
        /// library, and they cannot both appear as case labels in one switch.
        /// </summary>
        public const int CS_LC_COLLATE = 1;
        public const int CS_LC_CTYPE = 2;
        public const int CS_LC_MESSAGE = 3;
        public const int CS_LC_MONETARY = 4;
        public const int CS_LC_NUMERIC = 5;
        public const int CS_LC_TIME = 6;
        public const int CS_LC_ALL = 7;
        public const int CS_SYB_LANG = 8;
        public const int CS_SYB_CHARSET = 9;
        public const int CS_SYB_SORTORDER = 10;
        public const int CS_SYB_COLLATE = 10;
        public const int CS_SYB_LANG_CHARSET = 11;
        public const int CS_SYB_TIME = 12;
        public const int CS_SYB_MONETARY = 13;
        public const int CS_SYB_NUMERIC = 14;
        /// <summary>
        /// Name kinds for the object-name structure passed to cs_objects; values that an
        /// application defines itself start at CS_MIN_USERDATA (100).
        /// </summary>
        public const int CS_CONNECTNAME = 1;
        public const int CS_CURSORNAME = 2;
        public const int CS_STATEMENTNAME = 3;
        public const int CS_CURRENT_CONNECTION = 4;
        public const int CS_MIN_USERDATA = 100;
        public const int CS_DS_CLASSOID = 1;
        public const int CS_DS_DIST_NAME = 2;
        public const int CS_DS_NUMATTR = 3;
        public const int CS_DS_ATTRIBUTE = 4;
        public const int CS_DS_ATTRVALS = 5;
        /// <summary>
        /// Dotted object-identifier strings that form a tree. The directory entry adds one arc to
        /// the base, object classes and attribute types add one more under it, and each entry below
        /// adds a final arc. A plain text prefix test does not follow the tree: ".4.2.1" is a text
        /// prefix of ".4.2.15", so compare whole arcs or append a dot before testing prefixes.
        /// </summary>
        public const string CS_OID_SYBASE = "1.3.6.1.4.1.897";
        public const string CS_OID_DIRECTORY = "1.3.6.1.4.1.897.4";
        public const string CS_OID_OBJCLASS = "1.3.6.1.4.1.897.4.1";
        public const string CS_OID_ATTRTYPE = "1.3.6.1.4.1.897.4.2";
        public const string CS_OID_ATTRSYNTAX = "1.3.6.1.4.1.897.4.3";
        public const string CS_OID_OBJSERVER = "1.3.6.1.4.1.897.4.1.1";
        public const string CS_OID_ATTRVERSION = "1.3.6.1.4.1.897.4.2.1";
        public const string CS_OID_ATTRSERVNAME = "1.3.6.1.4.1.897.4.2.2";
        public const string CS_OID_ATTRSERVICE = "1.3.6.1.4.1.897.4.2.3";
        public const string CS_OID_ATTRSTATUS = "1.3.6.1.4.1.897.4.2.4";
        public const string CS_OID_ATTRADDRESS = "1.3.6.1.4.1.897.4.2.5";
        public const string CS_OID_ATTRSECMECH = "1.3.6.1.4.1.897.4.2.6";
        public const string CS_OID_ATTRRETRYCOUNT = "1.3.6.1.4.1.897.4.2.7";
        public const string CS_OID_ATTRLOOPDELAY = "1.3.6.1.4.1.897.4.2.8";
        public const string CS_OID_ATTRJCPROTOCOL = "1.3.6.1.4.1.897.4.2.9";
        public const string CS_OID_ATTRJCPROPERTY = "1.3.6.1.4.1.897.4.2.10";
        public const string CS_OID_ATTRDATABASENAME = "1.3.6.1.4.1.897.4.2.11";
        public const string CS_OID_ATTRHAFAILOVER = "1.3.6.1.4.1.897.4.2.15";
        public const string CS_OID_ATTRRMNAME = "1.3.6.1.4.1.897.4.2.16";
        public const string CS_OID_ATTRRMTYPE = "1.3.6.1.4.1.897.4.2.17";
        public const string CS_OID_ATTRJDBCDSI = "1.3.6.1.4.1.897.4.2.18";
        public const string CS_OID_ATTRSERVERTYPE = "1.3.6.1.4.1.897.4.2.19";
        public const int CS_STATUS_ACTIVE = 1;
        public const int CS_STATUS_STOPPED = 2;
        public const int CS_STATUS_FAILED = 3;
        public const int CS_STATUS_UNKNOWN = 4;
        /// <summary>
        /// Two access sets reuse the same small integers: three coarse values (1 to 3) and six
        /// query/master values (1 to 6). A number alone does not show which set it came from; for
        /// example, 2 is both CS_ACCESS_ADMIN and CS_ACCESS_CLIENT_MASTER.
        /// </summary>
        public const int CS_ACCESS_CLIENT = 1;
        public const int CS_ACCESS_ADMIN = 2;
        public const int CS_ACCESS_MGMTAGENT = 3;
        public const int CS_ACCESS_CLIENT_QUERY = 1;
        public const int CS_ACCESS_CLIENT_MASTER = 2;
        public const int CS_ACCESS_ADMIN_QUERY = 3;
        public const int CS_ACCESS_ADMIN_MASTER = 4;
        public const int CS_ACCESS_MGMTAGENT_QUERY = 5;
        public const int CS_ACCESS_MGMTAGENT_MASTER = 6;
        public const int CS_ATTR_SYNTAX_NOOP = 0;
        public const int CS_ATTR_SYNTAX_STRING = 1;
        public const int CS_ATTR_SYNTAX_INTEGER = 2;
        public const int CS_ATTR_SYNTAX_BOOLEAN = 3;
        public const int CS_ATTR_SYNTAX_ENUMERATION = 4;
        public const int CS_ATTR_SYNTAX_TRANADDR = 5;
        public const int CS_ATTR_SYNTAX_OID = 6;
        /// <summary>
        /// Signal settings are all negative, which keeps them apart from real signal numbers, which
        /// are positive.
        /// </summary>
        public const int CS_SIGNAL_IGNORE = -1;
        public const int CS_SIGNAL_DEFAULT = -2;
        public const int CS_ASYNC_RESTORE = -3;
        public const int CS_SIGNAL_BLOCK = -4;
        public const int CS_SIGNAL_UNBLOCK = -5;
        public const int CS_OBJ_NAME = 400;
        /// <summary>
        /// Message text buffer size in bytes, for buffers handed to cs_diag or ct_diag.
        /// </summary>
        public const int CS_MAX_MSG = 1024;
        public const int CS_TS_SIZE = 8;
        public const int CS_TP_SIZE = 16;
        public const int CS_SQLSTATE_SIZE = 8;
        /// <summary>
        /// CS_VERSION_110 and CS_VERSION_120 are both 0x44C (1100), so they request the same thing.
        /// CS_CURRENT_VERSION equals CS_VERSION_125 (0x30D4, 12500). The version given to
        /// cs_ctx_alloc should be the same one given to ct_init for that context.
        /// </summary>
        public const int CS_VERSION_100 = 0x70;
        public const int CS_VERSION_110 = 0x44C;
        public const int CS_VERSION_125 = 0x30D4;
        public const int CS_VERSION_120 = 0x44C;
        public const int CS_CURRENT_VERSION = 0x30D4;
        /// <summary>
        /// Consecutive action codes from 33 to 41 for the action parameters of ct_con_props,
        /// ct_cmd_props, ct_config, cs_config, ct_callback, ct_capability, ct_options and similar
        /// calls. CS_GET reads into the buffer and reports the length through outlen. CS_SET writes
        /// from the buffer, and CS_CLEAR restores the default.
        /// </summary>
        public const int CS_GET = 33;
        public const int CS_SET = 34;
        public const int CS_CLEAR = 35;
        public const int CS_INIT = 36;
        public const int CS_STATUS = 37;
        public const int CS_MSGLIMIT = 38;
        public const int CS_SEND = 39;
        public const int CS_SUPPORTED = 40;
        public const int CS_CACHE = 41;
        /// <summary>
        /// Declared short, not int, to match the short* indicator parameters of ct_bind, ct_dyndesc
        /// and ct_setparam; ct_param's int indicator accepts them by implicit widening. After
        /// ct_fetch, an indicator of CS_NULLDATA (-1) marks a NULL column, whose bound buffer holds
        /// no value to read.
        /// </summary>
        public const short CS_GOODDATA = 0;
        public const short CS_NULLDATA = -1;
        /// <summary>
        /// Operations for ct_debug. CS_SET_FLAG and CS_CLEAR_FLAG take the CS_DBG_* bits below as
        /// the flag argument. The two file operations take filename and fnamelen instead.
        /// </summary>
        public const int CS_SET_FLAG = 1700;
        public const int CS_CLEAR_FLAG = 1701;
        public const int CS_SET_DBG_FILE = 1702;
        public const int CS_SET_PROTOCOL_FILE = 1703;
        /// <summary>
        /// Debug flags are single bits from 0x1 to 0x200, so several combine with |; for example,
        /// CS_DBG_ERROR | CS_DBG_NETWORK = 0x4 | 0x100 = 0x104.
        /// </summary>
        public const int CS_DBG_ALL = 1;
        public const int CS_DBG_ASYNC = 2;
        public const int CS_DBG_ERROR = 4;
        public const int CS_DBG_MEM = 8;
        public const int CS_DBG_PROTOCOL = 0x10;
        public const int CS_DBG_PROTOCOL_STATES = 0x20;
        public const int CS_DBG_API_STATES = 0x40;
        public const int CS_DBG_DIAG = 0x80;
        public const int CS_DBG_NETWORK = 0x100;
        public const int CS_DBG_API_LOGCALL = 0x200;
        /// <summary>
        /// Cancel types for ct_cancel, which takes both a connection and a command handle; pass
        /// IntPtr.Zero for whichever one the cancel type does not use.
        /// </summary>
        public const int CS_CANCEL_CURRENT = 6000;
        public const int CS_CANCEL_ALL = 6001;
        public const int CS_CANCEL_ATTN = 6002;
        public const int CS_CANCEL_ABORT_NOTIF = 6003;
        /// <summary>
        /// Consecutive cursor position codes from 3000 to 3005; the absolute and relative kinds
        /// need a row offset as well.
        /// </summary>
        public const int CS_FIRST = 3000;
        public const int CS_NEXT = 3001;
        public const int CS_PREV = 3002;
        public const int CS_LAST = 3003;
        public const int CS_ABSOLUTE = 3004;
        public const int CS_RELATIVE = 3005;
        /// <summary>
        /// Operators for the op argument of cs_calc, from 1 to 5.
        /// </summary>
        public const int CS_ADD = 1;
        public const int CS_SUB = 2;
        public const int CS_MULT = 3;
        public const int CS_DIV = 4;
        public const int CS_ZERO = 5;
        /// <summary>
        /// Items for the item argument of cs_dt_info, consecutive from 7340 to 7345.
        /// </summary>
        public const int CS_MONTH = 7340;
        public const int CS_SHORTMONTH = 7341;
        public const int CS_DAYNAME = 7342;
        public const int CS_DATEORDER = 7343;
        public const int CS_12HOUR = 7344;
        public const int CS_DT_CONVFMT = 7345;
        public const int CS_COMPARE = 7440;
        public const int CS_SORT = 7441;
        /// <summary>
        /// Callback kinds for the type argument of ct_callback. They run from 1 to 9 and then jump
        /// to 100 for CS_SIGNAL_CB, so a lookup table over them cannot be a small dense array.
        /// </summary>
        public const int CS_COMPLETION_CB = 1;
        public const int CS_SERVERMSG_CB = 2;
        public const int CS_CLIENTMSG_CB = 3;
        public const int CS_NOTIF_CB = 4;
        public const int CS_ENCRYPT_CB = 5;
        public const int CS_CHALLENGE_CB = 6;
        public const int CS_DS_LOOKUP_CB = 7;
        public const int CS_SECSESSION_CB = 8;
        public const int CS_SSLVALIDATE_CB = 9;
        public const int CS_SIGNAL_CB = 100;
        /// <summary>
        /// Option values for ct_exit and ct_close. Forcing skips the orderly shutdown those calls
        /// otherwise attempt, so they are for when a normal close has failed or must not wait.
        /// </summary>
        public const int CS_FORCE_EXIT = 300;
        public const int CS_FORCE_CLOSE = 301;
        /// <summary>
        /// Message types for the type argument of ct_diag and cs_diag, consecutive from 4700 to
        /// 4705.
        /// </summary>
        public const int CS_CLIENTMSG_TYPE = 4700;
        public const int CS_SERVERMSG_TYPE = 4701;
        public const int CS_ALLMSG_TYPE = 4702;
        public const int SQLCA_TYPE = 4703;
        public const int SQLCODE_TYPE = 4704;
        public const int SQLSTATE_TYPE = 4705;
        /// <summary>
        /// Items for ct_compute_info; asking for CS_COMP_OP yields one of the CS_OP_* operators
        /// that follow.
        /// </summary>
        public const int CS_COMP_OP = 5350;
        public const int CS_COMP_ID = 5351;
        public const int CS_COMP_COLID = 5352;
        public const int CS_COMP_BYLIST = 5353;
        public const int CS_BYLIST_LEN = 5354;
        public const int CS_OP_SUM = 5370;
        public const int CS_OP_AVG = 5371;
        public const int CS_OP_COUNT = 5372;
        public const int CS_OP_MIN = 5373;
        public const int CS_OP_MAX = 5374;
        public const int CS_ISBROWSE = 9000;
        public const int CS_TABNUM = 9001;
        public const int CS_TABNAME = 9002;
        /// <summary>
        /// Values written through the result_type pointer of ct_results, consecutive from 4040 to
        /// 4051. CS_CMD_DONE marks the end of one command's results. The outer loop ends only when
        /// ct_results itself returns CS_END_RESULTS (-205), which is a return code rather than one
        /// of these result types.
        /// </summary>
        public const int CS_ROW_RESULT = 4040;
        public const int CS_CURSOR_RESULT = 4041;
        public const int CS_PARAM_RESULT = 4042;
        public const int CS_STATUS_RESULT = 4043;
        public const int CS_MSG_RESULT = 4044;
        public const int CS_COMPUTE_RESULT = 4045;
        public const int CS_CMD_DONE = 4046;
        public const int CS_CMD_SUCCEED = 4047;
        public const int CS_CMD_FAIL = 4048;
        public const int CS_ROWFMT_RESULT = 4049;
        public const int CS_COMPUTEFMT_RESULT = 4050;
        public const int CS_DESCRIBE_RESULT = 4051;
        /// <summary>
        /// Operations for ct_res_info; each names what the library writes into buf. CS_TRANS_STATE
        /// yields one of the CS_TRAN_* values below.
        /// </summary>
        public const int CS_ROW_COUNT = 800;
        public const int CS_CMD_NUMBER = 801;
        public const int CS_NUM_COMPUTES = 802;
        public const int CS_NUMDATA = 803;
        public const int CS_ORDERBY_COLS = 804;
        public const int CS_NUMORDERCOLS = 805;
        public const int CS_MSGTYPE = 806;
        public const int CS_BROWSE_INFO = 807;
        public const int CS_TRANS_STATE = 808;
        public const int CS_TRAN_UNDEFINED = 0;
        public const int CS_TRAN_IN_PROGRESS = 1;
        public const int CS_TRAN_COMPLETED = 2;
        public const int CS_TRAN_FAIL = 3;
        public const int CS_TRAN_STMT_FAIL = 4;
        /// <summary>
        /// Row-count placeholder written when no count applies. Check a fetched count for -1 before
        /// adding it up, or a total would silently drop by one for each such result.
        /// </summary>
        public const int CS_NO_COUNT = -1;
        /// <summary>
        /// Command types for ct_command. For CS_LANG_CMD, buf is the statement text and buflen is
        /// its length or CS_NULLTERM.
        /// </summary>
        public const int CS_LANG_CMD = 148;
        public const int CS_RPC_CMD = 149;
        public const int CS_MSG_CMD = 150;
        public const int CS_SEND_DATA_CMD = 151;
        public const int CS_PACKAGE_CMD = 152;
        public const int CS_SEND_BULK_CMD = 153;
        /// <summary>
        /// Cursor command types for ct_cursor. The value 702 has no name here. CS_CURSOR_OPTION
        /// (725) equals CS_OBJ_CLASSOID below, so these codes are distinct only within the set a
        /// given call accepts.
        /// </summary>
        public const int CS_CURSOR_DECLARE = 700;
        public const int CS_CURSOR_OPEN = 701;
        public const int CS_CURSOR_ROWS = 703;
        public const int CS_CURSOR_UPDATE = 704;
        public const int CS_CURSOR_DELETE = 705;
        public const int CS_CURSOR_CLOSE = 706;
        public const int CS_CURSOR_DEALLOC = 707;
        public const int CS_CURSOR_OPTION = 725;
        public const int CS_CURSOR_FETCH = 708;
        public const int CS_CURSOR_INFO = 709;
        /// <summary>
        /// CS_ALLOC to CS_SETATTR are descriptor operations for ct_dyndesc, and CS_PREPARE to
        /// CS_DYN_CURSOR_DECLARE are types for ct_dynamic. Both sets share the 710 to 725 range, so
        /// keep each with its own call.
        /// </summary>
        public const int CS_ALLOC = 710;
        public const int CS_DEALLOC = 711;
        public const int CS_USE_DESC = 712;
        public const int CS_GETCNT = 713;
        public const int CS_SETCNT = 714;
        public const int CS_GETATTR = 715;
        public const int CS_SETATTR = 716;
        public const int CS_PREPARE = 717;
        public const int CS_EXECUTE = 718;
        public const int CS_EXEC_IMMEDIATE = 719;
        public const int CS_DESCRIBE_INPUT = 720;
        public const int CS_DESCRIBE_OUTPUT = 721;
        public const int CS_DYN_CURSOR_DECLARE = 722;
        /// <summary>
        /// Operations for ct_dynsqlda, numbered 729 to 733 with no gaps.
        /// </summary>
        public const int CS_SQLDA_SYBASE = 729;
        public const int CS_GET_IN = 730;
        public const int CS_GET_OUT = 731;
        public const int CS_SQLDA_BIND = 732;
        public const int CS_SQLDA_PARAM = 733;
        public const int CS_PROCNAME = 723;
        public const int CS_ACK = 724;
        public const int CS_OBJ_CLASSOID = 725;
        public const int CS_OBJ_DNAME = 726;
        public const int CS_OBJ_NUMATTR = 727;
        public const int CS_OBJ_ATRRIBUTE = 728;
        /// <summary>
        /// Recompile options for command sending, followed by the bulk and column-data markers
        /// numbered 190 to 193.
        /// </summary>
        public const int CS_RECOMPILE = 188;
        public const int CS_NO_RECOMPILE = 189;
        public const int CS_BULK_INIT = 190;
        public const int CS_BULK_CONT = 191;
        public const int CS_BULK_DATA = 192;
        public const int CS_COLUMN_DATA = 193;
        /// <summary>
        /// Single-bit option values from 1 to 0x40 that combine with |. CS_MORE and CS_END tell the
        /// library whether more command text will follow before sending.
        /// </summary>
        public const int CS_FOR_UPDATE = 1;
        public const int CS_READ_ONLY = 2;
        public const int CS_DYNAMIC = 4;
        public const int CS_RESTORE_OPEN = 8;
        public const int CS_MORE = 0x10;
        public const int CS_END = 0x20;
        public const int CS_IMPLICIT_CURSOR = 0x40;
        public const int CS_MSG_GETLABELS = 6;
        public const int CS_MSG_LABELS = 7;
        public const int CS_MSG_TABLENAME = 8;
        public const int CS_PARSE_TREE = 8710;
        /// <summary>
        /// Application-defined message ids lie from CS_USER_MSGID (0x8000 = 32768) to
        /// CS_USER_MAX_MSGID (65535), the upper half of the unsigned 16-bit range.
        /// </summary>
        public const int CS_USER_MSGID = 0x8000;
        public const int CS_USER_MAX_MSGID = 65535;
        /// <summary>
        /// Notification flags are bits 2, 4, 0x20 and 0x40, so the once/always choice and the
        /// wait/nowait choice combine with |.
        /// </summary>
        public const int CS_NOTIFY_ONCE = 2;
        public const int CS_NOTIFY_ALWAYS = 4;
        public const int CS_NOTIFY_WAIT = 0x20;
        public const int CS_NOTIFY_NOWAIT = 0x40;
        /// <summary>
        /// Property codes for ct_con_props, ct_config and cs_config, consecutive from 9100 up to
        /// 9203 and ending at CS_PROP_TLS_KEYREGEN (9205). 9204 has no name. CS_HAFAILOVER (9196)
        /// is listed after CS_BEHAVIOR (9197), so rely on the values, not the listing order. Text
        /// properties such as CS_USERNAME, CS_PASSWORD and CS_APPNAME go through the string
        /// overload of ct_con_props, with a length or CS_NULLTERM.
        /// </summary>
        public const int CS_USERNAME = 9100;
        public const int CS_PASSWORD = 9101;
        public const int CS_APPNAME = 9102;
        public const int CS_HOSTNAME = 9103;
        public const int CS_LOGIN_STATUS = 9104;
        public const int CS_TDS_VERSION = 9105;
        public const int CS_CHARSETCNV = 9106;
        public const int CS_PACKETSIZE = 9107;
        public const int CS_USERDATA = 9108;
        public const int CS_COMMBLOCK = 9109;
        public const int CS_NETIO = 9110;
        public const int CS_NOINTERRUPT = 9111;
        public const int CS_TEXTLIMIT = 9112;
        public const int CS_HIDDEN_KEYS = 9113;
        public const int CS_VERSION = 9114;
        public const int CS_IFILE = 9115;
        public const int CS_LOGIN_TIMEOUT = 9116;
        public const int CS_TIMEOUT = 9117;
        public const int CS_MAX_CONNECT = 9118;
        public const int CS_MESSAGE_CB = 9119;
        public const int CS_EXPOSE_FMTS = 9120;
        public const int CS_EXTRA_INF = 9121;
        public const int CS_TRANSACTION_NAME = 9122;
        public const int CS_ANSI_BINDS = 9123;
        public const int CS_BULK_LOGIN = 9124;
        public const int CS_LOC_PROP = 9125;
        public const int CS_CUR_STATUS = 9126;
        public const int CS_CUR_ID = 9127;
        public const int CS_CUR_NAME = 9128;
        public const int CS_CUR_ROWCOUNT = 9129;
        public const int CS_PARENT_HANDLE = 9130;
        public const int CS_EED_CMD = 9131;
        public const int CS_DIAG_TIMEOUT = 9132;
        public const int CS_DISABLE_POLL = 9133;
        public const int CS_NOTIF_CMD = 9134;
        public const int CS_SEC_ENCRYPTION = 9135;
        public const int CS_SEC_CHALLENGE = 9136;
        public const int CS_SEC_NEGOTIATE = 9137;
        public const int CS_MEM_POOL = 9138;
        public const int CS_USER_ALLOC = 9139;
        public const int CS_USER_FREE = 9140;
        public const int CS_ENDPOINT = 9141;
        public const int CS_NO_TRUNCATE = 9142;
        public const int CS_CON_STATUS = 9143;
        public const int CS_VER_STRING = 9144;
        public const int CS_ASYNC_NOTIFS = 9145;
        public const int CS_SERVERNAME = 9146;
        public const int CS_THREAD_RESOURCE = 9147;
        public const int CS_NOAPI_CHK = 9148;
        public const int CS_SEC_APPDEFINED = 9149;
        public const int CS_NOCHARSETCNV_REQD = 9150;
        public const int CS_STICKY_BINDS = 9151;
        public const int CS_HAVE_CMD = 9152;
        public const int CS_HAVE_BINDS = 9153;
        public const int CS_HAVE_CUROPEN = 9154;
        public const int CS_EXTERNAL_CONFIG = 9155;
        public const int CS_CONFIG_FILE = 9156;
        public const int CS_CONFIG_BY_SERVERNAME = 9157;
        public const int CS_DS_CHAIN = 9158;
        public const int CS_DS_EXPANDALIAS = 9159;
        public const int CS_DS_COPY = 9160;
        public const int CS_DS_LOCALSCOPE = 9161;
        public const int CS_DS_PREFERCHAIN = 9162;
        public const int CS_DS_SCOPE = 9163;
        public const int CS_DS_SIZELIMIT = 9164;
        public const int CS_DS_TIMELIMIT = 9165;
        public const int CS_DS_PRINCIPAL = 9166;
        public const int CS_DS_REFERRAL = 9167;
        public const int CS_DS_SEARCH = 9168;
        public const int CS_DS_DITBASE = 9169;
        public const int CS_DS_FAILOVER = 9170;
        public const int CS_NET_TRANADDR = 9171;
        public const int CS_DS_PROVIDER = 9172;
        public const int CS_RETRY_COUNT = 9173;
        public const int CS_LOOP_DELAY = 9174;
        public const int CS_SEC_NETWORKAUTH = 9175;
        public const int CS_SEC_DELEGATION = 9176;
        public const int CS_SEC_MUTUALAUTH = 9177;
        public const int CS_SEC_INTEGRITY = 9178;
        public const int CS_SEC_CONFIDENTIALITY = 9179;
        public const int CS_SEC_CREDTIMEOUT = 9180;
        public const int CS_SEC_SESSTIMEOUT = 9181;
        public const int CS_SEC_DETECTREPLAY = 9182;
        public const int CS_SEC_DETECTSEQ = 9183;
        public const int CS_SEC_DATAORIGIN = 9184;
        public const int CS_SEC_MECHANISM = 9185;
        public const int CS_SEC_CREDENTIALS = 9186;
        public const int CS_SEC_CHANBIND = 9187;
        public const int CS_SEC_SERVERPRINCIPAL = 9188;
        public const int CS_SEC_KEYTAB = 9189;
        public const int CS_ABORTCHK_INTERVAL = 9190;
        public const int CS_LOGIN_TYPE = 9191;
        public const int CS_CON_KEEPALIVE = 9192;
        public const int CS_CON_TCP_NODELAY = 9193;
        public const int CS_LOGIN_REMOTE_SERVER = 9194;
        public const int CS_LOGIN_REMOTE_PASSWD = 9195;
        public const int CS_BEHAVIOR = 9197;
        public const int CS_HAFAILOVER = 9196;
        public const int CS_DS_PASSWORD = 9198;
        public const int CS_BLKDATA = 9199;
        public const int CS_PROP_SSL_PROTOVERSION = 9200;
        public const int CS_PROP_SSL_CIPHER = 9201;
        public const int CS_PROP_SSL_LOCALID = 9202;
        public const int CS_PROP_SSL_CA = 9203;
        public const int CS_PROP_TLS_KEYREGEN = 9205;
        /// <summary>
        /// Directory scope and search-depth values, each set numbered from 1 to 3, and they overlap
        /// in value.
        /// </summary>
        public const int CS_SCOPE_COUNTRY = 1;
        public const int CS_SCOPE_DMD = 2;
        public const int CS_SCOPE_WORLD = 3;
        public const int CS_SEARCH_OBJECT = 1;
        public const int CS_SEARCH_ONE_LEVEL = 2;
        public const int CS_SEARCH_SUBTREE = 3;
        /// <summary>
        /// Values of the CS_NETIO property. With any mode other than CS_SYNC_IO, calls can return
        /// CS_PENDING and complete later, through ct_poll or the completion callback.
        /// </summary>
        public const int CS_SYNC_IO = 8111;
        public const int CS_ASYNC_IO = 8112;
        public const int CS_DEFER_IO = 8113;
        public const int CS_CONSTAT_CONNECTED = 1;
        public const int CS_CONSTAT_DEAD = 2;
        /// <summary>
        /// Cursor status is a bitmask, so several bits hold at once; for example, 2 | 8 = 10 is an
        /// open read-only cursor, and CS_CURSTAT_NONE (0) means no cursor.
        /// </summary>
        public const int CS_CURSTAT_NONE = 0;
        public const int CS_CURSTAT_DECLARED = 1;
        public const int CS_CURSTAT_OPEN = 2;
        public const int CS_CURSTAT_CLOSED = 4;
        public const int CS_CURSTAT_RDONLY = 8;
        public const int CS_CURSTAT_UPDATABLE = 0x10;
        public const int CS_CURSTAT_ROWCOUNT = 0x20;
        public const int CS_CURSTAT_DEALLOC = 0x40;
        /// <summary>
        /// Status bits for implicit cursors, again single bits from 1 to 0x40 combined with |.
        /// </summary>
        public const int CS_IMPCURSTAT_NONE = 0;
        public const int CS_IMPCURSTAT_DECLARED = 1;
        public const int CS_IMPCURSTAT_READROWS = 2;
        public const int CS_IMPCURSTAT_CLOSED = 4;
        public const int CS_IMPCURSTAT_SENDSUCCESS = 8;
        public const int CS_IMPCURSTAT_FINALREAD = 0x10;
        public const int CS_IMPCURSTAT_NOSEND = 0x20;
        public const int CS_IMPCURSTAT_NOSENDDONE = 0x40;
        /// <summary>
        /// Values for the CS_TDS_VERSION property, consecutive from 7360 to 7364, followed by the
        /// CS_BEHAVIOR values, consecutive from 7370 to 7373.
        /// </summary>
        public const int CS_TDS_40 = 7360;
        public const int CS_TDS_42 = 7361;
        public const int CS_TDS_46 = 7362;
        public const int CS_TDS_495 = 7363;
        public const int CS_TDS_50 = 7364;
        public const int CS_BEHAVIOR_100 = 7370;
        public const int CS_BEHAVIOR_110 = 7371;
        public const int CS_BEHAVIOR_120 = 7372;
        public const int CS_BEHAVIOR_125 = 7373;
        public const int CS_SSLVER_20 = 1;
        public const int CS_SSLVER_30 = 2;
        public const int CS_SSLVER_TLS1 = 3;
        /// <summary>
        /// Declared uint because 0x80000000 exceeds int.MaxValue. Combining it with an int, such as
        /// CS_SSLVER_30 | CS_SSLVER_20HAND, promotes both sides to long in C#. An int argument then
        /// needs an unchecked cast.
        /// </summary>
        public const uint CS_SSLVER_20HAND = 0x80000000;
        /// <summary>
        /// Certificate field ids, consecutive from 0 (no match) to 136.
        /// </summary>
        public const int CS_SSLFLD_noMatch = 0;
        public const int CS_SSLFLD_md2 = 1;
        public const int CS_SSLFLD_md4 = 2;
        public const int CS_SSLFLD_md5 = 3;
        public const int CS_SSLFLD_sha1 = 4;
        public const int CS_SSLFLD_rsaEncryption = 5;
        public const int CS_SSLFLD_md2WithRSA = 6;
        public const int CS_SSLFLD_md4WithRSA = 7;
        public const int CS_SSLFLD_md5WithRSA = 8;
        public const int CS_SSLFLD_sha1WithRSA = 9;
        public const int CS_SSLFLD_dhKeyAgreement = 10;
        public const int CS_SSLFLD_pbeWithMD2AndDES_CBC = 11;
        public const int CS_SSLFLD_pbeWithMD5AndDES_CBC = 12;
        public const int CS_SSLFLD_emailAddress = 13;
        public const int CS_SSLFLD_unstructuredName = 14;
        public const int CS_SSLFLD_contentType = 15;
        public const int CS_SSLFLD_messageDigest = 16;
        public const int CS_SSLFLD_signingTime = 17;
        public const int CS_SSLFLD_counterSignature = 18;
        public const int CS_SSLFLD_challengePassword = 19;
        public const int CS_SSLFLD_unstructuredAddress = 20;
        public const int CS_SSLFLD_extendedCertificateAttributes = 21;
        public const int CS_SSLFLD_commonName = 22;
        public const int CS_SSLFLD_surName = 23;
        public const int CS_SSLFLD_serialNumber = 24;
        public const int CS_SSLFLD_countryName = 25;
        public const int CS_SSLFLD_localityName = 26;
        public const int CS_SSLFLD_stateProvinceName = 27;
        public const int CS_SSLFLD_streetAddress = 28;
        public const int CS_SSLFLD_organizationName = 29;
        public const int CS_SSLFLD_organizationalUnitName = 30;
        public const int CS_SSLFLD_title = 31;
        public const int CS_SSLFLD_description = 32;
        public const int CS_SSLFLD_businessCategory = 33;
        public const int CS_SSLFLD_postalAddress = 34;
        public const int CS_SSLFLD_postalCode = 35;
        public const int CS_SSLFLD_postOfficeBox = 36;
        public const int CS_SSLFLD_physicalDeliveryOfficeName = 37;
        public const int CS_SSLFLD_telephoneNumber = 38;
        public const int CS_SSLFLD_telexNumber = 39;
        public const int CS_SSLFLD_telexTerminalIdentifier = 40;
        public const int CS_SSLFLD_facsimileTelephoneNumber = 41;
        public const int CS_SSLFLD_x_121Address = 42;
        public const int CS_SSLFLD_internationalISDNNumber = 43;
        public const int CS_SSLFLD_registeredAddress = 44;
        public const int CS_SSLFLD_destinationIndicator = 45;
        public const int CS_SSLFLD_preferredDeliveryMethod = 46;
        public const int CS_SSLFLD_presentationAddress = 47;
        public const int CS_SSLFLD_supportedApplicationContext = 48;
        public const int CS_SSLFLD_member = 49;
        public const int CS_SSLFLD_owner = 50;
        public const int CS_SSLFLD_roleOccupant = 51;
        public const int CS_SSLFLD_mysteryPKCS7_PKCS5 = 52;
        public const int CS_SSLFLD_netscapeCertType = 53;
        public const int CS_SSLFLD_netscapeBaseURL = 54;
        public const int CS_SSLFLD_netscapeRevocationURL = 55;
        public const int CS_SSLFLD_netscapeCARevocationURL = 56;
        public const int CS_SSLFLD_netscapeCertRenewalURL = 57;
        public const int CS_SSLFLD_netscapeCAPolicyURL = 58;
        public const int CS_SSLFLD_netscapeSSLServerName = 59;
        public const int CS_SSLFLD_netscapeComment = 60;
        public const int CS_SSLFLD_subjectDirectoryAttributes = 61;
        public const int CS_SSLFLD_subjectKeyIdentifier = 62;
        public const int CS_SSLFLD_keyUsage = 63;
        public const int CS_SSLFLD_privateKeyUsagePeriod = 64;
        public const int CS_SSLFLD_subjectAltName = 65;
        public const int CS_SSLFLD_issuerAltName = 66;
        public const int CS_SSLFLD_basicConstraints = 67;
        public const int CS_SSLFLD_crlNumber = 68;
        public const int CS_SSLFLD_crlReason = 69;
        public const int CS_SSLFLD_holdInstructionCode = 70;
        public const int CS_SSLFLD_invalidityDate = 71;
        public const int CS_SSLFLD_deltaCRLIndicator = 72;
        public const int CS_SSLFLD_issuingDistributionPoint = 73;
        public const int CS_SSLFLD_nameConstraints = 74;
        public const int CS_SSLFLD_certificatePolicies = 75;
        public const int CS_SSLFLD_policyMappings = 76;
        public const int CS_SSLFLD_policyConstraints = 77;
        public const int CS_SSLFLD_authorityKeyIdentifier = 78;
        public const int CS_SSLFLD_extendedKeyUsage = 79;
        public const int CS_SSLFLD_pkixSubjectInfoAccess = 80;
        public const int CS_SSLFLD_pkixAuthorityInfoAccess = 81;
        public const int CS_SSLFLD_pkixCPS = 82;
        public const int CS_SSLFLD_pkixUserNotice = 83;
        public const int CS_SSLFLD_pkixKPServerAuth = 84;
        public const int CS_SSLFLD_pkixKPClientAuth = 85;
        public const int CS_SSLFLD_pkixKPCodeSigning = 86;
        public const int CS_SSLFLD_pkixKPEmailProtection = 87;
        public const int CS_SSLFLD_pkixKPIPSECEndSystem = 88;
        public const int CS_SSLFLD_pkixKPIPSECTunnel = 89;
        public const int CS_SSLFLD_pkixKPIPSECUser = 90;
        public const int CS_SSLFLD_pkixKPTimeStamping = 91;
        public const int CS_SSLFLD_netscapeKPStepUp = 92;
        public const int CS_SSLFLD_microsoftKPServerGatedCrypto = 93;
        public const int CS_SSLFLD_sha1WithDSA = 94;
        public const int CS_SSLFLD_dsa = 95;
        public const int CS_SSLFLD_contentInfoData = 96;
        public const int CS_SSLFLD_contentInfoSignedData = 97;
        public const int CS_SSLFLD_contentInfoEnvelopedData = 98;
        public const int CS_SSLFLD_contentInfoSignedAndEnvelopedData = 99;
        public const int CS_SSLFLD_contentInfoDigestedData = 100;
        public const int CS_SSLFLD_contentInfoEncryptedData = 101;
        public const int CS_SSLFLD_keyBag = 102;
        public const int CS_SSLFLD_pkcs8ShroudedKeyBag = 103;
        public const int CS_SSLFLD_certBag = 104;
        public const int CS_SSLFLD_crlBag = 105;
        public const int CS_SSLFLD_secretBag = 106;
        public const int CS_SSLFLD_safeContentBag = 107;
        public const int CS_SSLFLD_pbeWithSHA1And128RC4 = 108;
        public const int CS_SSLFLD_pbeWithSHA1And40BitRC4 = 109;
        public const int CS_SSLFLD_pbeWithSHA1And3KeyTripleDESCBC = 110;
        public const int CS_SSLFLD_pbeWithSHA1And2KeyTripleDESCBC = 111;
        public const int CS_SSLFLD_pbeWithSHA1And128BitRC2CBC = 112;
        public const int CS_SSLFLD_pbeWithSHA1And40BitRC2CBC = 113;
        public const int CS_SSLFLD_desEDECBC3 = 114;
        public const int CS_SSLFLD_rc2CBC = 115;
        public const int CS_SSLFLD_x509Certificate = 116;
        public const int CS_SSLFLD_dhPublicNumber = 117;
        public const int CS_SSLFLD_ecdhPublicNumber = 118;
        public const int CS_SSLFLD_ecdhPrivateNumber = 119;
        public const int CS_SSLFLD_ecPublicKey = 120;
        public const int CS_SSLFLD_ecPrivateKey = 121;
        public const int CS_SSLFLD_ecdsaWithSHA1 = 122;
        public const int CS_SSLFLD_ecdsaec163a01 = 123;
        public const int CS_SSLFLD_ecdsaec163a02 = 124;
        public const int CS_SSLFLD_ecdsaec155b01 = 125;
        public const int CS_SSLFLD_ecdsaec163b01 = 126;
        public const int CS_SSLFLD_ecdsaec210b01 = 127;
        public const int CS_SSLFLD_ecnraec163a01 = 128;
        public const int CS_SSLFLD_ecnraec163a02 = 129;
        public const int CS_SSLFLD_ecnraec155b01 = 130;
        public const int CS_SSLFLD_ecnraec163b01 = 131;
        public const int CS_SSLFLD_ecnraec210b01 = 132;
        public const int CS_SSLFLD_curve113a01 = 133;
        public const int CS_SSLFLD_curve163a01 = 134;
        public const int CS_SSLFLD_curve163a02 = 135;
        public const int CS_SSLFLD_curve163b01 = 136;
        /// <summary>
        /// Certificate check results: 0 means valid, and each value from 1 to 7 names one reason
        /// for rejection, so any nonzero result is a rejection.
        /// </summary>
        public const int CS_SSL_VALID_CERT = 0;
        public const int CS_SSL_INVALID_BADCHAIN = 1;
        public const int CS_SSL_INVALID_EXPCERT = 2;
        public const int CS_SSL_INVALID_INCOMPLETE = 3;
        public const int CS_SSL_INVALID_UNKNOWN = 4;
        public const int CS_SSL_INVALID_UNTRUSTED = 5;
        public const int CS_SSL_INVALID_MISSINGNAME = 6;
        public const int CS_SSL_INVALID_MISMATCHNAME = 7;
        /// <summary>
        /// Option codes for ct_options, bounded by CS_MIN_OPTION (5001) and CS_MAX_OPTION (5038).
        /// The values 5011, 5012, 5019 and 5022 have no name, so a range check alone admits them.
        /// </summary>
        public const int CS_OPT_DATEFIRST = 5001;
        public const int CS_OPT_TEXTSIZE = 5002;
        public const int CS_OPT_STATS_TIME = 5003;
        public const int CS_OPT_STATS_IO = 5004;
        public const int CS_OPT_ROWCOUNT = 5005;
        public const int CS_OPT_NATLANG = 5006;
        public const int CS_OPT_DATEFORMAT = 5007;
        public const int CS_OPT_ISOLATION = 5008;
        public const int CS_OPT_AUTHON = 5009;
        public const int CS_OPT_CHARSET = 5010;
        public const int CS_OPT_SHOWPLAN = 5013;
        public const int CS_OPT_NOEXEC = 5014;
        public const int CS_OPT_ARITHIGNORE = 5015;
        public const int CS_OPT_TRUNCIGNORE = 5016;
        public const int CS_OPT_ARITHABORT = 5017;
        public const int CS_OPT_PARSEONLY = 5018;
        public const int CS_OPT_GETDATA = 5020;
        public const int CS_OPT_NOCOUNT = 5021;
        public const int CS_OPT_FORCEPLAN = 5023;
        public const int CS_OPT_FORMATONLY = 5024;
        public const int CS_OPT_CHAINXACTS = 5025;
        public const int CS_OPT_CURCLOSEONXACT = 5026;
        public const int CS_OPT_FIPSFLAG = 5027;
        public const int CS_OPT_RESTREES = 5028;
        public const int CS_OPT_IDENTITYON = 5029;
        public const int CS_OPT_CURREAD = 5030;
        public const int CS_OPT_CURWRITE = 5031;
        public const int CS_OPT_IDENTITYOFF = 5032;
        public const int CS_OPT_AUTHOFF = 5033;
        public const int CS_OPT_ANSINULL = 5034;
        public const int CS_OPT_QUOTED_IDENT = 5035;
        public const int CS_OPT_ANSIPERM = 5036;
        public const int CS_OPT_STR_RTRUNC = 5037;
        public const int CS_OPT_SORTMERGE = 5038;
        public const int CS_MIN_OPTION = 5001;
        public const int CS_MAX_OPTION = 5038;
        /// <summary>
        /// Day numbers for CS_OPT_DATEFIRST, from Monday (1) to Sunday (7).
        /// </summary>
        public const int CS_OPT_MONDAY = 1;
        public const int CS_OPT_TUESDAY = 2;
        public const int CS_OPT_WEDNESDAY = 3;
        public const int CS_OPT_THURSDAY = 4;
        public const int CS_OPT_FRIDAY = 5;
        public const int CS_OPT_SATURDAY = 6;
        public const int CS_OPT_SUNDAY = 7;
        /// <summary>
        /// Day/month/year orders for CS_OPT_DATEFORMAT, from 1 to 6.
        /// </summary>
        public const int CS_OPT_FMTMDY = 1;
        public const int CS_OPT_FMTDMY = 2;
        public const int CS_OPT_FMTYMD = 3;
        public const int CS_OPT_FMTYDM = 4;
        public const int CS_OPT_FMTMYD = 5;
        public const int CS_OPT_FMTDYM = 6;
        /// <summary>
        /// Isolation levels for CS_OPT_ISOLATION, from 0 to 3.
        /// </summary>
        public const int CS_OPT_LEVEL0 = 0;
        public const int CS_OPT_LEVEL1 = 1;
        public const int CS_OPT_LEVEL2 = 2;
        public const int CS_OPT_LEVEL3 = 3;
        /// <summary>
        /// Capabilities come in two numbered sets that reuse the same integers. For example, 13 is
        /// CS_DATA_BIT as a request capability but CS_DATA_NOMNY4 as a response capability. The
        /// category, CS_CAP_REQUEST or CS_CAP_RESPONSE, must therefore always travel with the
        /// value.
        /// </summary>
        public const int CS_CAP_REQUEST = 1;
        public const int CS_CAP_RESPONSE = 2;
        public const int CS_ALL_CAPS = 2700;
        public const int CS_REQ_LANG = 1;
        public const int CS_REQ_RPC = 2;
        public const int CS_REQ_NOTIF = 3;
        public const int CS_REQ_MSTMT = 4;
        public const int CS_REQ_BCP = 5;
        public const int CS_REQ_CURSOR = 6;
        public const int CS_REQ_DYN = 7;
        public const int CS_REQ_MSG = 8;
        public const int CS_REQ_PARAM = 9;
        public const int CS_DATA_INT1 = 10;
        public const int CS_DATA_INT2 = 11;
        public const int CS_DATA_INT4 = 12;
        public const int CS_DATA_BIT = 13;
        public const int CS_DATA_CHAR = 14;
        public const int CS_DATA_VCHAR = 15;
        public const int CS_DATA_BIN = 16;
        public const int CS_DATA_VBIN = 17;
        public const int CS_DATA_MNY8 = 18;
        public const int CS_DATA_MNY4 = 19;
        public const int CS_DATA_DATE8 = 20;
        public const int CS_DATA_DATE4 = 21;
        public const int CS_DATA_FLT4 = 22;
        public const int CS_DATA_FLT8 = 23;
        public const int CS_DATA_NUM = 24;
        public const int CS_DATA_TEXT = 25;
        public const int CS_DATA_IMAGE = 26;
        public const int CS_DATA_DEC = 27;
        public const int CS_DATA_LCHAR = 28;
        public const int CS_DATA_LBIN = 29;
        public const int CS_DATA_INTN = 30;
        public const int CS_DATA_DATETIMEN = 31;
        public const int CS_DATA_MONEYN = 32;
        public const int CS_CSR_PREV = 33;
        public const int CS_CSR_FIRST = 34;
        public const int CS_CSR_LAST = 35;
        public const int CS_CSR_ABS = 36;
        public const int CS_CSR_REL = 37;
        public const int CS_CSR_MULTI = 38;
        public const int CS_CON_OOB = 39;
        public const int CS_CON_INBAND = 40;
        public const int CS_CON_LOGICAL = 41;
        public const int CS_PROTO_TEXT = 42;
        public const int CS_PROTO_BULK = 43;
        public const int CS_REQ_URGNOTIF = 44;
        public const int CS_DATA_SENSITIVITY = 45;
        public const int CS_DATA_BOUNDARY = 46;
        public const int CS_PROTO_DYNAMIC = 47;
        public const int CS_PROTO_DYNPROC = 48;
        public const int CS_DATA_FLTN = 49;
        public const int CS_DATA_BITN = 50;
        public const int CS_OPTION_GET = 51;
        public const int CS_DATA_INT8 = 52;
        public const int CS_DATA_VOID = 53;
        public const int CS_DOL_BULK = 54;
        public const int CS_OBJECT_JAVA1 = 55;
        public const int CS_OBJECT_CHAR = 56;
        public const int CS_DATA_COLUMNSTATUS = 57;
        public const int CS_OBJECT_BINARY = 58;
        public const int CS_REQ_RESERVED1 = 59;
        public const int CS_WIDETABLES = 60;
        public const int CS_REQ_RESERVED2 = 61;
        public const int CS_DATA_UINT2 = 62;
        public const int CS_DATA_UINT4 = 63;
        public const int CS_DATA_UINT8 = 64;
        public const int CS_DATA_UINTN = 65;
        public const int CS_CUR_IMPLICIT = 66;
        public const int CS_DATA_UCHAR = 67;
        /// <summary>
        /// The request capabilities run without gaps from 1 to 67.
        /// </summary>
        public const int CS_MIN_REQ_CAP = 1;
        public const int CS_MAX_REQ_CAP = 67;
        public const int CS_RES_NOMSG = 1;
        public const int CS_RES_NOEED = 2;
        public const int CS_RES_NOPARAM = 3;
        public const int CS_DATA_NOINT1 = 4;
        public const int CS_DATA_NOINT2 = 5;
        public const int CS_DATA_NOINT4 = 6;
        public const int CS_DATA_NOBIT = 7;
        public const int CS_DATA_NOCHAR = 8;
        public const int CS_DATA_NOVCHAR = 9;
        public const int CS_DATA_NOBIN = 10;
        public const int CS_DATA_NOVBIN = 11;
        public const int CS_DATA_NOMNY8 = 12;
        public const int CS_DATA_NOMNY4 = 13;
        public const int CS_DATA_NODATE8 = 14;
        public const int CS_DATA_NODATE4 = 15;
        public const int CS_DATA_NOFLT4 = 16;
        public const int CS_DATA_NOFLT8 = 17;
        public const int CS_DATA_NONUM = 18;
        public const int CS_DATA_NOTEXT = 19;
        public const int CS_DATA_NOIMAGE = 20;
        public const int CS_DATA_NODEC = 21;
        public const int CS_DATA_NOLCHAR = 22;
        public const int CS_DATA_NOLBIN = 23;
        public const int CS_DATA_NOINTN = 24;
        public const int CS_DATA_NODATETIMEN = 25;
        public const int CS_DATA_NOMONEYN = 26;
        public const int CS_CON_NOOOB = 27;
        public const int CS_CON_NOINBAND = 28;
        public const int CS_PROTO_NOTEXT = 29;
        public const int CS_PROTO_NOBULK = 30;
        public const int CS_DATA_NOSENSITIVITY = 31;
        public const int CS_DATA_NOBOUNDARY = 32;
        public const int CS_RES_NOTDSDEBUG = 33;
        public const int CS_RES_NOSTRIPBLANKS = 34;
        public const int CS_DATA_NOINT8 = 35;
        public const int CS_OBJECT_NOJAVA1 = 36;
        public const int CS_OBJECT_NOCHAR = 37;
        public const int CS_DATA_NOZEROLEN = 38;
        public const int CS_OBJECT_NOBINARY = 39;
        public const int CS_RES_RESERVED = 40;
        public const int CS_DATA_NOUINT2 = 41;
        public const int CS_DATA_NOUINT4 = 42;
        public const int CS_DATA_NOUINT8 = 43;
        public const int CS_DATA_NOUINTN = 44;
        public const int CS_NOWIDETABLES = 45;
        public const int CS_DATA_NOUCHAR = 46;
        /// <summary>
        /// The response capabilities run without gaps from 1 to 46.
        /// </summary>
        public const int CS_MIN_RES_CAP = 1;
        public const int CS_MAX_RES_CAP = 46;
        /// <summary>
        /// CS_MAX_CAPVALUE (67) is the larger of the two maxima. CS_CAP_ARRAYLEN (16) bytes hold
        /// 128 bits, enough for every capability value, which the index arithmetic in CS_CAP_IDX
        /// relies on.
        /// </summary>
        public const int CS_MIN_CAPVALUE = 1;
        public const int CS_MAX_CAPVALUE = 67;
        public const int CS_CAP_ARRAYLEN = 16;
        /// <summary>
        /// Also serves below as the 0xFF mask in CS_LAYER and its siblings, since 255 is eight
        /// one-bits. Changing this value would change what those helpers extract.
        /// </summary>
        public const int CS_MAX_OIDLEN = 255;
        /// <summary>
        /// CS_IODATA selects the I/O descriptor for ct_data_info. The single bits that follow (1, 2
        /// and 4) mark chunk position and whether extended error data is present.
        /// </summary>
        public const int CS_IODATA = 1600;
        public const int CS_HASEED = 1;
        public const int CS_FIRST_CHUNK = 2;
        public const int CS_LAST_CHUNK = 4;
        /// <summary>
        /// Routine identifiers, consecutive from CT_BIND (0) to CT_DYNSQLDA (49), with
        /// CT_NOTIFICATION and CT_USER_FUNC far above that run. ct_wakeup takes one of these as
        /// func_id.
        /// </summary>
        public const int CT_BIND = 0;
        public const int CT_BR_COLUMN = 1;
        public const int CT_BR_TABLE = 2;
        public const int CT_CALLBACK = 3;
        public const int CT_CANCEL = 4;
        public const int CT_CAPABILITY = 5;
        public const int CT_CLOSE = 6;
        public const int CT_CMD_ALLOC = 7;
        public const int CT_CMD_DROP = 8;
        public const int CT_CMD_PROPS = 9;
        public const int CT_COMMAND = 10;
        public const int CT_COMPUTE_INFO = 11;
        public const int CT_CON_ALLOC = 12;
        public const int CT_CON_DROP = 13;
        public const int CT_CON_PROPS = 14;
        public const int CT_CON_XFER = 15;
        public const int CT_CONFIG = 16;
        public const int CT_CONNECT = 17;
        public const int CT_CURSOR = 18;
        public const int CT_DATA_INFO = 19;
        public const int CT_DEBUG = 20;
        public const int CT_DESCRIBE = 21;
        public const int CT_DIAG = 22;
        public const int CT_DYNAMIC = 23;
        public const int CT_DYNDESC = 24;
        public const int CT_EXIT = 25;
        public const int CT_FETCH = 26;
        public const int CT_GET_DATA = 27;
        public const int CT_GETFORMAT = 28;
        public const int CT_GETLOGINFO = 29;
        public const int CT_INIT = 30;
        public const int CT_KEYDATA = 31;
        public const int CT_OPTIONS = 32;
        public const int CT_PARAM = 33;
        public const int CT_POLL = 34;
        public const int CT_RECVPASSTHRU = 35;
        public const int CT_REMOTE_PWD = 36;
        public const int CT_RES_INFO = 37;
        public const int CT_RESULTS = 38;
        public const int CT_SEND = 39;
        public const int CT_SEND_DATA = 40;
        public const int CT_SENDPASSTHRU = 41;
        public const int CT_SETLOGINFO = 42;
        public const int CT_WAKEUP = 43;
        public const int CT_LABELS = 44;
        public const int CT_DS_LOOKUP = 45;
        public const int CT_DS_DROP = 46;
        public const int CT_DS_OBJINFO = 47;
        public const int CT_SETPARAM = 48;
        public const int CT_DYNSQLDA = 49;
        public const int CT_NOTIFICATION = 1000;
        public const int CT_USER_FUNC = 10000;

        /// <summary>
        /// No EntryPoint is given, so every extern binds to the native symbol with its own method
        /// name. Renaming a method makes its first call throw EntryPointNotFoundException. The
        /// library name has no extension, and the runtime tries platform-specific file names. For
        /// cs_calc, var1, var2 and dest point at values of the given datatype, and the result goes
        /// to dest.
        /// </summary>
        [DllImport(@"libcs")]
        public static extern unsafe int cs_calc(IntPtr context, int op, int datatype, void* var1, void* var2, void* dest);

        /// <summary>
        /// Writes a negative, zero or positive int through result for less, equal or greater. Pin
        /// both operands with fixed for the duration of the call.
        /// </summary>
        [DllImport(@"libcs")]
        public static extern unsafe int cs_cmp(IntPtr context, int datatype, void* var1, void* var2, int* result);

        /// <summary>
        /// Both formats go by ref, which passes the struct's address, so the managed layout of
        /// CS_DATAFMT must match the native one field by field. outlen receives the number of bytes
        /// written into destdata.
        /// </summary>
        [DllImport(@"libcs")]
        public static extern unsafe int cs_convert(IntPtr context, ref CS_DATAFMT srcfmt, void* srcdata, ref CS_DATAFMT destfmt, void* destdata, int* outlen);

        /// <summary>
        /// Writes CS_TRUE or CS_FALSE through result, telling whether cs_convert supports that pair
        /// of datatypes, without converting anything.
        /// </summary>
        [DllImport(@"libcs")]
        public static extern unsafe int cs_will_convert(IntPtr context, int srctype, int desttype, int* result);

        /// <summary>
        /// The delegate is marshalled to a native function pointer. That pointer stays valid only
        /// while the delegate object is reachable, so keep a reference to it for as long as the
        /// library may call it.
        /// </summary>
        [DllImport(@"libcs")]
        public static extern int cs_set_convert(IntPtr context, int action, int srctype, int desttype, CS_CONV_FUNC buffer);

        [DllImport(@"libcs")]
        public static extern unsafe int cs_setnull(IntPtr context, ref CS_DATAFMT datafmt, void* buf, int buflen);

        /// <summary>
        /// With CS_GET, buflen is the buffer's capacity and outlen receives the length actually
        /// needed. With CS_SET, buflen is the data length or CS_NULLTERM for a string.
        /// </summary>
        [DllImport(@"libcs")]
        public static extern unsafe int cs_config(IntPtr context, int action, int property, void* buf, int buflen, int* outlen);

        /// <summary>
        /// First call of the handle chain. It writes the new context through outptr, and that
        /// context then goes to ct_init with the same version before ct_con_alloc. Release it by
        /// calling ct_exit and then cs_ctx_drop.
        /// </summary>
        [DllImport(@"libcs")]
        public static extern int cs_ctx_alloc(int version, out IntPtr outptr);

        /// <summary>
        /// Drops the context after ct_exit; connections made from it should be closed and dropped
        /// first.
        /// </summary>
        [DllImport(@"libcs")]
        public static extern int cs_ctx_drop(IntPtr context);

        [DllImport(@"libcs")]
        public static extern unsafe int cs_ctx_global(int version, out void* outptr);

        [DllImport(@"libcs")]
        public static extern int cs_objects(IntPtr context, int action, ref CS_OBJNAME objname, ref CS_OBJDATA objdata);

        /// <summary>
        /// The operation selects among CS_INIT, CS_MSGLIMIT, CS_STATUS, CS_GET and CS_CLEAR. For
        /// CS_GET, idx picks which stored message is copied into buffer.
        /// </summary>
        [DllImport(@"libcs")]
        public static extern unsafe int cs_diag(IntPtr context, int operation, int type, int idx, void* buffer);

        /// <summary>
        /// Splits a datetime value of the given datatype into the fields of daterec. dateval must
        /// point at a value of exactly that type, which is CS_DATETIME_TYPE or CS_DATETIME4_TYPE.
        /// </summary>
        [DllImport(@"libcs")]
        public static extern unsafe int cs_dt_crack(IntPtr context, int datetype, void* dateval, ref CS_DATEREC daterec);

        [DllImport(@"libcs")]
        public static extern unsafe int cs_dt_info(IntPtr context, int action, void* locale, int type, int item, void* buffer, int buflen, int* outlen);

        /// <summary>
        /// The locale pointer comes from cs_loc_alloc. type is one of the CS_LC_* or CS_SYB_*
        /// categories, and buflen may be CS_NULLTERM for the string.
        /// </summary>
        [DllImport(@"libcs")]
        public static extern unsafe int cs_locale(IntPtr context, int action, void* locale, int type, string buffer, int buflen, int* outlen);

        /// <summary>
        /// Writes a new locale pointer through loc_pointer. Pair each allocation with cs_loc_drop
        /// on the same context.
        /// </summary>
        [DllImport(@"libcs")]
        public static extern unsafe int cs_loc_alloc(IntPtr context, out void* loc_pointer);

        [DllImport(@"libcs")]
        public static extern unsafe int cs_loc_drop(IntPtr context, void* locale);

        /// <summary>
        /// The StringBuilder is marshalled as a writable native buffer. Give it a capacity of at
        /// least buflen so the library has room for its output; outlen receives the length written.
        /// </summary>
        [DllImport(@"libcs")]
        public static extern unsafe int cs_strbuild(IntPtr context, System.Text.StringBuilder buf, int buflen, int* outlen, string text, int textlen, ref object optional);

        /// <summary>
        /// type is CS_COMPARE or CS_SORT. The comparison outcome is written through result as
        /// negative, zero or positive.
        /// </summary>
        [DllImport(@"libcs")]
        public static extern unsafe int cs_strcmp(IntPtr context, void* locale, int type, string str1, int len1, string str2, int len2, int* result);

        [DllImport(@"libcs")]
        public static extern unsafe int cs_time(IntPtr context, void* locale, void* buf, int buflen, int* outlen, ref CS_DATEREC drec);

        /// <summary>
        /// The conversion delegate has the same lifetime rule as in cs_set_convert, and
        /// maxmultiplier receives a growth factor for sizing destination buffers.
        /// </summary>
        [DllImport(@"libcs")]
        public static extern unsafe int cs_manage_convert(IntPtr context, int action, int srctype, string srcname, int srcnamelen, int desttype, string destname, int destnamelen, int* maxmultiplier, CS_CONV_FUNC func);

        /// <summary>
        /// Writes through multiplier how many times larger a string can become when moving from
        /// srcloc's character set to destloc's.
        /// </summary>
        [DllImport(@"libcs")]
        public static extern unsafe int cs_conv_mult(IntPtr context, void* srcloc, void* destloc, int* multiplier);

        /// <summary>
        /// ct_debug's operation is one of the CS_SET_FLAG group. filename and fnamelen matter only
        /// for the two file operations.
        /// </summary>
        [DllImport(@"libct")]
        public static extern int ct_debug(IntPtr context, IntPtr connection, int operation, int flag, string filename, int fnamelen);

        /// <summary>
        /// The library keeps buf, outputlen and indicator and writes into them on each later
        /// ct_fetch, not during this call. Memory bound here must stay pinned or natively allocated
        /// until fetching ends, and a fixed block that closes before the fetch loop leaves the
        /// library writing into memory the collector may move.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_bind(IntPtr cmd, int item, ref CS_DATAFMT datafmt, void* buf, int* outputlen, short* indicator);

        /// <summary>
        /// Fills browsedesc with browse information for column colnum of the current result.
        /// </summary>
        [DllImport(@"libct")]
        public static extern int ct_br_column(IntPtr cmd, int colnum, ref CS_BROWSEDESC browsedesc);

        /// <summary>
        /// Writes table information selected by type, one of the browse items, into buf, with
        /// outlen receiving its length.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_br_table(IntPtr cmd, int tabnum, int type, void* buf, int buflen, int* outlen);

        /// <summary>
        /// Both ct_callback overloads bind to the same native symbol and differ only in the
        /// delegate type marshalled. As with any delegate passed to native code, the caller must
        /// keep it alive while the callback stays installed, or the library would call through a
        /// freed pointer.
        /// </summary>
        [DllImport(@"libct")]
        public static extern int ct_callback(IntPtr context, IntPtr connection, int action, int type, CLIENTMSG_CALLBACK callback);

        [DllImport(@"libct")]
        public static extern int ct_callback(IntPtr context, IntPtr connection, int action, int type, SERVERMSG_CALLBACK callback);

        /// <summary>
        /// type is one of the CS_CANCEL_* values. Pass IntPtr.Zero for the handle that the chosen
        /// type does not use.
        /// </summary>
        [DllImport(@"libct")]
        public static extern int ct_cancel(IntPtr connection, IntPtr cmd, int type);

        /// <summary>
        /// type selects CS_CAP_REQUEST or CS_CAP_RESPONSE, and capability is a value from that set.
        /// val reads or writes one capability setting, or a whole CS_CAP_TYPE mask when CS_ALL_CAPS
        /// is used.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_capability(IntPtr connection, int action, int type, int capability, void* val);

        [DllImport(@"libct")]
        public static extern unsafe int ct_compute_info(IntPtr cmd, int type, int colnum, void* buf, int buflen, int* outlen);

        /// <summary>
        /// Closes the connection's server session; afterward ct_con_drop can release the handle.
        /// option is CS_UNUSED or CS_FORCE_CLOSE.
        /// </summary>
        [DllImport(@"libct")]
        public static extern int ct_close(IntPtr connection, int option);

        /// <summary>
        /// Writes a command handle through cmdptr. The connection must stay alive until ct_cmd_drop
        /// releases this handle.
        /// </summary>
        [DllImport(@"libct")]
        public static extern int ct_cmd_alloc(IntPtr connection, out IntPtr cmdptr);

        [DllImport(@"libct")]
        public static extern int ct_cmd_drop(IntPtr cmd);

        [DllImport(@"libct")]
        public static extern unsafe int ct_cmd_props(IntPtr cmd, int action, int property, void* buf, int buflen, int* outlen);

        /// <summary>
        /// Initiates a command without sending it; ct_send is needed afterward. Text can be built
        /// in pieces by passing CS_MORE as the option until the last piece, which uses CS_END.
        /// </summary>
        [DllImport(@"libct")]
        public static extern int ct_command(IntPtr cmd, int type, string buf, int buflen, int option);

        /// <summary>
        /// Writes a connection handle for an initialised context through connection. Properties are
        /// set with ct_con_props before ct_connect.
        /// </summary>
        [DllImport(@"libct")]
        public static extern int ct_con_alloc(IntPtr context, out IntPtr connection);

        [DllImport(@"libct")]
        public static extern int ct_con_drop(IntPtr connection);

        /// <summary>
        /// The void* overload suits int and binary properties, for example a CS_TRUE int with
        /// buflen sizeof(int). The string overload below suits text.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_con_props(IntPtr connection, int action, int property, void* buf, int buflen, int* outlen);

        /// <summary>
        /// Overload for text properties. The marshaller converts the string to a native character
        /// string for the call, and buflen is its length or CS_NULLTERM.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_con_props(IntPtr connection, int action, int property, string buf, int buflen, int* outlen);

        /// <summary>
        /// Opens the session for a connection already configured with ct_con_props. snamelen is the
        /// name's length or CS_NULLTERM.
        /// </summary>
        [DllImport(@"libct")]
        public static extern int ct_connect(IntPtr connection, string server_name, int snamelen);

        /// <summary>
        /// Context-wide version of the property calls, with the same CS_GET/CS_SET conventions for
        /// buf, buflen and outlen.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_config(IntPtr context, int action, int property, void* buf, int buflen, int* outlen);

        /// <summary>
        /// type is one of the CS_CURSOR_* commands. name and text carry their lengths or
        /// CS_NULLTERM, and option takes the single-bit cursor options.
        /// </summary>
        [DllImport(@"libct")]
        public static extern int ct_cursor(IntPtr cmd, int type, string name, int namelen, string text, int tlen, int option);

        /// <summary>
        /// operation is one of CS_ALLOC to CS_SETATTR. datafmt, buffer, copied and indicator carry
        /// one item's format and value for operations that move data.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_dyndesc(IntPtr cmd, string descriptor, int desclen, int operation, int idx, ref CS_DATAFMT datafmt, void* buffer, int buflen, int* copied, short* indicator);

        /// <summary>
        /// Fills datafmt with the format of result column item; item numbers start at 1.
        /// </summary>
        [DllImport(@"libct")]
        public static extern int ct_describe(IntPtr cmd, int item, ref CS_DATAFMT datafmt);

        [DllImport(@"libct")]
        public static extern unsafe int ct_diag(IntPtr connection, int operation, int type, int idx, void* buffer);

        [DllImport(@"libct")]
        public static extern int ct_dynamic(IntPtr cmd, int type, string id, int idlen, string buf, int buflen);

        [DllImport(@"libct")]
        public static extern int ct_dynsqlda(IntPtr cmd, int type, ref SQLDA dap, int operation);

        /// <summary>
        /// Shuts the library down for a context before cs_ctx_drop; option is CS_UNUSED or
        /// CS_FORCE_EXIT.
        /// </summary>
        [DllImport(@"libct")]
        public static extern int ct_exit(IntPtr context, int option);

        /// <summary>
        /// Moves the next rows into the buffers bound with ct_bind and writes the row count through
        /// count. Fetch repeatedly until it returns CS_END_DATA.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_fetch(IntPtr cmd, int type, int offset, int option, int* count);

        /// <summary>
        /// Writes the user format string of column colnum into buf.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_getformat(IntPtr cmd, int colnum, void* buf, int buflen, int* outlen);

        [DllImport(@"libct")]
        public static extern unsafe int ct_keydata(IntPtr cmd, int action, int colnum, void* buffer, int buflen, int* outlen);

        /// <summary>
        /// Must follow cs_ctx_alloc, using the same version, before any connection is allocated on
        /// the context.
        /// </summary>
        [DllImport(@"libct")]
        public static extern int ct_init(IntPtr context, int version);

        /// <summary>
        /// action is CS_GET, CS_SET or CS_CLEAR, and option is one of the CS_OPT_* codes. param
        /// holds the value, such as an isolation level or weekday number, with paramlen giving its
        /// length.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_options(IntPtr connection, int action, int option, void* param, int paramlen, int* outlen);

        /// <summary>
        /// Passes datalen and indicator by value, in contrast to ct_setparam below, which takes
        /// them through pointers.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_param(IntPtr cmd, ref CS_DATAFMT datafmt, void* data, int datalen, int indicator);

        /// <summary>
        /// ct_getloginfo and ct_setloginfo copy login information between connections through an
        /// opaque pointer.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_getloginfo(IntPtr connection, out void* logptr);

        [DllImport(@"libct")]
        public static extern unsafe int ct_setloginfo(IntPtr connection, void* loginfo);

        [DllImport(@"libct")]
        public static extern unsafe int ct_recvpassthru(IntPtr cmd, out void* recvptr);

        [DllImport(@"libct")]
        public static extern unsafe int ct_sendpassthru(IntPtr cmd, void* send_bufp);

        /// <summary>
        /// Reports a finished asynchronous operation through compconn, compcmd, compid and
        /// compstatus. A milliseconds value of CS_NO_LIMIT waits without limit.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_poll(IntPtr context, IntPtr connection, int milliseconds, out void* compconn, out void* compcmd, int* compid, int* compstatus);

        [DllImport(@"libct")]
        public static extern int ct_remote_pwd(IntPtr connection, int action, string server_name, int snamelen, string password, int pwdlen);

        /// <summary>
        /// Called in a loop after ct_send. Each pass writes a CS_*_RESULT type through result_type,
        /// and the loop stops when the return is CS_END_RESULTS.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_results(IntPtr cmd, int* result_type);

        /// <summary>
        /// operation is one of CS_ROW_COUNT to CS_TRANS_STATE. buflen must match what the library
        /// writes, for example sizeof(int) for a count.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_res_info(IntPtr cmd, int operation, void* buf, int buflen, int* outlen);

        /// <summary>
        /// Sends the command built by ct_command, ct_cursor, ct_dynamic or ct_param. Results are
        /// then read with ct_results.
        /// </summary>
        [DllImport(@"libct")]
        public static extern int ct_send(IntPtr cmd);

        /// <summary>
        /// Reads a column's value in chunks: call repeatedly into buf, and outlen reports each
        /// chunk's length until the return shows the item or the data has ended.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_get_data(IntPtr cmd, int colnum, void* buf, int buflen, int* outlen);

        /// <summary>
        /// Sends text or image data in pieces after ct_data_info has set its descriptor; buflen is
        /// the length of this piece.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_send_data(IntPtr cmd, void* buf, int buflen);

        /// <summary>
        /// The CS_IODATA action with a CS_IODESC describes a text or image column for reading or
        /// for later sending with ct_send_data.
        /// </summary>
        [DllImport(@"libct")]
        public static extern int ct_data_info(IntPtr cmd, int action, int colnum, ref CS_IODESC iodesc);

        /// <summary>
        /// func_id is one of the CT_* routine identifiers, and status is the outcome to report for
        /// it.
        /// </summary>
        [DllImport(@"libct")]
        public static extern int ct_wakeup(IntPtr connection, IntPtr cmd, int func_id, int status);

        [DllImport(@"libct")]
        public static extern unsafe int ct_labels(IntPtr connection, int action, string labelname, int namelen, string labelvalue, int valuelen, int* outlen);

        /// <summary>
        /// userdatap is handed back to the lookup callback, and the request id is written through
        /// reqidp.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_ds_lookup(IntPtr connection, int action, int* reqidp, ref CS_DS_LOOKUP_INFO lookupinfo, void* userdatap);

        [DllImport(@"libct")]
        public static extern unsafe int ct_ds_dropobj(IntPtr connection, void* obj);

        [DllImport(@"libct")]
        public static extern unsafe int ct_ds_objinfo(void* objclass, int action, int objinfo, int number, void* buffer, int buflen, int* outlen);

        /// <summary>
        /// Takes data, datalenp and indp as pointers rather than values. Those locations must stay
        /// pinned or natively allocated for as long as the command may send from them, not only for
        /// this call.
        /// </summary>
        [DllImport(@"libct")]
        public static extern unsafe int ct_setparam(IntPtr cmd, ref CS_DATAFMT datafmt, void* data, int* datalenp, short* indp);

        /// <summary>
        /// Returns bits 24 to 31 of L as 0 to 255; for example, 0x01020304 gives 1. The mask keeps
        /// a negative input in range too, since (-1 &gt;&gt; 24) &amp; 255 is 255.
        /// </summary>
        public static int CS_LAYER(int L)
        {
            return ((L >> 24) & CS_MAX_OIDLEN);
        }

        /// <summary>
        /// Returns bits 16 to 23 of O as 0 to 255; for example, 0x01020304 gives 2.
        /// </summary>
        public static int CS_ORIGIN(int O)
        {
            return ((O >> 16) & CS_MAX_OIDLEN);
        }

        /// <summary>
        /// Returns bits 8 to 15 of S as 0 to 255; for example, 0x01020304 gives 3. The CS_SV_*
        /// values from 0 to 7 fall within this range.
        /// </summary>
        public static int CS_SEVERITY(int S)
        {
            return ((S >> 8) & CS_MAX_OIDLEN);
        }

        /// <summary>
        /// Returns the low byte of N; for example, 0x01020304 gives 4, so the four helpers together
        /// split an int into its four bytes.
        /// </summary>
        public static int CS_NUMBER(int N)
        {
            return (N & CS_MAX_OIDLEN);
        }

        /// <summary>
        /// Counts mask bytes from the end: bit number B lives in byte CS_CAP_ARRAYLEN - B/8 - 1.
        /// For example, B = 0 gives 15, B = 67 gives 16 - 8 - 1 = 7, and B = 127 gives 0. B = 128
        /// would give -1, outside the 16-byte array.
        /// </summary>
        public static int CS_CAP_IDX(int B)
        {
            return ((CS_CAP_ARRAYLEN - (B / 8)) - 1);
        }

        /// <summary>
        /// Reads the byte chosen by CS_CAP_IDX and tests bit B % 8 within it. For example, B = 13
        /// reads byte 14 and tests 1 &lt;&lt; 5 = 0x20. Returns 1 or 0 as an int, matching CS_TRUE
        /// and CS_FALSE. Indexing assumes M.mask holds CS_CAP_ARRAYLEN bytes; a B above 127 indexes
        /// below 0 and throws IndexOutOfRangeException.
        /// </summary>
        public static int CS_TST_CAPMASK(CS_CAP_TYPE M, int B)
        {
            // The shift count B % 8 is 0..7 for non-negative B.
            if ((M.mask[CS_CAP_IDX(B)] & (byte)(1 << (B % 8))) > 0)
            {
                // The & of two bytes yields a non-negative int, so > 0 above means the tested bit
                // is set.
                return 1;
            }

            // Reached when the tested bit is clear, whatever the other bits of that byte hold.
            return 0;
        }
    }
}
