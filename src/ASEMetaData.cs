/*
 * Answers catalog queries for an ASE connection by building SQL against the server's system tables
 * and copying each result row into a DataTable whose layout comes from BdpMetaDataHelper. Each
 * query method follows the same path: it builds the text in a StringBuilder, adds an owner filter
 * when a schema name is set, and runs the text through a new ASECommand on the stored connection.
 * It then reads every row by column index from the cursor and releases the cursor and then the
 * command. The schema name, object name and quote flag are instance state set through SetProperty
 * and read back by GetProperty. The schema name also narrows later queries, so it must be set
 * before the query it should affect. Caller-supplied names enter the SQL as quoted literals after
 * EscapeLiteral doubles their single quotes.
 */
namespace Ralvodor.Data.ASE
{
using System;
using System.Data;
using System.Text;
using Borland.Data.Common;
using Borland.Data.Schema;

/// <summary>
/// This class implements the metadata interface for the ASE connection.
/// All the functionality associated with the metadata is implemented in this class.
/// The class implements ISQLMetaData Borland interface (This interface is implemented by all connection classes).
/// Applications can query the different metadata properties as well as table/column/procedure information
/// using this interface.
/// </summary>
public class ASEMetaData : ISQLMetaData
{
	// -------------------------------------------------------------------------
	// The properties
	// -------------------------------------------------------------------------
	ASEConnection connection;
	/// <summary>
	/// Owner name that narrows most queries; null or empty means no owner filter. It is set through
	/// SetProperty(mpSchemaName) and applies to every later query on this instance until changed.
	/// </summary>
	String schemaName;
	/// <summary>
	/// Name stored by SetProperty for mpObjectName or mpTableName and only handed back by
	/// GetProperty, either plain or wrapped in double quotes; no query in this class reads it.
	/// </summary>
	String objectName;
	/// <summary>
	/// Flag kept only for the mpQuoteObjects get/set pair; nothing else in this class reads it.
	/// </summary>
	bool   quoteObjects;

	/// <summary>
	/// A new metadata class is instantiated for every connection.
	/// </summary>
	public ASEMetaData(ASEConnection connection)
	{
		// The connection is kept for the object's lifetime. Each query method builds a fresh
		// ASECommand on it, and GetProperty passes it to Utils for server-side lookups.
		this.connection = connection;
		// Empty strings rather than null keep the owner filter off and let GetProperty return an
		// empty name until SetProperty supplies one.
		schemaName = String.Empty;
		objectName = String.Empty;
		quoteObjects = false;
	}

	// -------------------------------------------------------------------------
	// EscapeLiteral
	// -------------------------------------------------------------------------
	/// <summary>
	/// Doubles the single quotes of a value that is placed inside a SQL string literal.
	/// </summary>
	/// <param name="value">The value to escape</param>
	/// <returns>The escaped value</returns>
	private static String EscapeLiteral(String value)
	{
		// Only single quotes are doubled, so O'Brien becomes O''Brien and stays inside the quoted
		// literal. The characters % and _ pass through unchanged and keep acting as LIKE
		// wildcards. A null comes back as null, which AppendFormat then writes as an empty string.
		return value != null ? value.Replace("'", "''") : null;
	}

