using System;
using BradeDorPluginDLL;

namespace PluginExample
{
	/// <summary>
	/// Sends its first argument through BradeDorPlugin.Connect, as a word-processor plug-in does,
	/// and prints the reply.
	/// </summary>
	class Program
	{
		static int Main (string[] args)
		{
			string reply = new BradeDorPlugin ().Connect (args.Length > 0 ? args [0] : "");
			if (reply == null) {
				Console.WriteLine ("No reply: nothing listens on 127.0.0.1:23000.");
				return 1;
			}
			Console.WriteLine (reply);
			return 0;
		}
	}
}
