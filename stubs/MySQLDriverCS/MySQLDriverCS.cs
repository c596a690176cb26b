// Stand-in for the MySQLDriverCS driver: the members load calls, handed on to MySqlConnector.
using System;
using MySqlConnector;

namespace MySQLDriverCS
{
	public class MySQLConnectionString
	{
		private readonly MySqlConnectionStringBuilder builder;

		public MySQLConnectionString(string server, string database, string user, string password)
		{
			// No pooling, so that Close ends the session on the server, and with it any transaction left open.
			builder = new MySqlConnectionStringBuilder { Server = server, Database = database, UserID = user, Password = password, Pooling = false };
		}

		public string AsString
		{
			get { return builder.ConnectionString; }
		}
	}

	public class MySQLConnection
	{
		internal readonly MySqlConnection connection;

		public MySQLConnection(string connectionString)
		{
			connection = new MySqlConnection(connectionString);
		}

		public void Open()
		{
			connection.Open();
		}

		public void Close()
		{
			connection.Close();
		}
	}

	public class MySQLCommand : IDisposable
	{
		private readonly MySqlCommand command;

		public MySQLCommand(string sql, MySQLConnection connection)
		{
			command = new MySqlCommand(sql, connection.connection);
		}

		public int ExecuteNonQuery()
		{
			return command.ExecuteNonQuery();
		}

		public void Dispose()
		{
			command.Dispose();
		}
	}
}
