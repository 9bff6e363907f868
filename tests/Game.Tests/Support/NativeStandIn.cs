using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Game.Tests
{
	/// <summary>
	/// What the tests set in the native stand-in (stubs/native/game.c, libgame.so) beside the
	/// device library's calls: a file its stderr lines also go to, the store's products, the
	/// launch count it answers, and the connection type it reads. <see cref="Reset"/> (run by EngineTest after each test) puts them
	/// back.
	/// </summary>
	public static class NativeStandIn
	{
		// Test-only exports of the stand-in.
		[DllImport("game")]
		static extern void GameStandInSetLogFile(string path);

		[DllImport("game")]
		static extern void GameStandInIAPSetProducts(int count, string[] fields);

		[DllImport("game")]
		static extern void GameStandInSetLaunchCount(int count);

		// The stand-in reads net.connection_type with getenv, which only the C library's environment reaches.
		[DllImport("libc", EntryPoint = "setenv")]
		static extern int SetEnv(string name, string value, int overwrite);

		[DllImport("libc", EntryPoint = "unsetenv")]
		static extern int UnsetEnv(string name);

		const string ConnectionType = "GAME_NET_CONNECTION_TYPE";

		static string s_logPath;
		static bool s_products;
		static bool s_launchCount;
		static bool s_connectionType;
		static string s_startConnectionType;

		/// <summary>Sends the stand-in's lines to the file game.log in folder too.</summary>
		public static void LogToFile(string folder)
		{
			s_logPath = Path.Combine(folder, "game.log");
			GameStandInSetLogFile(s_logPath);
		}

		/// <summary>The lines written to the file since <see cref="LogToFile"/>.</summary>
		public static string[] LogLines()
		{
			return File.ReadAllLines(s_logPath);
		}

		/// <summary>Gives the stand-in's store count products, their fields in a row (see game.c).</summary>
		public static void SetIAPProducts(int count, string[] fields)
		{
			s_products = true;
			GameStandInIAPSetProducts(count, fields);
		}

		/// <summary>Sets the application.launch_count the stand-in answers (1: the first launch).</summary>
		public static void SetLaunchCount(int count)
		{
			s_launchCount = true;
			GameStandInSetLaunchCount(count);
		}

		/// <summary>Sets the net.connection_type the stand-in answers ("wifi", "none", …).</summary>
		public static void SetConnectionType(string type)
		{
			if (!s_connectionType)
				s_startConnectionType = Environment.GetEnvironmentVariable(ConnectionType);
			s_connectionType = true;
			SetEnv(ConnectionType, type, 1);
		}

		/// <summary>
		/// Closes the log file, empties the store, answers the counted launches again and gives the connection type back the value it had
		/// before; only what a test set.
		/// </summary>
		public static void Reset()
		{
			if (s_logPath != null)
				GameStandInSetLogFile(null);
			if (s_products)
				GameStandInIAPSetProducts(0, null);
			if (s_launchCount)
				GameStandInSetLaunchCount(0);
			if (s_connectionType && s_startConnectionType == null)
				UnsetEnv(ConnectionType);
			else if (s_connectionType)
				SetEnv(ConnectionType, s_startConnectionType, 1);
			s_logPath = null;
			s_products = false;
			s_launchCount = false;
			s_connectionType = false;
		}
	}
}
