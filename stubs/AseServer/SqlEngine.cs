// Stand-in for an ASE server: runs the ASE dialect that the provider and its users send on
// SQLite, one SQLite file a database, with ASE's catalogs as views over SQLite's own schema.
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace AseServer;

public class Result
{
    public List<Column> Columns;
    public List<object[]> Rows;
    public int Count = -1;
    public string NewDatabase, OldDatabase;
}

public class SqlError : Exception
{
    public int Number;
    public byte Severity;
    public List<Result> Before = new();

    public SqlError(int number, byte severity, string message) : base(message)
    {
        Number = number;
        Severity = severity;
    }
}

public class SqlEngine : IDisposable
{
    private const string Version = "Adaptive Server Enterprise stand-in/1.0/SQLite";

    private static int sessions;
    private readonly int spid = Interlocked.Increment(ref sessions);
    private readonly string folder;
    private SqliteConnection connection;
    private string database;

    public bool InTransaction { get; private set; }

    public SqlEngine(string folder)
    {
        this.folder = folder;
        Open("master");
    }

    private static string PathOf(string folder, string name) => Path.Combine(folder, name.ToLowerInvariant() + ".db");

    // Creates a database file with the catalog tables that hold users, types and procedures.
    public static bool CreateDatabaseFile(string folder, string name)
    {
        string path = PathOf(folder, name);
        if (File.Exists(path))
            return false;
        using var db = new SqliteConnection($"Data Source={path}");
        db.Open();
        var sql = new StringBuilder(
            "create table sysusers (uid int, gid int, name varchar(30));" +
            "insert into sysusers values (0, 0, 'public'), (1, 0, 'dbo');" +
            "create table systypes (usertype int, type int, length int, prec int, scale int, name varchar(30), uid int);" +
            "create table ase_procs (id int, name varchar(255), uid int);" +
            "create table ase_procparams (id int, name varchar(255), colid int, usertype int, length int, prec int, scale int, status int, status2 int);");
        using var command = db.CreateCommand();
        foreach (var type in AseType.BuiltIn)
            sql.Append($"insert into systypes values ({type.UserType}, {type.Type}, {type.Length}, {type.Precision?.ToString() ?? "null"}, {type.Scale?.ToString() ?? "null"}, '{type.Name}', 1);");
        command.CommandText = sql.ToString();
        command.ExecuteNonQuery();
        return true;
    }

    private void Open(string name)
    {
        if (!File.Exists(PathOf(folder, name)))
            throw new SqlError(911, 11, $"Attempt to locate entry in sysdatabases for database '{name}' by name failed.");
        connection?.Dispose();
        connection = new SqliteConnection($"Data Source={PathOf(folder, name)};Pooling=False");
        connection.Open();
        database = name;
        RegisterFunctions();
        Run(
            "create temp table sysdatabases (name varchar(30), dbid int);" +
            "create temp view sysobjects as " +
            "select 1000 + m.rowid as id, m.name as name, case m.type when 'view' then 'V' else 'U' end as type, 1 as uid " +
            "from main.sqlite_master m where m.type in ('table', 'view') and m.name not like 'sqlite%' " +
            "and m.name not in ('sysusers', 'systypes', 'ase_procs', 'ase_procparams') " +
            "union all select id, name, 'P', uid from main.ase_procs " +
            "union all select column1, column2, 'S', 1 from (values (1, 'sysobjects'), (2, 'sysindexes'), (3, 'syscolumns'), " +
            "(4, 'systypes'), (10, 'sysusers'));" +
            "create temp view syscolumns as " +
            "select 1000 + m.rowid as id, p.name as name, p.cid + 1 as colid, " +
            "coalesce(ut.usertype, ase_coltype(p.type, 'usertype')) as usertype, " +
            "coalesce(ut.length, ase_coltype(p.type, 'length')) as length, " +
            "coalesce(ut.prec, ase_coltype(p.type, 'prec')) as prec, coalesce(ut.scale, ase_coltype(p.type, 'scale')) as scale, " +
            "ase_coltype(p.type, 'identity') * 128 + case when p.\"notnull\" = 0 and ase_coltype(p.type, 'identity') = 0 then 8 else 0 end as status, " +
            "0 as status2 " +
            "from main.sqlite_master m join pragma_table_info(m.name) p " +
            "left join main.systypes ut on ut.usertype > 100 and ut.name = p.type " +
            "where m.type in ('table', 'view') " +
            "union all select id, name, colid, usertype, length, prec, scale, status, status2 from main.ase_procparams;" +
            "create temp view sysindexes as " +
            "select 1000 + m.rowid as id, il.name as name, case when il.origin = 'pk' then 1 else il.seq + 2 end as indid, " +
            "case when il.\"unique\" then 2 else 0 end + case when il.origin = 'pk' then 2048 else 0 end as status " +
            "from main.sqlite_master m join pragma_index_list(m.name) il where m.type = 'table';");
    }

