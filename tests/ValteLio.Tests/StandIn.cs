/*
 * Starts a Python account-server stub on a free loopback port and puts the stubs directory first
 * on PATH, so tests reach a local server and a logging opener. The constructor also blanks console
 * input, and Dispose kills the server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace ValteLio.Tests
{
	/// <summary>
	/// Runs stubs/account_server.py on a free port for the tests, and stubs/xdg-open as the
	/// desktop's opener, logging to OpenerLog.
	/// </summary>
	public sealed class StandIn : IDisposable
	{
		public static readonly string Root = findRoot ();
		public readonly int Port;
		public readonly string Url;
		public readonly string OpenerLog = Path.Combine (Path.GetTempPath (), "valtelio-opener-" + Guid.NewGuid ().ToString ("N") + ".log");
		private readonly Process server;

		public StandIn ()
		{
			// Binding port 0 lets the OS pick an unused port; the listener is stopped so the
			// server can bind it.
			TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			Port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop ();
			Url = "http://127.0.0.1:" + Port + "/";
			server = Process.Start (new ProcessStartInfo ("python3", "\"" + Path.Combine (Root, "stubs", "account_server.py") + "\" " + Port) {
				UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
			});
			// Blocks until the server writes its first line, so no request is sent before it is
			// ready.
			server.StandardOutput.ReadLine ();
			server.ErrorDataReceived += delegate { };
			// Stderr is read and discarded so that a full pipe cannot stall the server.
			server.BeginErrorReadLine ();

			// Putting the stubs directory first makes its xdg-open win over the system one.
			Environment.SetEnvironmentVariable ("PATH", Path.Combine (Root, "stubs") + ":" + Environment.GetEnvironmentVariable ("PATH"));
			Environment.SetEnvironmentVariable ("XDG_OPEN_LOG", OpenerLog);
			// BradeDorPlugin.Connect reads a line first: give it none.
			Console.SetIn (new StringReader (""));
		}

		public string Login (string email, string password)
		{
			return new VelvoLiaLibs.Classes.CustomHttpRequest (Url + "login?op=oauth&email=" + email + "&password=" + password + "&from=Desktop").GetResponse ();
		}

		public bool Opened (string text)
		{
			// False when the opener never ran and so never created the log.
			return File.Exists (OpenerLog) && File.ReadAllText (OpenerLog).Contains (text);
		}

		private static string findRoot ()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists (Path.Combine (dir, "stubs")))
				dir = Path.GetDirectoryName (dir.TrimEnd ('/'));
			return dir;
		}

		public void Dispose ()
		{
			try {
				// Errors are ignored, for example when the server has already exited.
				server.Kill ();
			} catch {
			}
		}
	}
}
