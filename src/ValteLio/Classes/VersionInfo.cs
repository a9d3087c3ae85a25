/*
 * Describes an available release: its version, download URL, file name and whether it is critical.
 * ParseXML fills these from child nodes of a VelvoLiaDesktop element anywhere in an XML document.
 */
using System;
using System.Xml;

namespace ValteLio.Classes
{
	public class VersionInfo
	{
		public Version CurrentVersion;
		public string DownloadURL;
		public string FileName;
		public bool IsCritical;
		
		public VersionInfo ()
		{
		}
		
		public VersionInfo (Version _ver, string _url, bool _critical)
		{
			this.CurrentVersion = _ver;
			this.DownloadURL = _url;
			this.IsCritical = _critical;
		}

		/// <summary>
		/// Every node is optional, and a missing one leaves its field untouched. Critical counts as
		/// true only for the exact text "1". Version text that the Version constructor cannot parse
		/// makes this method throw.
		/// </summary>
		public void ParseXML(XmlDocument xmlDoc)
		{
			XmlNode _node = xmlDoc.SelectSingleNode ("//VelvoLiaDesktop/LastUpdatedVersion");
			if (_node != null)
				CurrentVersion = new Version (_node.InnerText);
			_node = xmlDoc.SelectSingleNode ("//VelvoLiaDesktop/UpdateURL");
			if (_node != null)
				DownloadURL = _node.InnerText;
			_node = xmlDoc.SelectSingleNode ("//VelvoLiaDesktop/Critical");
			if (_node != null)
				IsCritical = _node.InnerText == "1";
			_node = xmlDoc.SelectSingleNode ("//VelvoLiaDesktop/FileName");
			if (_node != null)
				FileName = _node.InnerText;
		}
	}
}