	// -------------------------------------------------------------------------
	// GetColumns
	// -------------------------------------------------------------------------
	/// <summary>
	/// Returns a datatable that provides information about the columns of the
	/// desired tables matching a given column name and a column type. The column
	/// type determines whether you want to make a query over columns of tables,
	/// indexes or procedures.
	/// </summary>
	/// <param name="szTableName">The name of the table : may include a % sign for wildcards</param>
	/// <param name="szColumnName">Column name to search for : may include a % sign for wildcards</param>
	/// <param name="eCol">Column category : Indices/Procedures/Tables</param>
	/// <returns></returns>
	public DataTable GetColumns(String szTableName, String szColumnName,
		ColumnType eCol)
	{
		// ---------------------------------------------------------------------
		// Build the query string
		// ---------------------------------------------------------------------
		StringBuilder sbQuery = new StringBuilder(
			"select user_name(so.uid), so.name, sc.name, sc.colid, " +
			"convert(smallint, case  when st.type in (50)                      then 2      " +
								   "when st.type in (48,52)                    then 3       " +
								   "when st.type in (38,56)                    then 4       " +
								   "when st.type in (59,60,62,109,110,122)     then 7       " +
								   "when st.type in (58,61,111)                then 11      " +
								   "when st.type in (49,123)                   then 9       " +
								   "when st.type in (51,147)                   then 10      " +
								   "when st.type in (55,63,106,108)            then 8       " +
								   "when st.type in (39,47,135,155)            then 1       " +
								   "when st.type in (37,45)                    then 12      " +
								   "when st.type in (34,35)                    then 14      " +
								   "else                                             0      " +
							 "end), " +
			"st.name, " + 
			"convert(smallint, case  when st.type=34                           then  52     " +
								   "when st.type=35                            then  53     " +
								   "else                                             0      " +
			                 "end), " +
			"convert(int, case " +
								 "when st.type in (50,48,52)                    then  2     " +
								 "when st.type in (38,56)                       then  4     " +
								 "when st.type in (59,60,62,109,110,122)        then  8     " +
								 "when st.type in (49,51,58,61,111,123,147)     then  8     " +
								 "when st.type in (55,63,106,108)               then  sc.prec     " +
								 "when st.type in (34,35,37,39,45,47)           then  sc.length     " +
								 "when st.type in (135,155)                     then  sc.length/2     " +
								 "else 0 " +
						   "end), " +
			"convert(int, case " +
								 "when st.type in (37,39,45,47)                 then  sc.length     " +
								 "when st.type in (135,155)                     then  sc.length/2     " +
								 "when st.type in (55,63,106,108)               then  sc.prec      " +
								 "else                                                0 " +
						   "end), " +
			"convert(smallint, case  when sc.scale is not null                     then  sc.scale     " +
								   "else                                                 0      " +
			                 "end), " +
			"convert(smallint, case  when (sc.status & 8)!=0                       then  1     " +
								   "else                                                 0      " +
							 "end) " +
			"from sysobjects so, syscolumns sc, systypes st "
			);

		// -- Beginning of the where clause
		sbQuery.AppendFormat("where so.name like '{0}' and sc.id=so.id and st.usertype=sc.usertype ",
			EscapeLiteral(szTableName));

		// -- Match the column Name
		if( szColumnName != null && szColumnName.Length > 0)
			sbQuery.AppendFormat("and sc.name like '{0}' ", EscapeLiteral(szColumnName));

		// Owner filter: so.uid must equal the id of the user named by schemaName, or, when that
		// name resolves to no user id, the caller's own id. With schemaName "dbo" only dbo's
		// objects remain; with an unknown name the caller's own objects are listed instead of
		// none.
		if (schemaName != null && schemaName.Length > 0)
			sbQuery.AppendFormat("and (so.uid=user_id('{0}') or " +
			 	"(user_id('{0}') is null and so.uid=user_id())) ", EscapeLiteral(schemaName));

		// -- Order by clause
		sbQuery.Append("order by so.name, sc.colid");

		// ---------------------------------------------------------------------
		// Execute the query
		// ---------------------------------------------------------------------
		DataTable dtCol = BdpMetaDataHelper.CreateColumnTable();
		// szTableName is always placed in the where clause. A null table name is therefore written
		// as an empty LIKE pattern instead of dropping the filter, unlike GetTables, which skips
		// the name test for an empty name.
		ISQLCommand pStmt = new ASECommand(connection);
		ISQLCursor pCursor = null;
		Int16 columnCount = 0;
		int lRowCount = 0;

		// Prepare must come before Execute, and Execute hands back through its out parameter the
		// cursor the loop below reads.
		pStmt.Prepare(sbQuery.ToString(), 0);
		pStmt.Execute(out pCursor,  ref columnCount);

		// Any result from Next other than Success ends the loop, so the table holds every row read
		// up to that point.
		while (pCursor.Next() == (Int16) CommandResultType.Success)
		{
			// Builders and locals are created anew for each row, so no value from the previous row
			// can carry into this one through a reused builder.
			StringBuilder sbSchemaName = new StringBuilder();
			StringBuilder sbTableName = new StringBuilder();
			StringBuilder sbColumnName = new StringBuilder();
			Int16 colPos = 0; Int16 colDataType = 0;
			StringBuilder sbTypeName = new StringBuilder();
			Int16 colSubType = 0; Int32 cbColumnLen = 0;
			Int32 lPrecision = 0; Int16 lScale = 0;
			Int16 lNullable = 0; Int32 lRc = 0;

			// Indexes 0 to 10 follow the select list in order: owner, object, column, colid, type
			// category, type name, subtype, length, precision, scale and nullable flag. Adding or
			// reordering select items means renumbering these getters.
			pCursor.GetString(0, ref sbSchemaName, ref lRc);
			pCursor.GetString(1, ref sbTableName, ref lRc);
			pCursor.GetString(2, ref sbColumnName, ref lRc);
			pCursor.GetShort(3, ref colPos, ref lRc);
			// colDataType is the number chosen by the first CASE; for example, a type code in
			// (38,56) gives 4, and a code found in none of the lists gives 0.
			pCursor.GetShort(4, ref colDataType, ref lRc);
			pCursor.GetString(5, ref sbTypeName, ref lRc);
			pCursor.GetShort(6, ref colSubType, ref lRc);
			// Worked sizes: type code 135 with sc.length 40 gives length 20 and precision 20
			// (sc.length/2). Code 55 with sc.prec 10 gives 10 for both. Code 38 gives length 4 and
			// precision 0, since the second CASE has no branch for it.
			pCursor.GetLong(7, ref cbColumnLen, ref lRc);
			pCursor.GetLong(8, ref lPrecision, ref lRc);
			pCursor.GetShort(9, ref lScale, ref lRc);
			// lNullable is 1 when bit 8 of syscolumns.status is set and 0 otherwise; the same test
			// feeds AllowDBNull in GetSchemaTable.
			pCursor.GetShort(10, ref lNullable, ref lRc);

			DataRow rowCol = dtCol.NewRow();
			// RecNo numbers rows 1, 2, 3 and so on across all matched tables in the order set by
			// so.name then sc.colid, starting again at 1 on each call.
			rowCol["RecNo"]					= ++lRowCount;
			// CatalogName is left null because the query returns only owner and object names.
			rowCol["CatalogName"]			= null;
			rowCol["SchemaName"]			= sbSchemaName.ToString();
			rowCol["TableName"]				= sbTableName.ToString();
			rowCol["ColumnName"]			= sbColumnName.ToString();
			rowCol["ColumnPosition"]		= colPos;
			// Every row is tagged ctTable, whatever the type of the matched object.
			rowCol["ColumnType"]			= (Int32) ColumnType.ctTable;
			rowCol["ColumnDataType"]		= colDataType;
			rowCol["ColumnTypeName"]		= sbTypeName.ToString();
			rowCol["ColumnSubtype"]			= colSubType;
			rowCol["ColumnLength"]			= cbColumnLen;
			rowCol["ColumnPrecision"]		= lPrecision;
			rowCol["ColumnScale"]			= lScale;
			rowCol["ColumnNullable"]		= lNullable;
			
			dtCol.Rows.Add(rowCol);
		}

		// The cursor is released first and the command after it, and only once every row has been
		// copied into the DataTable.
		pCursor.Release();
		pStmt.Release();

		return dtCol;
	}

