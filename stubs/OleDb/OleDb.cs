// Stand-in for System.Data.OleDb with the Jet provider, which Mono lacks (its OleDbConnection.Open
// throws NotImplementedException). The connection opens the "Data Source" file of its connection
// string as an SQLite database through Mono.Data.Sqlite and runs the command text as given; the
// reader hands back the values as SQLite types them by declared column type (SMALLINT -> Int16,
// INT -> Int32, DOUBLE -> Double, TEXT -> String, NULL -> DBNull), with column names looked up
// whatever their case.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        private readonly SqliteConnection _connection;

        public OleDbConnection(string connectionString)
        {
            var jet = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var sqlite = new SqliteConnectionStringBuilder { DataSource = (string)jet["Data Source"], FailIfMissing = true };
            _connection = new SqliteConnection(sqlite.ConnectionString);
        }

        public void Open()
        {
            _connection.Open();
        }

        public OleDbCommand CreateCommand()
        {
            return new OleDbCommand(_connection.CreateCommand());
        }

        public void Close()
        {
            _connection.Close();
        }
    }

    public class OleDbCommand
    {
        private readonly SqliteCommand _command;

        internal OleDbCommand(SqliteCommand command)
        {
            _command = command;
        }

        public string CommandText
        {
            get { return _command.CommandText; }
            set { _command.CommandText = value; }
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(_command.ExecuteReader());
        }
    }

    public class OleDbDataReader
    {
        private readonly SqliteDataReader _reader;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            _reader = reader;
        }

        public bool Read()
        {
            return _reader.Read();
        }

        public object this[string name]
        {
            get { return _reader[name]; }
        }

        public void Close()
        {
            _reader.Close();
        }
    }
}
