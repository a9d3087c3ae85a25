using System.Net;
using System.Text;

namespace VelvoLiaLibs.Classes
{
	public class CustomHttpRequest
	{
		private readonly string url;

		public CustomHttpRequest (string url)
		{
			this.url = url;
		}

		/// <summary>
		/// GETs the URL and returns the body as UTF-8 text. Network errors throw.
		/// </summary>
		public string GetResponse ()
		{
			using (WebClient client = new WebClient ()) {
				client.Encoding = Encoding.UTF8;
				return client.DownloadString (url);
			}
		}
	}
}