	// -------------------------------------------------------------------------
	// GetIndices
	// -------------------------------------------------------------------------
	/// <summary>
	/// Returns a datatable that provides information about the indices of the
	/// desired tables matching a given index type.
	/// </summary>
	/// <param name="szTableName">The name of the table : may include a % sign for wildcards</param>
	/// <param name="uIndexType">Index type to search for</param>
	/// <returns></returns>
	public DataTable GetIndices(String szTableName, IndexType uIndexType)
	{
		// ---------------------------------------------------------------------
		// Build the query string
		// ---------------------------------------------------------------------
		StringBuilder sbQuery = new StringBuilder(
			"select user_name(so.uid), so.name, si.name, " +
			"index_col(so.name, si.indid, 1), " +
			"case when (si.status & 2048)!=0 then si.name else '' end, "+
			"substring(index_colorder(so.name, si.indid, 1), 1, 1) " +
			"from sysobjects so, sysindexes si "
			);

		// -- Beginning of the where clause : we support only realy indices
		sbQuery.AppendFormat("where so.name like '{0}' and si.id=so.id and " +
			"si.indid>0 and si.indid<255 ",
			EscapeLiteral(szTableName));

		// -- Match the index type
		if (uIndexType > 0)
		{
			// Collects the type conditions joined by "or". Each branch checks whether the builder
			// is still empty to decide whether an "or" prefix is needed.
			StringBuilder sbOpenBr = new StringBuilder();

			// A unique request matches indexes whose status bit 2 is set, as ASE marks unique
			// indexes, and a secondary request matches those where it is clear, so asking for both
			// removes the filter on that bit.
			if ((uIndexType & IndexType.itUnique) > 0)
				sbOpenBr.Append("(si.status & 2)!=0 ");

			if ((uIndexType & IndexType.itSecondary) > 0)
				sbOpenBr.Append((sbOpenBr.Length > 0) ? "or (si.status & 2)=0 " :
					"(si.status & 2)=0 ");

			// itPrimary selects indexes with status bit 2048 set, the same bit the select list
			// uses to fill PKeyName. For example, itUnique|itPrimary adds "and ((si.status & 2)!=0
			// or (si.status & 2048)!=0 )".
			if ((uIndexType & IndexType.itPrimary) > 0)
				sbOpenBr.Append((sbOpenBr.Length > 0) ? "or (si.status & 2048)!=0 " :
					"(si.status & 2048)!=0 ");

			// When none of the three known flags is present, the builder stays empty and no type
			// condition is added, which is the same result as passing 0.
			if(sbOpenBr.Length > 0)
				sbQuery.AppendFormat("and ({0}) ", sbOpenBr.ToString());
		}

		// -- Match the owner name
		if (schemaName != null && schemaName.Length > 0)
		 	sbQuery.AppendFormat("and (so.uid=user_id('{0}') or " +
				"(user_id('{0}') is null and so.uid=user_id())) ", EscapeLiteral(schemaName));

		// -- Order by clause
		sbQuery.Append("order by so.name, si.name");

		// ---------------------------------------------------------------------
		// Execute the query
		// ---------------------------------------------------------------------
		DataTable dtInd = BdpMetaDataHelper.CreateIndexTable();
		// Same execution pattern as GetColumns: a new command on the shared connection, then
		// Prepare, then Execute, then a read loop that ends at the first non-Success result from
		// Next.
		ISQLCommand pStmt = new ASECommand(connection);
		ISQLCursor pCursor = null;
		Int16 columnCount = 0;
		int lRowCount = 0;

		pStmt.Prepare(sbQuery.ToString(), 0);
		pStmt.Execute(out pCursor,  ref columnCount);

		while (pCursor.Next() == (Int16) CommandResultType.Success)
		{
			StringBuilder sbSchemaName = new StringBuilder();
			StringBuilder sbTableName = new StringBuilder();
			StringBuilder sbIndexName = new StringBuilder();
			StringBuilder sbColumnName = new StringBuilder();
			StringBuilder sbPKeyName = new StringBuilder();
			StringBuilder sbSortOrder = new StringBuilder();
			Int32 lRc = 0;

			// Column 3 is index_col(..., 1), the first key column only. Each index therefore
			// yields one row however many columns it has, which is why ColumnPosition is fixed at
			// 1.
			pCursor.GetString(0, ref sbSchemaName, ref lRc);
			pCursor.GetString(1, ref sbTableName, ref lRc);
			pCursor.GetString(2, ref sbIndexName, ref lRc);
			pCursor.GetString(3, ref sbColumnName, ref lRc);
			// PKeyName holds the index name when status bit 2048 is set and an empty string
			// otherwise.
			pCursor.GetString(4, ref sbPKeyName, ref lRc);
			// SortOrder is the first character of index_colorder for key column 1.
			pCursor.GetString(5, ref sbSortOrder, ref lRc);


			DataRow rowInd = dtInd.NewRow();
			rowInd["RecNo"]						= ++lRowCount;
			rowInd["CatalogName"]				= null;
			rowInd["SchemaName"]				= sbSchemaName.ToString();
			rowInd["TableName"]					= sbTableName.ToString();
			rowInd["IndexName"]					= sbIndexName.ToString();
			rowInd["ColumnName"]				= sbColumnName.ToString();
			rowInd["ColumnPosition"]			= (short) 1;
			rowInd["PKeyName"]					= sbPKeyName.ToString();
			// IndexType echoes the requested flags cast to short rather than a value per index, so
			// with itUnique|itSecondary every row carries the combined value.
			rowInd["IndexType"]					= (short) uIndexType;
			rowInd["SortOrder"]					= sbSortOrder.ToString();
			// Filter is always an empty string.
			rowInd["Filter"]					= String.Empty;
			
			dtInd.Rows.Add(rowInd);
		}

		pCursor.Release();
		pStmt.Release();

		return dtInd;
	}

