// Stand-in for the SQL Server that holds Birokrat's databases. The run's .config registers this
// factory under the provider name "SqlServer", so the program's DataConnections reach
// PostgreSQL through linq2db's own PostgreSQL provider and Npgsql. The SQL Server connection
// string is turned into an Npgsql one: SERVER gives host and port ("host,port"), Database is
// kept as it is, and Trusted_Connection signs in as the local user's role.
using System;
using System.Collections.Generic;
using System.Data.Common;
using LinqToDB.Configuration;
using LinqToDB.DataProvider;
using LinqToDB.DataProvider.PostgreSQL;
using LinqToDB.Internal.DataProvider.PostgreSQL;
using Npgsql;

namespace SqlServerOnPostgres
{
    public class SqlServerOnPostgresFactory : IDataProviderFactory
    {
        private static readonly Lazy<SqlServerOnPostgresProvider> Provider = new Lazy<SqlServerOnPostgresProvider>(() => new SqlServerOnPostgresProvider());

        public IDataProvider GetDataProvider(IEnumerable<NamedValue> attributes) => Provider.Value;
    }

    public class SqlServerOnPostgresProvider : PostgreSQLDataProvider
    {
        public SqlServerOnPostgresProvider() : base("SqlServer", PostgreSQLVersion.v15)
        {
        }

        protected override DbConnection CreateConnectionInternal(string connectionString)
        {
            return base.CreateConnectionInternal(ToNpgsqlConnectionString(connectionString));
        }

        public static string ToNpgsqlConnectionString(string sqlServerConnectionString)
        {
            var source = new DbConnectionStringBuilder { ConnectionString = sqlServerConnectionString };
            var server = ((string)source["SERVER"]).Trim().Split(',');
            var target = new NpgsqlConnectionStringBuilder
            {
                Host = server[0],
                Database = (string)source["Database"],
            };
            if (server.Length > 1)
            {
                target.Port = int.Parse(server[1]);
            }

            if (source.TryGetValue("Trusted_Connection", out var trusted) && string.Equals((string)trusted, "True", StringComparison.OrdinalIgnoreCase))
            {
                target.Username = Environment.UserName;
            }

            return target.ConnectionString;
        }
    }
}
