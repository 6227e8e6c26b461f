// Stand-in for the Oracle client (Oracle.ManagedDataAccess.Client), for machines with no Oracle
// server: it hands the SQL to PostgreSQL through Npgsql. Data Source is read as host[:port]/service.
using System.Data.Common;
using Npgsql;

namespace Oracle.ManagedDataAccess.Client {
    public class OracleConnection {
        private readonly NpgsqlConnection connection;

        public OracleConnection(string connectionString) {
            DbConnectionStringBuilder oracle = new DbConnectionStringBuilder { ConnectionString = connectionString };
            string[] source = ((string)oracle["Data Source"]).Split('/', 2);
            connection = new NpgsqlConnection(new NpgsqlConnectionStringBuilder {
                Host = source[0],
                Database = source.Length > 1 ? source[1] : null,
                Username = (string)oracle["User ID"],
                Password = (string)oracle["Password"],
            }.ConnectionString);
        }

        public void Open() => connection.Open();

        public void Close() => connection.Close();

        public OracleCommand CreateCommand() => new OracleCommand(connection.CreateCommand());
    }

    public class OracleCommand {
        private readonly NpgsqlCommand command;

        internal OracleCommand(NpgsqlCommand command) {
            this.command = command;
        }

        /// <summary>
        /// CommandText reaches PostgreSQL unchanged, so Oracle-only SQL is not translated, unlike
        /// the real client, which runs it on an Oracle server.
        /// </summary>
        public string CommandText { get => command.CommandText; set => command.CommandText = value; }

        /// <summary>
        /// This stub returns an Npgsql parameter collection, whereas the real client returns an
        /// OracleParameterCollection.
        /// </summary>
        public NpgsqlParameterCollection Parameters => command.Parameters;

        public OracleDataReader ExecuteReader() => new OracleDataReader(command.ExecuteReader());
    }

    public class OracleParameter : NpgsqlParameter {
        public OracleParameter(string name, object value) : base(name, value) { }
    }

    public class OracleDataReader {
        private readonly NpgsqlDataReader reader;

        internal OracleDataReader(NpgsqlDataReader reader) {
            this.reader = reader;
        }

        public bool Read() => reader.Read();

        public object this[string column] => reader[column];
    }
}
