// Stands in for SimpleSQL's SimpleSQLManager (the SQLite plugin for Unity): a component that
// opens the game's database file and hands each query on to sqlite-net (SQLite.SQLiteConnection),
// which maps result columns onto public properties of the row class by name.
using System;
using System.Collections.Generic;
using System.IO;
using SQLite;
using UnityEngine;

namespace SimpleSQL
{
	public class SimpleSQLManager : MonoBehaviour
	{
		// Set as Unity's inspector would, before the first query:
		// - workingName: file name of the working database under Application.persistentDataPath
		//   (e.g. "device_id.db").
		// - databaseFile: the database the game ships with. In Unity it is a database asset that the
		//   plugin copies to the working file when that file does not exist yet; here it is an SQL
		//   script, named by its path under Resources in the output folder (e.g. "device_id.sql"),
		//   that is run into the new working file. "" leaves a new file empty.
		public string databaseFile = "";
		public string workingName = "";

		private SQLiteConnection connection;

		// Runs one statement; `?` marks take args in order. Returns the rows changed.
		public int Execute(string query, params object[] args)
		{
			return Connection.Execute(query, args);
		}

		// Runs one query and maps each row onto a new T.
		public List<T> Query<T>(string query, params object[] args) where T : new()
		{
			return Connection.Query<T>(query, args);
		}

		// Opened on first use, so fields set after AddComponent are seen.
		private SQLiteConnection Connection
		{
			get
			{
				if (connection == null)
				{
					string path = Path.Combine(Application.persistentDataPath, workingName);
					bool create = !File.Exists(path);
					connection = new SQLiteConnection(path);
					if (create && databaseFile != "")
					{
						string script = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", databaseFile));
						if (SQLitePCL.raw.sqlite3_exec(connection.Handle, script) != SQLitePCL.raw.SQLITE_OK)
						{
							throw SQLiteException.New(SQLite3.Result.Error, SQLite3.GetErrmsg(connection.Handle));
						}
					}
				}
				return connection;
			}
		}

		// The plugin closes its database when the manager goes away.
		void OnDestroy()
		{
			if (connection != null)
			{
				connection.Close();
				connection = null;
			}
		}
	}
}