	// -------------------------------------------------------------------------
	// GetObjectList
	// -------------------------------------------------------------------------
	/// <summary>
	/// Returns a sequence of different objects matching a given type.
	/// </summary>
	/// <param name="eObj">Object type to search for</param>
	/// <returns></returns>
	public DataTable GetObjectList(ObjectType eObj)
	{
		// ---------------------------------------------------------------------
		// Build the query string
		// ---------------------------------------------------------------------
		String szOwner;

		// -- Match the owner name
		if (schemaName != null && schemaName.Length > 0)
			szOwner = String.Format("and (uid=user_id('{0}') or (user_id('{0}') " 
				+ "is null and uid=user_id())) ", EscapeLiteral(schemaName));
		else
			szOwner = String.Empty;

		// One select per object type, each returning an owner or empty string in column 0 and a
		// name in column 1, so the single read loop below serves every case.
		StringBuilder pTextBuilder;
		switch (eObj)
		{
			// Catalogs are the names in master..sysdatabases. Column 0 is '', so SchemaName ends
			// up null for every row.
			case ObjectType.otCatalog:
				pTextBuilder = new StringBuilder("select '', name from " +
					"master..sysdatabases order by name");
				break;

			// Data types are systypes rows with usertype from 1 to 100, and otUserdefinedType
			// takes those above 100, so the two lists never overlap. Only the latter, together
			// with procedures, tables and views, get the owner filter.
			case ObjectType.otDataType:
				pTextBuilder = new StringBuilder("select user_name(uid), name from systypes where " +
					"usertype>0 and usertype<=100 order by name");
				break;

			case ObjectType.otProcedure:
				pTextBuilder = new StringBuilder("select user_name(uid), name from sysobjects where type='P' " + szOwner +
					"order by name");
				break;

			// Schemas are sysusers rows where uid equals gid, and otUser takes the rows where they
			// differ. Neither list is filtered by owner.
			case ObjectType.otSchema:
				pTextBuilder = new StringBuilder("select '', name from sysusers where uid=gid order by name");
				break;

			// Tables cover objects of type 'U' and 'S' together.
			case ObjectType.otTable:
				pTextBuilder = new StringBuilder("select user_name(uid), name from sysobjects where type " +
					"in ('U', 'S') " + szOwner + "order by name");
				break;

			case ObjectType.otUserdefinedType:
				pTextBuilder = new StringBuilder("select user_name(uid), name from " +
				    "systypes " +
					"where usertype>100 " + szOwner + "order by name");
				break;

			case ObjectType.otUser:
				pTextBuilder = new StringBuilder("select '', name from sysusers where uid<>gid order by name");
				break;

			case ObjectType.otView:
				pTextBuilder = new StringBuilder("select user_name(uid), name from sysobjects where type='V' " + szOwner +
					"order by name");
				break;

			// Any other ObjectType throws before a command is created, so nothing needs releasing.
			default:
				throw new NotSupportedException("Specified object type is not supported");
		}

		// ---------------------------------------------------------------------
		// Execute the query
		// ---------------------------------------------------------------------
		DataTable dtObj = BdpMetaDataHelper.CreateObjectTable();
		ISQLCommand pStmt = new ASECommand(connection);
		ISQLCursor pCursor = null;
		Int16 columnCount = 0;
		int lRowCount = 0;

		pStmt.Prepare(pTextBuilder.ToString(), 0);
		pStmt.Execute(out pCursor,  ref columnCount);

		while (pCursor.Next() == (Int16) CommandResultType.Success)
		{
			StringBuilder sbOwner = new StringBuilder();
			StringBuilder sbObjectName = new StringBuilder();
			int lRc = 0;

			pCursor.GetString(0, ref sbOwner, ref lRc);
			pCursor.GetString(1, ref sbObjectName, ref lRc);

			DataRow rowObj = dtObj.NewRow();
			rowObj["RecNo"] = ++lRowCount;
			// A blank or whitespace-only owner becomes null; any other owner is stored untrimmed.
			rowObj["SchemaName"] = sbOwner.ToString().Trim().Length > 0 ? sbOwner.ToString() : null;
			// Category is always null.
			rowObj["Category"] = null;
			rowObj["ObjectName"] = sbObjectName.ToString();
			dtObj.Rows.Add(rowObj);
		}

		pCursor.Release();
		pStmt.Release();

		return dtObj;
	}

