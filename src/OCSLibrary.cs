/*
 * Declares managed mirrors of native client-library structures and callback signatures so they can
 * be passed through platform invoke. C# structs default to sequential layout, so field order and
 * the size constants on each MarshalAs attribute together fix the native layout, and adding,
 * removing or reordering a field shifts every offset after it. Fixed-size text fields use
 * ByValTStr and fixed byte buffers use ByValArray, both embedded inline, while LPStr, IntPtr and
 * void* fields are pointers to memory held elsewhere. Some structs embed others, such as
 * CS_ATTRIBUTE holding a CS_OID and CS_TRANADDR holding two CS_STRING values, so changing an inner
 * struct changes the outer one too.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Ralvodor.Data.ASE
{
    namespace OCSLibrary
    {
        /// <summary>
        /// Takes two format descriptors by reference plus raw source, destination and length
        /// pointers, so it needs an unsafe context. Any instance handed to native code must stay
        /// referenced from managed code for as long as native code may call it, or the garbage
        /// collector can reclaim it.
        /// </summary>
        public unsafe delegate int CS_CONV_FUNC(IntPtr context, ref CS_DATAFMT srcfmt, void* src, ref CS_DATAFMT destfmt, void* dest, int *destlen);
        // CLIENTMSG CALLBACK
        public delegate int CLIENTMSG_CALLBACK(IntPtr context, IntPtr connection, ref CS_CLIENTMSG message);
        // CSMSG CALLBACK
        public delegate int CSMSG_CALLBACK(IntPtr context, ref CS_CLIENTMSG message);
        // SERVERMSG CALLBACK
        public delegate int SERVERMSG_CALLBACK(IntPtr context, IntPtr connection, ref CS_SERVERMSG message);

        /// <summary>
        /// certptr is typed as one CS_SSLCERT passed by reference, while the number of certificates
        /// arrives separately in cert_count.
        /// </summary>
        public unsafe delegate int CS_CERT_CB(void* user_data, ref CS_SSLCERT certptr, int cert_count, int valid);


        /// <summary>
        /// Embeds a whole CS_OID inline, so this struct's size includes that struct's 512-character
        /// buffer ahead of the two int fields.
        /// </summary>
        public struct CS_ATTRIBUTE
        {
            public CS_OID attr_type;
            public int attr_syntax;
            public int attr_numvals;
        }

        /// <summary>
        /// Each inline name buffer is followed by its own length field: origname by orignlen and
        /// tablename by tabnlen.
        /// </summary>
        public struct CS_BROWSEDESC
        {
            public int status;
            public int isbrowse;
            /// <summary>
            /// ByValTStr embeds a fixed char array of CS_MAX_NAME elements; with the default ANSI
            /// char set each is one byte, and a longer managed string is cut to SizeConst minus one
            /// characters plus a terminating null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = OCS.CS_MAX_NAME)]
            public string origname;
            public int orignlen;
            public int tablenum;
            /// <summary>
            /// Inline buffer of 400 characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = OCS.CS_OBJ_NAME)]
            public string tablename;
            public int tabnlen;
    }

        public struct CS_CAP_TYPE
        {
             /// <summary>
             /// The mask is copied inline as CS_CAP_ARRAYLEN bytes, so the managed array should be
             /// allocated with exactly that length before marshaling.
             /// </summary>
             [MarshalAs(UnmanagedType.ByValArray, SizeConst = OCS.CS_CAP_ARRAYLEN)]
            public byte[] mask; // CS_BYTE
        }

        /// <summary>
        /// Message text and operating-system text are both inline buffers of CS_MAX_MSG characters,
        /// each followed by a separate length; sqlstate is a raw byte array rather than a string,
        /// so reading it as text needs an explicit decode.
        /// </summary>
        public struct CS_CLIENTMSG
        {
            public int severity;
            public int msgnumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = OCS.CS_MAX_MSG)]
            public string msgstring;
            public int msgstringlen;
            public int osnumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = OCS.CS_MAX_MSG)]
            public string osstring;
            public int osstringlen;
            public int status;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OCS.CS_SQLSTATE_SIZE)]
            public byte[] sqlstate;
            public int sqlstatelen;
        }

        /// <summary>
        /// Utils reads datatype from this struct to pick a provider type, subtype and name, and
        /// reads maxlength or precision to compute a data length.
        /// </summary>
        public struct CS_DATAFMT
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = OCS.CS_MAX_NAME)]
            public string name;
            public int namelen;
            public int datatype;
            public int format;
            public int maxlength;
            public int scale;
            public int precision;
            public int status;
            public int count;
            public int usertype;
            /// <summary>
            /// A raw pointer, so declaring this field needs the unsafe modifier.
            /// </summary>
            public unsafe void* locale;
        };

        public struct CS_DATEREC
        {
            public int dateyear;
            public int datemonth;
            public int datedmonth;
            public int datedyear;
            public int datedweek;
            public int datehour;
            public int dateminute;
            public int datesecond;
            public int datemsecond;
            public int datetzone;
        }

        public struct CS_DATETIME
        {
            public int dtdays;
            public int dttime;
        };

        /// <summary>
        /// Two 16-bit unsigned fields, so the struct occupies four bytes, half the eight of
        /// CS_DATETIME with its two 32-bit ints.
        /// </summary>
        public struct CS_DATETIME4
        {
            public UInt16 days;
            public UInt16 minutes;
        };

        /// <summary>
        /// Unlike the ByValTStr fields elsewhere, path uses LPStr and is marshaled as a pointer to
        /// a separately allocated null-terminated ANSI string.
        /// </summary>
        public struct CS_DS_LOOKUP_INFO
        {
            // Object to return ( CS_DS_CELL, CS_DS_CELL | CS_DS_OBJECT, 
            // CS_DS_PROPERTY, CS_DS_TRANSPORT, CS_DS_VALUE ).
            public IntPtr objclass;
            // Resource path.
            [MarshalAs(UnmanagedType.LPStr)]
            public string path;
            // Length of resource path or CS_UNUSED.
            public int pathlen;
            //  List of (CS_ATTRIBUTE) object classes and properties
            //  to exclude, if objclass = CS_DS_OBJECT; NULL if not.
            public IntPtr attrfilter;
            //  List of (CS_ATTRIBUTE) object classes and properties
            //  to return if objclass = CS_DS_OBJECT; NULL if not.
            public IntPtr attrselect;
        }

        /// <summary>
        /// Mixes inline buffers: name is a ByValTStr of CS_OBJ_NAME characters, while timestamp and
        /// textptr are byte arrays of CS_TS_SIZE and CS_TP_SIZE, each followed by its own length
        /// field.
        /// </summary>
        public struct CS_IODESC
        {
            // I/O property identifier (CS_DATA_COLUMNSIZE, CS_DATA_COLUMNUPDATE,
            // CS_DATA_ALLOWNULL, CS_DATA_COLUMNORDER, CS_DATA_COLUMNDATA_ORIG, 
            // CS_DATA_COLUMNLENGTH, CS_DATA_DATALENGTH, CS_DATA_SENSITIVITY, CS_DATA_DATA, 
            // CS_DATA_WRITEDESCRIBE, and CS_DATA_OFFSET.
            public int iotype;
            // API datatype (CS_CHAR_TYPE, CS_BINARY_TYPE, CS_DATETIME_TYPE, 
            // CS_DATETIME4_TYPE, CS_NUMERIC_TYPE, or CS_DECIMAL_TYPE.
            public int datatype;
            // Reserved field, must be NULL.
            public IntPtr locale;
            public int usertype;
            public int total_txtlen;
            public int offset;
            public int log_on_update;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = OCS.CS_OBJ_NAME)]
            public string name;
            public int namelen;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OCS.CS_TS_SIZE)]
            public byte[] timestamp;
            public int timestamplen;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OCS.CS_TP_SIZE)]
            public byte[] textptr;
            public int textptrlen;
        };

        /// <summary>
        /// Eight bytes in two halves: a signed 32-bit field followed by an unsigned 32-bit field.
        /// </summary>
        public struct CS_MONEY
        {
            public int mnyhigh;
            public uint mnylow;
        }

        public struct CS_MONEY4
        {
            public int mny4;
        }

        /// <summary>
        /// precision and scale are single bytes, so the struct starts with two one-byte fields
        /// directly ahead of the inline digit array.
        /// </summary>
        public struct CS_NUMERIC
        {
            public byte precision;
            public byte scale;
            /// <summary>
            /// Digits are held as raw bytes in a fixed 33-byte array.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OCS.CS_MAX_NUMLEN)]
            public byte[] array;
        }

        public struct CS_OBJDATA
        {
            // Does the object exist?
            public int actuallyexists;
            // Connection handle (if resource is a table or view).
            public IntPtr connection;
            // Command handle (if resourc is an RPC)
            public unsafe void* command;
            // Buffer to hold the text
            public unsafe void* buffer;
            public int buflen;
        }

        /// <summary>
        /// scope and thread are raw pointers, each followed by an int length, whereas last_name and
        /// first_name are inline buffers.
        /// </summary>
        public struct CS_OBJNAME
        {
            public int thinkexists;
            // Represents CS_DS_* - object types for Dir services
            public int object_type;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = OCS.CS_MAX_NAME)]
            public string last_name;
            public int lnlen;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = OCS.CS_MAX_NAME)]
            public string first_name;
            public int fnlen;
            // OSF characters indicating the CS_DS_ILIBNAME.  
            // For server context, this would be NULL.
            public unsafe void* scope;
            public int scopelen;
            // OSF character string giving directory service thread instance id.
            public unsafe void* thread;
            public int threadlen;
        }

        public struct CS_OID
        {
            public int oid_length;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]	// CS_OID_BUFSIZE
            public string oid_buffer;	// CS_UCHAR[]
        }

        /// <summary>
        /// Follows the CS_CLIENTMSG pattern: inline text, server-name and procedure-name buffers,
        /// each followed by its own length, with sqlstate kept as CS_SQLSTATE_SIZE raw bytes.
        /// </summary>
        public struct CS_SERVERMSG
        {
            public int msgnumber;
            public int state;
            public int severity;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = OCS.CS_MAX_MSG)]
            public string text;
            public int textlen;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = OCS.CS_MAX_NAME)]
            public string svrname;
            public int svrnlen;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = OCS.CS_MAX_NAME)]
            public string proc;
            public int proclen;
            public int line;
            public int status;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OCS.CS_SQLSTATE_SIZE)]
            public byte[] sqlstate;
            public int sqlstatelen;
        }

        /// <summary>
        /// Holds no inline data: two counts, two 32-bit unsigned values and two pointers into
        /// native memory.
        /// </summary>
        public struct CS_SSLCERT
        {
            public int field_count;
            public int extension_count;
            public uint start_date;
            public uint end_date;
            public IntPtr fieldptr;
            public IntPtr extensionptr;
        }

        public struct CS_SSLCERT_FIELD
        {
            /// <summary>
            /// A raw pointer with its own length field and no marshaling attribute, so its bytes
            /// have to be copied out by hand, for example with Marshal.Copy.
            /// </summary>
            public IntPtr value;
            public int field_id;
            public int length;
        }

        /// <summary>
        /// Both fields are LPStr, so each is marshaled as a pointer to a separately allocated ANSI
        /// string.
        /// </summary>
        public struct CS_SSLIDENTITY
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string identity_file;
            [MarshalAs(UnmanagedType.LPStr)]
            public string identity_password;
        }

        /// <summary>
        /// Same shape as CS_OID: an int length followed by an inline 512-character buffer.
        /// </summary>
        public struct CS_STRING
        {
            public int str_length;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
            public string str_buffer;
        }

        /// <summary>
        /// Embeds two CS_STRING values inline, so the struct carries two full 512-character buffers
        /// after the access type.
        /// </summary>
        public struct CS_TRANADDR
        {
            public int addr_accesstype;
            // String literal:  "OCS"
            public CS_STRING addr_trantype;
            // Physical network address.
            public CS_STRING addr_tranaddress;
        }

        /// <summary>
        /// A 16-bit length ahead of a fixed 256-byte inline array, so the whole buffer travels even
        /// for a short value.
        /// </summary>
        public struct CS_VARBINARY
        {
            public Int16 len;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]	// CS_VARBINARY_MAX
            public byte[] array;
        }

        public struct CS_VARCHAR
        {
            public Int16 len;
            /// <summary>
            /// As a ByValTStr of 256, at most 255 characters fit, since one slot holds the
            /// terminating null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]	// CS_VARCHAR_MAX 
            public string str;
        }
   
        /// <summary>
        /// Only the two 16-bit counts are instance fields; SD_COLUMN is a nested type declaration
        /// and adds no storage to SQLDA itself.
        /// </summary>
        public unsafe struct SQLDA
        {
            // INPUT physical space allocated by Client-Library
            public Int16 sd_sqln;
            // INPUT-OUTPUT the number of SQLVAR structures
            public Int16 sd_sqld;

            public struct SD_COLUMN
            {
                public CS_DATAFMT sd_datafmt;
                // Address @CS_SQLVAR.value
                public void* sd_sqldata;
                // Indicates NULL values
                public Int16 sd_sqlind;
                // Item's data length
                public int sd_sqllen;
                // CS_SQLVARMORE
                public void* sd_sqlmore;
            }
        }

        /// <summary>
        /// Every array is inline with a fixed size (8 bytes, 6 ints, 8 bytes, 8 bytes) and sqlerrm
        /// is embedded by value, so field order alone sets each offset.
        /// </summary>
        public struct SQLCA
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] sqlcaid;
            public int sqlcabc;
            public int sqlcode;
            public SQLERRM sqlerrm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] sqlerrp;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public int[] sqlerrd;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]	
            public byte[] sqlwarn;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]	
            public byte[] sqlext;

            public struct SQLERRM
            {
                private int sqlerrml;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
                private char[] sqlerrmc;
            }
        }
    }	// namespace OCSLibrary
}	// namespace Ralvodor.Data.ASE
