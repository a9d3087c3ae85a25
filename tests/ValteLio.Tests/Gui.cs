using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using BradeDorPluginDLL;
using Settings = ValteLio.Properties.Settings;

namespace ValteLio.Tests
{
	/// <summary>
	/// Drives the app's GTK# windows in the test process: runs the main loop's pending work,
	/// reaches private members the way a user's clicks would, and sends plug-in commands.
	/// </summary>
	public static class Gui
	{
		private static bool initialized;

		public static readonly Type MainClass = typeof(MainWindow).Assembly.GetType ("ValteLio.MainClass");

		/// <summary>The folder of the app's saved settings in the test process.</summary>
		private static readonly string settingsHome = Path.Combine (Path.GetTempPath (), "valtelio-settings-" + Guid.NewGuid ().ToString ("N"));

		/// <summary>
		/// Starts GTK, and the settings from none saved through MainClass's own steps, as on a new
		/// user's machine; then points them at the stand-in.
		/// </summary>
		public static void Start (StandIn standIn)
		{
			if (!initialized) {
				// Mono takes the settings' folder from here when they are first read.
				Environment.SetEnvironmentVariable ("XDG_DATA_HOME", settingsHome);
				Gtk.Application.Init ();
				Call (MainClass, "checkCurrentOS");
				initialized = true;
			}
			Settings settings = Settings.Default;
			// Mono's synchronized getter takes this lock and its setter doesn't: holding it keeps
			// an earlier test's worker thread from reading while the values are refilled.
			lock (settings) {
				if (Directory.Exists (settingsHome))
					Directory.Delete (settingsHome, true);
				settings.Reload ();
				Call (MainClass, "startSettings");
				settings.URL_ROOTSERVER = standIn.Url;
				settings.URL_PROVIDER = standIn.Url + "provider/";
				settings.URL_TEMPLATE = standIn.Url + "templates/";
				settings.URL_VERSION_CHECK = settings.URL_MAC_VERSION_CHECK = standIn.Url + "version.xml";
			}
		}

		public static void Stop ()
		{
			foreach (Gtk.Window window in Gtk.Window.ListToplevels ())
				window.Destroy ();
			Run (200);
		}

		/// <summary>Runs the main loop until the condition holds; fails after the timeout.</summary>
		public static void Until (Func<bool> condition, int timeoutMs = 15000)
		{
			Stopwatch watch = Stopwatch.StartNew ();
			while (!condition ()) {
				if (watch.ElapsedMilliseconds > timeoutMs)
					throw new TimeoutException ("The condition did not come true in time.");
				if (Gtk.Application.EventsPending ())
					Gtk.Application.RunIteration (false);
				else
					Thread.Sleep (10);
			}
		}

		public static void Run (int ms)
		{
			Stopwatch watch = Stopwatch.StartNew ();
			Until (() => watch.ElapsedMilliseconds >= ms, ms + 1000);
		}

		/// <summary>Sends a command as a plug-in does, through BradeDorPlugin.Connect.</summary>
		public static string Send (string command)
		{
			Task<string> reply = Sending (command);
			Until (() => reply.IsCompleted);
			return reply.Result;
		}

		/// <summary>Sends a command on another thread, so that the main loop can run meanwhile.</summary>
		public static Task<string> Sending (string command)
		{
			return Task.Run (() => new BradeDorPlugin ().Connect (command));
		}

		public static T Get<T> (object target, string name)
		{
			return (T)target.GetType ().GetField (name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue (target);
		}

		public static T GetStatic<T> (Type type, string name)
		{
			return (T)type.GetField (name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).GetValue (null);
		}

		public static object Call (object target, string name, params object[] args)
		{
			Type type = target as Type ?? target.GetType ();
			MethodInfo method = type.GetMethods (BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
				.First (m => m.Name == name && m.GetParameters ().Length == args.Length);
			return method.Invoke (target is Type ? null : target, args);
		}

		public static T Window<T> () where T : Gtk.Window
		{
			return Gtk.Window.ListToplevels ().OfType<T> ().LastOrDefault (window => window.Visible);
		}

		public static T Find<T> (Gtk.Widget root, Func<T, bool> match) where T : Gtk.Widget
		{
			if (root is T && match ((T)root))
				return (T)root;
			Gtk.Container container = root as Gtk.Container;
			if (container == null)
				return null;
			foreach (Gtk.Widget child in container.AllChildren) {
				T found = Find (child, match);
				if (found != null)
					return found;
			}
			return null;
		}
	}
}