	// -------------------------------------------------------------------------
	// GetProcedureParams
	// -------------------------------------------------------------------------
	/// <summary>
	/// Returns a datatable that provides information about the parameters of the
	/// desired procedures matching a given parameter name.
	/// </summary>
	/// <param name="szProcName">The name of the procedure : may include a % sign for wildcards</param>
	/// <param name="szParamName">Parameter name to search for : may include a % sign for wildcards</param>
	/// <returns></returns>
	public DataTable GetProcedureParams(String szProcName, String szParamName)
	{
		// The select list differs in order from GetColumns. Parameter direction comes fourth, the
		// type name follows the subtype, and a precision value and a length value are both
		// computed, in that order. The direction is 1 when status2 bit 2 is clear and 3 when it is
		// set.
		StringBuilder sbQuery = new StringBuilder(
			"select user_name(so.uid), so.name, sc.name, sc.colid, " +
			"convert(smallint, case  when (sc.status2 & 2)=0                   then 1     " +
								   "else                                             3      " +
			                 "end), " +
			"convert(smallint, case  when st.type in (50)                      then 2     " +
								   "when st.type in (48,52)                    then 3     " +
								   "when st.type in (38,56)                    then  4     " +
								   "when st.type in (59,60,62,109,110,122)     then  7     " +
								   "when st.type in (58,61,111)                then  11     " +
								   "when st.type in (49,123)                   then  9     " +
								   "when st.type in (51,147)                   then  10     " +
								   "when st.type in (55,63,106,108)            then  8     " +
								   "when st.type in (39,47,135,155)            then  1     " +
								   "when st.type in (37,45)                    then  12     " +
								   "when st.type in (34,35)                    then  14     " +
								   "else                                             0      " +
			                 "end), " +
			"convert(smallint, case  when st.type=34                           then  52     " +
								   "when st.type=35                            then  53     " +
								   "else                                             0      " +
			                 "end), " +
			"st.name, " +
			"convert(int, case " +
								 "when st.type in (37,39,45,47)                 then  sc.length     " +
								 "when st.type in (135,155)                     then  sc.length/2     " +
								 "when st.type in (55,63,106,108)               then  sc.prec      " +
								 "else                                                0 " +
						   "end), " +
			"convert(smallint, case  when sc.scale is not null                     then  sc.scale     " +
								   "else                                                 0      " +
			                 "end), " +	
			"convert(int, case " +
								 "when st.type in (50,48,52)                    then  2     " +
								 "when st.type in (38,56)                       then  4     " +
								 "when st.type in (59,60,62,109,110,122)        then  8     " +
								 "when st.type in (49,51,58,61,111,123,147)     then  8     " +
								 "when st.type in (55,63,106,108)               then  sc.prec     " +
								 "when st.type in (34,35,37,39,45,47)           then  sc.length     " +
								 "when st.type in (135,155)                     then  sc.length/2     " +
								 "else 0 " +
						   "end), " +
			"convert(smallint, case  when (sc.status & 8)!=0                       then  1     " +
								   "else                                                 0      " +
							 "end) " +
			"from sysobjects so, syscolumns sc, systypes st "
			);

		// -- Beginning of the where clause
		sbQuery.AppendFormat("where so.name like '{0}' and sc.id=so.id and st.usertype=sc.usertype ",
			EscapeLiteral(szProcName));

		// -- Match the parameter Name
		if( szParamName != null && szParamName.Length > 0)
			sbQuery.AppendFormat("and sc.name like '{0}' ", EscapeLiteral(szParamName));

		// Same owner rule as GetColumns. The procedure name is always applied as a LIKE pattern,
		// so a null name becomes an empty pattern.
		if (schemaName != null && schemaName.Length > 0)
			sbQuery.AppendFormat("and (so.uid=user_id('{0}') or " +
			 	"(user_id('{0}') is null and so.uid=user_id())) ", EscapeLiteral(schemaName));

		// -- Order by clause
		sbQuery.Append("order by so.name, sc.colid");

		// ---------------------------------------------------------------------
		// Execute the query
		// ---------------------------------------------------------------------
		DataTable dtParam = BdpMetaDataHelper.CreateProcedureParamsTable();
		ISQLCommand pStmt = new ASECommand(connection);
		ISQLCursor pCursor = null;
		Int16 columnCount = 0;
		int lRowCount = 0;

		pStmt.Prepare(sbQuery.ToString(), 0);
		pStmt.Execute(out pCursor,  ref columnCount);

		// Rows are read until Next returns anything other than Success.
		while (pCursor.Next() == (Int16) CommandResultType.Success)
		{
			StringBuilder sbSchemaName = new StringBuilder();
			StringBuilder sbProcName = new StringBuilder();
			StringBuilder sbParamName = new StringBuilder();
			Int16 paramPos = 0; Int16 paramType = 0; Int16 paramDataType = 0;
			Int16 paramSubType = 0; StringBuilder sbTypeName = new StringBuilder();
			Int32 cbPrecision = 0; Int16 cbScale = 0; 
			Int32 cbParamLen = 0; 
			Int16 lNullable = 0; Int32 lRc = 0;

			pCursor.GetString(0, ref sbSchemaName, ref lRc);
			pCursor.GetString(1, ref sbProcName, ref lRc);
			pCursor.GetString(2, ref sbParamName, ref lRc);
			pCursor.GetShort(3, ref paramPos, ref lRc);
			// paramType is 1 or 3 from the status2 test; GetProcedures counts the same bit to give
			// its OutParams figure.
			pCursor.GetShort(4, ref paramType, ref lRc);
			pCursor.GetShort(5, ref paramDataType, ref lRc);
			pCursor.GetShort(6, ref paramSubType, ref lRc);
			pCursor.GetString(7, ref sbTypeName, ref lRc);
			// cbPrecision takes the shorter size CASE (length, half length or prec, otherwise 0),
			// and cbParamLen takes the fuller one, which also gives 2, 4 or 8 for fixed-size
			// codes. For example, code 56 gives precision 0 and length 4.
			pCursor.GetLong(8, ref cbPrecision, ref lRc);
			pCursor.GetShort(9, ref cbScale, ref lRc);
			pCursor.GetLong(10, ref cbParamLen, ref lRc);
			pCursor.GetShort(11, ref lNullable, ref lRc);

			DataRow rowParam = dtParam.NewRow();
			rowParam["RecNo"]				= ++lRowCount;
			rowParam["CatalogName"]			= null;
			rowParam["SchemaName"]			= sbSchemaName.ToString();
			rowParam["ProcName"]			= sbProcName.ToString();
			rowParam["ParamName"]			= sbParamName.ToString();
			// ParamPosition is sc.colid, so parameters appear in the order given by "order by
			// so.name, sc.colid".
			rowParam["ParamPosition"]		= paramPos;
			rowParam["ParamType"]			= paramType;
			rowParam["ParamDataType"]		= paramDataType;
			rowParam["ParamSubtype"]		= paramSubType;
			rowParam["ParamTypeName"]		= sbTypeName.ToString();
			rowParam["ParamPrecision"]		= cbPrecision;
			rowParam["ParamScale"]			= cbScale;
			rowParam["ParamLength"]			= cbParamLen;
			rowParam["ParamNullable"]		= lNullable;
			
			dtParam.Rows.Add(rowParam);
		}

		pCursor.Release();
		pStmt.Release();

		return dtParam;
	}

	// -------------------------------------------------------------------------
	// GetProcedures
	// -------------------------------------------------------------------------
	/// <summary>
	/// Returns a datatable that provides information about the desired procedures
	/// matching a given procedure type.
	/// </summary>
	/// <param name="szProcName">The name of the procedure : may include a % sign for wildcards</param>
	/// <param name="eProc">Procedure category</param>
	/// <returns></returns>
	public DataTable GetProcedures(String szProcName, ProcedureType eProc)
	{
		// Only ptProcedure is accepted; any other value throws before any SQL is built or run.
		if (eProc != ProcedureType.ptProcedure)
			throw new NotSupportedException("Specified procedure type is not supported");

		// ---------------------------------------------------------------------
		// Build the query string
		// ---------------------------------------------------------------------
		StringBuilder sbQuery = new StringBuilder(
			"select user_name(so.uid), so.name, " +
			"convert(smallint, (select count(*) from syscolumns where id=so.id)), " +
			"convert(smallint, (select count(*) from syscolumns where id=so.id and " +
			"(status2 & 2)!=0)) from sysobjects so where so.type='P' "
			);

		// -- Match the Procedure Name
		if( szProcName != null && szProcName.Length > 0)
			sbQuery.AppendFormat("and so.name like '{0}' ", EscapeLiteral(szProcName));

		// The name filter is optional here: a null or empty szProcName lists every object of type
		// 'P', narrowed only by the owner filter below.
		if (schemaName != null && schemaName.Length > 0)
			sbQuery.AppendFormat("and (so.uid=user_id('{0}') or " +
			 	"(user_id('{0}') is null and so.uid=user_id())) ", EscapeLiteral(schemaName));

		// -- Order by clause
		sbQuery.Append("order by so.name");

		// ---------------------------------------------------------------------
		// Execute the query
		// ---------------------------------------------------------------------
		DataTable dtProc = BdpMetaDataHelper.CreateProcedureTable();
		ISQLCommand pStmt = new ASECommand(connection);
		ISQLCursor pCursor = null;
		Int16 columnCount = 0;
		int lRowCount = 0;

		pStmt.Prepare(sbQuery.ToString(), 0);
		pStmt.Execute(out pCursor,  ref columnCount);

		while (pCursor.Next() == (Int16) CommandResultType.Success)
		{
			StringBuilder sbSchemaName = new StringBuilder();
			StringBuilder sbProcName = new StringBuilder();
			Int16 lInParams = 0; Int16 lOutParams = 0;
			int lRc = 0;

			pCursor.GetString(0, ref sbSchemaName, ref lRc);
			pCursor.GetString(1, ref sbProcName, ref lRc);
			// lInParams is the count of all syscolumns rows for the procedure, and lOutParams
			// counts those with status2 bit 2 set. A procedure with three parameters, one of them
			// flagged, gives 3 and 1.
			pCursor.GetShort(2, ref lInParams, ref lRc);
			pCursor.GetShort(3, ref lOutParams, ref lRc);

			DataRow rowProc = dtProc.NewRow();
			rowProc["RecNo"]			= ++lRowCount;
			rowProc["CatalogName"]		= null;
			rowProc["SchemaName"]		= sbSchemaName.ToString();
			rowProc["ProcName"]			= sbProcName.ToString();
			// ProcType echoes eProc, which after the check at the top is always ptProcedure.
			rowProc["ProcType"]			= (int) eProc;
			rowProc["InParams"]			= lInParams;
			rowProc["OutParams"]		= lOutParams;
			
			dtProc.Rows.Add(rowProc);
		}

		pCursor.Release();
		pStmt.Release();

		return dtProc;
	}

