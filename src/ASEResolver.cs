/*
 * Builds parameterized SELECT, INSERT, UPDATE and DELETE text for a table from schema rows, where
 * each DataRow describes one column through fields such as BaseColumnName, ProviderType,
 * IsReadOnly and ColumnSize. Statements use positional "?" markers, and each marker's parameter is
 * added to the command in the same order the marker is written, so text and parameter list stay
 * aligned. Columns that are not Text go into WHERE clauses bound to original values, while columns
 * that are not auto-increment, row-version or read-only go into SET or VALUES lists bound to
 * current values. When Row is set, CreateParameter also copies that row's values into the
 * parameters.
 */
using System;
using System.Text;
using System.Data;
using Borland.Data;
using Borland.Data.Common;
using Borland.Data.Schema;


namespace Ralvodor.Data.ASE
{


	public class ASEResolver : ISQLResolver
	{
		/// <summary>
		/// Stored by the constructor; no method shown here reads it.
		/// </summary>
		private ASEConnection		connection;
		private string[]			excludeFilter = null;
		private string				quotePrefix = "\"";
		private string				quoteSuffix = "\"";
		private string[]			readOnly = null;
		/// <summary>
		/// Optional source of parameter values; while null, the generated parameters carry names,
		/// types and sizes but no values.
		/// </summary>
		private DataRow				row = null;
		
		public ASEResolver(ASEConnection connection)
		{
			this.connection = connection;
		}

		#region ISQLResolver Members

		public string GetDeleteSQL(IDbConnection Conn, IDbCommand Command, DataRowCollection columns, string TableName, BdpUpdateMode UpdateMode)
		{
			StringBuilder			sb = new StringBuilder();
			int						i = 0;
			
			foreach (DataRow column in columns)
			{
				if (IsSearchable(column))
				{
					if (i > 0) sb.Append(" AND ");
                    
					// The WHERE condition uses the column's pre-edit value, so the delete only
					// matches the row as it was loaded.
					sb.AppendFormat("{0} = ?", GetQuotedIdentifier(column["BaseColumnName"]));

                    Command.Parameters.Add(CreateParameter(Command, column, i, true));
					                    
					i++;
				}
			}
			
			return String.Format("DELETE FROM {0} WHERE {1}", GetQuotedIdentifier(TableName), sb.ToString());
		}

		public string GetInsertSQL(IDbConnection Conn, IDbCommand Command, DataRowCollection columns, string TableName)
		{
			StringBuilder			sbFields = new StringBuilder();
			StringBuilder			sbValues = new StringBuilder();
			int						i = 0;
			
			foreach (DataRow column in columns)
			{
				if (IsUpdatable(column))
				{
					if (i > 0) 
					{
						sbFields.Append(", ");
						sbValues.Append(", ");
					}
					
					sbFields.Append(GetQuotedIdentifier(column["BaseColumnName"]));
					sbValues.Append("?");
                    
					// Each "?" written to sbValues is matched by one parameter added here, so
					// sbFields, sbValues and Command.Parameters grow together.
					Command.Parameters.Add(CreateParameter(Command, column, i, false));

					i++;
				}
			}
			
			return String.Format("INSERT INTO {0} ({1}) VALUES ({2})", GetQuotedIdentifier(TableName), sbFields.ToString(), sbValues.ToString());
		}

		public string GetSelectSQL(IDbConnection Conn, DataRowCollection columns, string TableName)
		{
			StringBuilder			sb = new StringBuilder();
			int						i = 0;
			
			foreach (DataRow column in columns)
			{
				if (i > 0) sb.Append(", ");

                sb.Append(GetQuotedIdentifier(column["BaseColumnName"]));
                
				i++;
			}
			
			return String.Format("SELECT {0} FROM {1}", sb.ToString(), GetQuotedIdentifier(TableName));
		}

