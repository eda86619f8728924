using System;
using System.Diagnostics;
using System.IO;
using Mono.Data.Sqlite;

namespace CALLAZA.AUTOMOBILY.Tests
{
	/// <summary>
	/// Starts the add-on as the README says, in a company folder of its own, types the given commands into the
	/// stand-in client and returns what it printed.
	/// </summary>
	public sealed class AddOnRun
	{
		public static readonly string ExeDir = Environment.GetEnvironmentVariable("CALLAZA_EXE_DIR") ?? Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "src", "bin",
			new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name, "net48"));
		private static readonly object callaza_i_Lock = new object();
		private static AddOnRun callaza_i_Ready;

		public string DataDir { get; private set; }
		public string Output { get; private set; }
		public int ExitCode { get; private set; }

		private AddOnRun(string dataDir) { DataDir = dataDir; }

		/// <summary>A new, empty company folder: the DI stand-in creates the demo company on connect.</summary>
		public static AddOnRun Fresh()
		{
			string dir = Path.Combine(Path.GetTempPath(), "callaza-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return new AddOnRun(dir);
		}

		/// <summary>A copy of a company that is generated, has its code lists imported and its settings record.</summary>
		public static AddOnRun Ready()
		{
			lock (callaza_i_Lock)
			{
				if (callaza_i_Ready == null)
				{
					AddOnRun template = Fresh();
					template.Type("answer 1", "menu CALLAZA_AU_Info", "click 1", "wait 20000");
					template.Type("menu CALLAZA_AU_ImportCL", "set CALLAZA_EC " + Path.Combine(ExeDir, "CodeList", "CALLAZA_CodeList.xml"), "click 3", "wait 10000");
					template.Type("menu CALLAZA_AU_Nastavenia", "set CALLAZA_CVODZ C", "set CALLAZA_CKSPV 1", "set CALLAZA_CKSL Y", "set CALLAZA_EDOD 01.01.2020",
						"set CALLAZA_EDDO 31.12.2030", "set CALLAZA_ESK1 PHM-", "click 1", "click 2");
					callaza_i_Ready = template;
				}
				return callaza_i_Ready.Copy();
			}
		}

		/// <summary>A new run on a copy of this run's company.</summary>
		public AddOnRun Copy()
		{
			AddOnRun copy = Fresh();
			foreach (string file in Directory.GetFiles(DataDir))
				File.Copy(file, Path.Combine(copy.DataDir, Path.GetFileName(file)));
			return copy;
		}

		/// <summary>Commands and lists of commands as one list of commands.</summary>
		public static string[] Cmds(params object[] parts)
		{
			System.Collections.Generic.List<string> commands = new System.Collections.Generic.List<string>();
			foreach (object part in parts)
				if (part is string[]) commands.AddRange((string[])part); else commands.Add((string)part);
			return commands.ToArray();
		}

		/// <summary>Starts the program, types the commands, then "quit", and returns everything it printed.</summary>
		public string Type(params string[] commands)
		{
			ProcessStartInfo start = new ProcessStartInfo("mono", "CALLAZA.AUTOMOBILY.exe \"0030002C0030002C00530041005000420044\"")
			{
				WorkingDirectory = ExeDir,
				UseShellExecute = false,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
			};
			start.EnvironmentVariables["SBO_DATA_DIR"] = DataDir;
			start.EnvironmentVariables["MONO_IOMAP"] = "all";
			using (Process process = Process.Start(start))
			{
				System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
				System.Threading.Tasks.Task<string> output = process.StandardOutput.ReadToEndAsync();
				foreach (string command in commands)
					process.StandardInput.WriteLine(command);
				process.StandardInput.WriteLine("quit");
				process.StandardInput.Close();
				if (!process.WaitForExit(180000))
				{
					process.Kill();
					throw new TimeoutException("the add-on did not end: " + output.Result);
				}
				ExitCode = process.ExitCode;
				Output = output.Result + error.Result;
				return Output;
			}
		}

		/// <summary>The first value of a query on the company database.</summary>
		public object Scalar(string sql)
		{
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(DataDir, "SBODEMOSK.sqlite")))
			{
				connection.Open();
				using (SqliteCommand command = new SqliteCommand(sql, connection))
					return command.ExecuteScalar();
			}
		}
	}
}