	// -------------------------------------------------------------------------
	// GetProperty
	// -------------------------------------------------------------------------
	/// <summary>
	/// Gets the desired property from the meta data class and returns it in the
	/// Value reference parameter. The desired property is specified using enum
	/// MetaDataProps.
	/// </summary>
	/// <param name="eMetaProp">Which property to get</param>
	/// <param name="Value">The property value</param>
	public void GetProperty(MetaDataProps eMetaProp, out Object Value)
	{
		switch (eMetaProp)
		{
			case MetaDataProps.mpUrlOptions:
				Value = String.Empty;
				break;
			// Each request runs "select db_name()" on the connection through Utils, so the value
			// is the current database at call time rather than a cached one.
			case MetaDataProps.mpCatalogName:
				Value = Utils.GetStringProperty(connection,
					"select db_name()");
				break;
			// The version text is fetched from the server on every request as well.
			case MetaDataProps.mpDBMSVersion:
				Value = Utils.GetStringProperty(connection,
					"select @@version");
				break;
			// The blob size, height and row limits are all Int32.MaxValue, and the index column
			// and cursor name limits are fixed constants; none of them is read from the server.
			case MetaDataProps.mpMaxBlobSize:
				Value = Int32.MaxValue;
				break;
			case MetaDataProps.mpMaxColumnInIndex:
				Value = 250;
				break;
			case MetaDataProps.mpMaxCursorName:
				Value = 30;
				break;
			case MetaDataProps.mpMaxHeight:
				Value = Int32.MaxValue;
				break;
			case MetaDataProps.mpMaxRows:
				Value = Int32.MaxValue;
				break;
			// Both properties return the same field that SetProperty fills for either name.
			case MetaDataProps.mpObjectName:
			case MetaDataProps.mpTableName:
				Value = objectName;
				break;
			// The postfix and the quote character are both a double quote, matching the wrapping
			// done for mpQuotedObjectName.
			case MetaDataProps.mpPostfixTableName:
				Value = "\"";
				break;
			case MetaDataProps.mpQuoteChar:
				Value = "\"";
				break;
			case MetaDataProps.mpQuotedTableName:
				Value = String.Empty;
				break;
			case MetaDataProps.mpSpecialTables:
				Value = true;
				break;
			case MetaDataProps.mpSupportedStmts:
				Value = true;
				break;
			// With objectName Orders the value is "Orders" including the quotes, and an empty name
			// gives just two quote characters.
			case MetaDataProps.mpQuotedObjectName:
				Value = String.Format("{0}{1}{0}", '\"', objectName);
				break;
			case MetaDataProps.mpQuoteObjects:
				Value = quoteObjects;
				break;
			case MetaDataProps.mpSchemaName:
				Value = schemaName;
				break;
			// "%" is the wildcard the query methods pass through to LIKE.
			case MetaDataProps.mpSearchPattern:
				Value = "%"; //Wildcards are supported
				break;
			// mpServerName and mpServerVersion return the booleans true and false, not text.
			case MetaDataProps.mpServerName:
				Value = true;
				break;
			case MetaDataProps.mpServerVersion:
				Value = false;
				break;
			case MetaDataProps.mpSupportedIsolation:
				Value = BdpIsolation.biReadCommitted;
				break;
			// Any other property yields null without raising an error.
			default : 
				Value = null;
				break;
		}
	}

