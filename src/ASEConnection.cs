/*
 * Opens one Open Client session and keeps the messages it raises. Connect allocates a ct-lib
 * context, installs the client and server message callbacks, sets the login on a new connection
 * handle, connects, and then may switch database. Disconnect releases the handles in the reverse
 * order. Commands, metadata and the resolver are built on this connection. Transactions run as
 * plain statements through Utils.ExecuteImmediate.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Borland.Data.Common;
using Borland.Data.Schema;
using Ralvodor.Data.ASE.OCSLibrary;

namespace Ralvodor.Data.ASE
{
    /// <summary>
    /// A connection to an ASE server through Open Client (ct-lib): one context and one connection
    /// handle, with the client and server messages kept for GetErrorMessage.
    /// </summary>
    public class ASEConnection : ISQLConnection
    {
        /// <summary>
        /// Both handles stay zero until Connect allocates them. Disconnect checks each one and sets
        /// it back to zero, so it can run after a failed or partial Connect, and more than once.
        /// </summary>
        internal IntPtr context = IntPtr.Zero;
        internal IntPtr connection = IntPtr.Zero;
        private readonly List<string> messages = new List<string>();
        private ASEMetaData metaData;

        // The delegates are kept referenced while ct-lib holds them.
        private CLIENTMSG_CALLBACK clientMessageCallback;
        private SERVERMSG_CALLBACK serverMessageCallback;

        public unsafe int Connect(string database, string user, string password, string server)
        {
            Utils.Check(OCS.cs_ctx_alloc(OCS.CS_CURRENT_VERSION, out context));
            Utils.Check(OCS.ct_init(context, OCS.CS_CURRENT_VERSION));

            clientMessageCallback = new CLIENTMSG_CALLBACK(OnClientMessage);
            serverMessageCallback = new SERVERMSG_CALLBACK(OnServerMessage);
            // The callbacks are set on the context, with no connection given, before the
            // connection is allocated, so they already catch messages raised while connecting.
            Utils.Check(OCS.ct_callback(context, IntPtr.Zero, OCS.CS_SET, OCS.CS_CLIENTMSG_CB, clientMessageCallback));
            Utils.Check(OCS.ct_callback(context, IntPtr.Zero, OCS.CS_SET, OCS.CS_SERVERMSG_CB, serverMessageCallback));

            Utils.Check(OCS.ct_con_alloc(context, out connection));
            Utils.Check(OCS.ct_con_props(connection, OCS.CS_SET, OCS.CS_USERNAME, user, OCS.CS_NULLTERM, null));
            Utils.Check(OCS.ct_con_props(connection, OCS.CS_SET, OCS.CS_PASSWORD, password, OCS.CS_NULLTERM, null));
            Utils.Check(OCS.ct_con_props(connection, OCS.CS_SET, OCS.CS_APPNAME, Utils.CAPTION, OCS.CS_NULLTERM, null));

            // Cleared just before ct_connect, so after a failed connect GetErrorMessage shows only
            // what the connect attempt produced.
            messages.Clear();
            if (OCS.ct_connect(connection, server, OCS.CS_NULLTERM) != OCS.CS_SUCCEED)
            {
                return ASEErrorCode.Fail;
            }

            if (!String.IsNullOrEmpty(database))
            {
                // The database name goes into the statement as typed. A null or empty name skips
                // the switch.
                return Utils.ExecuteImmediate(this, "use " + database);
            }

            return ASEErrorCode.Success;
        }

        public int Disconnect()
        {
            if (connection != IntPtr.Zero)
            {
                OCS.ct_close(connection, OCS.CS_UNUSED);
                OCS.ct_con_drop(connection);
                connection = IntPtr.Zero;
            }

            if (context != IntPtr.Zero)
            {
                // The connection is closed and dropped first, because it was allocated from this
                // context.
                OCS.ct_exit(context, OCS.CS_FORCE_EXIT);
                OCS.cs_ctx_drop(context);
                context = IntPtr.Zero;
            }

            return ASEErrorCode.Success;
        }

        public ISQLCommand GetSQLCommand()
        {
            return new ASECommand(this);
        }

        public ISQLMetaData GetMetaData()
        {
            // Built on the first request and reused after that. GetSQLCommand and GetResolver
            // build a new object on every call.
            if (metaData == null)
            {
                metaData = new ASEMetaData(this);
            }

            return metaData;
        }

        public ISQLResolver GetResolver()
        {
            return new ASEResolver(this);
        }

        public int BeginTransaction()
        {
            return Utils.ExecuteImmediate(this, "begin transaction");
        }

        public int Commit()
        {
            return Utils.ExecuteImmediate(this, "commit transaction");
        }

        public int Rollback()
        {
            return Utils.ExecuteImmediate(this, "rollback transaction");
        }

        public int GetErrorMessage(ref StringBuilder message)
        {
            // Appends to whatever the caller's builder already holds and leaves the list
            // unchanged, so reading twice gives the messages twice. An empty list appends nothing.
            message.Append(String.Join(Environment.NewLine, messages));
            return ASEErrorCode.Success;
        }

        // Forgets the messages of the previous operation; called before each new one.
        internal void ClearMessages()
        {
            messages.Clear();
        }

        private int OnClientMessage(IntPtr context, IntPtr connection, ref CS_CLIENTMSG message)
        {
            // Every client message is kept, whatever its severity.
            messages.Add(message.msgstring);
            Utils.ShowError(message.msgstring);
            return OCS.CS_SUCCEED;
        }

        private int OnServerMessage(IntPtr context, IntPtr connection, ref CS_SERVERMSG message)
        {
            // Severity 10 and below is information, such as a change of database.
            if (message.severity > 10)
            {
                // For example, a severity 16 error is kept for GetErrorMessage, while a severity
                // 10 notice is only shown and never reaches it.
                messages.Add(message.text);
                Utils.ShowError(message.text);
            }
            else
            {
                Utils.ShowInfo(message.text);
            }

            return OCS.CS_SUCCEED;
        }
    }
}
