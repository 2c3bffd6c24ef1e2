using System;
using System.Collections;
using System.IO;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// Runs the .sql scripts of a folder in name order, each once: applied scripts are recorded in
	/// tbDatabaseScript, which the first script creates.
	/// </summary>
	public class DatabaseUpgrader
	{
		public void Upgrade(string deltaPath)
		{
			ArrayList applied = GetAppliedScripts();
			string[] scripts = Directory.GetFiles(deltaPath, "*.sql");
			Array.Sort(scripts, StringComparer.Ordinal);
			foreach (string script in scripts)
			{
				string name = Path.GetFileName(script);
				if (applied.Contains(name))
					continue;
				Data.Execute(File.ReadAllText(script));
				Data.Execute("INSERT INTO tbDatabaseScript (ScriptName, Applied) VALUES (?, ?)", name, DateTime.Now);
			}
		}

		private static ArrayList GetAppliedScripts()
		{
			ArrayList applied = new ArrayList();
			try
			{
				foreach (System.Data.DataRow row in Data.Query("SELECT ScriptName FROM tbDatabaseScript").Rows)
					applied.Add(row["ScriptName"]);
			}
			catch (Zendedex.Data.DataAccessorException)
			{
				// no scripts applied yet
			}
			return applied;
		}
	}
}