	// -------------------------------------------------------------------------
	// GetTables
	// -------------------------------------------------------------------------
	/// <summary>
	/// Returns a datatable that provides information about the desired tables
	/// matching a given table name and a table type.
	/// </summary>
	/// <param name="szTableName">The name of the table : may include a % sign for wildcards</param>
	/// <param name="eTable">Table type</param>
	/// <returns></returns>
	public DataTable GetTables(String szTableName, TableType eTable)
	{
		// Any flag outside table, view and synonym makes the masked value differ from the input
		// and is rejected, as is a value with no flags at all.
		// -- See if the caller specified an invalid table type
		TableType eMaskedType = eTable & (TableType.ttTable | TableType.ttView |
			TableType.ttSynonym);

		if (eMaskedType != eTable || eMaskedType == 0)
			throw new NotSupportedException("Specified table type is not supported");

		// ---------------------------------------------------------------------
		// Build the query string
		// ---------------------------------------------------------------------
		StringBuilder sbQuery = new StringBuilder(
			"select user_name(so.uid), so.name from sysobjects so "
			);

		// Builds the quoted list for "so.type in (...)"; for example, ttTable|ttView gives
		// 'U','V'. Because the check above rejects a zero mask, the list is never empty.
		StringBuilder sbObjType = new StringBuilder();
		if ((eMaskedType & TableType.ttTable) > 0)
			sbObjType.Append("'U'");

		if ((eMaskedType & TableType.ttView) > 0)
			sbObjType.Append((sbObjType.Length > 0) ? ",'V'" : "'V'");

		if ((eMaskedType & TableType.ttSynonym) > 0)
			sbObjType.Append((sbObjType.Length > 0) ? ",'S'" : "'S'");

		// -- Beginning of the where clause
		sbQuery.AppendFormat("where so.type in ({0}) ", sbObjType.ToString());

		// -- Match the table name
		if (szTableName != null && szTableName.Length > 0)
			sbQuery.AppendFormat("and so.name like '{0}' ", EscapeLiteral(szTableName));

		// Same owner rule as the other queries. A null or empty szTableName skips the name filter,
		// so every object of the chosen types is listed.
		if (schemaName != null && schemaName.Length > 0)
			sbQuery.AppendFormat("and (so.uid=user_id('{0}') or " +
			 	"(user_id('{0}') is null and so.uid=user_id())) ", EscapeLiteral(schemaName));

		// -- Order by clause
		sbQuery.Append("order by so.name");

		// ---------------------------------------------------------------------
		// Execute the query
		// ---------------------------------------------------------------------
		DataTable dtTable = BdpMetaDataHelper.CreateTableTable();
		ISQLCommand pStmt = new ASECommand(connection);
		ISQLCursor pCursor = null;
		Int16 columnCount = 0;
		int lRowCount = 0;

		pStmt.Prepare(sbQuery.ToString(), 0);
		pStmt.Execute(out pCursor,  ref columnCount);

		while (pCursor.Next() == (Int16) CommandResultType.Success)
		{
			StringBuilder sbSchemaName = new StringBuilder();
			StringBuilder sbTableName = new StringBuilder();
			int lRc = 0;

			pCursor.GetString(0, ref sbSchemaName, ref lRc);
			pCursor.GetString(1, ref sbTableName, ref lRc);

			DataRow rowTable = dtTable.NewRow();
			rowTable["RecNo"]				= ++lRowCount;
			rowTable["CatalogName"]			= null;
			rowTable["SchemaName"]			= sbSchemaName.ToString();
			rowTable["TableName"]			= sbTableName.ToString();
			// TableType echoes the requested eTable, so with ttTable|ttView every row, whether
			// table or view, carries the combined value.
			rowTable["TableType"]			= (int) eTable;
			dtTable.Rows.Add(rowTable);
		}

		pCursor.Release();
		pStmt.Release();

		return dtTable;
	}

	// -------------------------------------------------------------------------
	// SetProperty
	// -------------------------------------------------------------------------
	/// <summary>
	/// Sets a property in the meta data class to the given value. The desired
	/// property is specified using enum MetaDataProps.
	/// </summary>
	/// <param name="eMetaProp">Which property to set</param>
	/// <param name="Value">Property value</param>
	public void SetProperty(MetaDataProps eMetaProp, Object Value)
	{
		// Only the schema name, the object name and the quote flag are stored; any other property
		// is ignored without error. The schema name stored here narrows every later query method.
		switch (eMetaProp)
		{
			case MetaDataProps.mpSchemaName:
				// The cast throws InvalidCastException when Value is not a string. A null is
				// accepted and turns the owner filter off.
				schemaName = (String) Value;
				break;

			case MetaDataProps.mpObjectName:
			case MetaDataProps.mpTableName:
				objectName = (String) Value;
				break;

			case MetaDataProps.mpQuoteObjects:
				// Unboxing to bool throws when Value is null or is not a boolean, so the flag
				// keeps its previous value in that case.
				quoteObjects = (bool) Value;
				break;
		}
	}

