using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using VelvoLiaLibs.Entities;
using VelvoLiaLibs.Enums;

namespace VelvoLiaLibs.Tools
{
	public static class CommonTools
	{
		/// <summary>
		/// Runs a program file without an extension, or hands a URL or document to the desktop's
		/// opener (xdg-open, open on macOS). Does not wait.
		/// </summary>
		public static void ExecuteApplication (string target)
		{
			PlatformID platform = Environment.OSVersion.Platform;
			if (platform != PlatformID.Unix && platform != PlatformID.MacOSX) {
				Process.Start (new ProcessStartInfo (target) { UseShellExecute = true });
			} else if (File.Exists (target) && Path.GetExtension (target) == "") {
				Process.Start (new ProcessStartInfo (target) { UseShellExecute = false });
			} else {
				string opener = Directory.Exists ("/System/Library") ? "open" : "xdg-open";
				Process.Start (new ProcessStartInfo (opener, "\"" + target.Replace ("\"", "\\\"") + "\"") { UseShellExecute = false });
			}
		}

		/// <summary>
		/// The authors and editors as "Last, Fore; Last, Fore", with initials in place of the fore
		/// names when bInitialsOnly is set. Publishers are left out.
		/// </summary>
		public static string GetAuthorsString (List<NameMasterRow> authors, bool bInitialsOnly)
		{
			List<string> names = new List<string> ();
			foreach (NameMasterRow name in authors) {
				if (name.NameTypeID == NameTypes.Publisher)
					continue;
				string first = (bInitialsOnly ? name.Initials : name.ForeName).Trim ();
				names.Add (first.Length > 0 ? name.LastName + ", " + first : name.LastName);
			}
			return string.Join ("; ", names);
		}
	}
}
