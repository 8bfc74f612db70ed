// Stand-in for the SimpleSQL asset: hands every call on to sqlite-net (NuGet package sqlite-net-pcl).
// The database file is created on first use (an empty one is filled) from the schema that ships with the game (GameData.sql).
using System;
using System.Collections.Generic;
using System.IO;
using SQLite;
using UnityEngine;

namespace SimpleSQL
{
	public class PrimaryKeyAttribute : SQLite.PrimaryKeyAttribute
	{
	}

	public class SimpleSQLManager : MonoBehaviour
	{
		/// <summary>Where the database lives; set before the first query.</summary>
		public string databaseFile = Path.Combine(AppContext.BaseDirectory, "GameData.db");
		public string schemaFile = Path.Combine(AppContext.BaseDirectory, "GameData.sql");

		SQLiteConnection connection;

		SQLiteConnection Db
		{
			get
			{
				if (connection == null)
				{
					connection = new SQLiteConnection(databaseFile);
					if (connection.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master") == 0)
						connection.RunInTransaction(() =>
						{
							foreach (string statement in File.ReadAllText(schemaFile).Split(';'))
								if (statement.Trim().Length > 0) connection.Execute(statement);
						});
				}
				return connection;
			}
		}

		public List<T> Query<T>(string query, params object[] args) where T : new()
		{
			return Db.Query<T>(query, args);
		}

		/// <summary>The first row, or null with found false when there is none.</summary>
		public T QueryFirstRecord<T>(out bool recordExists, string query, params object[] args) where T : new()
		{
			List<T> rows = Query<T>(query, args);
			recordExists = rows.Count > 0;
			return recordExists ? rows[0] : default(T);
		}

		public int Execute(string query, params object[] args)
		{
			return Db.Execute(query, args);
		}

		void OnDestroy()
		{
			if (connection != null) connection.Close();
		}
	}
}