	// -------------------------------------------------------------------------
	// GetSchemaTable
	// -------------------------------------------------------------------------
	/// <summary>
	/// Returns a datatable that provides information about the result set returned by
	/// the given data reader object.
	/// </summary>
	/// <param name="reader">The datareader containing the metadata</param>
	/// <param name="schemaCommand">The schema command that generated the metadata for the reader</param>
	/// <returns></returns>
	public DataTable GetSchemaTable(IDataReader reader, IDbCommand schemaCommand)
	{
		// ---------------------------------------------------------------------
		// Build the query string
		// ---------------------------------------------------------------------
		String szTableName = BdpMetaDataHelper.GetTableName(schemaCommand.CommandText,
			CommandType.Text);

		// Table name is matched by exact equality rather than LIKE, so wildcards have no effect,
		// and rows come back ordered by colid. The select list order is: column name, owner,
		// table, colid, length, precision, scale, .NET type name, category, subtype, IsLong flag,
		// nullable flag and auto-increment flag.
		StringBuilder sbQuery = new StringBuilder(
			"select sc.name, user_name(so.uid), so.name, " +
			"convert(int, sc.colid), " +
			"convert(int, case " +
								 "when st.type in (50,48,52) then 2 " +
								 "when st.type in (38,56) then 4 " +
								 "when st.type in (59,60,62,109,110,122) then 8 " +
								 "when st.type in (49,51,58,61,111,123,147) then 8 " +
								 "when st.type in (55,63,106,108) then sc.prec " +
								 "when st.type in (34,35,37,39,45,47) then sc.length " +
								 "when st.type in (135,155) then sc.length/2 " +
								 "else 0 " +
						   "end), " +
			"convert(smallint, case " +
								 "when st.type in (37,39,45,47) then sc.length " +
								 "when st.type in (135,155) then sc.length/2 " +
								 "when st.type in (55,63,106,108) then sc.prec " +
								 "else 0 " +
						   "end), " +
			"convert(smallint, case  when sc.scale is not null then sc.scale " +
								   "else 0 " +
			                 "end), " +
			"case " +
				"when st.type in (48,50,52) then 'System.Int16' " +
				"when st.type in (38,56) then 'System.Int32' " +
				"when st.type in (59,60,62,109,110,122) then 'System.Double' " +
				"when st.type in (49,51,58,61,111,123,147) then 'System.DateTime' " +
				"when st.type in (55,63,106,108) then 'System.Decimal' " +
				"when st.type in (39,47,135,155) then 'System.String' " +
				"when st.type in (34,35,37,45) then 'System.Byte[]' " +
			"end, " +
			"convert(int, case " +
								 "when st.type in (50) then 2 " +
								 "when st.type in (48,52) then 3 " +
								 "when st.type in (38,56) then 4 " +
								 "when st.type in (59,60,62,109,110,122) then 7 " +
								 "when st.type in (58,61,111) then 11 " +
								 "when st.type in (49,123) then 9 " +
								 "when st.type in (51,147) then 10 " +
								 "when st.type in (55,63,106,108) then 8 " +
								 "when st.type in (39,47,135,155) then 1 " +
								 "when st.type in (37,45) then 12 " +
								 "when st.type in (34,35) then 14 " +
								 "else 0 " +
						   "end), " +
			"convert(int, case " +
								 "when st.type=34 then 52 " +
								 "when st.type=35 then 53 " +
							     "else 0 " +
						   "end), " +
			"convert(smallint, case " +
								 "when st.type in (34,35) then 1 " +
								 "else 0 " +
						   "end), " +
			"convert(smallint, case " +
								 "when (sc.status & 8)!=0 then 1 " +
								 "else 0 " +
						   "end), " +
			"convert(smallint, case " +
								 "when (sc.status & 128)!=0 then 1 " +
								 "else 0 " +
						   "end) " +
			"from sysobjects so, syscolumns sc, systypes st "
			);

		// -- Beginning of the where clause
		sbQuery.AppendFormat("where so.name='{0}' and sc.id=so.id and st.usertype=" +
			"sc.usertype ", EscapeLiteral(szTableName));

		// Same owner rule as the other queries, applied to the single table taken from the command
		// text.
		if (schemaName != null && schemaName.Length > 0)
			sbQuery.AppendFormat("and (so.uid=user_id('{0}') or " +
			 	"(user_id('{0}') is null and so.uid=user_id())) ", EscapeLiteral(schemaName));

		// -- Order by clause
		sbQuery.Append("order by sc.colid");

		// ---------------------------------------------------------------------
		// Execute the query
		// ---------------------------------------------------------------------
		DataTable dtSchemaTable = BdpMetaDataHelper.CreateSchemaTable();
		ISQLCommand pStmt = new ASECommand(connection);
		ISQLCursor pCursor = null;
		Int16 columnCount = 0;

		pStmt.Prepare(sbQuery.ToString(), 0);
		pStmt.Execute(out pCursor,  ref columnCount);

		while (pCursor.Next() == (Int16) CommandResultType.Success)
		{
			StringBuilder sbColName = new StringBuilder();
			Int32 lRc = 0;

			// Only the column name is read first. The remaining columns are read only when the
			// reader's result includes that name, so columns outside the projection produce no
			// schema row.
			pCursor.GetString(0, ref sbColName, ref lRc);

			// -- Check if the column is part of the projection list
			if (BdpMetaDataHelper.IsProjectedColumn(reader, sbColName.ToString()))
			{
				StringBuilder sbSchemaName = new StringBuilder();
				StringBuilder sbTableName = new StringBuilder();
				StringBuilder sbDataType = new StringBuilder();
				Int32 colColumnPos = 0;
				Int32 cbColumnLen = 0;
				Int32 providerType = 0;
				Int32 providerSubType = 0;
				Int16 scale = 0;
				Int16 precision = 0;
				Int16 isLong = 0;
				Int16 isNullable = 0;
				Int16 isAutoIncrement = 0;

				pCursor.GetString(1, ref sbSchemaName, ref lRc);
				pCursor.GetString(2, ref sbTableName, ref lRc);
				pCursor.GetLong(3, ref colColumnPos, ref lRc);
				pCursor.GetLong(4, ref cbColumnLen, ref lRc);
				pCursor.GetShort(5, ref precision, ref lRc);
				pCursor.GetShort(6, ref scale, ref lRc);
				// The type name comes from a CASE in the query; for example, code 56 gives
				// "System.Int32". Codes outside every list hit no branch and get no name from that
				// CASE.
				pCursor.GetString(7, ref sbDataType, ref lRc);
				pCursor.GetLong(8, ref providerType, ref lRc);
				pCursor.GetLong(9, ref providerSubType, ref lRc);
				pCursor.GetShort(10, ref isLong, ref lRc);
				pCursor.GetShort(11, ref isNullable, ref lRc);
				pCursor.GetShort(12, ref isAutoIncrement, ref lRc);

				// -- create the schema row
				DataRow rowSchemaTable = dtSchemaTable.NewRow();
				rowSchemaTable["ColumnName"]			= sbColName.ToString();
				// ColumnOrdinal is the table's colid, not the column's position in the reader.
				rowSchemaTable["ColumnOrdinal"]			= colColumnPos;
				rowSchemaTable["ColumnSize"]			= cbColumnLen;
				rowSchemaTable["NumericPrecision"]		= precision;
				rowSchemaTable["NumericScale"]			= scale;
				// With throwOnError set to false, Type.GetType returns null instead of throwing
				// when the name does not resolve.
				rowSchemaTable["DataType"]				= Type.GetType(sbDataType.ToString(), false);
				rowSchemaTable["ProviderType"]			= providerType;
				// IsLong is true only for type codes 34 and 35, the same codes that get category
				// 14 and subtypes 52 and 53.
				rowSchemaTable["IsLong"]				= (isLong == 1);
				rowSchemaTable["AllowDBNull"]			= (isNullable == 1);
				// IsAutoIncrement comes from status bit 128, and AllowDBNull comes from bit 8, as
				// in GetColumns.
				rowSchemaTable["IsAutoIncrement"]		= (isAutoIncrement == 1);
				// IsReadOnly, IsRowVersion, IsUnique and IsKeyColumn are always false; the query
				// does not consult index data.
				rowSchemaTable["IsReadOnly"]			= false;
				rowSchemaTable["IsRowVersion"]			= false;
				rowSchemaTable["IsUnique"]				= false;
				rowSchemaTable["IsKeyColumn"]			= false;
				rowSchemaTable["BaseSchemaName"]		= sbSchemaName.ToString();
				rowSchemaTable["BaseCatalogName"]		= null;
				rowSchemaTable["BaseTableName"]			= sbTableName.ToString();
				rowSchemaTable["BaseColumnName"]		= sbColName.ToString();
				rowSchemaTable["ProviderSubType"]		= providerSubType;

				dtSchemaTable.Rows.Add(rowSchemaTable);
			}
		}

		// Released in the same order as elsewhere: the cursor first, then the command.
		pCursor.Release();
		pStmt.Release();

		return dtSchemaTable;
	}
}
}
