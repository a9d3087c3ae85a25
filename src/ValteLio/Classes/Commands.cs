/*
 * Holds one command as an Operations value plus untyped arguments. These are set either through
 * the constructor or by Parse from a JSON object, whose "command" key names an enum member
 * (matched case-insensitively) and whose "args" key supplies Arguments.
 */
using System;
using System.Web;
using System.Web.Script.Serialization;
using System.Collections.Generic;

namespace ValteLio.Classes
{
	public class Commands
	{
		public Operations Operation;
		public object Arguments;

		public Commands ()
		{
		}

		public Commands (Operations _op, object _args)
		{
			this.Operation = _op;
			this.Arguments = _args;
		}

		public void Parse (string str)
		{
			try {
			JavaScriptSerializer _s = new JavaScriptSerializer ();			
			Dictionary<string, object> _dics = _s.Deserialize<Dictionary<string, object>> (str);

			// If an exception is thrown, it is swallowed and the remaining fields keep their
			// earlier values. Operation is assigned before "args" is read, so a missing "args" key
			// still changes Operation.
			Operation = (Operations)Enum.Parse (typeof(Operations), _dics ["command"].ToString (), true);
			Arguments = _dics ["args"];
			} catch {					
			}
		}
	}
}