		public string GetUpdateSQL(IDbConnection Conn, IDbCommand Command, DataRowCollection columns, string TableName, BdpUpdateMode UpdateMode)
		{
			StringBuilder			sbUpdate = new StringBuilder();
			StringBuilder			sbWhere = new StringBuilder();
			int						i = 0;
			
			// Build "SET" clause from updatable columns
			foreach (DataRow column in columns)
			{
				if (IsUpdatable(column))
				{
					if (i > 0) sbUpdate.Append(", ");
                    
					sbUpdate.AppendFormat("{0} = ?", GetQuotedIdentifier(column["BaseColumnName"]));

                    Command.Parameters.Add(CreateParameter(Command, column, i, false));

                    i++;
                    
				}
			}
			// The counter restarts for the WHERE clause, but names stay distinct through the S/U
			// letter. For example, with an auto-increment "id" and a "name" column, the result is
			// UPDATE "t" SET "name" = ? WHERE "id" = ? AND "name" = ?, with parameters @pU0, @pS0
			// and @pS1 in that order.
			i = 0;

			// Build "WHERE" clause from searchable columns
			foreach (DataRow column in columns)
			{
				if (IsSearchable(column))
				{
					if (i > 0) sbWhere.Append(" AND ");

					sbWhere.AppendFormat("{0} = ?", GetQuotedIdentifier(column["BaseColumnName"]));

                    Command.Parameters.Add(CreateParameter(Command, column, i, true));

					i++;
				}
			}
			
			return String.Format("UPDATE {0} SET {1} WHERE {2}", GetQuotedIdentifier(TableName), sbUpdate.ToString(), sbWhere.ToString());
		}

		public string[] ExcludeFilter
		{
			get
			{
				return excludeFilter;
			}
			set
			{
				excludeFilter = value;
			}
		}

		public string QuotePrefix
		{
			get
			{
				return quotePrefix;
			}
			set
			{
				quotePrefix = value;
			}
		}

		public string QuoteSuffix
		{
			get
			{
				return quoteSuffix;
			}
			set
			{
				quoteSuffix = value;
			}
		}

		public string[] ReadOnly
		{
			get
			{
				return readOnly;
			}
			set
			{
				readOnly = value;
			}
		}

		public DataRow Row
		{
			get
			{
				return row;
			}
			set
			{
				row = value;
			}
		}

		#endregion

		// Determines whether column is searchable (not a BLOB)
		// BLOBS cannot be searched for in a query using a dynamically generated text query
		private bool IsSearchable(DataRow column)
		{
			// The cast assumes ProviderType holds a BdpType; an unboxing cast fails on a column
			// whose value has a different type.
			return !((BdpType)column["ProviderType"] == BdpType.Text);
		}

		// Determines whether column is updatable
		private bool IsUpdatable(DataRow column)
		{
			// Each of the three flags must be a stored bool. A DBNull value would make the cast
			// throw.
			return (bool)column["IsAutoIncrement"] == false && (bool)column["IsRowVersion"] == false && (bool)column["IsReadOnly"] == false;
		}
		
		// Create parameter
		private IDbDataParameter CreateParameter(IDbCommand command, DataRow column, int index, bool isSearchable)
		{
		
			IDbDataParameter	param = command.CreateParameter();
			
			// Yields names like @pS2 for the third WHERE column or @pU0 for the first SET/VALUES
			// column.
			param.ParameterName = String.Format("@p{0}{1}", (isSearchable? "S" : "U"), index);
			param.SourceColumn = Convert.ToString(column["BaseColumnName"]);
			// WHERE parameters read the value before editing and SET/VALUES parameters read the
			// edited value, which lets an UPDATE locate the row by its old contents.
			param.SourceVersion = (isSearchable? DataRowVersion.Original : DataRowVersion.Current);
			param.Size = Convert.ToInt32(column["ColumnSize"]);
			
			// Precision and scale are only set when the schema supplies them; Convert.ToByte
			// throws for values above 255.
			if (column["NumericPrecision"] != DBNull.Value)
				param.Precision = Convert.ToByte(column["NumericPrecision"]);
			if (column["NumericScale"] != DBNull.Value)
				param.Scale = Convert.ToByte(column["NumericScale"]);

            if (row != null)
            {
                if (isSearchable)
                    param.Value = row[column["BaseColumnName"].ToString(), DataRowVersion.Original];
                else
                    param.Value = row[column["BaseColumnName"].ToString()];
            }
            
            return param;
		}

		// Given an identifier, returns it wrapped in QuotePrefix and QuoteSuffix characters
		private string GetQuotedIdentifier(object identifier)
		{
			// "Name" becomes "\"Name\"" with the default quotes.
			return quotePrefix + identifier.ToString() + quoteSuffix;
		}

	}
}
