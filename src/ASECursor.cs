/*
 * Reads the rows of one ct-lib row result of an ASECommand. The constructor describes each column
 * and binds every column that is not text or image to its own unmanaged block. Next fetches a row
 * into those blocks and then pulls the text and image columns whole into managed arrays. Once the
 * rows run out, Next drains the command's remaining results. The getters all go through IsNull,
 * DataLength and Convert, which treat bound and blob columns alike. The command's pending flag,
 * set by ReadResults and cleared by Cancel, decides whether Next fetches at all.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Borland.Data.Common;
using Ralvodor.Data.ASE.OCSLibrary;

namespace Ralvodor.Data.ASE
{
    /// <summary>
    /// The rows of one result. Each column is bound to unmanaged memory in its own format, text
    /// and image columns are read whole with ct_get_data, and every getter converts the value to
    /// the type it returns with cs_convert.
    /// </summary>
    public unsafe class ASECursor : ISQLCursor
    {
        // Each bound column's memory: the data length, the null indicator, then the data.
        private const int DataOffset = 8;

        /// <summary>
        /// Supplies the ct-lib command handle and the pending flag, and through its connection the
        /// context that cs_convert and cs_dt_crack need.
        /// </summary>
        private readonly ASECommand command;
        /// <summary>
        /// Entry i describes ct-lib column i + 1, since ct-lib numbers columns from 1.
        /// </summary>
        private readonly OCSLibrary.CS_DATAFMT[] formats;
        private readonly IntPtr[] buffers;
        /// <summary>
        /// Stays null for bound columns and for a null text or image value.
        /// </summary>
        private readonly byte[][] blobs;

        public ASECursor(ASECommand command)
        {
            this.command = command;
            int count;
            // CS_NUMDATA gives the column count of the current result, which sizes all three
            // arrays.
            Utils.Check(OCS.ct_res_info(command.command, OCS.CS_NUMDATA, &count, sizeof(int), null));

            formats = new OCSLibrary.CS_DATAFMT[count];
            buffers = new IntPtr[count];
            blobs = new byte[count][];
            for (int i = 0; i < count; i++)
            {
                Utils.Check(OCS.ct_describe(command.command, i + 1, ref formats[i]));
                if (IsBlob(i))
                {
                    continue;
                }

                OCSLibrary.CS_DATAFMT bind = formats[i];
                // The bound copy asks for no padding or terminator, so the length slot receives
                // the value's own byte count.
                bind.format = OCS.CS_FMT_UNUSED;
                // Header plus the widest value plus one spare byte. For example, a column with
                // maxlength 20 gets 29 bytes: the length at 0, the null indicator at 4, and the
                // data from 8.
                buffers[i] = Marshal.AllocHGlobal(DataOffset + bind.maxlength + 1);
                byte* memory = (byte*)buffers[i];
                Utils.Check(OCS.ct_bind(command.command, i + 1, ref bind, memory + DataOffset, (int*)memory, (short*)(memory + 4)));
            }
        }

        internal int ColumnCount
        {
            // Counts text and image columns too, though they have no bound block.
            get { return formats.Length; }
        }

        private bool IsBlob(int ordinal)
        {
            return formats[ordinal].datatype == OCS.CS_TEXT_TYPE || formats[ordinal].datatype == OCS.CS_IMAGE_TYPE;
        }

        public int Next()
        {
            // After ReadResults or Cancel has cleared pending, this returns end of data without
            // touching the handle, so calling Next again after the end stays at the end.
            if (!command.pending)
            {
                return OCS.CS_END_DATA;
            }

            int rows;
            int ret = OCS.ct_fetch(command.command, OCS.CS_UNUSED, OCS.CS_UNUSED, OCS.CS_UNUSED, &rows);
            if (ret == OCS.CS_SUCCEED)
            {
                // Text and image data belong to the row just fetched, so they must be read before
                // the next ct_fetch.
                ReadBlobs();
                return ASEErrorCode.Success;
            }

            ASECursor none;
            // Drains the rest of the command's results without opening another cursor. This clears
            // pending and records rows affected. The caller gets end of data only when the fetch
            // ended normally and the draining succeeded; any other outcome gives Fail.
            int result = command.ReadResults(out none, false);
            return ret == OCS.CS_END_DATA && result == ASEErrorCode.Success ? OCS.CS_END_DATA : ASEErrorCode.Fail;
        }

        private void ReadBlobs()
        {
            // One 8192-byte chunk is reused for every blob column of the row.
            byte[] chunk = new byte[8192];
            for (int i = 0; i < formats.Length; i++)
            {
                if (!IsBlob(i))
                {
                    continue;
                }

                MemoryStream value = new MemoryStream();
                int ret, length;
                fixed (byte* p = chunk)
                {
                    do
                    {
                        length = 0;
                        // Each call adds up to 8192 bytes, and ct_get_data returns CS_SUCCEED
                        // while more of the column remains. The bytes of the final call are
                        // written before the loop stops. For example, a 20000-byte text takes
                        // 8192, 8192 and then 3616.
                        ret = OCS.ct_get_data(command.command, i + 1, p, chunk.Length, &length);
                        value.Write(chunk, 0, length);
                    }
                    while (ret == OCS.CS_SUCCEED);
                }

                // A null text or image column reads as no data at all.
                blobs[i] = value.Length > 0 ? value.ToArray() : null;
            }
        }

        private bool IsNull(int ordinal)
        {
            // The short at offset 4 is the indicator that ct_bind fills for each fetched row.
            return IsBlob(ordinal) ? blobs[ordinal] == null : *(short*)((byte*)buffers[ordinal] + 4) == OCS.CS_NULLDATA;
        }

        private int DataLength(int ordinal)
        {
            // The int at offset 0 is the copied length of the last fetched value, not the column's
            // declared width.
            return IsBlob(ordinal) ? (blobs[ordinal] == null ? 0 : blobs[ordinal].Length) : *(int*)buffers[ordinal];
        }

        /// <summary>
        /// Converts the column's value into dest as destType; returns the length written, or -1
        /// when the value is null or cannot be converted.
        /// </summary>
        private int Convert(int ordinal, int destType, void* dest, int destLength)
        {
            if (IsNull(ordinal))
            {
                return -1;
            }

            OCSLibrary.CS_DATAFMT source = formats[ordinal];
            // The source length is set to the value's real size, so cs_convert reads only the
            // stored bytes.
            source.maxlength = DataLength(ordinal);
            OCSLibrary.CS_DATAFMT target = new OCSLibrary.CS_DATAFMT();
            target.datatype = destType;
            target.format = OCS.CS_FMT_UNUSED;
            target.maxlength = destLength;

            int written = 0;
            int ret;
            if (IsBlob(ordinal))
            {
                fixed (byte* data = blobs[ordinal])
                {
                    ret = OCS.cs_convert(command.connection.context, ref source, data, ref target, dest, &written);
                }
            }
            else
            {
                ret = OCS.cs_convert(command.connection.context, ref source, (byte*)buffers[ordinal] + DataOffset, ref target, dest, &written);
            }

            // written is the byte count cs_convert put in dest. For example, it is 4 for an int
            // target.
            return ret == OCS.CS_SUCCEED ? written : -1;
        }

        private int GetText(int ordinal, ref StringBuilder value, ref int length)
        {
            // Cleared first, so a null value returns Success with an empty builder and length 0.
            // Only GetIsNull tells a null from an empty string.
            value.Length = 0;
            length = 0;
            if (IsNull(ordinal))
            {
                return ASEErrorCode.Success;
            }

            // Room for any value written out as text.
            byte[] text = new byte[Math.Max(DataLength(ordinal) * 2, 64)];
            // Twice the stored length, but at least 64 bytes. For example, a 10-byte value gets 64
            // bytes and a 100-byte value gets 200.
            fixed (byte* p = text)
            {
                length = Convert(ordinal, OCS.CS_CHAR_TYPE, p, text.Length);
            }

            if (length < 0)
            {
                length = 0;
                return ASEErrorCode.Fail;
            }

            // The converted text is decoded as UTF-8, using only the length bytes written.
            value.Append(Encoding.UTF8.GetString(text, 0, length));
            return ASEErrorCode.Success;
        }

        private int GetFixed(int ordinal, int destType, void* value, int size, ref int length)
        {
            // A null leaves the caller's value untouched and reports length 0 with Success.
            if (IsNull(ordinal))
            {
                length = 0;
                return ASEErrorCode.Success;
            }

            length = Convert(ordinal, destType, value, size);
            return length < 0 ? ASEErrorCode.Fail : ASEErrorCode.Success;
        }

        public int GetString(int ordinal, ref StringBuilder value, ref int length)
        {
            return GetText(ordinal, ref value, ref length);
        }

        public int GetDecimalAsString(int ordinal, ref StringBuilder value, ref int length)
        {
            // Shares GetString's path, so the decimal's text is whatever cs_convert writes for it.
            return GetText(ordinal, ref value, ref length);
        }

        public int GetShort(int ordinal, ref short value, ref int length)
        {
            short result = 0;
            // The value is written through a local, so a null or failed conversion hands back 0.
            int ret = GetFixed(ordinal, OCS.CS_SMALLINT_TYPE, &result, sizeof(short), ref length);
            value = result;
            return ret;
        }

        public int GetLong(int ordinal, ref int value, ref int length)
        {
            int result = 0;
            int ret = GetFixed(ordinal, OCS.CS_INT_TYPE, &result, sizeof(int), ref length);
            value = result;
            return ret;
        }

        public int GetDouble(int ordinal, ref double value, ref int length)
        {
            double result = 0;
            int ret = GetFixed(ordinal, OCS.CS_FLOAT_TYPE, &result, sizeof(double), ref length);
            value = result;
            return ret;
        }

        public int GetTimeStamp(int ordinal, ref DateTime value, ref int length)
        {
            OCSLibrary.CS_DATETIME stamp = new OCSLibrary.CS_DATETIME();
            int ret = GetFixed(ordinal, OCS.CS_DATETIME_TYPE, &stamp, sizeof(OCSLibrary.CS_DATETIME), ref length);
            // A null returns here with length 0 and leaves value unchanged.
            if (ret != ASEErrorCode.Success || length == 0)
            {
                return ret;
            }

            OCSLibrary.CS_DATEREC date = new OCSLibrary.CS_DATEREC();
            Utils.Check(OCS.cs_dt_crack(command.connection.context, OCS.CS_DATETIME_TYPE, &stamp, ref date));
            // cs_dt_crack counts months from 0, so datemonth 0 becomes January.
            value = new DateTime(date.dateyear, date.datemonth + 1, date.datedmonth, date.datehour, date.dateminute,
                date.datesecond, date.datemsecond);
            return ASEErrorCode.Success;
        }

        public int GetBlobSize(int ordinal, ref long size)
        {
            // For a bound column this is the length of the last fetched value, not the declared
            // width.
            size = DataLength(ordinal);
            return ASEErrorCode.Success;
        }

        public int GetBlob(int ordinal, ref byte[] value, ref int length)
        {
            length = DataLength(ordinal);
            // Always a new array. A null or empty value gives an empty one, and a bound column
            // yields its raw bound bytes, such as the 4 bytes of an int.
            value = new byte[length];
            if (IsBlob(ordinal))
            {
                if (length > 0)
                {
                    Array.Copy(blobs[ordinal], value, length);
                }
            }
            else
            {
                Marshal.Copy(buffers[ordinal] + DataOffset, value, 0, length);
            }

            return ASEErrorCode.Success;
        }

        public int GetIsNull(int ordinal, ref bool isNull)
        {
            isNull = IsNull(ordinal);
            return ASEErrorCode.Success;
        }

        public int GetColumnCount(ref short count)
        {
            count = (short)formats.Length;
            return ASEErrorCode.Success;
        }

        public int GetColumnName(int ordinal, ref StringBuilder name)
        {
            OCSLibrary.CS_DATAFMT format = formats[ordinal];
            name.Length = 0;
            // Uses namelen only when it lies inside the name string; otherwise the whole name is
            // returned.
            name.Append(format.namelen >= 0 && format.namelen < format.name.Length ? format.name.Substring(0, format.namelen) : format.name);
            return ASEErrorCode.Success;
        }

        public int GetColumnType(int ordinal, ref short type, ref short subType)
        {
            type = Utils.ToBdpType(formats[ordinal]);
            subType = Utils.ToBdpSubType(formats[ordinal]);
            return ASEErrorCode.Success;
        }

        public int GetColumnTypeName(int ordinal, ref StringBuilder name)
        {
            name.Length = 0;
            name.Append(Utils.GetTypeName(formats[ordinal]));
            return ASEErrorCode.Success;
        }

        public int GetColumnLength(int ordinal, ref int length)
        {
            length = Utils.GetDataLength(formats[ordinal]);
            return ASEErrorCode.Success;
        }

        public int Release()
        {
            // Cancels the command's unread results. Each freed block's pointer is set back to
            // zero, so a second Release frees nothing twice.
            command.Cancel();
            for (int i = 0; i < buffers.Length; i++)
            {
                if (buffers[i] != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buffers[i]);
                    buffers[i] = IntPtr.Zero;
                }
            }

            return ASEErrorCode.Success;
        }
    }
}
