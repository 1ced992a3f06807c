using System;
using System.IO;
using System.Xml;
using System.Reflection;

namespace XmlConfig
{
	/// <summary>
	/// XML configuration file stored next to the assembly.
	/// </summary>
	public class XmlConfigFile : IDisposable
	{
		public XmlDocument Document;
		private string Name;

		public XmlConfigFile()
		{
			Document = new XmlDocument();
		}

		// Load a config file by the base name
		public void Load(string strConfigName)
		{
			// Save name of config itself
			Name = strConfigName;

			// Add .xml suffix
			string strFullFilename;
			string strXmlSuffix = ".xml";
			strConfigName = strConfigName + strXmlSuffix;
			// Strips a leading file URI scheme so the name can be combined as a plain path.
			strConfigName = strConfigName.Replace("file:///","");

			// Convert config name to full assembly-relative path
			strFullFilename = Path.GetDirectoryName( Assembly.GetAssembly( this.GetType()).Location);
			// If the name is already an absolute path, Path.Combine returns it unchanged and the
			// assembly folder is ignored.
			strFullFilename = Path.Combine( strFullFilename, strConfigName);

			// Open the config file
			Document.Load( strFullFilename);

			// Ready for XML reading
		}

		public void Save()
		{
			// Reuses the name stored by Load or Create, so one of them must run first.
			Save(Name);
		}

		// Save the config file by the base name
		public void Save(string strConfigName)
		{
			// Add .xml suffix
			string strFullFilename;
			string strXmlSuffix = ".xml";
			strConfigName = strConfigName + strXmlSuffix;
			strConfigName = strConfigName.Replace("file:///","");

			// Convert config name to full assembly-relative path
			strFullFilename = Path.GetDirectoryName( Assembly.GetAssembly( this.GetType()).Location);
			strFullFilename = Path.Combine( strFullFilename, strConfigName);

			// Write the config file
			Document.Normalize();
			// Normalize merges adjacent text nodes before writing.
			Document.Save( strFullFilename);
		}

		// Create file top-level XML data (<root> element)
		public void Create(string strConfigName)
		{
			// Save name of config itself
			Name = strConfigName;

			XmlDeclaration XmlDeclareElement;
			XmlElement XmlRootElement; 

			// <?xml version="1.0" encoding="unicode" standalone="yes" ?>
			XmlDeclareElement = Document.CreateXmlDeclaration("1.0", "unicode", "yes");
			// The declaration has to come before the root. An XmlDocument accepts only one root
			// element, so Create expects a fresh, unloaded document.
			Document.AppendChild( XmlDeclareElement);

			// <root>
			XmlRootElement = Document.CreateElement("root");
			Document.AppendChild( XmlRootElement);
		}

		// <root> is standard
		public XmlConfigSection GetRootSection()
		{
			// DocumentElement is null until Load or Create has run.
			return new XmlConfigSection(this, Document.DocumentElement);
		}
		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
