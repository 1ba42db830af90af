// Stand-in for the SQL Server Compact 3.5 ADO.NET provider, which runs on Windows alone: only what
// LINQ to SQL calls, with the storage handed to SQLite through Microsoft.Data.Sqlite.
using System.Collections;
using System.Data.Common;
using System.IO;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeProviderFactory : DbProviderFactory
    {
        public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();

        /// <summary>
        /// Only this Create method is overridden, so the factory's other Create methods fall back
        /// to DbProviderFactory and give null, whereas the real SQL Compact factory builds its own
        /// commands and parameters.
        /// </summary>
        public override DbConnection CreateConnection()
        {
            return new SqlCeConnection();
        }
    }

    public class SqlCeConnection : SqliteConnection
    {
        public override string ConnectionString
        {
            get { return base.ConnectionString; }
            // A pooled handle would outlive DeleteDatabase and go on working on the removed file.
            set { base.ConnectionString = new SqliteConnectionStringBuilder(value) { Pooling = false }.ToString(); }
        }

        public override SqliteCommand CreateCommand()
        {
            return new SqlCeCommand { Connection = this, Transaction = this.Transaction };
        }
    }

    public class SqlCeEngine
    {
        private string connectionString;

        public SqlCeEngine(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// Unlike SqlCeEngine, which throws when the database file already exists, File.Create here
        /// empties an existing file, so calling it again erases the stored rows.
        /// </summary>
        public void CreateDatabase()
        {
            // An empty file is an empty SQLite database.
            string file = Path.GetFullPath(new SqliteConnectionStringBuilder(this.connectionString).DataSource);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.Create(file).Dispose();
        }
    }

    public class SqlCeCommand : SqliteCommand
    {
        // LINQ to SQL writes SQL Server's dialect: an identity column becomes SQLite's self-numbering
        // INTEGER primary key, and @@IDENTITY its last_insert_rowid().
        public override string CommandText
        {
            get { return base.CommandText; }
            // Real SQL Compact runs the command text as given; here only these two exact
            // substrings are rewritten, so any other spelling of them reaches SQLite unchanged.
            set { base.CommandText = value.Replace("INT NOT NULL Identity", "INTEGER NOT NULL").Replace("CONVERT(Int,@@IDENTITY)", "last_insert_rowid()"); }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return new SqlCeDataReader(ExecuteReader(behavior));
        }
    }

    // LINQ to SQL compiles its readers against this type, and SqliteDataReader can't be derived from.
    public class SqlCeDataReader : DbDataReader
    {
        private SqliteDataReader reader;

        internal SqlCeDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public override object this[int i] => this.reader[i];
        public override object this[string name] => this.reader[name];
        public override int Depth => this.reader.Depth;
        public override int FieldCount => this.reader.FieldCount;
        public override bool HasRows => this.reader.HasRows;
        public override bool IsClosed => this.reader.IsClosed;
        public override int RecordsAffected => this.reader.RecordsAffected;
        public override bool GetBoolean(int i) => this.reader.GetBoolean(i);
        public override byte GetByte(int i) => this.reader.GetByte(i);
        public override long GetBytes(int i, long at, byte[] buffer, int offset, int length) => this.reader.GetBytes(i, at, buffer, offset, length);
        public override char GetChar(int i) => this.reader.GetChar(i);
        public override long GetChars(int i, long at, char[] buffer, int offset, int length) => this.reader.GetChars(i, at, buffer, offset, length);
        public override string GetDataTypeName(int i) => this.reader.GetDataTypeName(i);
        public override DateTime GetDateTime(int i) => this.reader.GetDateTime(i);
        public override decimal GetDecimal(int i) => this.reader.GetDecimal(i);
        public override double GetDouble(int i) => this.reader.GetDouble(i);
        public override IEnumerator GetEnumerator() => this.reader.GetEnumerator();
        public override Type GetFieldType(int i) => this.reader.GetFieldType(i);
        public override float GetFloat(int i) => this.reader.GetFloat(i);
        public override Guid GetGuid(int i) => this.reader.GetGuid(i);
        public override short GetInt16(int i) => this.reader.GetInt16(i);
        public override int GetInt32(int i) => this.reader.GetInt32(i);
        public override long GetInt64(int i) => this.reader.GetInt64(i);
        public override string GetName(int i) => this.reader.GetName(i);
        public override int GetOrdinal(string name) => this.reader.GetOrdinal(name);
        public override string GetString(int i) => this.reader.GetString(i);
        public override object GetValue(int i) => this.reader.GetValue(i);
        public override int GetValues(object[] values) => this.reader.GetValues(values);
        public override bool IsDBNull(int i) => this.reader.IsDBNull(i);
        public override bool NextResult() => this.reader.NextResult();
        public override bool Read() => this.reader.Read();
        public override void Close() => this.reader.Close();
    }
}