    private void RegisterFunctions()
    {
        connection.CreateFunction("db_name", () => database);
        // The no-argument forms of user_name() and user_id() always give dbo and 1 here, whatever
        // login is connected, while the real server reports the current user of the current
        // database.
        connection.CreateFunction("user_name", () => "dbo");
        connection.CreateFunction("user_name", (long uid) => Scalar("select name from main.sysusers where uid = $a", uid));
        connection.CreateFunction("user_id", () => 1L);
        connection.CreateFunction("user_id", (string name) => Scalar("select uid from main.sysusers where name = $a", name));
        connection.CreateFunction("index_col", (string table, long indid, long position) => Scalar(
            "select ii.name from sysindexes si join sysobjects so on so.id = si.id join pragma_index_info(si.name) ii " +
            "where so.name = $a and si.indid = $b and ii.seqno = $c - 1", table, indid, position));
        connection.CreateFunction("index_colorder", (string table, long indid, long position) => Scalar(
            "select case ii.\"desc\" when 1 then 'DESC' else 'ASC' end from sysindexes si join sysobjects so on so.id = si.id " +
            "join pragma_index_xinfo(si.name) ii where so.name = $a and si.indid = $b and ii.key = 1 and ii.seqno = $c - 1",
            table, indid, position));
        connection.CreateFunction("ase_coltype", (string declaration, string part) =>
        {
            var type = AseType.Parse(declaration);
            return part switch
            {
                "usertype" => type?.UserType,
                "length" => type?.Length,
                "prec" => type?.Precision,
                "scale" => type?.Scale,
                _ => (object)(type?.Identity == true ? 1 : 0),
            };
        });
        connection.CreateFunction("convert", (string type, object value) =>
        {
            var target = AseType.Parse(type);
            if (value is DBNull || value == null || target == null)
                return value;
            if (target.Type is 48 or 52 or 56 or 191 or 50)
                return Convert.ToInt64(Convert.ToDecimal(value, System.Globalization.CultureInfo.InvariantCulture));
            if (target.Type is 62 or 59)
                return Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
            return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        });
    }

    private object Scalar(string sql, params object[] values)
    {
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        for (int i = 0; i < values.Length; i++)
            command.Parameters.AddWithValue("$" + (char)('a' + i), values[i]);
        return command.ExecuteScalar();
    }

    private void Run(string sql, params object[] values)
    {
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        for (int i = 0; i < values.Length; i++)
            command.Parameters.AddWithValue("$" + (char)('a' + i), values[i] ?? DBNull.Value);
        command.ExecuteNonQuery();
    }

    public void Dispose() => connection?.Dispose();

    // Runs a batch: its statements one by one, up to the first that fails.
    public List<Result> Execute(string batch)
    {
        var results = new List<Result>();
        foreach (string statement in Dialect.Split(batch))
        {
            try
            {
                results.Add(Statement(statement));
            }
            catch (SqlError error)
            {
                error.Before = results;
                throw;
            }
            catch (Exception error) when (error is not SqlError)
            {
                string message = Regex.Replace(error.Message, @"^SQLite Error \d+: '(.*)'\.$", "$1", RegexOptions.Singleline);
                // Any failure that SQLite raises is reported only as error 102 at severity 15 when
                // its message mentions a syntax error, and as 208 at severity 16 otherwise,
                // whereas the real server gives each kind of error its own number.
                throw new SqlError(message.Contains("syntax error") ? 102 : 208, (byte)(message.Contains("syntax error") ? 15 : 16), message) { Before = results };
            }
        }
        return results;
    }

