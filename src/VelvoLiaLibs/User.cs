/*
 * Holds one login's credentials and fetches that account's data from the account server. Each
 * public loader goes through request, which joins ServerAddress, the op name, the URL-escaped
 * Authentication and the caller's parameters into one query and reads the reply with
 * CustomHttpRequest. Name lists and items are parsed from JSON with JavaScriptSerializer, a style
 * is returned as raw text, and an access check compares the reply with "1".
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using VelvoLiaLibs.Entities;
using VelvoLiaLibs.Enums;

namespace VelvoLiaLibs.Classes
{
	/// <summary>
	/// The signed-in account. Every call asks the account server at ServerAddress (from the login
	/// reply) as "?op=NAME&amp;auth=Authentication", plus the call's own parameters.
	/// </summary>
	public class User
	{
		public int UserID;
		public string LastName;
		public string ForeName;
		public string Authentication;
		public string ServerAddress;
		public int AccountType;
		public string InstitutionID;
		public string iThenticate;

		public User (string userID, string lastName, string foreName, string authentication, string serverAddress, int accountType, string institutionID, string iThenticate)
		{
			// Int32.Parse throws on a null or non-numeric ID, so a malformed login reply fails
			// here, when the User is built.
			this.UserID = Int32.Parse (userID);
			this.LastName = lastName;
			this.ForeName = foreName;
			this.Authentication = authentication;
			this.ServerAddress = serverAddress;
			this.AccountType = accountType;
			this.InstitutionID = institutionID;
			this.iThenticate = iThenticate;
		}

		private string request (string op, string parameters)
		{
			// Only the token is escaped here, so parameters must already begin with "&" and be
			// escaped. For example, op "items" with empty parameters gives ServerAddress +
			// "?op=items&auth=" + the escaped token.
			string url = ServerAddress + "?op=" + op + "&auth=" + Uri.EscapeDataString (Authentication) + parameters;
			return new CustomHttpRequest (url).GetResponse ();
		}

		private List<string> loadNames (string op)
		{
			return new JavaScriptSerializer ().Deserialize<List<string>> (request (op, ""));
		}

		public List<string> LoadUserCitationStyleNames ()
		{
			return loadNames ("userstyles");
		}

		/// <summary>The commonly used official styles.</summary>
		public List<string> LoadOfficialStyleNames ()
		{
			return loadNames ("commonstyles");
		}

		public List<string> LoadAllOfficialStyleNames ()
		{
			return loadNames ("officialstyles");
		}

		/// <summary>The style's JSON text, as CitationEngine's CitationStyle reads it.</summary>
		public string LoadStyle (StyleOwner owner, string styleName)
		{
			// Any owner other than OFFICIAL, Personal included, is sent as "user".
			return request ("style", "&owner=" + (owner == StyleOwner.OFFICIAL ? "official" : "user") + "&name=" + Uri.EscapeDataString (styleName));
		}

		public bool CheckStyleAccess (string styleName)
		{
			// Trim lets a reply of "1" with trailing whitespace or a newline still count; any
			// other body gives false.
			return request ("styleaccess", "&name=" + Uri.EscapeDataString (styleName)).Trim () == "1";
		}

		public List<ItemMasterRow> LoadItems ()
		{
			return new JavaScriptSerializer ().Deserialize<List<ItemMasterRow>> (request ("items", ""));
		}
	}
}