    private Result Statement(string sql)
    {
        Match match;
        if ((match = Regex.Match(sql, @"^use\s+(\w+)$", RegexOptions.IgnoreCase)).Success)
        {
            string old = database;
            Open(match.Groups[1].Value);
            return new Result { NewDatabase = database, OldDatabase = old };
        }
        if ((match = Regex.Match(sql, @"^create\s+database\s+(\w+)$", RegexOptions.IgnoreCase)).Success)
        {
            if (!CreateDatabaseFile(folder, match.Groups[1].Value))
                throw new SqlError(1801, 16, $"Database '{match.Groups[1].Value}' already exists.");
            return new Result();
        }
        if ((match = Regex.Match(sql, @"^(begin|commit|rollback)(\s+tran(saction)?)?(\s+\w+)?$", RegexOptions.IgnoreCase)).Success)
        {
            string verb = match.Groups[1].Value.ToLowerInvariant();
            // Transactions do not nest here: a second begin does nothing, and the first commit or
            // rollback ends the whole transaction, whereas the real server counts nested begins
            // and commits only at the outermost commit.
            if (verb == "begin" && !InTransaction || verb != "begin" && InTransaction)
                Run(verb + " transaction");
            InTransaction = verb == "begin";
            return new Result();
        }
        // Every set statement is accepted and ignored, so options such as rowcount or textsize
        // have no effect here, unlike on the real server.
        if (Regex.IsMatch(sql, @"^set\s", RegexOptions.IgnoreCase))
            return new Result();
        if ((match = Regex.Match(sql, @"^(?:exec(?:ute)?\s+)?(sp_addtype|sp_addgroup|sp_adduser)\b(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline)).Success)
        {
            SystemProcedure(match.Groups[1].Value.ToLowerInvariant(), Dialect.Arguments(match.Groups[2].Value));
            return new Result();
        }
        if ((match = Regex.Match(sql, @"^create\s+proc(?:edure)?\s+(\w+)\s*(.*?)\s*\bas\b", RegexOptions.IgnoreCase | RegexOptions.Singleline)).Success)
        {
            CreateProcedure(match.Groups[1].Value, match.Groups[2].Value);
            return new Result();
        }
        if ((match = Regex.Match(sql, @"^create\s+table\s+([\w""]+)\s*\((.*)\)$", RegexOptions.IgnoreCase | RegexOptions.Singleline)).Success)
            return CreateTable(match.Groups[1].Value, match.Groups[2].Value);

        if (sql.Contains("sysdatabases", StringComparison.OrdinalIgnoreCase))
            RefreshDatabases();
        return Query(Dialect.Rewrite(sql, Version, spid));
    }

    private void RefreshDatabases()
    {
        Run("delete from temp.sysdatabases");
        int id = 1;
        // Database ids are handed out in the sorted order of the data files on each refresh, not
        // kept as stored ids, so a database's id can change when another is created.
        foreach (string file in Directory.GetFiles(folder, "*.db").OrderBy(f => f))
            Run("insert into temp.sysdatabases values ($a, $b)", Path.GetFileNameWithoutExtension(file), id++);
    }

    private Result Query(string sql)
    {
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        using var reader = command.ExecuteReader();
        if (reader.FieldCount == 0)
            return new Result { Count = reader.RecordsAffected };

        var names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToList();
        var origins = new (string Table, string Column)[reader.FieldCount];
        foreach (DataRow row in reader.GetSchemaTable().Rows)
            origins[(int)row["ColumnOrdinal"]] = (row["BaseTableName"] as string, row["BaseColumnName"] as string);
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var values = new object[reader.FieldCount];
            reader.GetValues(values);
            rows.Add(values);
        }
        reader.Close();

        var columns = new List<Column>();
        for (int i = 0; i < origins.Length; i++)
        {
            AseType type = null;
            if (origins[i].Table != null)
                type = DeclaredType(Scalar("select type from pragma_table_info($a) where name = $b", origins[i].Table, origins[i].Column) as string);
            // An expression without a name of its own has an empty one, as on ASE.
            string name = Regex.IsMatch(names[i], @"^\w{1,255}$") ? names[i] : "";
            columns.Add(Column.For(name, type, rows.Select(r => r[i])));
        }
        return new Result { Columns = columns, Rows = rows, Count = rows.Count };
    }

    // A declared type, with a user type resolved to the type it was added on.
    private AseType DeclaredType(string declaration)
    {
        var type = AseType.Parse(declaration);
        if (type != null || declaration == null)
            return type;
        var baseType = Scalar("select name from main.systypes where usertype <= 100 and type = (select type from main.systypes where name = $a)", declaration) as string;
        var length = Scalar("select length from main.systypes where name = $a", declaration);
        return baseType == null ? null : AseType.Parse(baseType) with { Length = Convert.ToInt32(length) };
    }

    // ASE's columns are not null unless declared null; an identity column is numbered by a
    // trigger, as SQLite numbers only an integer primary key itself.
    private Result CreateTable(string name, string body)
    {
        var definitions = new List<string>();
        string identity = null;
        foreach (string item in Dialect.SplitTopLevel(body, ','))
        {
            string definition = item.Trim();
            if (Regex.IsMatch(definition, @"^(constraint|primary|unique|foreign|check)\b", RegexOptions.IgnoreCase))
            {
                definitions.Add(definition);
                continue;
            }
            var column = Regex.Match(definition, @"^([\w""]+)\s+([a-z]+(?:\s*\([\d,\s]*\))?)\s*(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            string rest = column.Groups[3].Value;
            if (column.Success && Regex.IsMatch(rest, @"\bidentity\b", RegexOptions.IgnoreCase))
            {
                identity = column.Groups[1].Value;
                var type = Regex.Match(column.Groups[2].Value, @"^([a-z]+)\s*(\(.*\))?$", RegexOptions.IgnoreCase);
                rest = Regex.Replace(rest, @"\b(identity|not\s+null|null)\b", "", RegexOptions.IgnoreCase);
                definition = $"{column.Groups[1].Value} {type.Groups[1].Value} identity{type.Groups[2].Value} {rest}";
            }
            else if (column.Success && !Regex.IsMatch(rest, @"\bnull\b", RegexOptions.IgnoreCase))
            {
                definition += " not null";
            }
            definitions.Add(definition);
        }
        Run(Dialect.Rewrite($"create table {name} ({string.Join(", ", definitions)})", Version, spid));
        if (identity != null)
            Run($"create trigger \"{name.Trim('"')}_identity\" after insert on {name} for each row when new.{identity} is null " +
                $"begin update {name} set {identity} = (select coalesce(max({identity}), 0) + 1 from {name}) where rowid = new.rowid; end");
        return new Result();
    }

    // Records a procedure and its parameters in the catalog; its body is not kept or run.
    private void CreateProcedure(string name, string parameters)
    {
        long id = (long)Scalar("select coalesce(max(id), 100000) + 1 from main.ase_procs");
        Run("insert into main.ase_procs values ($a, $b, 1)", id, name);
        int position = 0;
        foreach (string item in Dialect.SplitTopLevel(parameters.Trim().TrimStart('(').TrimEnd(')'), ','))
        {
            var parameter = Regex.Match(item.Trim(), @"^(@\w+)\s+(\w+(?:\s*\([\d,\s]*\))?)(.*)$", RegexOptions.Singleline);
            if (!parameter.Success)
                continue;
            var type = DeclaredType(parameter.Groups[2].Value);
            bool output = Regex.IsMatch(parameter.Groups[3].Value, @"\bout(put)?\b", RegexOptions.IgnoreCase);
            Run("insert into main.ase_procparams values ($a, $b, $c, $d, $e, $f, $g, 8, $h)", id, parameter.Groups[1].Value,
                ++position, type?.UserType, type?.Length, type?.Precision, type?.Scale, output ? 2 : 1);
        }
    }

    private void SystemProcedure(string name, List<string> arguments)
    {
        switch (name)
        {
            case "sp_addtype":
                // Only the new name and the physical type are used; a nullability argument given
                // to sp_addtype is ignored here, while the real procedure records it with the new
                // type.
                var type = AseType.Parse(arguments.ElementAtOrDefault(1))
                    ?? throw new SqlError(17705, 16, $"Type '{arguments.ElementAtOrDefault(1)}' does not exist.");
                Run("insert into main.systypes values ((select max(max(usertype), 100) + 1 from main.systypes), $a, $b, $c, $d, $e, 1)",
                    type.Type, type.Length, type.Precision, type.Scale, arguments[0]);
                break;
            case "sp_addgroup":
                Run("insert into main.sysusers select max(max(gid), 16383) + 1, max(max(gid), 16383) + 1, $a from main.sysusers", arguments[0]);
                break;
            case "sp_adduser":
                Run("insert into main.sysusers select (select max(uid) + 1 from main.sysusers where uid < 16384), " +
                    "coalesce((select gid from main.sysusers where name = $b and uid = gid), 0), $a",
                    arguments.ElementAtOrDefault(1) ?? arguments[0], arguments.ElementAtOrDefault(2) ?? "public");
                break;
        }
    }
}
